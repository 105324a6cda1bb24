using System.IO;
using MivaFen.Graphics;
using Mivoza.Graphics.Skia;
namespace MivaFen.Rendering.Tests {
public class Probe {
  [Xunit.Fact] public void P() {
    var sw = System.Diagnostics.Stopwatch.StartNew();
    var doc = new PdfFixedDocument();
    PdfPage page = doc.Pages.Add(); page.Width = 420; page.Height = 300;
    var b = new PdfBrush(new PdfRgbColor(0, 0, 0));
    int y = 10;
    foreach (PdfStandardFontFace f in System.Enum.GetValues(typeof(PdfStandardFontFace)))
    { page.Graphics.DrawString(f + ": Quick brown fox, (jumps) 0123 éü \u20ac!", new PdfStandardFont(f, 12), b, 10, y); y += 18; }
    var pdf = new MemoryStream(); doc.Save(pdf); pdf.Position = 0;
    var png = new MemoryStream();
    new PdfPageRenderer(new PdfFixedDocument(pdf).Pages[0]) { GraphicRenderer = new SkiaRenderer() }.ConvertPageToImage(144, png, PdfPageImageFormat.Png);
    File.WriteAllBytes("/tmp/stdfonts-all.png", png.ToArray());
    System.Console.Error.WriteLine("PROBE ms " + sw.ElapsedMilliseconds);
  }
}}
