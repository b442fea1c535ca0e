/*
 * Represents one PDF page whose native handle is loaded lazily through the owning document's page
 * collection, and draws that page onto a Graphics. A page built with only a parent document has no
 * handle and a size of -1. Its first use through Width, Height, Rotate, SingleImageOnly, Draw or
 * ExtractImages goes through GetPdfPage. That method asks Pages.LoadPage for this page's index,
 * which calls back into LoadPage here to store the handle and read the size. Draw converts the
 * chosen page box to pixels and passes it to Render, which draws the page in horizontal bands and
 * frees each band's bitmap before rendering the next.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Atalasoft.Licensing;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Imaging.Codec.Pdf
{
    public unsafe partial class Page
    {
        private double _width;
        private double _height;
        private void* _pdfPage;
        private Document _parentDocument;

        private void* GetPdfPage()
        {
            // IndexOf searches the parent's list linearly, so the first access costs time in
            // proportion to the page count.
            if (_pdfPage == null) {
                _parentDocument.Pages.LoadPage(_parentDocument.Pages.IndexOf(this));
            }

            return _pdfPage;
        }

        internal Page(Document parentDocument)
        {
            // -1 marks the size as not yet read; the public getters load the page before returning
            // these values.
            _width = -1;
            _height = -1;
            _pdfPage = null;
            _parentDocument = parentDocument;
        }

        internal Page(void* pdfPage, Document parentDocument)
        {
            _pdfPage = pdfPage;
            _parentDocument = parentDocument;
            LoadPage(pdfPage);
        }

        internal void LoadPage(void* pdfPage)
        {
            _pdfPage = pdfPage;
            FoxitLibrary* library = Module1.GetFoxitLibrary();
            _width = Module1.GetPdfPageWidth(library, pdfPage);
            _height = Module1.GetPdfPageHeight(library, pdfPage);
        }

        internal void* PdfPage
        {
            get
            {
                return _pdfPage;
            }
        }

        internal bool IsLoaded
        {
            get
            {
                return (_pdfPage != null);
            }
        }

        internal void Render(Graphics graphics, void* pdfPage, Rectangle bounds, int annoSettings, Size srcSize, Size dstSize, int bandSize)
        {
            FoxitLibrary* library = Module1.GetFoxitLibrary();

            if (bandSize == -1) {
                bandSize = dstSize.Height;
            }

            // Source rows per band scale with the destination band. Drawing 500 source rows into
            // 1000 destination rows in 300-row bands gives 150 source rows per band.
            int srcBandSize = (int)((long)srcSize.Height * bandSize / dstSize.Height);

            int dstY = 0;
            int srcY = 0;
            while (dstY < dstSize.Height) {
                int currDstHeight;
                int currSrcHeight;

                // A full band is taken only while more than one band's height would remain after
                // it, so the last band absorbs the remainder. With 1000 rows and 300-row bands,
                // the bands at 0 and 300 are full, and the band at 600 takes all 400 remaining
                // rows and 200 source rows.
                if ((dstY + bandSize < dstSize.Height) && (((bandSize * 2) + dstY) < dstSize.Height)) {
                    currDstHeight = bandSize;
                    currSrcHeight = srcBandSize;
                }
                else {
                    // The last band's source height is whatever is left, which also soaks up
                    // rounding from the integer srcBandSize.
                    currDstHeight = dstSize.Height - dstY;
                    currSrcHeight = srcSize.Height - srcY;
                }

                // Each band is cut from the page box in source pixels, shifted down by the source
                // rows already drawn.
                Rectangle band = new Rectangle(bounds.X, bounds.Y + srcY, srcSize.Width, currSrcHeight);
                // Rendered at the graphics' horizontal DPI, the same DPI Draw used to size the
                // page box.
                AtalaImage image = Module1.RenderPageBitmap(library, pdfPage, (int)(graphics.DpiX), band, annoSettings, true);
                try {
                    Rectangle srcRect = new Rectangle(0, 0, srcSize.Width, currSrcHeight);
                    Rectangle dstRect = new Rectangle(0, dstY, dstSize.Width, currDstHeight);
                    image.Draw(graphics, dstRect, srcRect);
                }
                finally {
                    // Each band bitmap is freed before the next one is rendered, even if drawing
                    // throws.
                    image.Dispose();
                }

                dstY = currDstHeight + dstY;
                srcY = currSrcHeight + srcY;
            }
        }

        /// <summary>
        /// Runs once before first use: it gets the library handle and passes it straight to the
        /// release call.
        /// </summary>
        static Page()
        {
            Module1.ReleaseFoxitLibrary(Module1.GetFoxitLibrary());
        }

        public double Width
        {
            get
            {
                GetPdfPage();
                return _width;
            }
        }

        public double Height
        {
            get
            {
                GetPdfPage();
                return _height;
            }
        }

        public int Rotate
        {
            get
            {
                FoxitLibrary* library = Module1.GetFoxitLibrary();
                return Module1.GetPageRotation(library, GetPdfPage());
            }
        }

        public bool SingleImageOnly
        {
            get
            {
                FoxitLibrary* library = Module1.GetFoxitLibrary();
                return Module1.IsSingleImagePage(library, GetPdfPage());
            }
        }

        public Summary Draw(Graphics graphics, PageBoundary pageBoundary, RenderSettings renderSettings)
        {
            // band size of -1 means "one band"
            return Draw(graphics, pageBoundary, renderSettings, -1);
        }

        public Summary Draw(Graphics graphics, PageBoundary pageBoundary)
        {
            // band size of -1 means "one band"
            return Draw(graphics, pageBoundary, null, -1);
        }

        public Summary Draw(Graphics graphics, RenderSettings renderSettings)
        {
            // band size of -1 means "one band"
            return Draw(graphics, PageBoundary.Default, renderSettings, -1);
        }

        public Summary Draw(Graphics graphics)
        {
            // band size of -1 means "one band"
            return Draw(graphics, PageBoundary.Default, null, -1);
        }

        /// <summary>
        /// Draws the chosen page box at the graphics' resolution, from its origin, in bands of
        /// bandSize rows (-1 for one band). Null settings mean the defaults.
        /// </summary>
        public Summary Draw(Graphics graphics, PageBoundary pageBoundary, RenderSettings renderSettings, int bandSize)
        {
            if (renderSettings == null) {
                renderSettings = new RenderSettings();
            }

            void* pdfPage = GetPdfPage();
            Rectangle bounds = Module1.GetPageBoxInPixels(Module1.GetFoxitLibrary(), pdfPage, pageBoundary, (int)graphics.DpiX);
            // The source is the page box in pixels at DpiX, and the destination height is
            // stretched by DpiY/DpiX. For example, a 1100-row box at 100 by 200 DPI is drawn 2200
            // rows tall.
            Size dstSize = new Size(bounds.Width, (int)(bounds.Height * graphics.DpiY / graphics.DpiX));
            Render(graphics, pdfPage, bounds, (int)renderSettings.AnnotationSettings, bounds.Size, dstSize, bandSize);
            return new Summary();
        }

        public ExtractedImageInfo[] ExtractImages()
        {
            FoxitLibrary* library = Module1.GetFoxitLibrary();
            return Module1.ExtractPageImages(library, GetPdfPage());
        }
    }
}
