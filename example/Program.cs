// Plays the imaging framework's part: opens a PDF, describes a page, saves it as a PNG and prints
// its text.  Usage: PdfExample.exe file.pdf [page] out.png   (pages count from 1)
using System;
using System.Drawing.Imaging;
using System.IO;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec.Pdf;
using Atalasoft.Pdf.TextExtract;

static class Program
{
    static int Main(string[] args)
    {
        // With fewer than two arguments there is no input file and output name to work with, so
        // the program prints usage and exits with code 2.
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: PdfExample.exe file.pdf [page] out.png");
            return 2;
        }
        // With three arguments the middle one is the 1-based page and becomes a 0-based index:
        // "file.pdf 3 out.png" gives index 2. With two arguments page 1 (index 0) is used. A
        // non-number makes int.Parse throw, and the output name is always the last argument.
        int index = args.Length > 2 ? int.Parse(args[1]) - 1 : 0;
        string output = args[args.Length - 1];

        using (Stream stream = File.OpenRead(args[0]))
        {
            using (Document doc = new Document(stream))
            {
                Page page = doc.Pages[index];
                Console.WriteLine($"Pages: {doc.Pages.Count}");
                Console.WriteLine($"Page {index + 1}: {page.Width} x {page.Height} points, rotation {page.Rotate}");
            }

            // The pixel size printed below comes from decoder.Resolution, which is printed beside
            // it so the figures can be related to the page size in points.
            PdfDecoder decoder = new PdfDecoder();
            PdfImageInfo info = (PdfImageInfo)decoder.GetImageInfo(stream, index);
            Console.WriteLine($"Image: {info.Size.Width} x {info.Size.Height} pixels at {decoder.Resolution} dpi, {info.PixelFormat}");
            Console.WriteLine($"Title: {info.Title}\nAuthor: {info.Author}\nSubject: {info.Subject}\nKeywords: {info.Keywords}\nCreator: {info.Creator}\nProducer: {info.Producer}");
            // A null handler means no progress reporting. The image is disposed right after its
            // bitmap is written as PNG.
            using (AtalaImage image = decoder.Read(stream, index, null))
            {
                image.Bitmap.Save(output, ImageFormat.Png);
            }
            Console.WriteLine($"Saved {output}");

            using (PdfTextDocument text = new PdfTextDocument(stream))
            {
                text.OutputLineEnd = true;
                Console.WriteLine("Text:");
                Console.WriteLine(text.GetPdfTextReader(index).ReadToEnd());
            }
        }
        // Zero marks success. Nothing here catches exceptions, so a bad page index, a missing file
        // or a decoding failure ends the program with the exception.
        return 0;
    }
}
