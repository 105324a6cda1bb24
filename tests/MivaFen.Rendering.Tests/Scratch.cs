using System.IO;
using System.Linq;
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
            var doc = (PdfFixedDocument)typeof(RenderingTests).GetMethod("Drawn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { 1 });
            var ms = new MemoryStream(); doc.Save(ms); File.WriteAllBytes("/tmp/r2/doc.pdf", ms.ToArray());
            var renderer = new PdfPageRenderer(doc.Pages[0]) { GraphicRenderer = new SkiaRenderer() };
            var s = new PdfRendererSettings(144, 144) { ErrorHandling = PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue };
            var png = new MemoryStream();
            renderer.ConvertPageToImage(png, PdfPageImageFormat.Png, s);
            File.WriteAllText("/tmp/r2/errors.txt", string.Join("\n", (renderer.RenderingErrors ?? new PdfRenderingError[0]).Select(e => e.ErrorType + ": " + e.Message)));
        }
    }
}
