using System;
using System.IO;
using System.Text;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using Mivoza.Graphics.Gdi;
using Xunit;

namespace Mivoza.Graphics.Win.Gdi.Tests
{
    // Inside Mivoza.Graphics the plain names Graphics and Color stand for other things.
    using Bitmap = System.Drawing.Bitmap;
    using Color = System.Drawing.Color;

    public class GdiRendererTests
    {
        // Draws a page, saves and reloads the document (so the renderer reads the page as a file holds
        // it), renders it to PNG through the GDI+ backend as a viewer does with the factory, and reads
        // the PNG back.
        static Bitmap Render(double width, double height, Action<PdfGraphics> draw, double dpi, out PdfSize size)
        {
            var doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            page.Width = width;
            page.Height = height;
            draw(page.Graphics);
            var pdf = new MemoryStream();
            doc.Save(pdf);
            pdf.Position = 0;

            var renderer = new PdfPageRenderer(new PdfFixedDocument(pdf).Pages[0]) { GraphicRenderer = new GdiRendererFactory().CreateRenderer() };
            var png = new MemoryStream();
            size = renderer.ConvertPageToImage(dpi, png, PdfPageImageFormat.Png);
            png.Position = 0;
            return new Bitmap(png);
        }

        [Fact]
        public void PageRendersToPngAtDpiWithFilledShapeColour()
        {
            PdfSize size;
            using (Bitmap image = Render(200, 100, g => g.DrawRectangle(new PdfBrush(new PdfRgbColor(255, 0, 0)), 10, 10, 60, 40), 144, out size))
            {
                Assert.Equal(400, size.Width);
                Assert.Equal(200, size.Height);
                Assert.Equal(400, image.Width);
                Assert.Equal(200, image.Height);
                // Inside the rectangle (10..70 x 10..50 points, 2 pixels a point) and outside it.
                Assert.Equal(Color.FromArgb(255, 255, 0, 0).ToArgb(), image.GetPixel(80, 60).ToArgb());
                Assert.Equal(Color.White.ToArgb(), image.GetPixel(300, 150).ToArgb());
            }
        }

        [Fact]
        public void ClipAndImageMaskPaintOnlyInside()
        {
            Action<PdfGraphics> draw = g =>
            {
                // A blue band across the top, clipped to the left half.
                g.SaveGraphicsState();
                var clip = new PdfPath();
                clip.AddRectangle(0, 0, 50, 100);
                g.SetClip(clip);
                g.DrawRectangle(new PdfBrush(new PdfRgbColor(0, 0, 255)), 0, 0, 100, 50);
                g.RestoreGraphicsState();

                // A 2 x 1 stencil mask (samples 0 and 1) painted green over the bottom band.
                var bits = new PdfRawImage(new MemoryStream(new byte[] { 0x40 })) { Width = 2, Height = 1, BitsPerComponent = 1, ColorSpace = new PdfGrayColorSpace() };
                g.DrawStencilMask(new PdfStencilMask(bits), new PdfBrush(new PdfRgbColor(0, 255, 0)), 0, 60, 100, 40);
            };

            PdfSize size;
            using (Bitmap image = Render(100, 100, draw, 72, out size))
            {
                Assert.Equal(Color.FromArgb(255, 0, 0, 255).ToArgb(), image.GetPixel(25, 25).ToArgb());
                Assert.Equal(Color.White.ToArgb(), image.GetPixel(75, 25).ToArgb());
                // Sample 0 paints (the default /Decode [0 1] of an image mask), sample 1 leaves the page.
                Assert.Equal(Color.FromArgb(255, 0, 255, 0).ToArgb(), image.GetPixel(25, 80).ToArgb());
                Assert.Equal(Color.White.ToArgb(), image.GetPixel(75, 80).ToArgb());
            }
        }

        // Renders a 200 x 100 page with a red rectangle (10..70 x 10..50) at 72 dpi into a surface of kind T.
        static T RenderRedRectangleInto<T>() where T : PdfRenderingSurface, new()
        {
            var doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            page.Width = 200;
            page.Height = 100;
            page.Graphics.DrawRectangle(new PdfBrush(new PdfRgbColor(255, 0, 0)), 10, 10, 60, 40);
            var renderer = new PdfPageRenderer(page) { GraphicRenderer = new GdiRendererFactory().CreateRenderer() };
            var surface = renderer.CreateRenderingSurface<T>(72, 72);
            renderer.ConvertPageToImage(new PdfRendererSettings(72, 72, surface));
            return surface;
        }

