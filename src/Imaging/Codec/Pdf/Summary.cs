/*
 * An empty result object; Page.Draw returns a new one on each call.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Atalasoft.Licensing;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Imaging.Codec.Pdf
{
    public class Summary
    {
        public Summary()
        {
        }
    }
}
