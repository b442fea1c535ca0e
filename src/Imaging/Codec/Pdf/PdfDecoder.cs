/*
 * Decodes PDF pages into images for the imaging codec framework. Construction sets a 96 dpi
 * resolution, anti-alias smoothing, no password and default render settings, and then checks the
 * license. That check throws when the license is invalid or an evaluation has expired. Every
 * GetImageInfo or Read call opens its own Document on the stream with the current password, takes
 * what it needs and disposes the document before returning. No PDF state is kept between calls.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using Atalasoft.Licensing;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Imaging.Codec.Pdf
{
    [LicenseProvider(typeof(AtalaLicenseProvider))]
    public partial class PdfDecoder : MultiFramedImageDecoder, System.IDisposable
    {
        private static object _licenseManagerLock = new Object();
        /// <summary>
        /// Static, so every decoder shares it; after an evaluation check it holds the whole days
        /// left.
        /// </summary>
        private static int _evaluationDays = -1; // -1 means no license check yet performed.

        private bool _disposed = false;

        private int _resolution;
        private SmoothingMode _smoothingMode;
        private string _password;

        private RenderSettings _renderSettings;

        /// <summary>
        /// Bounds in dots per inch that the Resolution setter clamps to.
        /// </summary>
        public const int MINRESOLUTION = 1;
        public const int MAXRESOLUTION = 3600;

        /// <summary>
        /// Sealed, so subclasses add cleanup through Dispose(bool) instead.
        /// </summary>
        public sealed override void Dispose()
        {
            Dispose(true);
            
            // tell the system to not call finalize, as we don't need it.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only records disposal. The decoder's fields hold no native resources, since each
            // call opens and closes its own Document.
            if (!_disposed) {
                _disposed = true;
            }
        }

        /// <summary>
        /// Runs once before first use: it gets the library handle and passes it straight to the
        /// release call.
        /// </summary>
        static unsafe PdfDecoder()
        {
            Module1.ReleaseFoxitLibrary(Module1.GetFoxitLibrary());
        }

        public PdfDecoder() : base()
        {
            _resolution = GetDefaultResolution();
            _smoothingMode = SmoothingMode.AntiAlias;
            _password = null;
            _renderSettings = new RenderSettings();

            // The license check runs on every construction, so an expired evaluation stops new
            // decoders from being made.
            SetLicense();
        }

        public override ImageInfo GetImageInfo(Stream stream, int frameIndex)
        {
            Document doc = null;
            
            try {
                // Opening the Document runs its own license check as well.
                doc = new Document(stream, _password);

                // PdfImageInfo copies the sizes, the pixel format and the metadata strings during
                // construction. That is why the document can be disposed in the finally block
                // before the caller uses the result.
                return new PdfImageInfo(_resolution, doc, frameIndex);
            }
            finally {
                if (doc != null) {
                    doc.Dispose();
                }
            }
        }

        public override ImageInfo GetImageInfo(Stream stream)
        {
            // default to the first frame
            return GetImageInfo(stream, 0);
        }

        public override AtalaImage Read(Stream stream, ProgressEventHandler progress)
        {
            // default to the first frame
            return Read(stream, 0, progress);
        }

        public override unsafe AtalaImage Read(Stream stream, int frameIndex, ProgressEventHandler progress)
        {
            Document doc = new Document(stream, _password);
            try {
                // Renders the frame at the decoder's resolution with its annotation settings. The
                // document is disposed once the bitmap is returned, and also when rendering
                // throws.
                return Module1.RenderFrameFromDocument(Module1.GetFoxitLibrary(), doc.Pages.Pdf, frameIndex, _smoothingMode, _resolution, (int)_renderSettings.AnnotationSettings);
            }
            finally {
                doc.Dispose();
            }
        }

        /// <summary>
        /// The display resolution cannot be asked of the system here; 96 dpi is what Document uses.
        /// </summary>
        private static int GetDefaultResolution()
        {
            return 96;
        }

        public string Password
        {
            get
            {
                return _password;
            }

            set
            {
                _password = value;
            }
        }

        public int Resolution
        {
            get
            {
                return _resolution;
            }

            set
            {
                // Out-of-range values are clamped rather than rejected: 0 becomes 1 and 5000
                // becomes 3600.
                if (value < MINRESOLUTION) {
                    _resolution = MINRESOLUTION;
                }
                else if (value > MAXRESOLUTION) {
                    _resolution = MAXRESOLUTION;
                }
                else {
                    _resolution = value;
                }
            }
        }

        [Obsolete("This property is ignored.")]
        public SmoothingMode SmoothingMode
        {
            get
            {
                return _smoothingMode;
            }

            set
            {
                _smoothingMode = value;
            }
        }

        /// <summary>
        /// Get-only, but the returned object is shared, so changing its AnnotationSettings affects
        /// later Read calls.
        /// </summary>
        public RenderSettings RenderSettings
        {
            get
            {
                return _renderSettings;
            }
        }

        private void SetLicense() {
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
                        // Unlocking comes before restoring, because LicenseManager rejects a new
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

        private void ValidateLicense() {
            License lic = null;
            // Uses the runtime type, so a subclass is validated as its own type, while the errors
            // still name PdfDecoder.
            if (LicenseManager.IsValid(this.GetType(), this, out lic)) {
                AtalaLicense tmpLic = (AtalaLicense)lic;
                if (tmpLic.ErrorString != null) {
                    throw new AtalasoftLicenseException(typeof(PdfDecoder), this, tmpLic.ErrorString);
                }
                else {
                    // check the evaluation case since this is the last gate
                    if (tmpLic.GetFlag("Evaluation") != null && tmpLic.Expiration != DateTime.MinValue) {
                        DateTime now = DateTime.Today;
                        TimeSpan diff = tmpLic.Expiration - now;

                        // An expiration at today's midnight gives 0 days and throws, so the check
                        // passes only while at least one whole day remains.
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
