/*
 * Public Pages subtype that opens the PDF through the internal Pages constructor.
 */
using System.Resources;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

using Atalasoft.Imaging;

namespace Atalasoft.Imaging.Codec.Pdf
{
    public class PageCollection : Pages
    {
        public PageCollection(Stream stream, string password) : base(stream, password, true)
        {
        }
    }
}
