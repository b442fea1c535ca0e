/*
 * These tests draw pages of Data/sample.pdf with Page.Draw onto a GDI+ bitmap at 72 dpi, so page
 * points map one to one onto pixels. The Draw helper clears a 200 x 200 bitmap to lime before
 * drawing. Any pixel the chosen page box does not cover therefore stays lime, which shows how far
 * the drawing reached. The tests check placement, that banded drawing matches a single pass, and
 * which area each page boundary produces.
 */
using System.Drawing;
using System.IO;
using Atalasoft.Imaging.Codec.Pdf;
using Xunit;

namespace Pdf.Tests
{
    public class DrawTests
    {
        private static Bitmap Draw(int pageIndex, PageBoundary boundary, int bandSize)
        {
            Bitmap bitmap = new Bitmap(200, 200);
            // The expected pixel positions assume one point per pixel, which this resolution
            // gives.
            bitmap.SetResolution(72, 72);
            using (Document doc = new Document(File.OpenRead("Data/sample.pdf")))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.Lime);
                // A band size of -1 is the single-band case that the banded drawing is compared
                // against.
                doc.Pages[pageIndex].Draw(graphics, boundary, null, bandSize);
            }
            return bitmap;
        }

        [Fact]
        public void DrawsThePageWhereItBelongs()
        {
            Bitmap bitmap = new Bitmap(200, 100);
            bitmap.SetResolution(72, 72);
            using (Document doc = new Document(File.OpenRead("Data/sample.pdf")))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // With no boundary or bands given, page 1 fills the 200 x 100 bitmap exactly. The
                // red square and the blue annotation land at the same pixels as in DecoderTests at
                // 72 dpi.
                doc.Pages[1].Draw(graphics);
            }
            Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(30, 50).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(150, 70).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 20).ToArgb());
        }

        [Fact]
        public void BandsGiveTheSamePictureAsOneBand()
        {
            // A band size of 30 must give the same value for every one of the 40000 pixels, lime
            // background included.
            Bitmap whole = Draw(3, PageBoundary.Default, -1);
            Bitmap banded = Draw(3, PageBoundary.Default, 30);
            for (int y = 0; y < 200; y++)
            {
                for (int x = 0; x < 200; x++)
                {
                    Assert.Equal(whole.GetPixel(x, y), banded.GetPixel(x, y));
                }
            }
            // The red image stands at x 10-60, y 20-60 of the page (y up).
            Assert.Equal(Color.Red.ToArgb(), whole.GetPixel(20, 170).ToArgb());
        }

        [Fact]
        public void DrawsOnlyTheChosenBox()
        {
            // The trim box is the page's upper right quarter; the gray image starts at its left
            // edge, 50 points below its top, with a black third first. The crop box ends at x 130,
            // inside the image's middle (gray) third.
            Bitmap trim = Draw(3, PageBoundary.TrimBox, -1);
            Assert.Equal(Color.Black.ToArgb(), trim.GetPixel(10, 65).ToArgb());
            // The drawn area is only as large as the trim box, so (150, 150) lies outside it and
            // keeps the lime clear colour.
            Assert.Equal(Color.Lime.ToArgb(), trim.GetPixel(150, 150).ToArgb());
            Bitmap crop = Draw(3, PageBoundary.Default, -1);
            // With the crop box, x 10 falls on plain page before the image starts, so the pixel is
            // white. The image's black third appears further right, at x 110.
            Assert.Equal(Color.White.ToArgb(), crop.GetPixel(10, 65).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), crop.GetPixel(110, 65).ToArgb());
            // x 135 lies past the crop box's right edge at 130, so nothing is drawn there.
            Assert.Equal(Color.Lime.ToArgb(), crop.GetPixel(135, 65).ToArgb());
            Bitmap media = Draw(3, PageBoundary.MediaBox, -1);
            // The media box reaches past x 130, so the image's gray middle third shows at x 135.
            Assert.Equal(Color.FromArgb(128, 128, 128).ToArgb(), media.GetPixel(135, 65).ToArgb());
        }
    }
}
