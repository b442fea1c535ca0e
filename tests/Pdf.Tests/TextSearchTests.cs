/*
 * These tests cover text operations on page 0 of the document from TextTests.Open. GetFont finds
 * the font used by a given character index. GetBoundedSegments turns a rectangle into runs of
 * character indices. Find returns results that step forward and back through the matches. Indices
 * count characters from the start of the page's text.
 */
using Atalasoft.Pdf.TextExtract;
using Xunit;

namespace Pdf.Tests
{
    public class TextSearchTests
    {
        [Fact]
        public void GivesTheFontOfACharacter()
        {
            using (PdfTextDocument doc = TextTests.Open())
            {
                PdfTextFont helvetica = doc.GetPage(0).GetFont(0);
                // Character 13 is the first letter of "Second", the run checked below.
                PdfTextFont times = doc.GetPage(0).GetFont(13);
                Assert.Equal("Helvetica", helvetica.Name);
                Assert.Equal("Times-Roman", times.Name);
                Assert.True(helvetica.Ascent > 0 && times.Ascent > 0);
                // Descent is measured below the baseline, so it is zero or negative while ascent
                // is positive.
                Assert.True(helvetica.Descent <= 0 && times.Descent <= 0);
            }
        }

        [Fact]
        public void SegmentsCoverTheCharactersInsideTheRectangle()
        {
            using (PdfTextDocument doc = TextTests.Open())
            {
                // "Second" is set in 24-point Times from (72, 650) and ends near x 142.7.
                PdfTextSegment[] segments = doc.GetPage(0).GetBoundedSegments(70, 675, 143, 645);
                Assert.Single(segments);
                Assert.Equal(13, segments[0].Index);
                Assert.Equal(6, segments[0].Count);
                // A rectangle over both lines' first letters gives two runs.
                segments = doc.GetPage(0).GetBoundedSegments(70, 730, 85, 645);
                Assert.Equal(new[] { 0, 13 }, new[] { segments[0].Index, segments[1].Index });
                // A rectangle with no text in it gives an empty array.
                Assert.Empty(doc.GetPage(0).GetBoundedSegments(300, 300, 400, 200));
            }
        }

        [Fact]
        public void SearchStepsThroughTheHits()
        {
            using (PdfTextDocument doc = TextTests.Open())
            using (PdfSearchResults results = doc.GetPage(0).Find("apple", 0))
            {
                // The two hits start at 6 and 20 and are 5 characters each. FindNext past the last
                // hit returns false, and the following FindPrevious steps back to the hit at 6.
                Assert.True(results.FindNext());
                Assert.Equal(new[] { 6, 5 }, new[] { results.Index, results.Count });
                Assert.True(results.FindNext());
                Assert.Equal(new[] { 20, 5 }, new[] { results.Index, results.Count });
                Assert.False(results.FindNext());
                Assert.True(results.FindPrevious());
                Assert.Equal(6, results.Index);
            }
        }

        [Fact]
        public void SearchForAbsentTextFindsNothing()
        {
            using (PdfTextDocument doc = TextTests.Open())
            using (PdfSearchResults results = doc.GetPage(0).Find("pear", 0))
            using (PdfSearchResults empty = doc.GetPage(0).Find("", 0))
            {
                // Both an absent word and an empty search string find no hit.
                Assert.False(results.FindNext());
                Assert.False(empty.FindNext());
            }
        }
    }
}
