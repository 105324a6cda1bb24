using System.IO;
using System.Linq;
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Tests
{
    // Small inputs the tests make themselves: documents with one line of text a page, and a PNG image.
    static class TestFiles
    {
        public static readonly string DejaVuSans = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

        public static MemoryStream Document(params string[] pageTexts)
        {
            var doc = new PdfFixedDocument();
            var font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 12);
            foreach (var text in pageTexts)
                doc.Pages.Add().Graphics.DrawString(text, font, new PdfBrush(new PdfRgbColor(0, 0, 0)), 50, 50);
            var ms = new MemoryStream();
            doc.Save(ms);
            ms.Position = 0;
            return ms;
        }

        public static string[] PageTexts(Stream pdf)
        {
            pdf.Position = 0;
            var doc = new PdfFixedDocument(pdf);
            return Enumerable.Range(0, doc.Pages.Count).Select(i => new PdfContentExtractor(doc.Pages[i]).ExtractText().Trim()).ToArray();
        }

        // An 8-bit RGB PNG of one colour.
        public static byte[] Png(int width, int height, byte r, byte g, byte b)
            => TestImages.Png(width, height, 2, Enumerable.Repeat(new[] { r, g, b }, width * height).SelectMany(p => p).ToArray());
    }
}
