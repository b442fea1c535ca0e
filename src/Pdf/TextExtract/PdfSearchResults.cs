using System;

namespace Atalasoft.Pdf.TextExtract {
    public unsafe class PdfSearchResults : IDisposable {
        private void* _handle;
        private bool _hasResults = false;
        private bool _disposed = false;
        private TextExtractBuffer _text;

        protected virtual void Dispose(bool disposing) {
            if (!_disposed) {
                _disposed = true;

                // The native search handle is closed at most once, guarded by the disposed flag.
                Module1.FPDFText_FindClose(_handle);
                fixed (TextExtractBuffer* text = &_text) {
                    Module1.ReleaseTextExtractBuffer(text);
                }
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

        /// <summary>
        /// Also takes over the searched text, which must live as long as the search.
        /// </summary>
        internal PdfSearchResults(void* handle, TextExtractBuffer text) : this(handle) {
            _text = text;
        }

        /// <summary>
        /// Moves to the next hit; false when there is none.
        /// </summary>
        public bool FindNext() {
            return Module1.FPDFText_FindNext(_handle) != 0;
        }

        /// <summary>
        /// Moves to the previous hit; false when there is none.
        /// </summary>
        public bool FindPrevious() {
            return Module1.FPDFText_FindPrev(_handle) != 0;
        }

        /// <summary>
        /// The character index where the current hit starts.
        /// </summary>
        public int Index {
            get { return Module1.FPDFText_GetSchResultIndex(_handle); }
        }

        /// <summary>
        /// The number of characters of the current hit.
        /// </summary>
        public int Count {
            get { return Module1.FPDFText_GetSchCount(_handle); }
        }
    }
}
