/*
 * These xUnit tests exercise PdfDecoder on Data/sample.pdf and Data/encrypted.pdf. They cover page
 * size and pixels at a chosen resolution, grayscale for a page without colour, clamping of the
 * resolution, drawing or hiding annotations, passwords, and image info with metadata. Every Read
 * opens the file anew and closes the stream once decoding returns. Settings stay on a decoder
 * instance between reads, so several tests change one property and read again to compare.
 */
using System.Drawing;
using System.IO;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec.Pdf;
using Xunit;

namespace Pdf.Tests
{
    public class DecoderTests
    {
        /// <summary>
        /// The stream is disposed as soon as Read returns, so the image handed back must already
        /// hold all its pixels.
        /// </summary>
        private static AtalaImage Read(PdfDecoder decoder, string file, int frame)
        {
            using (Stream stream = File.OpenRead(file))
            {
                return decoder.Read(stream, frame, null);
            }
        }

        [Fact]
        public void ReadsAPageAtTheResolution()
        {
            PdfDecoder decoder = new PdfDecoder();
            // At 72 dpi one point is one pixel, so frame 1, a 200 x 100 point page, comes out 200
            // x 100 pixels.
            decoder.Resolution = 72;
            using (AtalaImage image = Read(decoder, "Data/sample.pdf", 1))
            {
                Assert.Equal(new Size(200, 100), new Size(image.Width, image.Height));
                Assert.Equal(PixelFormat.Pixel24bppBgr, image.PixelFormat);
                // The red square covers x 20-80, y 20-60 of the page (y up), so pixel rows 40-80.
                Assert.Equal(Color.Red.ToArgb(), image.Bitmap.GetPixel(30, 50).ToArgb());
                // Pixel row 20 is page y 100 - 20 = 80, above the square's top at 60, so the pixel
                // is white.
                Assert.Equal(Color.White.ToArgb(), image.Bitmap.GetPixel(30, 20).ToArgb());
            }
            // Doubling the resolution doubles every coordinate. Pixel (60, 100) is page point (30,
            // 100 - 50) = (30, 50), inside the square. Pixel (60, 40) is page point (30, 80),
            // outside it.
            decoder.Resolution = 144;
            using (AtalaImage image = Read(decoder, "Data/sample.pdf", 1))
            {
                Assert.Equal(new Size(400, 200), new Size(image.Width, image.Height));
                Assert.Equal(Color.Red.ToArgb(), image.Bitmap.GetPixel(60, 100).ToArgb());
                Assert.Equal(Color.White.ToArgb(), image.Bitmap.GetPixel(60, 40).ToArgb());
            }
        }

        [Fact]
        public void PageWithoutColourIsGrayscale()
        {
            // Without a set resolution, page 0 (612 x 792 points) comes out 816 x 1056 pixels, a
            // factor of 4/3, which matches 96 dpi: 612 * 96 / 72 = 816.
            PdfDecoder decoder = new PdfDecoder();
            using (AtalaImage image = Read(decoder, "Data/sample.pdf", 0))
            {
                Assert.Equal(PixelFormat.Pixel8bppGrayscale, image.PixelFormat);
                Assert.Equal(new Size(816, 1056), new Size(image.Width, image.Height));
            }
        }

        [Fact]
        public void ResolutionIsClamped()
        {
            PdfDecoder decoder = new PdfDecoder();
            // A resolution of 0 still yields a non-empty image. For example, 1 dpi gives 200 / 72
            // = 2.8 and 100 / 72 = 1.4, which truncate to 2 x 1.
            decoder.Resolution = 0;
            using (AtalaImage image = Read(decoder, "Data/sample.pdf", 1))
            {
                Assert.Equal(new Size(2, 1), new Size(image.Width, image.Height));
            }
            // A value above the ceiling reads back as 3600. At 3600 dpi the 200 x 100 point page
            // is 200 * 50 = 10000 by 5000 pixels, checked through GetImageInfo rather than by
            // rendering that large a bitmap.
            decoder.Resolution = 5000;
            Assert.Equal(3600, decoder.Resolution);
            using (Stream stream = File.OpenRead("Data/sample.pdf"))
            {
                Assert.Equal(new Size(10000, 5000), decoder.GetImageInfo(stream, 1).Size);
            }
        }

        [Fact]
        public void AnnotationsAreDrawnUnlessTurnedOff()
        {
            // At 72 dpi, pixel (150, 70) is page point (150, 30), where the annotation paints
            // blue. With AnnotationSettings set to None the same pixel stays white.
            PdfDecoder decoder = new PdfDecoder();
            decoder.Resolution = 72;
            using (AtalaImage image = Read(decoder, "Data/sample.pdf", 1))
            {
                Assert.Equal(Color.Blue.ToArgb(), image.Bitmap.GetPixel(150, 70).ToArgb());
            }
            decoder.RenderSettings.AnnotationSettings = AnnotationRenderSettings.None;
            using (AtalaImage image = Read(decoder, "Data/sample.pdf", 1))
            {
                Assert.Equal(Color.White.ToArgb(), image.Bitmap.GetPixel(150, 70).ToArgb());
            }
        }

        [Fact]
        public void PasswordOpensAnEncryptedDocument()
        {
            PdfDecoder decoder = new PdfDecoder();
            decoder.Resolution = 72;
            // The password is applied when Read opens the file. Changing it on the same decoder
            // makes the next Read throw WrongPasswordException.
            decoder.Password = "secret";
            using (AtalaImage image = Read(decoder, "Data/encrypted.pdf", 1))
            {
                Assert.Equal(Color.Red.ToArgb(), image.Bitmap.GetPixel(30, 50).ToArgb());
            }
            decoder.Password = "wrong";
            Assert.Throws<WrongPasswordException>(() => Read(decoder, "Data/encrypted.pdf", 1));
        }

        [Fact]
        public void ImageInfoGivesSizeFramesAndMetadata()
        {
            PdfDecoder decoder = new PdfDecoder();
            using (Stream stream = File.OpenRead("Data/sample.pdf"))
            {
                // Without a frame index the size and format describe frame 0: 816 x 1056 at the
                // default resolution, grayscale. FrameCount still counts all four pages, and frame
                // 1, which holds colour, reports 24-bit BGR.
                PdfImageInfo info = (PdfImageInfo)decoder.GetImageInfo(stream);
                Assert.Equal(new Size(816, 1056), info.Size);
                Assert.Equal(4, info.FrameCount);
                Assert.Equal(PixelFormat.Pixel8bppGrayscale, info.PixelFormat);
                Assert.Equal(new[] { "Ann Author", "Hand", "alpha beta", "Python", "Testing", "Sample" },
                    new[] { info.Author, info.Creator, info.Keywords, info.Producer, info.Subject, info.Title });
                Assert.Equal(PixelFormat.Pixel24bppBgr, decoder.GetImageInfo(stream, 1).PixelFormat);
            }
        }
    }
}
