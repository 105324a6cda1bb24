using System.IO;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering;
using Mivoza.Graphics.Skia;
using Xunit;
namespace MivaFen.Rendering.Tests
{
    public class Scratch
    {
        [Fact]
        public void Dump()
        {
            var doc = new PdfFixedDocument();
            var page = doc.Pages.Add(); page.Width = 300; page.Height = 150;
            page.Graphics.DrawString("HAB", new PdfStandardFont(PdfStandardFontFace.Helvetica, 40), new PdfBrush(new PdfRgbColor(0, 0, 0)), 10, 10);
            using (var ttf = File.OpenRead(MivaFen.Tests.TestFiles.DejaVuSans))
                page.Graphics.DrawString("DAB", new PdfUnicodeTrueTypeFont(ttf, 40, true), new PdfBrush(new PdfRgbColor(0, 0, 0)), 10, 80);
            var ms = new MemoryStream(); doc.Save(ms); File.WriteAllBytes("/tmp/r2/doc2.pdf", ms.ToArray()); ms.Position = 0;
            doc = new PdfFixedDocument(ms);
            var renderer = new PdfPageRenderer(doc.Pages[0]) { GraphicRenderer = new SkiaRenderer() };
            var s = new PdfRendererSettings(72, 72) { ErrorHandling = PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue };
            var png = new MemoryStream();
            renderer.ConvertPageToImage(png, PdfPageImageFormat.Png, s); File.WriteAllBytes("/tmp/r2/scratch.png", png.ToArray());
            File.WriteAllText("/tmp/r2/errors.txt", string.Join("\n", (renderer.RenderingErrors ?? new PdfRenderingError[0]).Select(e => e.ErrorType + ": " + e.Message)));
        }
    }
}
