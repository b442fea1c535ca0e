using System.Runtime.InteropServices;
using System.Collections;
using System;
using System.IO;

namespace Atalasoft.Imaging.Codec.Pdf {
    internal partial class StreamAdapter : IDisposable {
        private Stream          _stream;
        private int             _objectID;
        private bool            _disposed;
        private unsafe void*    _pdf;

        /// <summary>
        /// The stream must support Length, and FileSize is a uint, so lengths are only kept
        /// correctly up to 4 GB.
        /// </summary>
        public unsafe StreamAdapter(Stream stream, FPDF_FILEACCESS* streamInfo) {
            _stream = stream;
            _disposed = false;
            _pdf = (void*)0;
            // This id goes to the engine as Param and is removed again on dispose.
            _objectID = this.AddRealCallbacks();
            (*streamInfo).FileSize  = (uint)stream.Length;
            (*streamInfo).GetBlock  = Module1.ob;
            (*streamInfo).Param     = this._objectID;
        }

        private unsafe void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing) {
            // The flag makes repeated Dispose or ForceFinalize calls no-ops, so the callback is
            // removed and the document closed at most once.
            if(!_disposed) {
                this.RemoveRealCallback(_objectID);
                void* h = _pdf;
                if (h != (void*)0) {
                    Module1.CloseStreamDocumentLocked(Module1.tc(), h);
                    _pdf = (void*)0;
                }
                _disposed = true;
            }
        }

        public virtual void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public unsafe void* GetPdf() { return _pdf; }

        public unsafe void SetPdf(void* pdf) { _pdf = pdf; }

        public Stream OriginalStream {
            get { return _stream; }
        }

        private static Hashtable _IOCBTable = new Hashtable();
        private static Int32     _IOCBId    = 0;

        public void ForceFinalize() {
            GC.SuppressFinalize(this);
            this.Dispose(false);
        }

    }

}
