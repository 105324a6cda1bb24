using System.IO;
using System.Linq;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Utilities;
using Xunit;

namespace MivaFen.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void CreatedDocumentSavesAndOpensAgainWithItsText()
        {
            var doc = new PdfFixedDocument();
            var g = doc.Pages.Add().Graphics;
            var black = new PdfBrush(new PdfRgbColor(0, 0, 0));
            g.DrawString("Standard font", new PdfStandardFont(PdfStandardFontFace.Helvetica, 14), black, 50, 50);
            using (var ttf = File.OpenRead(TestFiles.DejaVuSans))
                g.DrawString("TrueType Grüße", new PdfUnicodeTrueTypeFont(ttf, 14, true), black, 50, 80);
            g.DrawLine(new PdfPen(new PdfRgbColor(255, 0, 0), 2), 50, 120, 300, 120);
            g.DrawRectangle(new PdfPen(new PdfRgbColor(0, 0, 255), 1), new PdfBrush(new PdfRgbColor(255, 255, 0)), 50, 150, 100, 50);
            g.DrawImage(new PdfPngImage(new MemoryStream(TestFiles.Png(4, 4, 0, 128, 0))), 200, 150, 40, 40);
            var ms = new MemoryStream();
            doc.Save(ms);

            ms.Position = 0;
            var loaded = new PdfFixedDocument(ms);
            Assert.Equal(1, loaded.Pages.Count);
            var text = new PdfContentExtractor(loaded.Pages[0]).ExtractText();
            Assert.Contains("Standard font", text);
            Assert.Contains("TrueType Grüße", text);
            Assert.Single(new PdfContentExtractor(loaded.Pages[0]).ExtractImages(false));
        }

        [Fact]
        public void ChangedDocumentSavesWholeAndAsIncrementalUpdate()
        {
            var original = TestFiles.Document("first").ToArray();
            PdfFixedDocument Change(Stream s)
            {
                var doc = new PdfFixedDocument(s);
                doc.Pages.Add().Graphics.DrawString("added", new PdfStandardFont(PdfStandardFontFace.Courier, 12), new PdfBrush(new PdfRgbColor(0, 0, 0)), 50, 50);
                doc.DocumentInformation = new PdfDocumentInformation { Title = "changed" };
                return doc;
            }

            var whole = new MemoryStream();
            Change(new MemoryStream(original)).Save(whole);

            var incremental = new MemoryStream();
            incremental.Write(original);
            var updated = Change(incremental);
            updated.BeginSave(incremental);
            updated.EndSave();
            // An incremental update appends to the original bytes and leaves them as they were.
            Assert.Equal(original, incremental.ToArray().Take(original.Length));

            foreach (var saved in new[] { whole, incremental })
            {
                Assert.Equal(new[] { "first", "added" }, TestFiles.PageTexts(saved));
                saved.Position = 0;
                Assert.Equal("changed", new PdfFixedDocument(saved).DocumentInformation.Title);
            }
        }

        [Fact]
        public void MergedDocumentsKeepPageOrder()
        {
            var merged = new MemoryStream();
            PdfMerger.MergeFiles(merged, TestFiles.Document("a1", "a2"), TestFiles.Document("b1"));
            Assert.Equal(new[] { "a1", "a2", "b1" }, TestFiles.PageTexts(merged));

            var doc = new PdfFixedDocument(TestFiles.Document("x1"));
            doc.AppendFile(TestFiles.Document("y1", "y2"));
            doc.InsertFile(0, 0, TestFiles.Document("z1"));
            var ms = new MemoryStream();
            doc.Save(ms);
            Assert.Equal(new[] { "z1", "x1", "y1", "y2" }, TestFiles.PageTexts(ms));
        }

        [Fact]
        public void MergedFieldsOfOneNameLeaveEachWidgetUnderTheKeptField()
        {
            MemoryStream Form()
            {
                var doc = new PdfFixedDocument();
                var field = new MivaFen.Forms.PdfTextBoxField("name");
                field.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 50, 200, 20);
                doc.Pages.Add().Fields.Add(field);
                var ms = new MemoryStream();
                doc.Save(ms);
                ms.Position = 0;
                return ms;
            }

            var merged = new MemoryStream();
            PdfMerger.MergeFiles(merged, Form(), Form());
            merged.Position = 0;
            var loaded = new PdfFixedDocument(merged);
            var kept = loaded.Form.Fields["name"].CosDictionary;
            Assert.All(loaded.Pages, page => Assert.Same(kept, page.Annotations[0].CosDictionary[PdfNames.Parent]));
        }

        [Fact]
        public void DamagedFileThrowsTheLibrarysException()
        {
            var bytes = TestFiles.Document("page").ToArray();
            var cut = new MemoryStream(bytes.Take(bytes.Length / 3).ToArray());
            Assert.ThrowsAny<PdfException>(() => new PdfFixedDocument(cut));
            Assert.ThrowsAny<PdfException>(() => new PdfFixedDocument(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("not a pdf at all"))));
        }

        [Fact]
        public void ShortScriptReplacingALongOneReadsBack()
        {
            PdfJavaScriptBlock block = new PdfJavaScriptBlock(new string(' ', 40) + "app.alert('long');");
            block.SourceCode = "app.alert(1);";
            Assert.Equal("app.alert(1);", block.SourceCode);
        }

        [Fact]
        public void ScriptEditedOnALoadedDocumentIsSaved()
        {
            var doc = new PdfFixedDocument();
            doc.Pages.Add();
            doc.JavaScriptBlocks.Add(new PdfJavaScriptBlock("app.alert(1);") { Name = "a" });
            var loaded = StructureTests.Reload(doc);
            loaded.JavaScriptBlocks[0].SourceCode = "app.beep();";
            Assert.Equal("app.beep();", StructureTests.Reload(loaded).JavaScriptBlocks[0].SourceCode);
        }

        // A file whose page tree has an intermediate node (root Kids: [node(100, 200), 300]) and
        // whose page labels are a number tree with a child node.
        internal static PdfFixedDocument NestedTrees()
        {
            string[] objects = {
                "<< /Type /Catalog /Pages 2 0 R /PageLabels << /Kids [<< /Limits [0 0] /Nums [0 << /S /r >>] >>] >> >>",
                "<< /Type /Pages /Kids [3 0 R 6 0 R] /Count 3 >>",
                "<< /Type /Pages /Parent 2 0 R /Kids [4 0 R 5 0 R] /Count 2 >>",
                "<< /Type /Page /Parent 3 0 R /MediaBox [0 0 100 100] >>",
                "<< /Type /Page /Parent 3 0 R /MediaBox [0 0 200 200] >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 300] >>" };
            return FromObjects(objects);
        }

        // A file of the given objects, numbered from 1, the first being the catalog.
        internal static PdfFixedDocument FromObjects(params string[] objects)
        {
            return new PdfFixedDocument(new MemoryStream(FileOf(objects)));
        }

        static byte[] FileOf(string[] objects)
        {
            System.Text.StringBuilder pdf = new System.Text.StringBuilder("%PDF-1.4\n");
            System.Text.StringBuilder xref = new System.Text.StringBuilder("0000000000 65535 f \n");
            for (int i = 0; i < objects.Length; i++)
            {
                xref.Append(pdf.Length.ToString("D10") + " 00000 n \n");
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int start = pdf.Length;
            pdf.Append("xref\n0 " + (objects.Length + 1) + "\n" + xref + "trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + start + "\n%%EOF\n");
            return System.Text.Encoding.ASCII.GetBytes(pdf.ToString());
        }

        [Fact]
        public void ReplacedPageInANestedPageTreeKeepsTheOthers()
        {
            PdfFixedDocument doc = NestedTrees();
            doc.Pages[1] = new PdfPage { Width = 400 };

            Assert.Equal(new double[] { 100, 400, 300 }, ExtractionTests.Reload(doc).Pages.Select(p => p.Width).ToArray());
        }

        [Fact]
        public void PageMovedToTheFrontIsFirstInTheSavedFile()
        {
            var doc = new PdfFixedDocument();
            doc.Pages.Add(new PdfPage { Width = 100 });
            doc.Pages.Add(new PdfPage { Width = 200 });
            doc.Pages.MovePages(new[] { doc.Pages[1] }, 0);

            Assert.Equal(new double[] { 200, 100 }, ExtractionTests.Reload(doc).Pages.Select(p => p.Width).ToArray());
        }

        [Fact]
        public void LabelingRangeAddsToALabelTreeWithChildNodes()
        {
            PdfFixedDocument doc = NestedTrees();
            doc.PageLabelingRanges.Add(new PdfPageLabelingRange { DocumentPageNumber = 2, LabelPageNumber = 1, PageLabelNumberStyle = PdfPageLabelNumberStyle.Arabic });

            Assert.Equal(new[] { 0, 2 }, ExtractionTests.Reload(doc).PageLabelingRanges.Select(r => r.DocumentPageNumber).ToArray());
        }

        // A page tree whose Parent chain loops through two nodes still loads; a box no node has
        // is left unset.
        [Fact]
        public void PageTreeWithParentLoopLoads()
        {
            System.Threading.Tasks.Task<PdfFixedDocument> load = System.Threading.Tasks.Task.Run(() => FromObjects(
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Parent 4 0 R /Kids [3 0 R] /Count 1 /MediaBox [0 0 100 100] >>",
                "<< /Type /Page /Parent 2 0 R >>",
                "<< /Type /Pages /Parent 2 0 R /Kids [2 0 R] /Count 1 >>"));

            Assert.True(load.Wait(10000));
            Assert.Null(load.Result.Pages[0].ArtBox);
        }

        [Fact]
        public void PageContentOfAPageThatInheritsItsRotationIsTurned()
        {
            PdfPageContent content = new PdfFile(new MemoryStream(FileOf(new[] {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 /Rotate 90 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 400] /Contents 4 0 R >>",
                "<< /Length 0 >>\nstream\n\nendstream" }))).ExtractPageContent(0);

            Assert.Equal(new double[] { 400, 200 }, new[] { content.Width, content.Height });
        }

        // The PDF date syntax lets an offset end after its hours.
        [Fact]
        public void DateWhoseOffsetLeavesOutTheMinutesIsTurnedByItsHours()
        {
            PdfFixedDocument doc = FromObjects(
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 100 100] /Annots [<< /Type /Annot /Subtype /Square /Rect [0 0 10 10] /M (D:20240101120000+05') >>] >>");

            Assert.Equal(new System.DateTime(2024, 1, 1, 7, 0, 0, System.DateTimeKind.Utc).ToLocalTime(), doc.Pages[0].Annotations[0].ModifiedDate);
        }

        [Fact]
        public void LabelingRangeRemovedFromALabelTreeWithChildNodes()
        {
            PdfFixedDocument doc = FromObjects(
                "<< /Type /Catalog /Pages 2 0 R /PageLabels << /Kids [<< /Limits [0 1] /Nums [0 << /S /r >> 1 << /S /D >>] >>] >> >>",
                "<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 100 100] >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] >>");
            doc.PageLabelingRanges.RemoveAt(0);

            Assert.Equal(new[] { 1 }, ExtractionTests.Reload(doc).PageLabelingRanges.Select(r => r.DocumentPageNumber).ToArray());
        }

        [Fact]
        public void NumberFormatKeepsMeasureUnitAsPrefix()
        {
            var format = new MivaFen.Spatial.PdfNumberFormat();
            format.DisplayMeasureUnitAsPrefix = true;
            Assert.True(format.DisplayMeasureUnitAsPrefix);
        }

        [Fact]
        public void PatternPenCopiesAPatternPen()
        {
            var color = new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading())));
            var copy = new PdfPatternPen(new PdfPatternPen(color, 2));
            Assert.IsType<PdfPatternColor>(copy.Color);
            Assert.Equal(2, copy.Width);
        }

        [Fact]
        public void GraphicsOfAPageWithOneContentStreamSave()
        {
            var file = TestFiles.Document("first");
            var doc = new PdfFixedDocument(file, new PdfDocumentFeatures());
            // Files from other producers often give a page one content stream instead of an array.
            doc.Pages[0].CosDictionary[PdfNames.Contents] = ((PdfCosArray)doc.Pages[0].CosDictionary[PdfNames.Contents])[1];
            doc.BeginSave(file);
            doc.Pages[0].SaveGraphics();
            doc.EndSave();
            Assert.Equal(new[] { "first" }, TestFiles.PageTexts(file));
        }

        [Fact]
        public void PageWithAnEmptyContentsArrayIsExtracted()
        {
            var doc = new PdfFixedDocument();
            doc.Pages.Add();
            var loaded = StructureTests.Reload(doc);
            // A blank page may list its content streams as an empty array.
            loaded.Pages[0].CosDictionary[PdfNames.Contents] = new PdfCosArray();
            var ms = new MemoryStream();
            loaded.Save(ms);
            ms.Position = 0;
            Assert.Equal(loaded.Pages[0].Width, new PdfFile(ms).ExtractPageContent(0).Width);
        }

        [Fact]
        public void ArrayAppendedToItselfHoldsItsItemsTwice()
        {
            var array = new Core.Cos.PdfCosArray(1, 2);
            array.AddRange(array);
            Assert.Equal(4, array.Length);
        }

        [Fact]
        public void BatesNumberIsRemovedFromAPageWhoseFormListsItself()
        {
            var doc = new PdfFixedDocument();
            var form = new PdfCosStream();
            form[PdfNames.Subtype] = PdfNames.Form;
            var xobjects = new PdfCosDictionary();
            xobjects["/Fm0"] = form;
            var resources = new PdfCosDictionary();
            resources[PdfNames.XObject] = xobjects;
            form[PdfNames.Resources] = resources;
            doc.Pages.Add().CosDictionary[PdfNames.Resources] = resources;
            var ms = new MemoryStream();
            doc.Save(ms);

            var loaded = new PdfFixedDocument(new MemoryStream(ms.ToArray()));
            PdfBatesNumber.RemoveBatesNumber(loaded.Pages[0]);
            Assert.Equal("", PdfBatesNumber.ReadBatesNumber(loaded.Pages[0]));
        }

        [Fact]
        public void UnderlinedTextDrawnWithAPenOnlyIsSaved()
        {
            var doc = new PdfFixedDocument();
            var g = doc.Pages.Add().Graphics;
            var options = new PdfStringAppearanceOptions(new PdfStandardFont(PdfStandardFontFace.Helvetica, 14) { Underline = true }, new PdfPen(new PdfRgbColor(0, 0, 255), 1), null);
            g.DrawString("outlined", options, new PdfStringLayoutOptions { X = 50, Y = 50 });
            g.DrawString("outlined", options, new PdfStringLayoutOptions { X = 50, Y = 100, Width = 200 });
            doc.Save(new MemoryStream());
        }

        [Fact]
        public void LineSpacingAdjustmentCountsFromTheSecondLineWhenLinesAreFitted()
        {
            var doc = new PdfFixedDocument();
            var options = new PdfStringAppearanceOptions(new PdfStandardFont(PdfStandardFontFace.Helvetica, 10), null, new PdfBrush(new PdfRgbColor(0, 0, 0)));
            // Each later line moves down by the line height plus 100 points, so only two of the
            // three lines fit in a box 200 points high.
            doc.Pages.Add().Graphics.DrawString("one\ntwo\nthree", options, new PdfStringLayoutOptions { X = 50, Y = 50, Width = 300, Height = 200, LineSpacingAdjustment = 100 });
            string text = new PdfContentExtractor(ExtractionTests.Reload(doc).Pages[0]).ExtractText();
            Assert.Contains("two", text);
            Assert.DoesNotContain("three", text);
        }

        [Fact]
        public void JustifiedLineAFractionWiderThanItsBoxIsWrittenWithValidSpacing()
        {
            var doc = new PdfFixedDocument();
            // "AB CD" is 36.672 points wide, within the fitting tolerance of a 36.668 box, so the
            // justified first line is a little too wide and its space gets a positive TJ value.
            doc.Pages.Add().Graphics.DrawString("AB CD EF", new PdfStringAppearanceOptions(new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), null, new PdfBrush(new PdfRgbColor(0, 0, 0))),
                new PdfStringLayoutOptions { X = 50, Y = 50, Width = 36.668, HorizontalAlign = PdfStringHorizontalAlign.Justified });
            var first = new PdfContentExtractor(ExtractionTests.Reload(doc).Pages[0]).ExtractContentStreamOperators().OfType<MivaFen.Graphics.Operators.PdfShowText2Operator>().First().Text;
            Assert.Equal(0.333333, ((PdfCosNumber)first[1]).Value);
        }

        [Fact]
        public void BitStreamReaderReportsMoreDataAfterAWholeByte()
        {
            var reader = new BitStreamReader(new MemoryStream(new byte[] { 0xA5, 0x3C }));
            reader.Init();
            Assert.Equal(0xA5, reader.ReadBits(8));
            Assert.True(reader.MoreData);
            Assert.Equal(!reader.NoMoreData, reader.MoreData);
            Assert.Equal(0x3C, reader.ReadBits(8));
        }

        // Eight 9-bit LZW codes "ABCDEFGH" fill nine bytes exactly and no end-of-data code follows.
        [Fact]
        public void LzwDataEndingOnAByteBoundaryKeepsItsLastCode()
        {
            var stream = new PdfCosStream { InternalStream = new PdfBlockStream(new MemoryStream(new byte[] { 0x20, 0x90, 0x88, 0x64, 0x42, 0x29, 0x18, 0x8E, 0x48 })) };
            stream[PdfNames.Filter] = PdfNames.LZWDecode;
            var decoded = new MemoryStream();
            stream.DecodedStream.CopyTo(decoded);
            Assert.Equal("ABCDEFGH", System.Text.Encoding.ASCII.GetString(decoded.ToArray()));
        }

        [Fact]
        public void XmpMetadataWithADefaultNamespaceElementSurvivesSave()
        {
            var doc = new PdfFixedDocument();
            doc.Pages.Add();
            doc.DocumentInformation = new PdfDocumentInformation { Title = "Kept title" };
            doc.XmpMetadata = new PdfXmpMetadata();
            doc.XmpMetadata.Metadata = "<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"><rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\">" +
                "<rdf:Description rdf:about=\"\" xmlns:e=\"http://example.com/e/\"><e:note><Item xmlns=\"http://example.com/item/\">kept</Item></e:note></rdf:Description>" +
                "</rdf:RDF></x:xmpmeta>";
            string metadata = ExtractionTests.Reload(doc).XmpMetadata.Metadata;
            Assert.Contains("Kept title", metadata);
            Assert.Contains("http://example.com/item/", metadata);
        }

        [Fact]
        public void ReplacedTopLevelOutlineItemPointsToTheOutlinesRoot()
        {
            var doc = new PdfFixedDocument();
            doc.Pages.Add();
            doc.Outline.Add(new PdfOutlineItem { Title = "Old" });
            doc.Outline[0] = new PdfOutlineItem { Title = "New" };
            Assert.IsAssignableFrom<PdfCosDictionary>(doc.Outline[0].CosDictionary[PdfNames.Parent]);
        }

        [Fact]
        public void DeviceNAttributesSetOnANewColorSpaceAreSaved()
        {
            // A new DeviceN space has four entries; the attributes become the fifth.
            var colorSpace = new PdfDeviceNColorSpace();
            colorSpace.ColorantNames.Add("Spot");
            colorSpace.Attributes = new PdfDeviceNAttributes();
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawRectangle(new PdfBrush(new PdfDeviceNColor(colorSpace) { ColorComponents = new double[] { 1 } }), 10, 10, 50, 50);
            var spaces = (PdfCosDictionary)((PdfCosDictionary)ExtractionTests.Reload(doc).Pages[0].CosDictionary[PdfNames.Resources])[PdfNames.ColorSpace];
            Assert.Contains(spaces.Keys, key => spaces[key] is PdfCosArray array && array.Length == 5 && array[4] is PdfCosDictionary);
        }

        [Fact]
        public void DeviceNColorAtAnOffsetConvertsToItsOwnRgb()
        {
            var colorSpace = new PdfDeviceNColorSpace();
            colorSpace.ColorantNames.Add("Spot");
            byte[] expected = new byte[3], atOffset = new byte[3];
            colorSpace.ConvertToRgb(new double[] { 1 }, 0, expected, 0);
            colorSpace.ConvertToRgb(new double[] { 0, 1, 0 }, 1, atOffset, 0);
            Assert.Equal(expected, atOffset);
        }

        class ShortReadStream : MemoryStream
        {
            public ShortReadStream(byte[] data) : base(data) { }
            public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, System.Math.Min(count, 3));
        }

        [Fact]
        public void Type1FontReadFromAStreamThatReturnsFewBytesPerReadIsEmbeddedWhole()
        {
            string afm = "StartFontMetrics 4.1\nFontName Plain\nFontBBox 0 0 500 700\nCapHeight 700\nAscender 700\nDescender 0\nItalicAngle 0\n"
                + "StartCharMetrics 1\nC 65 ; WX 500 ; N A ; B 0 0 500 700 ;\nEndCharMetrics\nEndFontMetrics\n";
            byte[][] sections = { System.Text.Encoding.ASCII.GetBytes("%!PS-AdobeFont-1.0: Plain\n"), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, System.Text.Encoding.ASCII.GetBytes("cleartomark\n") };
            var pfb = new MemoryStream();
            for (int i = 0; i < 3; i++)
            {
                pfb.Write(new byte[] { 0x80, (byte)(i == 1 ? 2 : 1) });
                pfb.Write(System.BitConverter.GetBytes(sections[i].Length));
                pfb.Write(sections[i]);
            }

            var font = PdfType1Font.CreateWithAfmMetrics(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(afm)), new ShortReadStream(pfb.ToArray()), 12, true);
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawString("A", font, new PdfBrush(), 50, 50);
            var loaded = ExtractionTests.Reload(doc);
            var fontFile = Enumerable.Range(1, loaded.GetCosObjectCount() - 1).Select(i => loaded.GetCosObjectByNumber((uint)i) as PdfCosStream).Single(s => s != null && s[PdfNames.Length1] != null);
            var embedded = new MemoryStream();
            fontFile.DecodedStream.CopyTo(embedded);

            Assert.Equal(sections.SelectMany(b => b).ToArray(), embedded.ToArray());
        }

        [Fact]
        public void UpdateThatRemovesTheInfoOfAFileWhoseXrefListsTheFreeHeadAsObjectOne()
        {
            // The first section is numbered from 1 but lists the free head first; the update frees the Info dictionary.
            string pdf = "%PDF-1.4\n1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n2 0 obj\n<< /Type /Pages /Kids [3 0 R] /Count 1 >>\nendobj\n"
                + "3 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 100 100] >>\nendobj\n4 0 obj\n<< /Producer (old) >>\nendobj\n";
            int start = pdf.Length;
            pdf += "xref\n1 5\n0000000000 65535 f \n0000000009 00000 n \n0000000058 00000 n \n0000000115 00000 n \n0000000186 00000 n \n"
                + "trailer\n<< /Size 5 /Root 1 0 R /Info 4 0 R >>\nstartxref\n" + start + "\n%%EOF\n";
            int update = pdf.Length;
            pdf += "xref\n0 1\n0000000000 65535 f \n4 1\n0000000000 00001 f \ntrailer\n<< /Size 5 /Root 1 0 R /Prev " + start + " >>\nstartxref\n" + update + "\n%%EOF\n";

            var doc = new PdfFixedDocument(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(pdf)));

            Assert.Equal(100, doc.Pages[0].Width);
            Assert.Null(doc.DocumentInformation?.Producer);
        }

        [Fact]
        public void Type3GlyphReplacedByAGlyphOfAnotherCodeLeavesOnlyTheNewProcedure()
        {
            var font = new PdfType3Font("Marks") { Size = 12 };
            font.Glyphs.Add(new PdfType3Glyph(0x41, new PdfSize(500, 500)));
            font.Glyphs[0] = new PdfType3Glyph(0x42, new PdfSize(500, 500));
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawString("B", font, new PdfBrush(), 50, 50);
            var fonts = (PdfCosDictionary)((PdfCosDictionary)ExtractionTests.Reload(doc).Pages[0].CosDictionary[PdfNames.Resources])[PdfNames.Font];
            var charProcs = (PdfCosDictionary)((PdfCosDictionary)fonts[fonts.Keys[0]])[PdfNames.CharProcs];
            Assert.Equal(new[] { "/42" }, charProcs.Keys);
        }

        [Fact]
        public void NumberFollowedByTheStreamKeywordDoesNotStopTheLoad()
        {
            var doc = FromObjects(
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 100 100] >>",
                "5\nstream\nabc\nendstream");
            Assert.Single(doc.Pages);
        }

        [Fact]
        public void VersionExtensionOnVersion20IsSavedAndLoadedAsVersion20()
        {
            var doc = new PdfFixedDocument();
            doc.Pages.Add();
            doc.VersionExtension = new PdfVersionExtension { PdfVersion = PdfVersion.Version20 };
            Assert.Equal(PdfVersion.Version20, doc.VersionExtension.PdfVersion);
            Assert.Equal(PdfVersion.Version20, ExtractionTests.Reload(doc).VersionExtension.PdfVersion);
        }
    }
}
