/*
 * This test checks Page.ExtractImages on page 3 of Data/sample.pdf. The page yields two images in
 * order, each with its own size, pixel format, pixel colours and placement matrix. A page without
 * images gives an empty array rather than null.
 */
using System.Drawing;
using System.IO;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec.Pdf;
using Xunit;

namespace Pdf.Tests
{
    public class ExtractImagesTests
    {
        [Fact]
        public void ExtractsEachImageWithItsPlacement()
        {
            using (Document doc = new Document(File.OpenRead("Data/sample.pdf")))
            {
                ExtractedImageInfo[] images = doc.Pages[3].ExtractImages();
                Assert.Equal(2, images.Length);

                AtalaImage rgb = images[0].Image;
                Assert.Equal(new Size(2, 2), new Size(rgb.Width, rgb.Height));
                Assert.Equal(PixelFormat.Pixel24bppBgr, rgb.PixelFormat);
                Assert.Equal(Color.Red.ToArgb(), rgb.Bitmap.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), rgb.Bitmap.GetPixel(1, 1).ToArgb());
                // The elements are the six matrix numbers a, b, c, d, e, f. The image is scaled to
                // 50 x 40 points and moved to (10, 20), so it covers x 10 to 60 and y 20 to 60,
                // where DrawTests expects red.
                Assert.Equal(new float[] { 50, 0, 0, 40, 10, 20 }, images[0].Transformation.Elements);

                AtalaImage gray = images[1].Image;
                Assert.Equal(new Size(3, 1), new Size(gray.Width, gray.Height));
                // The 8-bit gray image comes back as Pixel8bppIndexed with gray palette entries,
                // not as Pixel8bppGrayscale.
                Assert.Equal(PixelFormat.Pixel8bppIndexed, gray.PixelFormat);
                Assert.Equal(new[] { Color.FromArgb(0, 0, 0).ToArgb(), Color.FromArgb(128, 128, 128).ToArgb(), Color.White.ToArgb() },
                    new[] { gray.Bitmap.GetPixel(0, 0).ToArgb(), gray.Bitmap.GetPixel(1, 0).ToArgb(), gray.Bitmap.GetPixel(2, 0).ToArgb() });
                // Scale 60 x 30 and offset (100, 120) put this image at x 100 to 160 and y 120 to
                // 150.
                Assert.Equal(new float[] { 60, 0, 0, 30, 100, 120 }, images[1].Transformation.Elements);

                Assert.Empty(doc.Pages[0].ExtractImages());
            }
        }
    }
}
