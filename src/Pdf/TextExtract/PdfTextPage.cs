using System.Drawing;
using System.Drawing.Imaging;

namespace Atalasoft.Pdf.TextExtract
{
    public unsafe partial class PdfTextPage
    {
        private void* _pdfPage;
        private void* _textPage;
        private bool _disposed;

        public double Width
        {
            get
            {
                // Each read asks the stream library again; no size is cached.
                return Module1.GetStreamPageWidth(Module1.GetFoxitStreamLibrary(), _pdfPage);
            }
        }

        public double Height
        {
            get
            {
                return Module1.GetStreamPageHeight(Module1.GetFoxitStreamLibrary(), _pdfPage);
            }
        }

        public int GetIndexFromPoint(PointF point, double tolerance)
        {
            // Applies the same tolerance on both axes.
            return GetIndexFromPoint(point, tolerance, tolerance);
        }

        protected internal void Dispose()
        {
            _disposed = true;
        }

        protected internal void* PdfPage
        {
            get { return _pdfPage; }
        }

        protected internal void* TextPage
        {
            get { return _textPage; }
        }
    }
}
