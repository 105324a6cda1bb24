using System.IO;
using MivaFen;
using MivaFen.Graphics;
using Mivoza.Graphics.Skia;
using SkiaSharp;
using Xunit;

namespace MivaFen.Rendering.Tests
{
    public class StandardFontTests
    {
        // Helvetica, not embedded, is drawn from the built-in glyph tables (outlines and widths of
        // the system's URW base 35 font): each of four H's, 722/1000 em apart, is drawn.
        [Fact]
        public void NonEmbeddedStandardFontTextIsDrawn()
        {
            var doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            page.Width = 200;
            page.Height = 100;
            page.Graphics.DrawString("HHHH", new PdfStandardFont(PdfStandardFontFace.Helvetica, 36), new PdfBrush(new PdfRgbColor(0, 0, 0)), 10, 20);
            var pdf = new MemoryStream();
            doc.Save(pdf);
            pdf.Position = 0;
            var png = new MemoryStream();
            new PdfPageRenderer(new PdfFixedDocument(pdf).Pages[0]) { GraphicRenderer = new SkiaRenderer() }.ConvertPageToImage(72, png, PdfPageImageFormat.Png);
            SKBitmap bmp = SKBitmap.Decode(png.ToArray());

            for (int h = 0; h < 4; h++)
            {
                int dark = 0;
                for (int y = 20; y < 70; y++)
                    for (int x = 10 + h * 26; x < 36 + h * 26; x++)
                        if (bmp.GetPixel(x, y).Red < 100) dark++;
                Assert.InRange(dark, 150, 500);
            }
        }
    }
}