        [Fact]
        public void PageRendersIntoAThreeByteRgbSurface()
        {
            // The 24-bit surface PdfDocumentRenderer makes by default; GDI+ draws it in a BGRA copy.
            var rgb = RenderRedRectangleInto<PdfRgbRenderingSurface>();

            Assert.Equal(new byte[] { 255, 0, 0 }, new ArraySegment<byte>(rgb.Bitmap, (30 * 200 + 40) * 3, 3));
            Assert.Equal(new byte[] { 255, 255, 255 }, new ArraySegment<byte>(rgb.Bitmap, (80 * 200 + 150) * 3, 3));
        }

        [Fact]
        public void PageRendersIntoAGray8Surface()
        {
            // Also the surface PdfPageRenderer draws a black-and-white page into; GDI+ draws it in a
            // BGRA copy turned into grey by luminance at the end.
            var gray = RenderRedRectangleInto<PdfGray8RenderingSurface>();

            Assert.Equal(54, gray.Bitmap[30 * 200 + 40]);   // red's luma, as Skia draws it
            Assert.Equal(255, gray.Bitmap[80 * 200 + 150]);
        }

        [Fact]
        public void HalfTransparentFillBlendsWithTheBackground()
        {
            Action<PdfGraphics> draw = g =>
            {
                g.SetExtendedGraphicState(new PdfExtendedGraphicState { FillAlpha = 0.5 });
                g.DrawRectangle(new PdfBrush(new PdfRgbColor(0, 0, 255)), 0, 0, 100, 100);
            };

            PdfSize size;
            using (Bitmap image = Render(100, 100, draw, 72, out size))
            {
                // Half blue over the white page; not lighter, as drawing over the surface's transparent
                // white background in premultiplied pixels would make it.
                Color pixel = image.GetPixel(50, 50);
                Assert.InRange(pixel.R, 126, 129);
                Assert.InRange(pixel.G, 126, 129);
                Assert.Equal(255, pixel.B);
            }
        }

        // A blue triangle of a free-form mesh (type 4) with its middle vertex on row 50, in a one-page
        // PDF written by hand: the scanline through that vertex meets the triangle's edges at two
        // points and is filled.
        [Fact]
        public void MeshTriangleFillsTheRowThroughItsMiddleVertex()
        {
            string mesh = "\0\x0A\x0A\0\0\xFF" + "\0\x5A\x32\0\0\xFF" + "\0\x0A\x5A\0\0\xFF";
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 100 100] /Contents 4 0 R /Resources << /Shading << /Sh0 5 0 R >> >> >>",
                "<< /Length 7 >>\nstream\n/Sh0 sh\nendstream",
                "<< /ShadingType 4 /ColorSpace /DeviceRGB /BitsPerCoordinate 8 /BitsPerComponent 8 /BitsPerFlag 8 /Decode [0 255 0 255 0 1 0 1 0 1] /Length 18 >>\nstream\n" + mesh + "\nendstream",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var xref = new StringBuilder("xref\n0 6\n0000000000 65535 f \n");
            for (int i = 0; i < objects.Length; i++)
            {
                xref.Append(pdf.Length.ToString("D10")).Append(" 00000 n \n");
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int start = pdf.Length;
            pdf.Append(xref).Append("trailer\n<< /Size 6 /Root 1 0 R >>\nstartxref\n").Append(start).Append("\n%%EOF\n");
            PdfPage page = new PdfFixedDocument(new MemoryStream(Encoding.GetEncoding(28591).GetBytes(pdf.ToString()))).Pages[0];

            var png = new MemoryStream();
            new PdfPageRenderer(page) { GraphicRenderer = new GdiRendererFactory().CreateRenderer() }.ConvertPageToImage(72, png, PdfPageImageFormat.Png);
            png.Position = 0;
            using (Bitmap image = new Bitmap(png))
            {
                Assert.Equal(Color.FromArgb(255, 0, 0, 255).ToArgb(), image.GetPixel(30, 50).ToArgb());
            }
        }
    }
}
