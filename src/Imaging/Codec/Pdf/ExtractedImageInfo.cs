/*
 * Pairs an image taken from a PDF page with its transformation matrix, storing both references as
 * given and exposing them read-only.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Atalasoft.Licensing;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Imaging.Codec.Pdf
{
    public class ExtractedImageInfo
    {
        private AtalaImage _image;
        private Matrix _transformation;

        public ExtractedImageInfo(AtalaImage image, Matrix transformation)
        {
            _image = image;
            _transformation = transformation;
        }

        public AtalaImage Image
        {
            get
            {
                return _image;
            }
        }

        public Matrix Transformation
        {
            get
            {
                return _transformation;
            }
        }
    }
}
