using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;
using Xunit;

namespace MivaFen.Tests
{
    public class TransformTests
    {
        // A saved page with an RGB red rectangle, a CMYK magenta rectangle and an RGB image, the transform
        // applied after loading it; returns the fill colours ("/Space c1 c2 ...") and the image.
        static (string[] fills, PdfVisualImage image) Transformed(PdfPageTransform transform)
        {
            var doc = new PdfFixedDocument();
            var g = doc.Pages.Add().Graphics;
            g.DrawRectangle(new PdfBrush(new PdfRgbColor(255, 0, 0)), 10, 10, 100, 100);
            g.DrawRectangle(new PdfBrush(new PdfCmykColor(0, 1, 0, 0)), 120, 10, 100, 100);
            g.DrawImage(new PdfPngImage(new MemoryStream(TestFiles.Png(4, 4, 255, 0, 0))), 10, 200, 100, 100);
            var loaded = StructureTests.Reload(doc);
            new PdfPageTransformer(loaded.Pages[0]).ApplyTransform(transform);
            var page = StructureTests.Reload(loaded).Pages[0];
            var fills = new System.Collections.Generic.List<string>();
            string space = null;
            foreach (var op in new PdfContentExtractor(page).ExtractContentStreamOperators())
            {
                if (op is PdfSetFillColorSpaceOperator cs)
                    space = cs.ColorSpaceID.ToString();
                else if (op is PdfSetFillColorOperator sc)
                    fills.Add(space + " " + string.Join(" ", sc.ColorComponents.Select(c => Math.Round(c, 2))));
            }
            return (fills.ToArray(), new PdfContentExtractor(page).ExtractImages(false).Single());
        }

        [Fact]
        public void PageTransformsConvertColoursAndImages()
        {
            var gray = Transformed(new PdfConvertToGrayTransform());
            Assert.Equal(new[] { "/DeviceGray 0.21", "/DeviceGray 0.23" }, gray.fills.Skip(gray.fills.Length - 2));
            Assert.IsType<PdfGrayColorSpace>(gray.image.ColorSpace);

            var cmyk = Transformed(new PdfConvertToCmykTransform());
            Assert.Equal(new[] { "/DeviceCMYK 0 1 1 0", "/DeviceCMYK 0 1 0 0" }, cmyk.fills.Skip(cmyk.fills.Length - 2));
            Assert.IsType<PdfCmykColorSpace>(cmyk.image.ColorSpace);

            var rgb = Transformed(new PdfConvertToRgbTransform());
            Assert.Equal("/DeviceRGB 1 0 0", rgb.fills[rgb.fills.Length - 2]);
            Assert.StartsWith("/DeviceRGB ", rgb.fills.Last());
            Assert.IsType<PdfRgbColorSpace>(rgb.image.ColorSpace);

            // The image transform changes the image alone.
            var images = Transformed(new PdfConvertImagesToGrayTransform());
            Assert.Equal(new[] { "/DeviceRGB 1 0 0", "/DeviceCMYK 0 1 0 0" }, images.fills.Skip(images.fills.Length - 2));
            Assert.IsType<PdfGrayColorSpace>(images.image.ColorSpace);

            // The replace transform hands the decoded image to its handler and draws the handler's image.
            var replace = new PdfReplaceImageTransform { DecodeOldImage = true };
            int oldWidth = 0;
            replace.ReplaceImage += (s, e) => { oldWidth = e.OldImage.Width; e.NewImage = new PdfPngImage(new MemoryStream(TestFiles.Png(2, 3, 0, 0, 255))); };
            var replaced = Transformed(replace).image;
            Assert.Equal((2, 3), (replaced.Width, replaced.Height));
            Assert.Equal(4, oldWidth);
        }

        // Renames the fill colour space and gives it a new colour space object, set twice.
        class RenameFillColorSpace : PdfPageTransform
        {
            protected override void TransformOperator(PdfContentStreamOperator input, System.Collections.Generic.List<PdfContentStreamOperator> output)
            {
                if (input is PdfSetFillColorSpaceOperator cs)
                {
                    var space = new PdfRgbColorSpace();
                    cs.ColorSpaceID = new PdfCosName("/CS9");
                    cs.ColorSpace = space;
                    cs.ColorSpace = space;
                }
                output.Add(input);
            }
        }

        [Fact]
        public void ColorSpaceSetTwiceInATransformIsStillAddedToTheResources()
        {
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawRectangle(new PdfBrush(new PdfRgbColor(255, 0, 0)), 10, 10, 100, 100);
            var loaded = StructureTests.Reload(doc);
            new PdfPageTransformer(loaded.Pages[0]).ApplyTransform(new RenameFillColorSpace());
            var resources = (PdfCosDictionary)StructureTests.Reload(loaded).Pages[0].CosDictionary[PdfNames.Resources];
            Assert.NotNull((resources[PdfNames.ColorSpace] as PdfCosDictionary)?["/CS9"]);
        }

