/*
 * These tests check Document and its PageCollection. A Document opened from a Stream and one
 * opened from a BinaryReader must report the same page sizes and rotations. The collection hands
 * back the same Page objects through its indexer, IndexOf, Contains and CopyTo. The tests also
 * cover that an encrypted file opens only with its password, that SingleImageOnly holds only for a
 * page of exactly one image, and that data which is not a PDF gives an empty collection instead of
 * an exception.
 */
using System.IO;
using Atalasoft.Imaging.Codec.Pdf;
using Xunit;

namespace Pdf.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void OpensPagesFromStreamAndReader()
        {
            using (Stream stream = File.OpenRead("Data/sample.pdf"))
            using (Document fromStream = new Document(stream))
            using (Document fromReader = new Document(new BinaryReader(File.OpenRead("Data/sample.pdf"))))
            {
                // Every assertion below runs once for each way of opening, so the two must give
                // identical results.
                foreach (Document doc in new[] { fromStream, fromReader })
                {
                    PageCollection pages = doc.Pages;
                    Assert.Equal(4, pages.Count);
                    Assert.Equal(new[] { 612.0, 792.0, 0 }, new[] { pages[0].Width, pages[0].Height, pages[0].Rotate });
                    Assert.Equal(new[] { 200.0, 100.0, 0 }, new[] { pages[1].Width, pages[1].Height, pages[1].Rotate });
                    // The third page is 400 x 300 turned a quarter: the engine reports its turned size.
                    Assert.Equal(new[] { 300.0, 400.0, 1 }, new[] { pages[2].Width, pages[2].Height, pages[2].Rotate });
                    // Assert.Same shows that CopyTo copies the very Page objects the indexer
                    // returns, not new wrappers.
                    Assert.Equal(2, pages.IndexOf(pages[2]));
                    Assert.True(pages.Contains(pages[3]));
                    Page[] copy = new Page[4];
                    pages.CopyTo(copy, 0);
                    Assert.Same(pages[1], copy[1]);
                }
                // Both documents read the same file, yet a page of one is not in the other, so
                // Contains matches page instances, not content.
                Assert.False(fromStream.Pages.Contains(fromReader.Pages[0]));
            }
        }

        [Fact]
        public void EncryptedDocumentNeedsItsPassword()
        {
            using (Stream stream = File.OpenRead("Data/encrypted.pdf"))
            {
                using (Document doc = new Document(stream, "secret"))
                {
                    Assert.Equal(4, doc.Pages.Count);
                    Assert.Equal(200.0, doc.Pages[1].Width);
                }
                // The stream is reused after the first Document is disposed. A wrong password and
                // no password both throw instead of giving an empty document.
                Assert.Throws<WrongPasswordException>(() => new Document(stream, "wrong"));
                Assert.Throws<WrongPasswordException>(() => new Document(stream));
            }
        }

        [Fact]
        public void SingleImageOnlyIsTrueForAPageOfOneImage()
        {
            using (Document doc = new Document(File.OpenRead("Data/sample.pdf")))
            {
                // Page 2 holds one image object. Page 3 holds two (see ExtractImagesTests) and
                // page 0 none, so both report false.
                Assert.True(doc.Pages[2].SingleImageOnly);
                Assert.False(doc.Pages[0].SingleImageOnly);
                Assert.False(doc.Pages[3].SingleImageOnly);
            }
        }

        [Fact]
        public void DataThatIsNoPdfGivesNoPages()
        {
            // Three bytes that form no PDF do not make the constructor throw; the document simply
            // has no pages.
            using (Document doc = new Document(new MemoryStream(new byte[] { 1, 2, 3 })))
            {
                Assert.Empty(doc.Pages);
            }
        }
    }
}
