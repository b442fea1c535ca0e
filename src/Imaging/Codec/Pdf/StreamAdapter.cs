/*
 * Connects a managed Stream to a native PDF engine's file-access callbacks. The constructor
 * registers the adapter in a static id table and fills the engine's struct with the stream length,
 * a block-reader pointer and that id. The engine hands the id back to Read, which finds the
 * adapter under a lock and copies the requested bytes into native memory. Dispose unregisters the
 * id and closes any document handle set through SetPdf.
 */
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

        public unsafe StreamAdapter(Stream stream, FPDF_FILEACCESS* streamInfo) {
            _stream = stream;
            _disposed = false;
            _pdf = (void*)0;
            // Registration comes first because the returned id is what Param carries back to Read.
            _objectID = this.AddRealCallbacks();
            (*streamInfo).FileSize  = (uint)stream.Length;
            (*streamInfo).GetBlock  = Module1.GetBlockPointer;
            (*streamInfo).Param     = this._objectID;
        }

        /// <summary>
        /// The _disposed flag makes repeat calls do nothing; the disposing argument is not
        /// consulted, so both paths clean up alike.
        /// </summary>
        private unsafe void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing) {
            if(!_disposed) {
                // After removal, engine reads for this id find no adapter and return 0.
                this.RemoveRealCallback(_objectID);
                void* h = _pdf;
                if (h != (void*)0) {
                    Module1.CloseStreamDocumentLocked(Module1.GetFoxitStreamLibrary(), h);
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
        /// <summary>
        /// Ids start at 1 and only grow, shared across all adapters under the table lock.
        /// </summary>
        private static Int32     _IOCBId    = 0;

        private int AddRealCallbacks() {
            lock (_IOCBTable) {
                _IOCBId++;
                _IOCBTable[_IOCBId] = this;
                return _IOCBId;
            }
        }

        private void RemoveRealCallback(int objectID) {
            lock (_IOCBTable) {
                _IOCBTable.Remove(objectID);
            }
        }

        /// <summary>
        /// Serves the engine's read of count bytes at position from the stream of the adapter with
        /// this id; returns 1 when they were all read, else 0.
        /// </summary>
        public static int Read(IntPtr objectID, int position, IntPtr buffer, int count) {
            StreamAdapter adapter;
            lock (_IOCBTable) {
                adapter = (StreamAdapter)_IOCBTable[objectID.ToInt32()];
            }
            // A missing id gives null from the Hashtable, reported as a failed read.
            if (adapter == null) {
                return 0;
            }
            Stream stream = adapter._stream;
            byte[] data = new byte[count];
            int read = 0;
            stream.Position = position;
            // Stream.Read may return fewer bytes than asked; a zero return fails the whole read,
            // e.g. 100 bytes at position 950 of a 1000-byte stream gets 50, then 0.
            while (read < count) {
                int n = stream.Read(data, read, count - read);
                if (n == 0) {
                    return 0;
                }
                read += n;
            }
            Marshal.Copy(data, 0, buffer, count);
            return 1;
        }

        public void ForceFinalize() {
            GC.SuppressFinalize(this);
            this.Dispose(false);
        }

    }

}
