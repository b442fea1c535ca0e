using System;

namespace Atalasoft.Pdf.TextExtract {
    public unsafe class PdfSearchResults : IDisposable {
        private void* _handle;
        private bool _hasResults = false;
        private bool _disposed = false;

        protected virtual void Dispose(bool disposing) {
            if (!_disposed) {
                _disposed = true;

                // The native search handle is closed at most once, guarded by the disposed flag.
                Module1.FPDFText_FindClose(_handle);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This object takes over the handle and closes it on Dispose.
        /// </summary>
        internal PdfSearchResults(void* handle) {
            _handle = handle;
        }
    }
}
