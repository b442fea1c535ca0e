/*
 * Gives access to the text of one loaded PDF page: its characters, fonts, character positions,
 * bounded text runs, search and page size. It holds two native handles, the page and its text
 * layer, which are closed by the PdfTextDocument that made it. Font lookup, bounded segments and
 * search run under the shared monitor object's lock.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Atalasoft.Imaging.Codec.Pdf;

namespace Atalasoft.Pdf.TextExtract
{
    public unsafe partial class PdfTextPage
    {
        private void* _pdfPage;
        private void* _textPage;
        private bool _disposed;

        internal PdfTextPage(void* pdfPage, void* textPage)
        {
            _pdfPage = pdfPage;
            _textPage = textPage;
        }

        public int CharCount
        {
            get
            {
                return Module1.FPDFText_CountChars(_textPage);
            }
        }

        public char CharAt(int index)
        {
            return (char)Module1.FPDFText_GetUnicode(_textPage, index);
        }

        /// <summary>
        /// The index of the character at the point (page coordinates, in points), or -1 when none
        /// lies within the tolerances.
        /// </summary>
        public int GetIndexFromPoint(PointF point, double xTolerance, double yTolerance)
        {
            return Module1.FPDFText_GetCharIndexAtPos(_textPage, point.X, point.Y, xTolerance, yTolerance);
        }

        /// <summary>
        /// The font of the character at the index.
        /// </summary>
        public PdfTextFont GetFont(int index)
        {
            lock (FoxitMonitor.Get())
            {
                // The font name is native memory. It is copied into a managed string and freed in
                // the finally block, even if building the PdfTextFont throws.
                void* font = Module1.FPDFText_GetFont(_textPage, index);
                sbyte* name = Module1.FPDFFont_GetName(font);
                try
                {
                    return new PdfTextFont(new string(name), Module1.FPDFFont_GetAscent(font), Module1.FPDFFont_GetDescent(font));
                }
                finally
                {
                    Module1.FPDF_FreeMemory(name);
                }
            }
        }

        /// <summary>
        /// The runs of characters inside the rectangle (page coordinates, in points).
        /// </summary>
        public PdfTextSegment[] GetBoundedSegments(double left, double top, double right, double bottom)
        {
            lock (FoxitMonitor.Get())
            {
                // Counting and fetching happen under one lock, so no other locked text call runs
                // between them. Each segment is a start index and a character count.
                PdfTextSegment[] segments = new PdfTextSegment[Module1.FPDFText_CountBoundedSegments(_textPage, left, top, right, bottom)];
                for (int i = 0; i < segments.Length; i++)
                {
                    int start, count;
                    Module1.FPDFText_GetBoundedSegment(_textPage, i, &start, &count);
                    segments[i] = new PdfTextSegment(start, count);
                }
                return segments;
            }
        }

        /// <summary>
        /// Starts a search for the text from the character index; step through the hits with the
        /// results' FindNext and FindPrevious. An empty text finds nothing.
        /// </summary>
        public PdfSearchResults Find(string text, int startIndex)
        {
            // Builds a zero-terminated UTF-16 copy of the text: text.Length + 1 code units of 2
            // bytes each. For example, "abc" takes 8 bytes, with a 0 at index 3.
            ushort* array = (ushort*)Module1.AllocateNativeArray((uint)(text.Length + 1) * 2);
            for (int i = 0; i < text.Length; i++)
            {
                array[i] = text[i];
            }
            array[text.Length] = 0;
            TextExtractBuffer buffer = default(TextExtractBuffer);
            // Ownership of this buffer passes to the returned PdfSearchResults, which releases it
            // when disposed.
            Module1.SetTextExtractBuffer(&buffer, array);
            lock (FoxitMonitor.Get())
            {
                // The flags argument is 0, and startIndex sets the character where the search
                // begins.
                return new PdfSearchResults(text.Length == 0 ? null : Module1.FPDFText_FindStart(_textPage, array, 0, startIndex), buffer);
            }
        }

        public double Width
        {
            get
            {
                // Read from the engine on each call rather than cached.
                return Module1.GetStreamPageWidth(Module1.GetFoxitStreamLibrary(), _pdfPage);
            }
        }

        public double Height
        {
            get
            {
                return Module1.GetStreamPageHeight(Module1.GetFoxitStreamLibrary(), _pdfPage);
            }
        }

        /// <summary>
        /// Uses the same tolerance for both axes.
        /// </summary>
        public int GetIndexFromPoint(PointF point, double tolerance)
        {
            return GetIndexFromPoint(point, tolerance, tolerance);
        }

        /// <summary>
        /// Only sets the flag; PdfTextDocument.DisposePages closes the native handles.
        /// </summary>
        protected internal void Dispose()
        {
            _disposed = true;
        }

        protected internal void* PdfPage
        {
            get { return _pdfPage; }
        }

        protected internal void* TextPage
        {
            get { return _textPage; }
        }
    }
}
