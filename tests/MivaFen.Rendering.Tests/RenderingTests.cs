using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using Mivoza.Graphics.Skia;
using Xunit;

namespace MivaFen.Rendering.Tests
{
    public class RenderingTests
    {
        // A page with a red filled rectangle, a blue stroked rectangle, Helvetica and DejaVu text and
        // a green PNG image (page 200 x 100 points).
        static PdfFixedDocument Drawn(int pages = 1)
        {
            var doc = new PdfFixedDocument();
            for (int i = 0; i < pages; i++)
            {
                PdfPage page = doc.Pages.Add();
                page.Width = 200;
                page.Height = 100;
                PdfGraphics g = page.Graphics;
                g.DrawRectangle(new PdfBrush(new PdfRgbColor(255, 0, 0)), 10, 10, 60, 40);
                g.DrawRectangle(new PdfPen(new PdfRgbColor(0, 0, 255), 3), 80, 10, 50, 40);
                g.DrawString("Helvetica", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(new PdfRgbColor(0, 0, 0)), 10, 60);
                using (var ttf = File.OpenRead(MivaFen.Tests.TestFiles.DejaVuSans))
                    g.DrawString("DejaVu Жж", new PdfUnicodeTrueTypeFont(ttf, 12, true), new PdfBrush(new PdfRgbColor(0, 0, 0)), 10, 78);
                g.DrawImage(new PdfPngImage(new MemoryStream(MivaFen.Tests.TestFiles.Png(4, 4, 0, 200, 0))), 150, 10, 40, 40);
            }
            var ms = new MemoryStream();
            doc.Save(ms);
            ms.Position = 0;
            return new PdfFixedDocument(ms);
        }

        [Fact]
        public void PageRendersToPngAtDpi()
        {
            var renderer = new PdfPageRenderer(Drawn().Pages[0]) { GraphicRenderer = new SkiaRenderer() };
            var png = new MemoryStream();
            PdfSize size = renderer.ConvertPageToImage(144, png, PdfPageImageFormat.Png);
            File.WriteAllBytes("/tmp/r2/page.png", png.ToArray());
            Assert.Equal(400, size.Width);
            Assert.Equal(200, size.Height);
        }
    }
}
