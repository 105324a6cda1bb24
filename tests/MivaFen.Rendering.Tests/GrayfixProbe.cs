using System.IO; using System.Linq; using System.Text; using MivaFen; using MivaFen.Rendering; using MivaFen.Rendering.RenderingSurfaces; using Mivoza.Graphics.Skia; using Xunit;
namespace MivaFen.Rendering.Tests {
public class GrayfixProbe {
  [Fact] public void G() {
    var m = typeof(RenderingTests).GetMethod("RawPage", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Static);
    string form = "<< /Type /XObject /Subtype /Form /BBox [0 0 100 100] /Group << /S /Transparency /I true >> /Length 25 >>\nstream\n0 0 1 rg 10 10 50 50 re f\nendstream";
    var page = (PdfPage)m.Invoke(null, new object[] { "/GS0 gs /Fm0 Do 1 0 0 rg 70 70 20 20 re f", "/XObject << /Fm0 5 0 R >> /ExtGState << /GS0 6 0 R >>", new[] { form, "<< /ca 0.5 /CA 0.5 >>" } });
    for (int k = 0; k < 3; k++) {
    var r = new PdfPageRenderer(page) { GraphicRenderer = new SkiaRenderer() };
    var gray = r.CreateRenderingSurface<PdfGray8RenderingSurface>(72, 72);
    r.ConvertPageToImage(new MemoryStream(), PdfPageImageFormat.Tiff, new PdfRendererSettings(72, 72, gray));
    System.Console.WriteLine("GRAYFIX " + gray.Bitmap[60*100+30] + " " + gray.Bitmap[20*100+80] + " " + gray.Bitmap[5*100+5]);
    System.GC.Collect(); }
    var r2 = new PdfPageRenderer(page) { GraphicRenderer = new SkiaRenderer() }; var a = r2.CreateRenderingSurface<PdfArgbIntRenderingSurface>(72, 72); r2.ConvertPageToImage(new MemoryStream(), PdfPageImageFormat.Tiff, new PdfRendererSettings(72, 72, a)); System.Console.WriteLine("GRAYFIX argb " + a.Bitmap[60*100+30].ToString("X8") + " " + a.Bitmap[20*100+80].ToString("X8"));
  }
}}
