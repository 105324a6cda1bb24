using System.IO;
using System.Linq;
using MivaFen;
using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using Xunit;

namespace MivaFen.Tests
{
    public class ExtractionTests
    {
        internal static byte[] Save(PdfDocument doc)
        {
            MemoryStream ms = new MemoryStream();
            doc.Save(ms);
            return ms.ToArray();
        }

        internal static PdfFixedDocument Reload(PdfDocument doc) => new PdfFixedDocument(new MemoryStream(Save(doc)));

        // A saved and reloaded page with two text lines, a filled rectangle and a BMP image.
        internal static PdfPage DrawnPage()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            PdfStandardFont helv = new PdfStandardFont(PdfStandardFontFace.Helvetica, 12);
            PdfBrush black = new PdfBrush(new PdfRgbColor(0, 0, 0));
            page.Graphics.DrawString("Hello brave world", helv, black, 50, 50);
            page.Graphics.DrawString("Second line here", helv, black, 50, 100);
            page.Graphics.DrawRectangle(new PdfBrush(new PdfRgbColor(255, 0, 0)), 300, 300, 100, 50);
            page.Graphics.DrawImage(new PdfBmpImage(new MemoryStream(TestImages.Bmp())), 50, 200, 40, 40);
            return Reload(doc).Pages[0];
        }

        [Fact]
        public void ExtractsTextWordsImagesObjectsAndOperators()
        {
            PdfContentExtractor ce = new PdfContentExtractor(DrawnPage());

            string text = ce.ExtractText();
            Assert.Contains("Hello brave world", text);
            Assert.Contains("Second line here", text);
            Assert.True(text.IndexOf("Hello") < text.IndexOf("Second"));

            Assert.Contains(ce.ExtractTextFragments(), f => f.Text == "Hello brave world" && f.FontSize == 12);
            Assert.Equal(new[] { "Hello brave world", "Second line here" }, ce.ExtractTextLines().Select(l => l.Text.Trim()).ToArray());
            Assert.Equal(new[] { "Hello", "brave", "world", "Second", "line", "here" }, ce.ExtractWords().Select(w => w.Text).ToArray());

            PdfTextSearchResultCollection found = ce.SearchText("BRAVE");
            Assert.Single(found);
            PdfVisualRectangle r = found[0].VisualBounds;
            Assert.InRange(r.Left, 70, 110);
            Assert.InRange(r.Top, 38, 52);
            Assert.Empty(ce.SearchText("BRAVE", PdfTextSearchOptions.CaseSensitiveSearch));

            PdfVisualImageCollection images = ce.ExtractImages(true);
            Assert.Single(images);
            Assert.Equal(2, images[0].Width);
            Assert.Equal(40, images[0].DisplayWidth, 3);

            PdfVisualObjectCollection objects = ce.ExtractVisualObjects(false);
            Assert.Contains(objects, o => o.Type == PdfVisualObjectType.Path);
            Assert.Contains(objects, o => o.Type == PdfVisualObjectType.Image);
            Assert.Equal(2, objects.Count(o => o.Type == PdfVisualObjectType.Text));

            Assert.Contains(ce.ExtractContentStreamOperators(), op => op.OpCode == "Tj" || op.OpCode == "TJ");
        }

        [Fact]
        public void EmbeddedUnicodeTrueTypeTextExtractsAsDrawn()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            using (FileStream ttf = File.OpenRead("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"))
            {
                page.Graphics.DrawString("Grüße Ωμέγα Ћирилица", new PdfUnicodeTrueTypeFont(ttf, 14, true), new PdfBrush(new PdfRgbColor(0, 0, 0)), 40, 60);
            }
            PdfContentExtractor ce = new PdfContentExtractor(Reload(doc).Pages[0]);

