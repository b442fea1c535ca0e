/*
 * Owns one opened PDF: the native file-access block, the stream adapter built on it, and a list of
 * Page objects filled lazily. The constructor only opens the stream. Page entries appear when
 * ParentDocument is set, and a page's native handle is loaded the first time the indexer or the
 * page itself asks for it. Dispose closes every loaded page, then disposes the adapter, and frees
 * the block the adapter was built on last.
 */
using System;
using System.Resources;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

using Atalasoft.Imaging;
using System.Collections;

namespace Atalasoft.Imaging.Codec.Pdf
{
    public unsafe partial class Pages : ReadOnlyCollectionBase, System.IDisposable
    {
        private StreamAdapter _streamAdapter;
        private FPDF_FILEACCESS* _streamInfo;
        private std.StdVectorBase* _pdfPages;
        private Document _parentDocument = null;
        /// <summary>
        /// Zero until MakePages runs, and stays zero when the document did not open.
        /// </summary>
        private int _pageCount;
        private bool _disposed;

        /// <summary>
        /// Allocates the native file-access block that the stream adapter fills in; the password
        /// may be null.
        /// </summary>
        private void ConstructStream(Stream stream, string password)
        {
            FoxitLibrary* library = Module1.GetFoxitLibrary();
            // Raw native memory sized for FPDF_FILEACCESS; Dispose frees it with the matching
            // delete.
            _streamInfo = (FPDF_FILEACCESS*)Module1.@new((uint)sizeof(FPDF_FILEACCESS));
            _streamAdapter = Module1.CreateStreamAdapter(library, stream, _streamInfo, password);
        }

        [Obsolete("Please use PageCollection object")]
        public Pages(Stream stream, string password)
        {
            _streamAdapter = null;
            _streamInfo = null;
            _pdfPages = null;
            _parentDocument = null;
            _pageCount = 0;
            _disposed = false;

            ConstructStream(stream, password);
        }

        /// <summary>
        /// The bool only selects this overload; its value is not read.
        /// </summary>
        internal Pages(Stream stream, string password, bool isInternal)
        {
            _streamAdapter = null;
            _streamInfo = null;
            _pdfPages = null;
            _parentDocument = null;
            _pageCount = 0;
            _disposed = false;

            ConstructStream(stream, password);
        }

        internal int PageCount
        {
            get
            {
                return _pageCount;
            }
        }

        internal Document ParentDocument
        {
            get
            {
                return _parentDocument;
            }
            set
            {
                _parentDocument = value;
                // Assigning the parent is what creates the page entries, which is why the Document
                // constructors do it right after construction.
                MakePages(value);
            }
        }

        internal void* Pdf
        {
            get
            {
                return _streamAdapter.GetPdf();
            }
        }

        /// <summary>
        /// One unloaded page per page of the document; none when the document did not open.
        /// </summary>
        private void MakePages(Document document)
        {
            void* pdf = _streamAdapter.GetPdf();
            if (pdf != null)
            {
                // Each Page receives the document so it can later find its own index and load
                // itself.
                _pageCount = Module1.GetPageCount(Module1.GetFoxitLibrary(), pdf);
                for (int i = 0; i < _pageCount; i++)
                {
                    InnerList.Add(new Page(document));
                }
            }
        }

        /// <summary>
        /// A page that is already loaded keeps its handle. Otherwise the page at this index is
        /// loaded and its size is read. An index outside 0 to Count-1 throws from the list.
        /// </summary>
        internal void LoadPage(int index)
        {
            Page page = (Page)InnerList[index];
            if (!page.IsLoaded)
            {
                page.LoadPage(Module1.LoadPageLocked(Module1.GetFoxitLibrary(), _streamAdapter.GetPdf(), index));
            }
        }

        /// <summary>
        /// Closes the loaded pages, then the document, then frees the file-access block.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Set first, so any later call does nothing.
                _disposed = true;
                FoxitLibrary* library = Module1.GetFoxitLibrary();
                foreach (Page page in InnerList)
                {
                    if (page.IsLoaded)
                    {
                        Module1.ClosePageLocked(library, page.PdfPage);
                    }
                }

                // The adapter is touched only on the disposing path, while the native block below
                // is freed on both paths.
                if (disposing)
                {
                    _streamAdapter.Dispose();
                }

                Module1.delete(_streamInfo);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        static Pages()
        {
            Module1.ReleaseFoxitLibrary(Module1.GetFoxitLibrary());
        }

        public Page this[int index]
        {
            get
            {
                // Loads the page before returning it, so the returned page has already been
                // through LoadPage.
                LoadPage(index);

                return (Page)InnerList[index];
            }
        }

        public bool Contains(Page page)
        {
            return InnerList.Contains(page);
        }

        public int IndexOf(Page page)
        {
            return InnerList.IndexOf(page);
        }

        public virtual void CopyTo(Page[] dest, int index)
        {
            InnerList.CopyTo(dest, index);
        }
    }
}
