/*
 * Tests text extraction from a four-page sample PDF through PdfTextDocument: whole-document and
 * page-range readers, optional line and page markers, peeking, per-page character queries, and
 * opening an encrypted file. Every test opens its own document through Open and disposes it with
 * using, so no state is shared between tests.
 */
using System.Drawing;
using System.IO;
using Atalasoft.Imaging.Codec.Pdf;
using Atalasoft.Pdf.TextExtract;
using Xunit;

namespace Pdf.Tests
{
    public class TextTests
    {
        internal static PdfTextDocument Open()
        {
            return new PdfTextDocument(File.OpenRead("Data/sample.pdf"));
        }

        [Fact]
        public void ReadsTheTextOfAllPages()
        {
            using (PdfTextDocument doc = Open())
            {
                Assert.Equal(4, doc.PageCount);
                // With markers off, lines and pages are joined with nothing between them, so
                // "apple" runs straight into "Second".
                Assert.Equal("Hello appleSecond apple linePage two", doc.GetPdfTextReader().ReadToEnd());
            }
        }

        [Fact]
        public void MarksLineAndPageEndsWhenAsked()
        {
            using (PdfTextDocument doc = Open())
            {
                doc.OutputLineEnd = true;
                // The two arguments are the first and last page, both inclusive, so (0, 0) reads
                // page 0 only.
                PdfTextReader reader = doc.GetPdfTextReader(0, 0);
                Assert.Equal("Hello apple", reader.ReadLine());
                Assert.Equal("Second apple line", reader.ReadLine());
                // ReadLine returns null once the range is used up.
                Assert.Null(reader.ReadLine());
                doc.OutputLineEnd = false;
                doc.OutputPageEnd = true;
                // Each page, the empty ones too, starts with a form feed.
                Assert.Equal("\fHello appleSecond apple line\fPage two\f\f", doc.GetPdfTextReader().ReadToEnd());
            }
        }

        [Fact]
        public void ReadsTheChosenPages()
        {
            using (PdfTextDocument doc = Open())
            {
                Assert.Equal("Page two", doc.GetPdfTextReader(1).ReadToEnd());
                Assert.Equal("Hello appleSecond apple line", doc.GetPdfTextReader(0, 0).ReadToEnd());
                // A first page after the last page yields empty text rather than throwing.
                Assert.Equal("", doc.GetPdfTextReader(1, 0).ReadToEnd());
                // Pages 2 and 3 hold no text, which is why the form-feed string above ends in two
                // bare form feeds.
                Assert.Equal("", doc.GetPdfTextReader(2, 3).ReadToEnd());
            }
        }

        [Fact]
        public void PeekDoesNotUseUpTheCharacter()
        {
            using (PdfTextDocument doc = Open())
            {
                PdfTextReader reader = doc.GetPdfTextReader(1);
                Assert.Equal('P', reader.Peek());
                Assert.Equal('P', reader.Peek());
                Assert.Equal('P', reader.Read());
                Assert.Equal('a', reader.Peek());
                Assert.Equal("age two", reader.ReadToEnd());
                Assert.Equal(-1, reader.Peek());
                Assert.Equal(-1, reader.Read());
            }
        }

        [Fact]
        public void AnswersCharacterQueries()
        {
            using (PdfTextDocument doc = Open())
            {
                PdfTextPage page = doc.GetPage(0);
                // GetPage returns the same cached object for the same index.
                Assert.Same(page, doc.GetPage(0));
                Assert.Equal(612.0, page.Width);
                Assert.Equal(792.0, page.Height);
                Assert.Equal(30, page.CharCount);
                // 'S' at 13 puts two characters between the 11 of "Hello apple" and the 17 of
                // "Second apple line", which adds up to the count of 30.
                Assert.Equal('S', page.CharAt(13));
                // "Hello apple" is set in 24-point type from (72, 700).
                Assert.Equal(0, page.GetIndexFromPoint(new PointF(78, 708), 2));
                Assert.Equal(6, page.GetIndexFromPoint(new PointF(140, 705), 2, 2));
                // A point with no character near it returns -1.
                Assert.Equal(-1, page.GetIndexFromPoint(new PointF(500, 100), 2));
            }
        }

        [Fact]
        public void EncryptedDocumentNeedsItsPassword()
        {
            using (PdfTextDocument doc = new PdfTextDocument(File.OpenRead("Data/encrypted.pdf"), "secret"))
            {
                Assert.Equal("Page two", doc.GetPdfTextReader(1).ReadToEnd());
            }
            // A wrong password makes the constructor throw.
            Assert.Throws<WrongPasswordException>(() => new PdfTextDocument(File.OpenRead("Data/encrypted.pdf"), "wrong"));
        }
    }
}
