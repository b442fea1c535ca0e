using System;
using Atalasoft.Pdf;

namespace Atalasoft.Pdf.TextExtract
{
    /// <summary>
    /// Provides a simple TextReader like interface for PDF pages.
    /// </summary>
    public class PdfTextReader : System.IO.TextReader
    {
        PdfTextDocument _document;
        PdfTextPage _curPage;
        int _curPageNum;
        int _endPageNum;
        int _offset;
        int _endOfPage;
        bool _disposed;
        int _next = NoChar;

        /// <summary>
        /// Marks that no character has been looked ahead by Peek.
        /// </summary>
        const int NoChar = -2;

        bool _lineEnd = false;
        bool _pageEnd = false;
        /// <summary>
        /// If true then Read will output 10 (ASCII LF) at the end of each line.
        /// </summary>
        public bool OutputLineEnd { get { return _lineEnd; } set { _lineEnd = value; } }
        /// <summary>
        /// If true then Read will import 12 (ASCII FF) at the end of each page. When a page ends
        /// with a line end the output will be line end followed by page end; there will not be one line end for
        /// the end of the page's content and a second line end for the page end.
        /// </summary>
        public bool OutputPageEnd { get { return _pageEnd; } set { _pageEnd = value; } }
        /// <summary>
        /// Yields the next character in page order, or false once the last page in range is used
        /// up. Loops so that skipped line-break characters never produce output.
        /// </summary>
        bool GetChar(out char outChr)
        {
            while (true)
            {

                // Also reached on the first call whenever _offset starts equal to _endOfPage, so
                // the first page is loaded here.
                if (_offset >= _endOfPage)
                {
                    // The end page is inclusive; stopping is tested before the increment, so
                    // GetPage is never asked for a page past _endPageNum.
                    if (_curPageNum == _endPageNum)
                    {
                        outChr = (char)0;
                        return false;
                    }
                    _curPageNum++;
                    _curPage = _document.GetPage(_curPageNum);

                    _endOfPage = _curPage.CharCount;
                    _offset = 0;
                    // The form feed is returned before any character of the new page, so a page
                    // that ends in a line break yields LF then FF.
                    if (_pageEnd)
                    {
                        outChr = (char)12;
                        return true;
                    }
                    // An empty page has no character to read, so the offset is tested again.
                    continue;
                }

                char c = _curPage.CharAt(_offset++);
                // With OutputLineEnd off, CR and LF are dropped rather than replaced, so words on
                // adjacent lines run together.
                if (_lineEnd || (c != '\r' && c !='\n'))
                {
                    outChr = c;
                    return true;
                }
            }
        }

        /// <summary>
        /// Closes the TextReader and removes inner resources.
        /// </summary>
        public void ReleaseResources()
        {
            // Guards against running Dispose twice when this method is called repeatedly.
            if (!_disposed)
            {
                GC.SuppressFinalize(this);
                Dispose(true);
            }

        }
		
		PdfTextReader()
		{
		}

        /// <summary>
        /// Reads pages startPage to endPage, both included; the first page is loaded by the first
        /// read.
        /// </summary>
        internal PdfTextReader(PdfTextDocument document, int startPage, int endPage)
        {
            _document = document;
            _curPageNum = startPage - 1;
            _endPageNum = endPage;
            _offset = 0;
            _endOfPage = 0;
        }

        public override int Peek()
        {
            char c;
            if (_next == NoChar)
            {
                _next = GetChar(out c) ? c : -1;
            }
            return _next;
        }

        public override int Read()
        {
            int c = Peek();
            _next = NoChar;
            return c;
        }

        protected override void Dispose(bool disposing)
        {
            _disposed = true;
            base.Dispose(disposing);
        }
    }
}