            Assert.Equal("Grüße Ωμέγα Ћирилица", ce.ExtractText().Trim());
            Assert.Single(ce.SearchText("ωμέγα"));
        }

        [Fact]
        public void SearchOptionsNarrowTheMatches()
        {
            PdfContentExtractor ce = new PdfContentExtractor(DrawnPage());

            Assert.Equal(2, ce.SearchText("he").Count); // "Hello", "here"
            Assert.Empty(ce.SearchText("he", PdfTextSearchOptions.WholeWordSearch));
            Assert.Single(ce.SearchText("here", PdfTextSearchOptions.WholeWordSearch));
            // A regular expression matches case as written.
            Assert.Equal(new[] { "Hello", "here" }, ce.SearchText("H[a-z]+o|h[a-z]+e\\b", PdfTextSearchOptions.RegExSearch).Select(r => r.Text).ToArray());
        }

        [Fact]
        public void ImageSavedWithoutExtractedDataIsRefused()
        {
            PdfVisualImage image = Assert.Single(new PdfContentExtractor(DrawnPage()).ExtractImages(false));
            Assert.Throws<System.InvalidOperationException>(() => image.Save(new MemoryStream(), PdfVisualImageSaveFormat.Png));
        }

        [Fact]
        public void CloseFillEvenOddStrokeGivesAnEvenOddPath()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            new PdfContentStream(page.Graphics).WriteBytes(System.Text.Encoding.ASCII.GetBytes("10 10 m 100 10 l 100 100 l b*\n"));

            PdfPathVisualObject path = Assert.Single(new PdfContentExtractor(Reload(doc).Pages[0]).ExtractVisualObjects(false).OfType<PdfPathVisualObject>());
            Assert.Equal(PdfFillMode.EvenOdd, path.FillMode);
        }

        [Fact]
        public void RestoreWithoutASaveKeepsExtractingVisualObjects()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            new PdfContentStream(page.Graphics).WriteBytes(System.Text.Encoding.ASCII.GetBytes("q Q Q\n10 10 m 100 100 l S\n"));

            Assert.Single(new PdfContentExtractor(Reload(doc).Pages[0]).ExtractVisualObjects(false).OfType<PdfPathVisualObject>());
        }

        // The decoded content of the named layer of the reloaded first page, as ASCII text.
        static string LayerText(PdfFixedDocument doc, string name)
        {
            PdfPageOptionalContent layer = new PdfContentExtractor(Reload(doc).Pages[0]).ExtractOptionalContentGroup(name);
            MemoryStream content = new MemoryStream();
            ((Core.Cos.PdfCosStream)layer.CosDictionary).DecodedStream.CopyTo(content);
            return System.Text.Encoding.ASCII.GetString(content.ToArray());
        }

        // A filtered inline image is shorter than width x height x components: its layer ends at its EI.
        [Fact]
        public void FilteredInlineImageEndsItsLayerAtEI()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            doc.OptionalContentProperties = new Graphics.OptionalContent.PdfOptionalContentProperties();
            Graphics.OptionalContent.PdfOptionalContentGroup image = new Graphics.OptionalContent.PdfOptionalContentGroup { Name = "Image" };
            page.Graphics.BeginOptionalContentGroup(image);
            new PdfContentStream(page.Graphics).WriteBytes(System.Text.Encoding.ASCII.GetBytes("BI /W 4 /H 4 /BPC 8 /CS /RGB /F /AHx ID 00ff00ff> EI\n"));
            page.Graphics.EndOptionalContentGroup();
            page.Graphics.BeginOptionalContentGroup(new Graphics.OptionalContent.PdfOptionalContentGroup { Name = "Line" });
            new PdfContentStream(page.Graphics).WriteBytes(System.Text.Encoding.ASCII.GetBytes("10 10 m 100 100 l S\n"));
            page.Graphics.EndOptionalContentGroup();

            string text = LayerText(doc, "Image");
            Assert.Contains("EI", text);
            Assert.DoesNotContain("100 100 l", text);
        }

        // A layer opened and closed inside one text object is extracted with its EMC before the ET.
        [Fact]
        public void LayerInsideATextObjectEndsBeforeItsET()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            doc.OptionalContentProperties = new Graphics.OptionalContent.PdfOptionalContentProperties();
            new PdfContentStream(page.Graphics).WriteBytes(System.Text.Encoding.ASCII.GetBytes("BT /F1 12 Tf\n"));
            page.Graphics.BeginOptionalContentGroup(new Graphics.OptionalContent.PdfOptionalContentGroup { Name = "Text" });
            new PdfContentStream(page.Graphics).WriteBytes(System.Text.Encoding.ASCII.GetBytes("10 10 Td (Hi) Tj\n"));
            page.Graphics.EndOptionalContentGroup();
            new PdfContentStream(page.Graphics).WriteBytes(System.Text.Encoding.ASCII.GetBytes("ET\n"));

            string text = LayerText(doc, "Text");
            Assert.True(text.LastIndexOf("EMC") < text.LastIndexOf("ET"), text);
        }

        // A one-page document whose content array holds the one stream content.
        static PdfFixedDocument PageOf(string content)
        {
            return DocumentTests.FromObjects(
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 400 400] /Contents [4 0 R] /Resources << /Properties << /L << /Type /OCG /Name (Box) >> >> >> >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
        }

        // A layer opened under two saved states that each concatenate a transform is extracted with
        // its path where the page draws it: drawn on a page of its own, the extracted content gives
        // the path the CTM the page gives it.
        [Fact]
        public void LayerUnderTransformedSavedStatesKeepsItsPlace()
        {
            PdfFixedDocument doc = PageOf("1 0 0 1 100 100 cm q 2 0 0 2 10 0 cm q /OC /L BDC 0 0 10 10 re f EMC Q Q");
            PdfFixedDocument layer = PageOf(LayerText(doc, "Box"));

            PdfMatrix onPage = Assert.Single(new PdfContentExtractor(doc.Pages[0]).ExtractVisualObjects(false).OfType<PdfPathVisualObject>()).CTM;
            PdfMatrix inLayer = Assert.Single(new PdfContentExtractor(layer.Pages[0]).ExtractVisualObjects(false).OfType<PdfPathVisualObject>()).CTM;
            Assert.Equal(new[] { 2.0, 0, 0, 2, 110, 100 }, new[] { onPage.M11, onPage.M12, onPage.M21, onPage.M22, onPage.TX, onPage.TY });
            Assert.Equal(new[] { onPage.M11, onPage.M12, onPage.M21, onPage.M22, onPage.TX, onPage.TY }, new[] { inLayer.M11, inLayer.M12, inLayer.M21, inLayer.M22, inLayer.TX, inLayer.TY });
        }

        // Records the operators a content analysis is handed, with the visual objects of extended information.
        private class OperatorLog : PdfPageContentAnalysis
        {
            internal readonly System.Collections.Generic.List<string> Seen = new System.Collections.Generic.List<string>();
            public override void AnalyzeFillNonZeroOperator(PdfPathVisualObject path) => Seen.Add("f " + path.Brush.Color.GetType().Name);
            public override void AnalyzeShowTextOperator(Core.Cos.PdfCosString cosText, PdfTextVisualObject text) => Seen.Add("Tj " + text.TextFragment.Text);
            public override void AnalyzeShowText2Operator(Core.Cos.PdfCosArray cosText, PdfTextVisualObject text) => Seen.Add("TJ " + text.TextFragment.Text);
            public override void AnalyzeDisplayImageXObjectOperator(Core.Cos.PdfCosName id, Core.Cos.PdfCosStream image, PdfImageVisualObject visual) => Seen.Add("Do " + visual.Image.Width);
            public override void AnalyzeSetFillColorOperator(double[] colorComponents) => Seen.Add("sc");
            public override void AnalyzeSetStrokeColorOperator(double[] colorComponents) => Seen.Add("SC");
        }

        [Fact]
        public void ContentAnalysisIsHandedThePageOperatorsInOrder()
        {
            OperatorLog log = new OperatorLog { EnableExtendedOperatorInformation = true };
            new PdfPageContentAnalyzer(DrawnPage()).RunAnalysis(log);

            Assert.Equal(new[] { "Hello brave world", "Second line here" }, log.Seen.Where(s => s.StartsWith("T")).Select(s => s.Substring(3)).ToArray());
            Assert.Equal("f PdfRgbColor", Assert.Single(log.Seen, s => s.StartsWith("f ")));
            Assert.Equal("Do 2", log.Seen.Last());
        }

        // An end-path with no path before it paints nothing, so extended information has no object for it.
        [Fact]
        public void EndPathWithNothingPaintedKeepsTheAnalysisGoing()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            new PdfContentStream(page.Graphics).WriteBytes(System.Text.Encoding.ASCII.GetBytes("n\n10 10 m 100 10 l 100 100 l f\n"));
            OperatorLog log = new OperatorLog { EnableExtendedOperatorInformation = true };
            new PdfPageContentAnalyzer(Reload(doc).Pages[0]).RunAnalysis(log);

            Assert.Single(log.Seen, s => s.StartsWith("f "));
        }

        // A loaded page whose /Contents is one stream, not an array, holding a filled path.
        static PdfPage PageWhoseContentsIsOneStream()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            doc.Pages.Add();
            PdfPage page = Reload(doc).Pages[0];
            page.CosDictionary[Core.PdfNames.Contents] = new Core.Cos.PdfCosStream { InternalStream = new Core.PdfBlockStream(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("10 10 m 100 10 l 100 100 l f\n"))) };
            return page;
        }

        [Fact]
        public void ContentAnalysisReadsAPageWhoseContentsIsOneStream()
        {
            OperatorLog log = new OperatorLog { EnableExtendedOperatorInformation = true };
            new PdfPageContentAnalyzer(PageWhoseContentsIsOneStream()).RunAnalysis(log);

            Assert.Single(log.Seen, s => s.StartsWith("f "));
        }

        [Fact]
        public void ContentStreamOperatorsAreExtractedFromAPageWhoseContentsIsOneStream()
        {
            Assert.Equal(4, new PdfContentExtractor(PageWhoseContentsIsOneStream()).ExtractContentStreamOperators().Count);
        }

        [Fact]
        public void StrokeColorIsAnalyzedAsStrokeColor()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawLine(new PdfPen(new PdfCalGrayColor(new PdfCalGrayColorSpace()) { Gray = 0.5 }, 1), 10, 10, 100, 100);
            OperatorLog log = new OperatorLog();
            new PdfPageContentAnalyzer(Reload(doc).Pages[0]).RunAnalysis(log);

            Assert.Equal(new[] { "SC" }, log.Seen.ToArray());
        }

        [Fact]
        public void SearchResultFragmentGivesItsEmbeddedFont()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            using (FileStream ttf = File.OpenRead("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"))
            {
                doc.Pages.Add().Graphics.DrawString("Grüße Ωμέγα", new PdfUnicodeTrueTypeFont(ttf, 14, true), new PdfBrush(new PdfRgbColor(0, 0, 0)), 40, 60);
            }
            PdfTextFragment match = Assert.Single(new PdfContentExtractor(Reload(doc).Pages[0]).SearchText("ωμέγα")[0].TextFragments);

            Assert.Equal("Ωμέγα", match.Text);
            Assert.NotEmpty(match.GetEmbeddedFontData());
        }

        // An OpenType font with CFF outlines is embedded whole, under its own 'OTTO' tag: as TrueType
        // (0x00010000) readers refuse it and its text is not drawn.
        [Fact]
        public void EmbeddedOpenTypeCffFontKeepsItsTag()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            using (FileStream otf = File.OpenRead("/usr/share/fonts/opentype/urw-base35/NimbusSans-Regular.otf"))
            {
                doc.Pages.Add().Graphics.DrawString("Hello", new PdfUnicodeTrueTypeFont(otf, 14, true), new PdfBrush(new PdfRgbColor(0, 0, 0)), 40, 60);
            }
            byte[] font = new PdfContentExtractor(Reload(doc).Pages[0]).SearchText("Hello")[0].TextFragments[0].GetEmbeddedFontData();

            Assert.Equal("OTTO", System.Text.Encoding.ASCII.GetString(font, 0, 4));
        }

        // A format-4 cmap segment that maps through the glyph array and has a delta: the delta is
        // added to the glyph read there (code 65 reads glyph 5, plus 10), not to the array index.
        [Fact]
        public void CmapSegmentDeltaIsAddedToTheGlyphFromTheArray()
        {
            ushort[] words = { 1, 0, 1, 16, 0, 0, 0x636D, 0x6170, 0, 0, 0, 28, 0, 48, 0, 1, 3, 1, 0, 12,
                4, 36, 0, 4, 4, 1, 0, 66, 0xFFFF, 0, 65, 0xFFFF, 10, 1, 4, 0, 5, 6 };
            MemoryStream ttf = new MemoryStream();
            foreach (ushort w in words)
            {
                ttf.WriteByte((byte)(w >> 8));
                ttf.WriteByte((byte)w);
            }
            ttf.Position = 0;

            OtfFont font = new OtfStreamParser(ttf, 0, OtfTableTag.Cmap).LoadFont();

            Assert.Equal(15, font.CmapTable.EncodingRecords[0].EncodingMap[65]);
            Assert.Equal(16, font.CmapTable.EncodingRecords[0].EncodingMap[66]);
        }

        // An encoding file whose name line ends in a plain line feed keeps its whole name, so a font
        // naming it as /Encoding finds it in the extractor's Encodings.
        [Fact]
        public void EncodingFileWithPlainLineFeedMatchesItsFont()
        {
            PdfFixedDocument doc = DocumentTests.FromObjects(
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Contents 4 0 R /Resources << /Font << /F1 << /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /MyEnc >> >> >> >>",
                "<< /Length 32 >>\nstream\nBT /F1 12 Tf 10 10 Td (AB) Tj ET\nendstream");
            PdfContentExtractor ce = new PdfContentExtractor(doc.Pages[0]);
            ce.Encodings.Add(Core.Encodings.PdfEncoding.CreateEncoding(new MemoryStream(new byte[] { (byte)'/', (byte)'M', (byte)'y', (byte)'E', (byte)'n', (byte)'c', 10, 0, 0x41, 0, 0x58, 0, 0x42, 0, 0x59 })));

            Assert.Equal("XY", ce.ExtractText().Trim());
        }

        [Fact]
        public void ImageExtractedWithoutDataCanBeCopied()
        {
            PdfVisualImage image = Assert.Single(new PdfContentExtractor(DrawnPage()).ExtractImages(false));
            PdfVisualImage copy = new PdfVisualImage(image);
            Assert.Null(copy.ImageStream);
            Assert.Equal(image.Width, copy.Width);
        }
    }
}
