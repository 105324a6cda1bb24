using System;
using System.IO;
using System.Linq;
using System.Text;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Imaging;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Tests;
using Mivoza.Graphics.Skia;
using SkiaSharp;
using Xunit;

namespace MivaFen.Rendering.Tests
{
    public class RenderingTests
    {
        // Pages of 200 x 100 points: a red filled rectangle, a blue stroked one, Helvetica and DejaVu
        // text, a green PNG image, a yellow ellipse outlined in blue and a black line, saved and read back.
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
                g.DrawRectangle(new PdfPen(new PdfRgbColor(0, 0, 255), 4), 80, 10, 50, 40);
                g.DrawString("Helvetica", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(new PdfRgbColor(0, 0, 0)), 110, 60);
                using (var ttf = File.OpenRead(TestFiles.DejaVuSans))
                    g.DrawString("DejaVu Жж", new PdfUnicodeTrueTypeFont(ttf, 20, true), new PdfBrush(new PdfRgbColor(0, 0, 0)), 10, 60);
                g.DrawImage(new PdfPngImage(new MemoryStream(TestFiles.Png(4, 4, 0, 200, 0))), 150, 10, 40, 40);
                g.DrawEllipse(new PdfPen(new PdfRgbColor(0, 0, 255), 2), new PdfBrush(new PdfRgbColor(255, 255, 0)), 160, 84, 30, 12);
                g.DrawLine(new PdfPen(new PdfRgbColor(0, 0, 0), 2), 100, 90, 150, 90);
            }
            var ms = new MemoryStream();
            doc.Save(ms);
            ms.Position = 0;
            return new PdfFixedDocument(ms);
        }

        static PdfPageRenderer Renderer(PdfPage page) => new PdfPageRenderer(page) { GraphicRenderer = new SkiaRenderer() };

        static SKBitmap RenderPng(PdfPage page, double dpi)
        {
            var png = new MemoryStream();
            Renderer(page).ConvertPageToImage(dpi, png, PdfPageImageFormat.Png);
            return SKBitmap.Decode(png.ToArray());
        }

        static int DarkPixels(SKBitmap bmp, int x0, int y0, int x1, int y1)
        {
            int count = 0;
            for (int y = y0; y < y1; y++)
                for (int x = x0; x < x1; x++)
                    if (bmp.GetPixel(x, y).Red < 100 && bmp.GetPixel(x, y).Blue < 100) count++;
            return count;
        }

        // Width, height, compression and (first) strip offset of each page (IFD) of a TIFF file.
        static (int Width, int Height, int Compression, int Strip)[] TiffPages(byte[] tiff)
        {
            bool le = tiff[0] == 'I';
            int U16(int o) => le ? tiff[o] | tiff[o + 1] << 8 : tiff[o] << 8 | tiff[o + 1];
            int U32(int o) => le ? U16(o) | U16(o + 2) << 16 : U16(o) << 16 | U16(o + 2);
            Assert.Equal(42, U16(2));
            var pages = new System.Collections.Generic.List<(int, int, int, int)>();
            for (int ifd = U32(4); ifd != 0; ifd = U32(ifd + 2 + 12 * U16(ifd)))
            {
                int w = 0, h = 0, c = 1, s = 0;
                for (int e = ifd + 2; e < ifd + 2 + 12 * U16(ifd); e += 12)
                {
                    int value = U16(e + 2) == 3 ? U16(e + 8) : U32(e + 8);
                    if (U16(e) == 256) w = value;
                    if (U16(e) == 257) h = value;
                    if (U16(e) == 259) c = value;
                    if (U16(e) == 273) s = value;
                }
                pages.Add((w, h, c, s));
            }
            return pages.ToArray();
        }

        [Fact]
        public void PageRendersToPngAtDpi()
        {
            SKBitmap bmp = RenderPng(Drawn().Pages[0], 144);

            Assert.Equal(400, bmp.Width);
            Assert.Equal(200, bmp.Height);
            Assert.Equal(new SKColor(255, 0, 0), bmp.GetPixel(80, 60));     // filled rectangle
            Assert.Equal(new SKColor(0, 0, 255), bmp.GetPixel(160, 60));    // left edge of the stroked rectangle
            Assert.Equal(new SKColor(255, 255, 255), bmp.GetPixel(210, 60)); // inside the stroked one
            Assert.Equal(new SKColor(0, 200, 0), bmp.GetPixel(340, 60));    // the image
            Assert.InRange(DarkPixels(bmp, 20, 120, 200, 170), 300, 20000);  // the TrueType text
        }

        // SkiaRenderer draws a Gray8 surface as one grey byte per pixel; a black-and-white page is
        // drawn into a Gray8 one and binarized by the surface's dithering filter when saved.
        [Fact]
        public void PageRendersIntoRgbaGrayAndBlackWhiteSurfacesAndSavesAsTiff()
        {
            PdfPageRenderer renderer = Renderer(Drawn().Pages[0]);
            var rgba = renderer.CreateRenderingSurface<PdfRgbaRenderingSurface<byte>>(72, 72);
            var tiff = new MemoryStream();
            renderer.ConvertPageToImage(tiff, PdfPageImageFormat.TiffLzwCompressed, new PdfRendererSettings(72, 72, rgba));

            Assert.Equal((200, 100, 5), TiffPages(tiff.ToArray()).Select(p => (p.Width, p.Height, p.Compression)).Single());
            Assert.Equal(new byte[] { 255, 0, 0, 255 }, rgba.Bitmap.Skip((30 * 200 + 40) * 4).Take(4).ToArray());
            Assert.Equal(new byte[] { 0, 200, 0, 255 }, rgba.Bitmap.Skip((30 * 200 + 170) * 4).Take(4).ToArray());

            var gray = renderer.CreateRenderingSurface<PdfGray8RenderingSurface>(72, 72);
            tiff = new MemoryStream();
            renderer.ConvertPageToImage(tiff, PdfPageImageFormat.Tiff, new PdfRendererSettings(72, 72, gray));

            var grayTiff = TiffPages(tiff.ToArray()).Single();
            Assert.Equal((200, 100, 1), (grayTiff.Width, grayTiff.Height, grayTiff.Compression));
            Assert.Equal(gray.Bitmap, tiff.ToArray().Skip(grayTiff.Strip).Take(200 * 100));
            Assert.InRange(gray.Bitmap[30 * 200 + 40], 40, 70);   // red: luma about 54
            Assert.Equal(255, gray.Bitmap[30 * 200 + 100]);       // inside the stroked rectangle
            Assert.Equal(255, gray.Bitmap.Last());

            var bw = renderer.CreateRenderingSurface<PdfBlackWhiteRenderingSurface>(72, 72);
            bw.BinarizationFilter = new PdfBayerDitheringFilter();
            tiff = new MemoryStream();
            renderer.ConvertPageToImage(tiff, PdfPageImageFormat.TiffLzwCompressed, new PdfRendererSettings(72, 72, bw));

            Assert.Equal((200, 100), TiffPages(tiff.ToArray()).Select(p => (p.Width, p.Height)).Single());
            // Rows of 25 bytes, a set bit is white: the red fill's grey 54 sets 4 of each 4 x 4
            // Bayer cell (bytes 2..7 hold x 16..63), the inside of the stroked rectangle all.
            int set = Enumerable.Range(20, 20).SelectMany(y => Enumerable.Range(2, 6).Select(b => bw.Bitmap[y * 25 + b]))
                .Sum(v => System.Numerics.BitOperations.PopCount(v));
            Assert.Equal(20 * 48 / 4, set);
            Assert.Equal(0xFF, bw.Bitmap[30 * 25 + 12]);          // x 96..103
        }

        [Fact]
        public void DocumentConvertsToMultipageTiff()
        {
            var renderer = new PdfDocumentRenderer(Drawn(2)) { GraphicRenderer = new SkiaRenderer() };
            var tiff = new MemoryStream();
            // The backend draws 32-bit surfaces only; the document renderer's default is 24-bit.
            var settings = new PdfRendererSettings(72, 72, new PdfRgbaRenderingSurface<byte>(200, 100));
            renderer.ConvertToMultipageImage(settings, tiff);

            var pages = TiffPages(tiff.ToArray());
            Assert.Equal(new[] { (200, 100), (200, 100) }, pages.Select(p => (p.Width, p.Height)));
            // Zip-compressed RGBA: page 2 has the red rectangle at (40, 30).
            var pixels = new byte[200 * 100 * 4];
            using (var z = new System.IO.Compression.ZLibStream(new MemoryStream(tiff.ToArray(), pages[1].Strip, (int)tiff.Length - pages[1].Strip), System.IO.Compression.CompressionMode.Decompress))
                z.ReadExactly(pixels);
            Assert.Equal(new byte[] { 255, 0, 0 }, pixels.Skip((30 * 200 + 40) * 4).Take(3).ToArray());
        }

        // The same settings with a black-and-white surface used for two conversions: the second
        // TIFF is bilevel like the first, not Deflate-compressed grey from the working surface.
        [Fact]
        public void BlackWhiteSettingsGiveBilevelTiffAgainOnTheirSecondUse()
        {
            var renderer = new PdfDocumentRenderer(Drawn());
            var settings = new PdfRendererSettings(72, 72, new PdfBlackWhiteRenderingSurface(200, 100));
            var first = new MemoryStream();
            var second = new MemoryStream();
            renderer.ConvertToMultipageImage(settings, first);
            renderer.ConvertToMultipageImage(settings, second);

            Assert.Equal(4, TiffPages(first.ToArray()).Single().Compression);    // CCITT group 4
            Assert.Equal(4, TiffPages(second.ToArray()).Single().Compression);
        }

        [Fact]
        public void RenderListAndTileGiveTheWholePagePixels()
        {
            PdfPage page = Drawn().Pages[0];
            SKBitmap whole = RenderPng(page, 72);

            PdfPageRenderer renderer = Renderer(page);
            PdfRenderList list = renderer.ConvertPageToRenderList(new PdfRendererSettings(72, 72));
            var png = new MemoryStream();
            var argb = renderer.CreateRenderingSurface<PdfArgbIntRenderingSurface>(72, 72);
            renderer.ConvertRenderListToImage(list, png, PdfPageImageFormat.Png, new PdfRendererSettings(72, 72, argb));
            SKBitmap fromList = SKBitmap.Decode(png.ToArray());
            Assert.Equal(whole.Pixels, fromList.Pixels);

            // The tile covering x 30..130, y 20..70 of the image; its rows 0..29 hold the red and the
            // blue rectangle and the image (the text below them is antialiased differently in a
            // tile). The tile keeps the background's zero alpha, so colours are compared.
            var tile = new int[100 * 50];
            var tiles = new PdfTileRenderer(0, 1) { GraphicRenderer = new SkiaRenderer() };
            tiles.RenderTile(0, tile, new MivaFen.Rendering.Core.BoundingBox(0, 0, 200, 100), page.MediaBox, 0, 30, 20, 100, 50, 1, 1, list, new PdfRendererSettings(72, 72));
            tiles.GraphicRenderer.PostProcessRenderingSurface();   // as after a page render: Skia's BGRA to ARGB
            for (int y = 0; y < 30; y++)
                for (int x = 0; x < 100; x++)
                    Assert.Equal((uint)whole.GetPixel(30 + x, 20 + y) & 0xFFFFFF, (uint)tile[y * 100 + x] & 0xFFFFFF);
        }

        // With RenderThreadCount set the parsed commands are queued for the render threads; the
        // shapes and the image come out as the default render draws them. (Rows 56..81 hold the
        // text, whose glyphs are antialiased a little differently where the threads' tiles meet,
        // as in a tile above.)
        [Fact]
        public void ThreadedRenderGivesTheDefaultPixels()
        {
            PdfPage page = Drawn().Pages[0];
            var png = new MemoryStream();
            Renderer(page).ConvertPageToImage(png, PdfPageImageFormat.Png, new PdfRendererSettings(72, 72) { RenderThreadCount = 2 });
            SKBitmap whole = RenderPng(page, 72), threaded = SKBitmap.Decode(png.ToArray());

            foreach (int y in Enumerable.Range(0, 100).Where(y => y < 56 || y >= 82))
                for (int x = 0; x < 200; x++)
                    Assert.Equal(whole.GetPixel(x, y), threaded.GetPixel(x, y));
        }

        // A one-page PDF written by hand: the page content and, from object 5 on, more objects.
        static PdfPage RawPage(string content, string resources, params string[] objects)
        {
            var pdf = new StringBuilder("%PDF-1.4\n");
            var all = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 100 100] /Contents 4 0 R /Resources << " + resources + " >> >>",
                Stream("", content),
            }.Concat(objects).ToArray();
            var offsets = new int[all.Length];
            for (int i = 0; i < all.Length; i++)
            {
                offsets[i] = pdf.Length;
                pdf.Append(i + 1).Append(" 0 obj\n").Append(all[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(all.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets) pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(all.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return new PdfFixedDocument(new MemoryStream(Encoding.Latin1.GetBytes(pdf.ToString()))).Pages[0];
        }

        static string Stream(string entries, string data) => "<< " + entries + " /Length " + data.Length + " >>\nstream\n" + data + "\nendstream";

        [Fact]
        public void EmbeddedCffFontIsDrawnFromItsCharstrings()
        {
            // The CFF table of an OpenType (CFF) system font, embedded as FontFile3 /Type1C.
            byte[] otf = File.ReadAllBytes("/usr/share/fonts/opentype/urw-base35/NimbusSans-Regular.otf");
            int tables = otf[4] << 8 | otf[5];
            int record = Enumerable.Range(0, tables).Select(i => 12 + 16 * i).First(r => Encoding.ASCII.GetString(otf, r, 4) == "CFF ");
            int Be32(int o) => otf[o] << 24 | otf[o + 1] << 16 | otf[o + 2] << 8 | otf[o + 3];
            string cff = Encoding.Latin1.GetString(otf, Be32(record + 8), Be32(record + 12));

            PdfPage page = RawPage("BT /F1 72 Tf 10 20 Td (H) Tj ET", "/Font << /F1 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /NimbusSans-Regular /FirstChar 72 /LastChar 72 /Widths [722] /FontDescriptor 6 0 R >>",
                "<< /Type /FontDescriptor /FontName /NimbusSans-Regular /Flags 32 /FontBBox [-200 -300 1200 1000] /ItalicAngle 0 /Ascent 900 /Descent -200 /CapHeight 700 /StemV 80 /FontFile3 7 0 R >>",
                Stream("/Subtype /Type1C", cff));
            SKBitmap bmp = RenderPng(page, 72);

            Assert.Equal(new SKColor(0, 0, 0), bmp.GetPixel(19, 50));        // left stem of the H
            Assert.Equal(new SKColor(255, 255, 255), bmp.GetPixel(36, 35));  // above its bar
        }

        // A transparency group on a Gray8 page is drawn by Skia in 32 bits (the surface's own
        // compatible surface has 2 bytes a pixel): a blue square in an isolated group under
        // /ca 0.5 gives half blue over white.
        [Fact]
        public void TransparencyGroupIsDrawnOnGray8Surface()
        {
            string form = Stream("/Type /XObject /Subtype /Form /BBox [0 0 100 100] /Group << /S /Transparency /I true >>", "0 0 1 rg 10 10 50 50 re f");
            PdfPageRenderer renderer = Renderer(RawPage("/GS0 gs /Fm0 Do", "/XObject << /Fm0 5 0 R >> /ExtGState << /GS0 6 0 R >>", form, "<< /ca 0.5 >>"));
            var gray = renderer.CreateRenderingSurface<PdfGray8RenderingSurface>(72, 72);
            renderer.ConvertPageToImage(new PdfRendererSettings(72, 72, gray));

            Assert.InRange(gray.Bitmap[60 * 100 + 30], 130, 142);   // (18 + 255) / 2; blue's luma is 18
            Assert.Equal(255, gray.Bitmap[20 * 100 + 80]);
        }

        // A page whose /Contents is one stream (not an array): the render draws the stream (the
        // page watermark goes after it, not over it) and leaves the stream's data as it was.
        [Fact]
        public void SingleContentStreamIsDrawnAndKept()
        {
            PdfPage page = RawPage("", "");
            var content = new PdfCosStream { Stream = Encoding.ASCII.GetBytes("0 0 1 rg 20 20 50 50 re f") };
            page.CosDictionary[PdfNames.Contents] = content;

            Assert.Equal(new SKColor(0, 0, 255), RenderPng(page, 72).GetPixel(40, 60));
            Assert.Equal("0 0 1 rg 20 20 50 50 re f", Encoding.ASCII.GetString(content.Stream));
        }

        // A rectangle with two operands, then a blue square.
        static PdfPage BrokenPage() => RawPage("1 0 0 rg 10 10 re f 0 0 1 rg 20 20 50 50 re f", "");

        [Fact]
        public void BrokenContentReportsRenderingErrorUnderChosenHandling()
        {
            PdfPageRenderer renderer = Renderer(BrokenPage());
            var png = new MemoryStream();
            renderer.ConvertPageToImage(png, PdfPageImageFormat.Png, new PdfRendererSettings(72, 72) { ErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue });

            PdfRenderingError error = renderer.RenderingErrors.First();
            Assert.Equal(PdfRenderingErrorType.InvalidPageContentOperator, error.ErrorType);
            Assert.Contains("Rectangle", error.Message);
            // ...AndContinue goes on after the error: the blue square after it is drawn.
            Assert.Equal(new SKColor(0, 0, 255), SKBitmap.Decode(png.ToArray()).GetPixel(40, 60));

            // ThrowException stops at the first error. (The page watermark's content gives
            // errors of its own after the page content, see the README.)
            var thrown = Assert.Throws<MivaFen.Core.Exceptions.PdfInvalidPageContentException>(() =>
                Renderer(BrokenPage()).ConvertPageToImage(new MemoryStream(), PdfPageImageFormat.Png, new PdfRendererSettings(72, 72) { ErrorHandling = PdfRenderingErrorHandling.ThrowException }));
            Assert.Contains("Rectangle", thrown.Message);
        }

        [Fact]
        public void FunctionsCalculateWithDefaultC1AndTheirOwnProgram()
        {
            // A type 2 function without C1 blends C0 (0) to the default C1 (1): x^1 at 0.25 is 0.25.
            var exponential = new MivaFen.PdfFunctions.PdfExponentialFunction { Domain = new double[] { 0, 1 }, Exponent = 1 };
            Assert.Equal(0.25, exponential.Calculate(new double[] { 0.25 })[0], 6);

            // A type 4 function made from its program text; cvi truncates 0.7 + 3 to 3.
            var postScript = new MivaFen.PdfFunctions.PdfPostScriptFunction(Encoding.ASCII.GetBytes("{ 3 add cvi }")) { Domain = new double[] { 0, 1 }, Range = new double[] { 0, 10 } };
            Assert.Equal(3, postScript.Calculate(new double[] { 0.7 })[0]);
        }

        // The compatible surface of a Gray8 surface holds grey and alpha, two bytes a pixel; a
        // page rendered into it and saved raw gives both bytes of every pixel.
        [Fact]
        public void PageSavedRawFromGrayAlphaSurfaceHasEveryPixel()
        {
            var grayAlpha = (PdfByteRenderingSurface)new PdfGray8RenderingSurface(1, 1).CreateCompatibleSurface(0, 0, 100, 100);
            var raw = new MemoryStream();
            Renderer(RawPage("", "")).ConvertPageToImage(raw, PdfPageImageFormat.Raw, new PdfRendererSettings(72, 72, grayAlpha));

            Assert.Equal(100 * 100 * 2, grayAlpha.Bitmap.Length);
            Assert.Equal(grayAlpha.Bitmap, raw.ToArray());
        }

        // A lattice mesh (type 5) of two rows, 32-bit coordinates at 1/4 and 3/4 of Decode 0..100
        // and one function per RGB component: the square 25..75 is blue.
        [Fact]
        public void LatticeMeshShadingDrawsItsTwoRows()
        {
            var mesh = new StringBuilder();
            foreach (var (x, y) in new[] { (0x40, 0x40), (0xC0, 0x40), (0x40, 0xC0), (0xC0, 0xC0) })
                mesh.Append((char)x).Append('\0', 3).Append((char)y).Append('\0', 3).Append('\xFF');
            string F(int c) => "<< /FunctionType 2 /Domain [0 1] /C0 [" + c + "] /C1 [" + c + "] /N 1 >>";
            SKBitmap bmp = RenderPng(RawPage("/Sh0 sh", "/Shading << /Sh0 5 0 R >>",
                Stream("/ShadingType 5 /ColorSpace /DeviceRGB /BitsPerCoordinate 32 /BitsPerComponent 8 /VerticesPerRow 2 /Decode [0 100 0 100 0 1] /Function [" + F(0) + F(0) + F(1) + "]", mesh.ToString())), 72);

            Assert.Equal(new SKColor(0, 0, 255), bmp.GetPixel(50, 50));
            Assert.Equal(new SKColor(255, 255, 255), bmp.GetPixel(10, 10));
        }

        // A page with the layers /Off and /On (off and on for viewing), rendered for viewing.
        static SKBitmap RenderLayers(string content)
        {
            PdfPage page = RawPage(content, "/Properties << /Off 5 0 R /On 6 0 R >>",
                "<< /Type /OCG /Name (Off) /Usage << /View << /ViewState /OFF >> >> >>",
                "<< /Type /OCG /Name (On) /Usage << /View << /ViewState /ON >> >> >>");
            return RenderForViewing(page);
        }

        // The page rendered for viewing, with the document's optional content read.
        static SKBitmap RenderForViewing(PdfPage page)
        {
            page.Document.OptionalContentProperties = new MivaFen.Graphics.OptionalContent.PdfOptionalContentProperties();
            var png = new MemoryStream();
            Renderer(page).ConvertPageToImage(png, PdfPageImageFormat.Png, new PdfRendererSettings(72, 72) { LayerRenderTarget = PdfLayerRenderTarget.View });
            return SKBitmap.Decode(png.ToArray());
        }

        // Layers that are on stay hidden inside one that is off, also after an inner one ends; a
        // clip set in hidden content does not clip what follows.
        [Fact]
        public void HiddenLayerHidesNestedLayersAndLeavesNoClip()
        {
            SKBitmap nested = RenderLayers("/OC /Off BDC /OC /On BDC /OC /On BDC EMC 0 0 1 rg 10 10 30 30 re f EMC EMC /OC /On BDC 1 0 0 rg 60 60 30 30 re f EMC");
            Assert.Equal(new SKColor(255, 255, 255), nested.GetPixel(25, 75));
            Assert.Equal(new SKColor(255, 0, 0), nested.GetPixel(75, 25));

            SKBitmap clipped = RenderLayers("/OC /Off BDC 0 0 10 10 re W f EMC 0 0 1 rg 10 10 30 30 re f 1 0 0 rg 60 60 30 30 re f");
            Assert.Equal(new SKColor(0, 0, 255), clipped.GetPixel(25, 75));
            Assert.Equal(new SKColor(255, 0, 0), clipped.GetPixel(75, 25));
        }

        // The data of a hidden inline image (grey samples 40 and 128, the first being "(") is
        // skipped, not read as operators: the red square after it is drawn.
        [Fact]
        public void InlineImageInHiddenLayerIsSkippedWithItsData()
        {
            SKBitmap bmp = RenderLayers("/OC /Off BDC q 20 0 0 20 10 10 cm BI /W 2 /H 1 /CS /G /BPC 8 ID (\x80 EI Q EMC 1 0 0 rg 60 60 30 30 re f");
            Assert.Equal(new SKColor(255, 0, 0), bmp.GetPixel(75, 25));
        }

        // A TrueType font whose encoding names a character it lacks (U+1041): the retry at
        // 0xF000 + code for symbol fonts must not wrap to 0x0041 and draw an 'A'.
        [Fact]
        public void CharacterMissingFromTrueTypeFontIsNotDrawnAsAnother()
        {
            string ttf = Encoding.Latin1.GetString(File.ReadAllBytes(TestFiles.DejaVuSans));
            PdfPage page = RawPage("BT /F1 72 Tf 10 20 Td (A) Tj ET", "/Font << /F1 5 0 R >>",
                "<< /Type /Font /Subtype /TrueType /BaseFont /DejaVuSans /FirstChar 65 /LastChar 65 /Widths [684] /Encoding << /Differences [65 /uni1041] >> /FontDescriptor 6 0 R >>",
                "<< /Type /FontDescriptor /FontName /DejaVuSans /Flags 32 /FontBBox [-1021 -463 1793 1232] /ItalicAngle 0 /Ascent 928 /Descent -236 /CapHeight 729 /StemV 80 /FontFile2 7 0 R >>",
                Stream("", ttf));

            // The font's .notdef glyph is an empty box; an 'A' would put its legs and bar inside it.
            Assert.Equal(0, DarkPixels(RenderPng(page, 72), 20, 38, 44, 88));
        }

        // Code 32 of a CFF font whose charstrings are given as a CharStrings INDEX, shown at 500
        // points from (10, 20) and rendered at 72 dpi.
        static SKBitmap RenderCffSpace(params byte[] charStrings)
        {
            byte[] cff = new byte[]
            {
                1, 0, 4, 1, 0, 1, 1, 1, 2, (byte)'F',        // header, Name INDEX
                0, 1, 1, 1, 5, 28, 0, 23, 17,                // Top DICT INDEX: CharStrings at 23
                0, 0, 0, 0,                                  // String and Global Subr INDEX
            }.Concat(charStrings).ToArray();
            return RenderPng(RawPage("BT /F1 500 Tf 10 20 Td ( ) Tj ET", "/Font << /F1 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /F /FirstChar 32 /LastChar 32 /Widths [500] /FontDescriptor 6 0 R >>",
                "<< /Type /FontDescriptor /FontName /F /Flags 32 /FontBBox [0 0 200 200] /ItalicAngle 0 /Ascent 200 /Descent 0 /CapHeight 200 /StemV 80 /FontFile3 7 0 R >>",
                Stream("/Subtype /Type1C", Encoding.Latin1.GetString(cff))), 72);
        }

        // A CFF glyph: from (10, 60) an hflex bumps up 40 units and comes back to the start
        // height at x 130, then the outline goes down 60, left 120 and closes. The box under the
        // start line is only whole if the flex returns to that height.
        [Fact]
        public void CffHflexReturnsToItsStartHeight()
        {
            SKBitmap bmp = RenderCffSpace(
                0, 2, 1, 1, 2, 22, 14,                       // CharStrings INDEX: .notdef, space
                149, 199, 21,                                // 10 60 rmoveto
                159, 159, 179, 159, 159, 159, 159, 12, 34,   // 20 20 40 20 20 20 20 hflex
                139, 79, 5, 251, 12, 139, 5, 14);            // 0 -60 rlineto -120 0 rlineto endchar

            Assert.Equal(new SKColor(0, 0, 0), bmp.GetPixel(45, 72));   // glyph point (70, 15)
        }

        // A CFF accented glyph (space) declares 8 stems, then draws exclam as its base by the
        // endchar accent form. The base's hintmask has one byte for its own single stem; a count
        // carried over from the accented glyph would eat the next byte and move the base's box.
        [Fact]
        public void CffAccentBaseSizesItsHintMaskFromItsOwnStems()
        {
            SKBitmap bmp = RenderCffSpace(
                0, 4, 1, 1, 2, 24, 39, 40, 14,               // CharStrings INDEX: .notdef, space, exclam, quotedbl
                149, 144, 149, 144, 149, 144, 149, 144,      // space: 8 x (10 5) hstem
                149, 144, 149, 144, 149, 144, 149, 144, 1,
                139, 139, 172, 173, 14,                      // 0 0 33 34 endchar: exclam, then quotedbl
                144, 149, 1, 19, 128,                        // exclam: 5 10 hstem, hintmask 1 byte
                149, 239, 21, 229, 6, 49, 7, 49, 6, 14,      // 10 100 rmoveto 90 hlineto -90 vlineto -90 hlineto endchar
                14);                                         // quotedbl: endchar

            Assert.Equal(new SKColor(0, 0, 0), bmp.GetPixel(37, 53));   // glyph point (55, 55)
        }

        // A Type 0 font with no Encoding gives no font, and the page goes on: the blue square
        // after its text is drawn.
        [Fact]
        public void Type0FontWithoutEncodingLeavesRestOfPageDrawn()
        {
            string ttf = Encoding.Latin1.GetString(File.ReadAllBytes(TestFiles.DejaVuSans));
            PdfPage page = RawPage("BT /F1 20 Tf 10 20 Td <0024> Tj ET 0 0 1 rg 50 50 40 40 re f", "/Font << /F1 5 0 R >>",
                "<< /Type /Font /Subtype /Type0 /BaseFont /DejaVuSans /DescendantFonts [6 0 R] >>",
                "<< /Type /Font /Subtype /CIDFontType2 /BaseFont /DejaVuSans /CIDSystemInfo << /Registry (Adobe) /Ordering (Identity) /Supplement 0 >> /FontDescriptor 7 0 R >>",
                "<< /Type /FontDescriptor /FontName /DejaVuSans /Flags 32 /FontBBox [-1021 -463 1793 1232] /ItalicAngle 0 /Ascent 928 /Descent -236 /CapHeight 729 /StemV 80 /FontFile2 8 0 R >>",
                Stream("", ttf));

            Assert.Equal(new SKColor(0, 0, 255), RenderPng(page, 72).GetPixel(70, 30));
        }

        // KSCpc-EUC-H reads an ASCII byte as a one-byte code: 'H' is CID 41, mapped here to
        // DejaVu's H, not a two-byte code that draws the empty .notdef box.
        [Fact]
        public void KSCpcEucHTextDrawsItsOneByteCodes()
        {
            string ttf = Encoding.Latin1.GetString(File.ReadAllBytes(TestFiles.DejaVuSans));
            string cidToGid = new string('\0', 83) + "\x2B";
            PdfPage page = RawPage("BT /F1 72 Tf 10 20 Td (H) Tj ET", "/Font << /F1 5 0 R >>",
                "<< /Type /Font /Subtype /Type0 /BaseFont /DejaVuSans /Encoding /KSCpc-EUC-H /DescendantFonts [6 0 R] >>",
                "<< /Type /Font /Subtype /CIDFontType2 /BaseFont /DejaVuSans /CIDSystemInfo << /Registry (Adobe) /Ordering (Korea1) /Supplement 0 >> /FontDescriptor 7 0 R /CIDToGIDMap 9 0 R >>",
                "<< /Type /FontDescriptor /FontName /DejaVuSans /Flags 32 /FontBBox [-1021 -463 1793 1232] /ItalicAngle 0 /Ascent 928 /Descent -236 /CapHeight 729 /StemV 80 /FontFile2 8 0 R >>",
                Stream("", ttf), Stream("", cidToGid));

            Assert.True(DarkPixels(RenderPng(page, 72), 20, 38, 44, 88) > 0);
        }

        // A form with an empty BBox is not drawn; the red square after it is.
        [Fact]
        public void FormWithEmptyBBoxLeavesTheRestOfThePage()
        {
            SKBitmap bmp = RenderPng(RawPage("/Fm0 Do 1 0 0 rg 60 60 30 30 re f", "/XObject << /Fm0 5 0 R >>",
                Stream("/Type /XObject /Subtype /Form /BBox []", "0 0 1 rg 0 0 50 50 re f")), 72);

            Assert.Equal(new SKColor(255, 0, 0), bmp.GetPixel(75, 25));
        }

        // A ' in a hidden layer still moves to the next line: the visible H after it is drawn
        // two lines down, at baseline 10, not one line down.
        [Fact]
        public void HiddenNextLineShowStillMovesTheLine()
        {
            PdfPage page = RawPage("BT /F1 30 Tf 40 TL 10 90 Td /OC /Off BDC (H) ' EMC (H) ' ET", "/Properties << /Off 5 0 R >> /Font << /F1 6 0 R >>",
                "<< /Type /OCG /Name (Off) /Usage << /View << /ViewState /OFF >> >> >>", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>");
            SKBitmap bmp = RenderForViewing(page);

            Assert.Equal(0, DarkPixels(bmp, 0, 0, 100, 55));
            Assert.NotEqual(0, DarkPixels(bmp, 0, 60, 100, 95));
        }

        // Hidden text still moves the text position: the visible H after the hidden HH is drawn
        // right of them (x 53 to 75), not at x 10.
        [Fact]
        public void HiddenTextStillMovesTheTextPosition()
        {
            PdfPage page = RawPage("BT /F1 30 Tf 10 40 Td /OC /Off BDC (HH) Tj EMC (H) Tj ET", "/Properties << /Off 5 0 R >> /Font << /F1 6 0 R >>",
                "<< /Type /OCG /Name (Off) /Usage << /View << /ViewState /OFF >> >> >>", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>");
            SKBitmap bmp = RenderForViewing(page);

            Assert.Equal(0, DarkPixels(bmp, 0, 0, 50, 100));
            Assert.NotEqual(0, DarkPixels(bmp, 50, 0, 100, 100));
        }

        // A function-based shading without Domain uses [0 1 0 1], here scaled by its Matrix to
        // the whole page.
        [Fact]
        public void FunctionShadingWithoutDomainUsesTheUnitSquare()
        {
            SKBitmap bmp = RenderPng(RawPage("/Sh0 sh", "/Shading << /Sh0 5 0 R >>",
                "<< /ShadingType 1 /ColorSpace /DeviceRGB /Matrix [100 0 0 100 0 0] /Function 6 0 R >>",
                Stream("/FunctionType 4 /Domain [0 1 0 1] /Range [0 1 0 1 0 1]", "{pop pop 0 0 1}")), 72);

            Assert.Equal(new SKColor(0, 0, 255), bmp.GetPixel(50, 50));
        }

        // A membership dictionary whose group list holds null besides a group that is on: the
        // null is skipped and the square is drawn.
        [Fact]
        public void LayerMembershipWithNullEntryIsDrawn()
        {
            PdfPage page = RawPage("/OC /M BDC 1 0 0 rg 60 60 30 30 re f EMC", "/Properties << /M << /Type /OCMD /OCGs [5 0 R null] >> >>",
                "<< /Type /OCG /Name (On) /Usage << /View << /ViewState /ON >> >> >>");

            Assert.Equal(new SKColor(255, 0, 0), RenderForViewing(page).GetPixel(75, 25));
        }

        // A tile renderer made with a shared rendering cache walks the render list as one made
        // without it does: the red rectangle is drawn into the tile (image x 30..130, y 20..70).
        [Fact]
        public void TileRendererWithSharedCacheDrawsTheTile()
        {
            PdfPage page = Drawn().Pages[0];
            PdfRenderList list = Renderer(page).ConvertPageToRenderList(new PdfRendererSettings(72, 72));
            var tile = new int[100 * 50];
            var tiles = new PdfTileRenderer(0, 1, new System.Collections.Generic.Dictionary<object, object>()) { GraphicRenderer = new SkiaRenderer() };
            tiles.RenderTile(0, tile, new MivaFen.Rendering.Core.BoundingBox(0, 0, 200, 100), page.MediaBox, 0, 30, 20, 100, 50, 1, 1, list, new PdfRendererSettings(72, 72));
            tiles.GraphicRenderer.PostProcessRenderingSurface();

            Assert.Equal(0xFF0000u, (uint)tile[10 * 100 + 10] & 0xFFFFFF);
        }

        // A grey strip surface saved as a black-and-white TIFF through settings that hold a
        // narrower black-and-white strip surface: that one cannot hold the rows, so a new one
        // of the grey size is made.
        [Fact]
        public void NarrowBlackWhiteStripSurfaceIsReplacedWhenSaving()
        {
            var gray = new PdfGray8StripRenderingSurface(200, 100);
            gray.Clear(255, 255, 255, 255);
            var settings = new PdfRendererSettings(72, 72, new PdfBlackWhiteStripRenderingSurface(8, 100));
            var tiff = new MemoryStream();
            gray.Save(tiff, settings, PdfPageImageFormat.Tiff);

            Assert.Equal((200, 100), TiffPages(tiff.ToArray()).Select(p => (p.Width, p.Height)).Single());
        }

        // A strip surface made for a page of 200 x 100 points at 72 dpi has the page's size.
        [Fact]
        public void StripSurfaceMadeForAPageHasItsSize()
        {
            var strip = Renderer(Drawn().Pages[0]).CreateRenderingSurface<PdfRgbaStripRenderingSurface<byte>>(72, 72);

            Assert.Equal((200, 100), (strip.Width, strip.Height));
            Assert.Equal(100, strip.Bitmap.Length);
        }

        // An alpha soft mask drawn on the page by its gs, then drawn again (the same mask object)
        // by a later gs after a cm that moves its box off the page: the red square after it comes
        // out as it does when the mask's only drawing is the one off the page.
        [Fact]
        public void SoftMaskReusedOffThePageDrawsAsItsFirstUseThere()
        {
            SKBitmap Render(string content) => RenderPng(RawPage(content, "/ExtGState << /GS0 5 0 R /GS1 6 0 R >>",
                "<< /ca 1 >>", "<< /SMask << /Type /Mask /S /Alpha /G 7 0 R >> >>",
                Stream("/Type /XObject /Subtype /Form /BBox [0 0 100 100]", "0 0 50 50 re f")), 72);

            SKBitmap reused = Render("/GS1 gs 1 0 0 1 200 0 cm /GS0 gs 1 0 0 rg -200 0 100 100 re f");
            Assert.Equal(Render("1 0 0 1 200 0 cm /GS1 gs 1 0 0 rg -200 0 100 100 re f").Pixels, reused.Pixels);
        }

        // A blue triangle of a free-form mesh (type 4) with its middle vertex on row 50: the
        // scanline through that vertex meets the triangle's edges at two points and is filled.
        [Fact]
        public void MeshTriangleFillsTheRowThroughItsMiddleVertex()
        {
            string mesh = "\0\x0A\x0A\0\0\xFF" + "\0\x5A\x32\0\0\xFF" + "\0\x0A\x5A\0\0\xFF";
            SKBitmap bmp = RenderPng(RawPage("/Sh0 sh", "/Shading << /Sh0 5 0 R >>",
                Stream("/ShadingType 4 /ColorSpace /DeviceRGB /BitsPerCoordinate 8 /BitsPerComponent 8 /BitsPerFlag 8 /Decode [0 255 0 255 0 1 0 1 0 1]", mesh)), 72);

            Assert.Equal(new SKColor(0, 0, 255), bmp.GetPixel(30, 50));
        }

        // A square with a square hole drawn in the same direction: f (nonzero) fills the hole,
        // f* (even-odd) leaves it empty.
        [Fact]
        public void FillOperatorsUseTheirOwnRule()
        {
            SKBitmap bmp = RenderPng(RawPage("0 0 1 rg 5 5 40 40 re 15 15 20 20 re f 55 5 40 40 re 65 15 20 20 re f*", ""), 72);

            Assert.Equal(new SKColor(0, 0, 255), bmp.GetPixel(25, 75));
            Assert.Equal(new SKColor(255, 255, 255), bmp.GetPixel(75, 75));
        }

        // A BGR surface cleared with a red background and a red rectangle drawn on its left half:
        // the background is stored in the surface's B, G, R order, as the drawn red is.
        [Fact]
        public void BgrSurfaceKeepsTheBackgroundColourInItsOwnOrder()
        {
            var surface = new PdfBgrRenderingSurface(100, 100);
            new PdfPageRenderer(RawPage("1 0 0 rg 0 0 50 100 re f", "")).ConvertPageToImage(new PdfRendererSettings(72, 72, surface) { BackgroundColor = 0xFF0000 });

            Assert.Equal(new byte[] { 0, 0, 255 }, surface.Bitmap.Skip(3 * (50 * 100 + 25)).Take(3));
            Assert.Equal(new byte[] { 0, 0, 255 }, surface.Bitmap.Skip(3 * (50 * 100 + 75)).Take(3));
        }
    }
}