        [Fact]
        public void RgbTransformConvertsA4BitCmykImageLikeItsEightBitForm()
        {
            // Two magenta pixels, as 4-bit and as 8-bit CMYK samples.
            byte[] Converted(int bits, byte[] samples)
            {
                var doc = new PdfFixedDocument();
                doc.Pages.Add().Graphics.DrawImage(new PdfRawImage(new MemoryStream(samples)) { Width = 2, Height = 1, ColorSpace = new PdfCmykColorSpace(), BitsPerComponent = bits }, 10, 10, 100, 100);
                var loaded = StructureTests.Reload(doc);
                new PdfPageTransformer(loaded.Pages[0]).ApplyTransform(new PdfConvertToRgbTransform());
                var image = new PdfContentExtractor(StructureTests.Reload(loaded).Pages[0]).ExtractImages(true).Single();
                return (image.ImageStream as PdfImageStream)?.Strips[0];
            }

            var eight = Converted(8, new byte[] { 0, 255, 0, 0, 0, 255, 0, 0 });
            Assert.Equal(6, eight.Length);
            Assert.Equal(eight, Converted(4, new byte[] { 0x0F, 0x00, 0x0F, 0x00 }));
        }

        [Fact]
        public void GrayTransformKeepsAnAxialShadingWhoseFunctionIsAnArray()
        {
            var doc = new PdfFixedDocument();
            var shading = new PdfAxialShading { StartColor = new PdfRgbColor(255, 0, 0), EndColor = new PdfRgbColor(0, 0, 255) };
            doc.Pages.Add().Graphics.DrawRectangle(new PdfPatternBrush(new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(shading)))), 10, 10, 100, 100);
            var loaded = StructureTests.Reload(doc);
            // One function per colour component, as a stored file may give it.
            var patterns = (PdfCosDictionary)((PdfCosDictionary)loaded.Pages[0].CosDictionary[PdfNames.Resources])[PdfNames.Pattern];
            var stored = (PdfCosDictionary)((PdfCosDictionary)patterns[patterns.Keys[0]])[PdfNames.Shading];
            var functions = new PdfCosArray();
            for (int i = 0; i < 3; i++)
            {
                var function = new PdfCosDictionary();
                function["/FunctionType"] = new PdfCosNumber(2);
                function["/Domain"] = new PdfCosArray(new double[] { 0, 1 });
                function["/N"] = new PdfCosNumber(1);
                functions.Add(function);
            }
            stored[PdfNames.Function] = functions;
            new PdfPageTransformer(loaded.Pages[0]).ApplyTransform(new PdfConvertToGrayTransform());
            Assert.Same(functions, stored[PdfNames.Function]);
        }

        [Fact]
        public void ResourceOptimizerSharesOnlyEqualImagesFontsAndGraphicsStates()
        {
            var doc = new PdfFixedDocument();
            foreach (var green in new byte[] { 0, 0, 255 })
            {
                var g = doc.Pages.Add().Graphics;
                g.SetExtendedGraphicState(new PdfExtendedGraphicState { FillAlpha = 0.5 });
                g.DrawImage(new PdfPngImage(new MemoryStream(TestFiles.Png(4, 4, 255, green, 0))), 10, 200, 100, 100);
                g.DrawString("text", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(), 10, 10);
            }
            var loaded = StructureTests.Reload(doc);
            var optimizer = new PdfResourceOptimizer(loaded);
            optimizer.MergeImages();
            optimizer.MergeFonts();
            optimizer.MergeGraphicsStates();
            var ms = new MemoryStream();
            loaded.Save(ms, false);
            var saved = ms.ToArray();
            string text = new string(saved.Select(b => (char)b).ToArray());
            // Three image objects become two (the two red ones are one), three font and graphics state objects one.
            Assert.Equal(2, Regex.Matches(text, @"/Subtype\s*/Image").Count);
            Assert.Single(Regex.Matches(text, @"/BaseFont\s*/Helvetica"));
            Assert.Single(Regex.Matches(text, @"/ca\s*0\.5"));
            ms.Position = 0;
            Assert.Equal(new[] { "text", "text", "text" }, TestFiles.PageTexts(ms));
            Assert.Throws<ArgumentNullException>(() => new PdfResourceOptimizer(null));
        }

        [Fact]
        public void TransformReadsASingleContentStreamAndKeepsAnImageItCannotConvert()
        {
            var doc = new PdfFixedDocument();
            var g = doc.Pages.Add().Graphics;
            g.DrawRectangle(new PdfBrush(new PdfRgbColor(255, 0, 0)), 10, 10, 100, 100);
            g.DrawImage(new PdfRawImage(new MemoryStream(new byte[24])) { Width = 2, Height = 2, ColorSpace = new PdfRgbColorSpace(), BitsPerComponent = 16 }, 10, 200, 100, 100);
            var loaded = StructureTests.Reload(doc);
            // Contents as one stream rather than an array, as many files store it.
            var streams = (PdfCosArray)loaded.Pages[0].CosDictionary[PdfNames.Contents];
            var joined = new MemoryStream();
            for (int i = 0; i < streams.Length; i++)
            {
                ((PdfCosStream)streams[i]).DecodedStream.CopyTo(joined);
                joined.WriteByte(10);
            }
            joined.Position = 0;
            loaded.Pages[0].CosDictionary[PdfNames.Contents] = new PdfCosStream { InternalStream = new PdfBlockStream(joined) };
            new PdfPageTransformer(loaded.Pages[0]).ApplyTransform(new PdfConvertImagesToGrayTransform());
            var page = StructureTests.Reload(loaded).Pages[0];
            Assert.Contains(new PdfContentExtractor(page).ExtractContentStreamOperators(), op => op is PdfSetFillColorOperator);
            // The 16-bit RGB image is not converted, so it stays as it was.
            var image = new PdfContentExtractor(page).ExtractImages(false).Single();
            Assert.IsType<PdfRgbColorSpace>(image.ColorSpace);
            Assert.Equal(16, image.BitsPerComponent);
        }

        [Fact]
        public void GenericFillColourAfterAnRgbShorthandIsReadAsRgb()
        {
            // "rg" makes DeviceRGB the fill space, so the "sc" after it is red.
            string LastFill(PdfPageTransform transform)
            {
                const string content = "0 0 1 rg 1 0 0 sc 0 0 9 9 re f";
                var doc = DocumentTests.FromObjects(
                    "<< /Type /Catalog /Pages 2 0 R >>",
                    "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                    "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 100 100] /Contents 4 0 R >>",
                    "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
                new PdfPageTransformer(doc.Pages[0]).ApplyTransform(transform);
                var fill = new PdfContentExtractor(StructureTests.Reload(doc).Pages[0]).ExtractContentStreamOperators().OfType<PdfSetFillColorOperator>().Last();
                return string.Join(" ", fill.ColorComponents.Select(c => Math.Round(c, 2)));
            }

            Assert.Equal("1 0 0", LastFill(new PdfConvertToRgbTransform()));
            Assert.Equal("0.21", LastFill(new PdfConvertToGrayTransform()));
            Assert.Equal("0 1 1 0", LastFill(new PdfConvertToCmykTransform()));
        }

        [Fact]
        public void GrayTransformConvertsAShadingUsedForStroking()
        {
            const string content = "/Pattern CS /P0 SCN 10 10 50 50 re S";
            var doc = DocumentTests.FromObjects(
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 100 100] /Resources << /Pattern << /P0 5 0 R >> >> /Contents 4 0 R >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /PatternType 2 /Shading << /ShadingType 2 /ColorSpace /DeviceRGB /Coords [0 0 100 0] /Function << /FunctionType 2 /Domain [0 1] /C0 [1 0 0] /C1 [0 0 1] /N 1 >> >> >>");
            new PdfPageTransformer(doc.Pages[0]).ApplyTransform(new PdfConvertToGrayTransform());
            var patterns = (PdfCosDictionary)((PdfCosDictionary)doc.Pages[0].CosDictionary[PdfNames.Resources])[PdfNames.Pattern];
            var shading = (PdfCosDictionary)((PdfCosDictionary)patterns["/P0"])[PdfNames.Shading];
            Assert.Equal("/DeviceGray", shading[PdfNames.ColorSpace].ToString());
        }

        [Fact]
        public void ColorspaceMergeKeepsIndexedSpacesWhoseTablesDifferOnlyInBytes()
        {
            // Gray 32 and gray 129: both bytes read as a space in the text value of the string.
            var doc = DocumentTests.FromObjects(
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 100 100] /Resources << /ColorSpace << /CS0 [/Indexed /DeviceGray 0 (\\040)] /CS1 [/Indexed /DeviceGray 0 (\\201)] >> >> >>");
            new PdfResourceOptimizer(doc).MergeColorspaces();
            var spaces = (PdfCosDictionary)((PdfCosDictionary)doc.Pages[0].CosDictionary[PdfNames.Resources])[PdfNames.ColorSpace];
            Assert.Equal(new byte[] { 0x81 }, ((PdfCosString)((PdfCosArray)spaces["/CS1"])[3]).BinaryValue);
        }
    }
}
