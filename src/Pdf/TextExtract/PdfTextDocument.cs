/*
 * Opens a PDF from a stream for text extraction and hands out per-page text objects and text
 * readers. The constructor checks the license, allocates the native file-access block, builds a
 * stream adapter on the stream library handle and reserves one null slot per page. GetPage fills a
 * slot the first time that page is asked for, loading the page and its text layer. Dispose closes
 * every filled slot before releasing the adapter and the block. Readers copy the document's
 * line-end and page-end output flags at the moment they are created.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.IO;

using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec.Pdf;
using Atalasoft.Licensing;

namespace Atalasoft.Pdf.TextExtract
{
    public unsafe partial class PdfTextDocument : IDisposable
    {
        private FPDF_FILEACCESS* _streamInfo;
        private StreamAdapter _streamAdapter;
        /// <summary>
        /// One slot per page, each null until GetPage loads it. The list itself stays null when the
        /// document did not open.
        /// </summary>
        private ArrayList _pages;
        private int _pageCount;
        private bool _disposed;
        private bool _lineEnd;
        private bool _pageEnd;

        private static object _licenseManagerLock = new Object();
        /// <summary>
        /// Static, so every text document shares it; it holds the whole days left after an
        /// evaluation check.
        /// </summary>
        private static int _evaluationDays = -1; // -1 means no license check yet performed.

        static PdfTextDocument()
        {
            PdfTextDocument.Initialize();
        }

        public PdfTextDocument(Stream stream) : this(stream, null)
        {
        }

        /// <summary>
        /// The license is checked before the stream is opened; a wrong password throws
        /// WrongPasswordException.
        /// </summary>
        public PdfTextDocument(Stream stream, string password)
        {
            SetLicense();
            // Native block sized for FPDF_FILEACCESS; Dispose frees it only after the adapter
            // built on it is gone.
            _streamInfo = (FPDF_FILEACCESS*)Module1.@new((uint)sizeof(FPDF_FILEACCESS));
            _streamAdapter = Module1.CreateStreamAdapter(Module1.GetFoxitLibrary(), stream, _streamInfo, password);
            // Only counts pages and reserves slots; no page is loaded here.
            MakePages();
        }

        /// <summary>
        /// The page is loaded on first use and kept until the document is disposed.
        /// </summary>
        public PdfTextPage GetPage(int index)
        {
            // An index outside 0 to PageCount-1 throws from the list.
            PdfTextPage page = (PdfTextPage)_pages[index];
            if (page == null)
            {
                // The page is loaded outside the monitor. Its text layer is then loaded under the
                // shared monitor object, whose lock serializes text calls across every document
                // and page.
                void* pdfPage = Module1.LoadStreamPageLocked(Module1.GetFoxitStreamLibrary(), _streamAdapter.GetPdf(), index);
                lock (FoxitMonitor.Get())
                {
                    page = new PdfTextPage(pdfPage, Module1.FPDFText_LoadPage(pdfPage));
                }
                // Caching the page means repeated calls return the same object until disposal.
                _pages[index] = page;
            }
            return page;
        }

        protected void DisposePages(bool disposing)
        {
            if (_pages != null)
            {
                foreach (PdfTextPage page in _pages)
                {
                    if (page != null)
                    {
                        // The text layer is closed first, under the shared lock, because it was
                        // built from the page handle that is closed on the next line.
                        lock (FoxitMonitor.Get())
                        {
                            Module1.FPDFText_ClosePage(page.TextPage);
                        }
                        Module1.CloseStreamPageLocked(Module1.GetFoxitStreamLibrary(), page.PdfPage);
                        // Only marks the managed page as disposed; its native handles were already
                        // closed above.
                        page.Dispose();
                    }
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Set first, so nested or repeated calls return at once.
                _disposed = true;

                DisposePages(disposing);

                // The adapter is released only on the disposing path, and the field is nulled so
                // the adapter is not used again.
                if (disposing)
                {
                    if (_streamAdapter != null)
                    {
                        _streamAdapter.Dispose();
                        _streamAdapter = null;
                    }
                }

                if (_streamInfo != null)
                {
                    Module1.delete(_streamInfo);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public int PageCount
        {
            get
            {
                return _pageCount;
            }
        }

        public bool OutputLineEnd
        {
            get { return _lineEnd; }
            set { _lineEnd = value; }
        }

        public bool OutputPageEnd
        {
            get { return _pageEnd; }
            set { _pageEnd = value; }
        }

        public PdfTextReader GetPdfTextReader(int startPage, int endPage)
        {
            PdfTextReader output = new PdfTextReader(this, startPage, endPage);
            // The flags are copied now, so changing OutputLineEnd or OutputPageEnd later does not
            // affect this reader.
            output.OutputLineEnd = _lineEnd;
            output.OutputPageEnd = _pageEnd;

            return output;
        }

        public PdfTextReader GetPdfTextReader(int page)
        {
            PdfTextReader output = new PdfTextReader(this, page, page);
            output.OutputLineEnd = _lineEnd;
            output.OutputPageEnd = _pageEnd;

            return output;
        }

        public PdfTextReader GetPdfTextReader()
        {
            // Covers every page; with no pages the range is 0 to -1.
            int lastPage = _pageCount - 1;

            PdfTextReader output = new PdfTextReader(this, 0, lastPage);
            output.OutputLineEnd = _lineEnd;
            output.OutputPageEnd = _pageEnd;

            return output;
        }

        private void SetLicense()
        {
            // At design time the license context is swapped and locked around validation; at run
            // time validation runs directly.
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Designtime)
            {
                lock (typeof(LicenseManager))
                {
                    LicenseContext saveCurrentContext = LicenseManager.CurrentContext;
                    try
                    {
                        LicenseManager.CurrentContext = new AtalaLicenseContext();
                        LicenseManager.LockContext(_licenseManagerLock);
                        ValidateLicense();
                    }
                    finally
                    {
                        // Unlocked before restoring, because LicenseManager rejects a new
                        // CurrentContext while the context is locked.
                        LicenseManager.UnlockContext(_licenseManagerLock);
                        LicenseManager.CurrentContext = saveCurrentContext;
                    }
                }
            }
            else
            {
                ValidateLicense();
            }
        }

        private void ValidateLicense()
        {
            AtalaLicense lic;
            License propLic = null;
            // Checks the PdfDecoder license, so text extraction needs the same license as
            // decoding, and errors and expiry throw the same way.
            if (LicenseManager.IsValid(typeof(PdfDecoder), this, out propLic))
            {
                lic = (AtalaLicense)propLic;
                if (lic.ErrorString != null)
                {
                    throw new AtalasoftLicenseException(typeof(PdfDecoder), this, lic.ErrorString);
                }
                else
                {
                    if (lic.GetFlag("Evaluation") != null && lic.Expiration != DateTime.MinValue)
                    {
                        DateTime now = DateTime.Today;
                        TimeSpan timeLeft = lic.Expiration - now;

                        // Counts whole days from midnight today, so an expiration today at 18:00
                        // yields 0 and throws.
                        if (timeLeft.Days <= 0)
                        {
                            throw new AtalasoftLicenseException(typeof(PdfDecoder), this, "The Atalasoft dotImage PDF evaluation has expired.  Please purchase a license from www.atalasoft.example.");
                        }
                        else
                        {
                            _evaluationDays = timeLeft.Days;
                        }
                    }
                }
            }

            if (propLic != null)
            {
                propLic.Dispose();
            }
        }

        protected static void Initialize()
        {
            // Gets the stream library handle and passes it straight to the release call.
            Module1.ReleaseFoxitStreamLibrary(Module1.GetFoxitStreamLibrary());
        }

        protected void MakePages()
        {
            void* pdfDoc = _streamAdapter.GetPdf();
            if (pdfDoc != null)
            {
                int pageCount = Module1.GetStreamPageCount(Module1.GetFoxitStreamLibrary(), pdfDoc);
                _pageCount = pageCount;

                // Filled with nulls so GetPage can index any page and test whether it has been
                // loaded.
                _pages = new ArrayList(pageCount);
                for (int i = 0; i < _pageCount; i++)
                {
                    _pages.Add(null);
                }
            }
        }
    }
}
