/*
 * Opens a PDF from a stream, or from a BinaryReader's underlying stream, after checking the PDF
 * decoder's license, and exposes its pages. Each constructor runs SetLicense first, so an invalid
 * license or an expired evaluation throws before the stream is touched. It then builds a
 * PageCollection and assigns this document as that collection's parent, and that assignment is the
 * step that creates the page entries. Disposing the document disposes the collection, which closes
 * loaded pages, disposes the stream adapter and frees the native file-access block.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using Atalasoft.Licensing;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Imaging.Codec.Pdf
{
    public class Document : IDisposable
    {
        private PageCollection _pages = null;
        private bool _disposed = false;
        /// <summary>
        /// Defaults to 96 by 96 dots per inch; the setter accepts any value.
        /// </summary>
        private Dpi _resolution = new Dpi(96, 96, ResolutionUnit.DotsPerInch);

        private static object _licenseManagerLock = new Object();
        /// <summary>
        /// Static, so every Document shares it; it holds the whole days left from the latest
        /// evaluation check.
        /// </summary>
        private static int _evaluationDays = -1; // -1 means no license check yet performed.

        /// <summary>
        /// Runs once, before the first Document is made: it gets the library handle and passes it
        /// straight to the release call.
        /// </summary>
        static unsafe Document()
        {
            Module1.ReleaseFoxitLibrary(Module1.GetFoxitLibrary());
        }

        public PageCollection Pages
        {
            get
            {
                return _pages;
            }
        }

        public Dpi Resolution
        {
            get
            {
                return _resolution;
            }

            set
            {
                _resolution = value;
            }
        }

        public Document(Stream stream, string password)
        {
            SetLicense();
            // The collection opens the stream here. Setting ParentDocument next fills in one
            // unloaded Page per document page, so these two steps must stay in this order.
            PageCollection pages = new PageCollection(stream, password);
            _pages = pages;
            pages.ParentDocument = this;
        }

        public Document(BinaryReader reader, string password)
        {
            SetLicense();
            // Only the reader's BaseStream is passed on, so the PDF is read from that stream
            // directly.
            PageCollection pages = new PageCollection(reader.BaseStream, password);
            _pages = pages;
            pages.ParentDocument = this;
        }

        public Document(Stream stream)
        {
            SetLicense();
            PageCollection pages = new PageCollection(stream, null);
            _pages = pages;
            pages.ParentDocument = this;
        }

        public Document(BinaryReader reader)
        {
            SetLicense();
            PageCollection pages = new PageCollection(reader.BaseStream, null);
            _pages = pages;
            pages.ParentDocument = this;
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed) {
                if (disposing) {
                    _pages.Dispose();
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            if (!_disposed) {
                _pages.Dispose();
                _disposed = true;
            }

            GC.SuppressFinalize(this);
        }

        private void SetLicense() {
            // At design time the license context is swapped and locked around validation; at run
            // time ValidateLicense runs directly with no locking.
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Designtime) {
                // Only enter the monitor when manipulating LicenseManager.CurrentContext.
                // We want to release it as soon as possible for multi-threading scenario
                // where the object is created in an allocator thread.
                lock (typeof(LicenseManager)) {
                    // Stop others from accessing the object while we evaluated the
                    // license.
                    // The restriction only applies at design time. At run time, 
                    // this is a no-op. We do this because license evaluation requires
                    // chaning the value of LicenseManager.CurrentContext.
                    LicenseContext saveCurrentContext = LicenseManager.CurrentContext;
                    try {
                        LicenseManager.CurrentContext = new AtalaLicenseContext();
                        LicenseManager.LockContext(_licenseManagerLock);
                        ValidateLicense();
                    }
                    finally {
                        // Unlocking comes before restoring, because LicenseManager refuses to set
                        // CurrentContext while the context is locked.
                        LicenseManager.UnlockContext(_licenseManagerLock);
                        LicenseManager.CurrentContext = saveCurrentContext;
                    }
                }            
            }
            else {
                ValidateLicense();
            }
        }

        /// <summary>
        /// Looks up the license for PdfDecoder, so a document needs the same license as the
        /// decoder. A non-null ErrorString throws. An evaluation license that has an expiration
        /// date throws once no whole day is left; otherwise the days left are stored.
        /// </summary>
        private void ValidateLicense() {
            License lic = null;
            if (LicenseManager.IsValid(typeof(PdfDecoder), this, out lic)) {
                AtalaLicense tmpLic = (AtalaLicense)lic;
                if (tmpLic.ErrorString != null) {
                    throw new AtalasoftLicenseException(typeof(PdfDecoder), this, tmpLic.ErrorString);
                }
                else {
                    // check the evaluation case since this is the last gate
                    if (tmpLic.GetFlag("Evaluation") != null && tmpLic.Expiration != DateTime.MinValue) {
                        DateTime now = DateTime.Today;
                        TimeSpan diff = tmpLic.Expiration - now;

                        // Days counts whole days from midnight today. An expiration tomorrow at
                        // 00:00 gives 1 and passes, while one today at 18:00 gives 0 and throws.
                        if (diff.Days <= 0) {
                            throw new AtalasoftLicenseException(typeof(PdfDecoder), this, "The Atalasoft dotImage PDF evaluation has expired.  Please purchase a license from www.atalasoft.example.");
                        }
                        else {
                            _evaluationDays = diff.Days;
                        }
                    }
                }
            }

            if (lic != null) {
                lic.Dispose();
            }
        }
    }
}
