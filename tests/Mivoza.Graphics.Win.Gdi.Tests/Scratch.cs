using System.IO;
using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using Mivoza.Graphics.Gdi;
using Xunit;
namespace Mivoza.Graphics.Win.Gdi.Tests
{
    public class Scratch
    {
        static MemoryStream PngStream() { var b = new System.Drawing.Bitmap(4,4); for (int i=0;i<4;i++) for(int j=0;j<4;j++) b.SetPixel(i,j,System.Drawing.Color.FromArgb(255,200,0,(i*60))); var m = new MemoryStream(); b.Save(m, System.Drawing.Imaging.ImageFormat.Png); m.Position=0; return m; }
        [Fact]
        public void All()
        {
            var doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            page.Width = 200; page.Height = 200;
            PdfGraphics g = page.Graphics;
            g.DrawRectangle(new PdfHatchBrush(PdfHatchBrushStyle.Cross), 0, 0, 100, 100);
            var sh = new PdfAxialShading { StartColor = new PdfRgbColor(255, 0, 0), EndColor = new PdfRgbColor(0, 0, 255), StartPoint = new PdfPoint(100, 0), EndPoint = new PdfPoint(200, 0) };
            g.SaveGraphicsState(); var p = new PdfPath(); p.AddRectangle(100, 0, 100, 100); g.SetClip(p); g.DrawShading(sh); g.RestoreGraphicsState();
            var form = new PdfFormXObject(100, 100);
            form.TransparencyGroup = new PdfTransparencyGroup { Isolated = true };
            form.Graphics.DrawRectangle(new PdfBrush(new PdfRgbColor(0, 160, 0)), 10, 10, 80, 80);
            g.SaveGraphicsState();
            g.SetExtendedGraphicState(new PdfExtendedGraphicState { FillAlpha = 0.5 });
            g.DrawFormXObject(form, 0, 100, 100, 100);
            g.RestoreGraphicsState();
            var pen = new PdfPen(new PdfRgbColor(0, 0, 255), 3) { DashPattern = new double[] { 6, 3 } };
            g.DrawLine(pen, 0, 195, 200, 195);
            g.DrawImage(new PdfPngImage(PngStream()), 110, 110, 30, 30);
            g.DrawString("Hi", new PdfStandardFont(PdfStandardFontFace.Helvetica, 20), new PdfBrush(new PdfRgbColor(0, 0, 0)), 150, 110);
            // soft mask (luminosity): white left half -> visible, black right half -> hidden
            var maskForm = new PdfFormXObject(200, 200);
            maskForm.TransparencyGroup = new PdfTransparencyGroup { ColorSpace = new PdfRgbColorSpace() };
            maskForm.Graphics.DrawRectangle(new PdfBrush(new PdfRgbColor(255, 255, 255)), 0, 0, 170, 200);
            var gs = new PdfExtendedGraphicState();
            var sm = new PdfCosDictionary();
            sm[PdfNames.S] = new PdfCosName("/Luminosity");
            sm[PdfNames.G] = maskForm.CosDictionary;
            gs.CosDictionary[PdfNames.SMask] = sm;
            g.SaveGraphicsState(); g.SetExtendedGraphicState(gs);
            g.DrawRectangle(new PdfBrush(new PdfRgbColor(255, 0, 255)), 150, 150, 40, 40);
            g.RestoreGraphicsState();
            var ms = new MemoryStream(); doc.Save(ms); ms.Position = 0;
            File.WriteAllBytes("/tmp/gdi/scratch.pdf", ms.ToArray());
            var page2 = new PdfFixedDocument(ms).Pages[0];
            var renderer = new PdfPageRenderer(page2) { GraphicRenderer = new GdiRendererFactory().CreateRenderer() };
            var png = new MemoryStream();
            renderer.ConvertPageToImage(144, png, PdfPageImageFormat.Png);
            File.WriteAllBytes("/tmp/gdi/scratch.png", png.ToArray());
            foreach (var e in renderer.RenderingErrors) System.Console.WriteLine("ERR " + e.ErrorType + " " + e.Message);
        }
    }
}
