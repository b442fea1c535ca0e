using System;

namespace Atalasoft.Pdf.TextExtract
{
    /// <summary>
    /// Specifies a segment of text in a PDF document.
    /// </summary>
    public class PdfTextSegment
    {
        int _index;
        int _count;
        /// <summary>
        /// Index into the PDF document's character buffer.
        /// </summary>
        public int Index { get { return _index; } }
        /// <summary>
        /// Length of the text segment.
        /// </summary>
        public int Count { get { return _count; } }

        /// <summary>
        /// Index and count are taken as given and not checked against the buffer length.
        /// </summary>
        internal PdfTextSegment(int index, int count)
        {
            _index = index;
            _count = count;
        }
    }
}
