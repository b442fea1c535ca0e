/*
 * Describes one page of a PDF as image information: pixel size, pixel format, dpi and frame count,
 * plus the document's Author, Creator, Keywords, Producer, Subject and Title strings. Everything
 * is read in the constructor from an open Document, so the object stays valid after that document
 * is disposed.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Atalasoft.Licensing;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Imaging.Codec.Pdf
{
    public class PdfImageInfo : ImageInfo
    {
        private string _author;
        private string _creator;
        private string _keywords;
        private string _producer;
        private string _subject;
        private string _title;

        /// <summary>
        /// The frame's size in pixels and pixel format at the resolution, the frame count and the
        /// document's information strings.
        /// </summary>
        internal unsafe PdfImageInfo(int resolution, Document doc, int frameIndex)
        {
            FoxitLibrary* library = Module1.GetFoxitLibrary();
            // The indexer loads the page if needed; a frameIndex outside the page range throws
            // from the page list.
            void* pdfPage = doc.Pages[frameIndex].PdfPage;
            void* pdf = doc.Pages.Pdf;
            int width, height;
            // The size comes back in pixels at the requested resolution, and that resolution is
            // also recorded below as square dpi.
            Module1.GetPageSizeInPixels(library, pdfPage, resolution, &width, &height);
            Size = new System.Drawing.Size(width, height);
            // The frame count is the number of pages in the document.
            FrameCount = doc.Pages.Count;
            PixelFormat = Module1.GetPixelFormatForPage(library, pdfPage, false);
            Resolution = new Dpi(resolution, resolution, ResolutionUnit.DotsPerInch);
            // Each key is looked up by name in the document's information, and the string is kept
            // as returned.
            _author = Module1.GetMetaText(library, pdf, "Author");
            _creator = Module1.GetMetaText(library, pdf, "Creator");
            _keywords = Module1.GetMetaText(library, pdf, "Keywords");
            _producer = Module1.GetMetaText(library, pdf, "Producer");
            _subject = Module1.GetMetaText(library, pdf, "Subject");
            _title = Module1.GetMetaText(library, pdf, "Title");
        }

        public string Author
        {
            get
            {
                return _author;
            }
        }

        public string Creator
        {
            get
            {
                return _creator;
            }
        }

        public string Keywords
        {
            get
            {
                return _keywords;
            }
        }

        public string Producer
        {
            get
            {
                return _producer;
            }
        }

        public string Subject
        {
            get
            {
                return _subject;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
        }
    }
}
