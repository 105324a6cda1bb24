using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using MivaFen;
using MivaFen.Content;
using MivaFen.FlowDocument;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using Xunit;

namespace MivaFen.Tests
{
    public class FlowDocumentTests
    {
        static PdfFlowHeadingContent Heading(string text, int level)
        {
            return new PdfFlowHeadingContent(new PdfFormattedContent(text)) { Level = level };
        }

        // Every /FlateDecode stream in the file is a whole zlib stream, empty ones included: header,
        // at least one final deflate block (2 bytes at least) and the Adler-32, so 8 bytes or more.
        internal static void AssertFlateStreamsInflate(byte[] pdf)
        {
            string text = Encoding.Latin1.GetString(pdf);
            int count = 0;
            foreach (Match m in Regex.Matches(text, @"/FlateDecode[^>]*/Length (\d+) *>>\s*stream\r?\n"))
            {
                byte[] data = new byte[int.Parse(m.Groups[1].Value)];
                System.Array.Copy(pdf, m.Index + m.Length, data, 0, data.Length);
                Assert.True(data.Length >= 8, "truncated zlib stream at " + m.Index);
                using (ZLibStream z = new ZLibStream(new MemoryStream(data), CompressionMode.Decompress))
                {
                    z.CopyTo(Stream.Null);
                }
                count++;
            }
            Assert.True(count > 0);
        }

        [Fact]
        public void TextTableImageAndHeadingsFlowOverPagesWithContents()
        {
            PdfFlowDocument doc = new PdfFlowDocument();
            doc.AddContent(Heading("Introduction", 1));
            doc.AddContent(new PdfFlowTextContent(new PdfFormattedContent(string.Concat(Enumerable.Repeat("Flowing words fill the page line after line. ", 300)))));
            doc.AddContent(Heading("Figures", 1));
            doc.AddContent(new PdfFlowImageContent(new PdfPngImage(new MemoryStream(TestImages.Png(2, 1, 2, new byte[] { 255, 0, 0, 0, 0, 255 }))), 100, 50));
            doc.AddContent(Heading("Table", 2));
            PdfFlowTableContent table = new PdfFlowTableContent(3);
            for (int i = 0; i < 60; i++)
            {
                table.Rows.AddRowWithCells("row " + i, "b" + i, "c" + i);
            }
            doc.AddContent(table);
            doc.GenerateTableOfContents(new PdfFlowDocumentTOCSettings { GenerateContentsPage = true, MaxHeadingLevelForContentsPage = 2, MaxHeadingLevelForDocumentOutline = 2 });

            byte[] file = ExtractionTests.Save(doc);
            AssertFlateStreamsInflate(file);
            PdfFixedDocument saved = new PdfFixedDocument(new MemoryStream(file));

            Assert.True(saved.Pages.Count >= 4, "pages: " + saved.Pages.Count);
            // The contents page comes first and lists each heading with its page number.
            string contents = new PdfContentExtractor(saved.Pages[0]).ExtractText();
            Assert.Matches(@"^\s*Introduction\s+2\s+Figures\s+3\s+Table\s+3\s*$", contents);
            string all = string.Concat(saved.Pages.Select(p => new PdfContentExtractor(p).ExtractText()));
            Assert.Contains("row 59", all);
            Assert.Single(saved.Pages.SelectMany(p => new PdfContentExtractor(p).ExtractImages(false)));
            Assert.Equal(new[] { "Introduction", "Figures" }, saved.Outline.Select(o => o.Title).ToArray());
            Assert.Equal("Table", saved.Outline[1].Items[0].Title);
        }

        [Fact]
        public void TableHeaderRowsRepeatOnEveryPage()
        {
            PdfFlowDocument doc = new PdfFlowDocument();
            PdfFlowTableContent table = new PdfFlowTableContent(2);
            table.HeaderRows.AddRowWithCells("Name", "Value");
            for (int i = 0; i < 120; i++)
            {
                table.Rows.AddRowWithCells("item" + i, i.ToString());
            }
            doc.AddContent(table);

            string[] pages = ExtractionTests.Reload(doc).Pages.Select(p => new PdfContentExtractor(p).ExtractText()).ToArray();

            Assert.True(pages.Length >= 2);
            Assert.All(pages, text => Assert.StartsWith("Name", text.TrimStart()));
            Assert.Equal(120, pages.Sum(text => Regex.Matches(text, "item\\d+").Count));
        }

        [Fact]
        public void HeadingsAreNumberedByLevel()
        {
            PdfFlowDocument doc = new PdfFlowDocument();
            foreach ((string text, int level) in new[] { ("Alpha", 1), ("Alpha one", 2), ("Alpha two", 2), ("Beta", 1), ("Beta one", 2) })
            {
                doc.AddContent(new PdfFlowHeadingContent(new PdfFormattedContent(text)) { Level = level, AutoNumber = true });
            }
            doc.GenerateTableOfContents();

            PdfFixedDocument saved = ExtractionTests.Reload(doc);
            string body = new PdfContentExtractor(saved.Pages[0]).ExtractText();
            foreach (string numbered in new[] { "1. Alpha", "1.1. Alpha one", "1.2. Alpha two", "2. Beta", "2.1. Beta one" })
            {
                Assert.Contains(numbered, body);
            }
            Assert.Equal(2, saved.Outline.Count);
            Assert.Equal(2, saved.Outline[0].Items.Count);
            Assert.Throws<System.ArgumentOutOfRangeException>(() => new PdfFlowHeadingContent(new PdfFormattedContent("x")) { Level = 9 });
            Assert.Throws<System.ArgumentNullException>(() => doc.GenerateTableOfContents(null));
        }

        [Fact]
        public void TheSplitOffPartGivesItsParagraphHeights()
        {
            var content = new PdfFormattedContent(string.Concat(Enumerable.Repeat("Flowing words fill the box line after line. ", 20)));
            PdfFormattedContent part = content.SplitByBox(200, 60);
            Assert.Equal(part.Height, Assert.Single(part.ParagraphHeights), 6);
        }

        class EmptyBlock : PdfFormattedBlock { }

        [Fact]
        public void AParagraphWithABlockThatIsNotTextDrawsItsText()
        {
            var content = new PdfFormattedContent();
            content.Paragraphs.Add(new PdfFormattedParagraph(new PdfFormattedTextBlock("Words"), new EmptyBlock()));
            content.Wrap(200);
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawFormattedContent(content, 50, 50, 200, 100);
            Assert.Contains("Words", new PdfContentExtractor(ExtractionTests.Reload(doc).Pages[0]).ExtractText());
        }

        [Fact]
        public void TaggedContentsPageFollowsHeadingsThatSkipALevel()
        {
            PdfFlowDocument doc = new PdfFlowDocument(new PdfFlowDocumentDefaults { EnableAutomaticTagging = true });
            doc.AddContent(Heading("Alpha", 1));
            doc.AddContent(Heading("Alpha detail", 3));
            doc.AddContent(Heading("Beta", 1));
            doc.GenerateTableOfContents(new PdfFlowDocumentTOCSettings { GenerateContentsPage = true });

            string contents = new PdfContentExtractor(ExtractionTests.Reload(doc).Pages[0]).ExtractText();
            Assert.Matches(@"^\s*Alpha\s+2\s+Alpha detail\s+2\s+Beta\s+2\s*$", contents);
        }

        [Fact]
        public void TableInACellKeepsItsHeaderRowsOnEveryPage()
        {
            PdfFlowTableContent inner = new PdfFlowTableContent(2);
            inner.HeaderRows.AddRowWithCells("Name", "Value");
            for (int i = 0; i < 120; i++)
            {
                inner.Rows.AddRowWithCells("item" + i, i.ToString());
            }
            PdfFlowTableCompositeCell cell = new PdfFlowTableCompositeCell();
            cell.Content.Add(inner);
            PdfFlowTableRow row = new PdfFlowTableRow();
            row.Cells.Add(new PdfFlowTableStringCell("left"));
            row.Cells.Add(cell);
            PdfFlowTableContent outer = new PdfFlowTableContent(2);
            outer.Rows.Add(row);
            PdfFlowDocument doc = new PdfFlowDocument();
            doc.AddContent(outer);

            string[] pages = ExtractionTests.Reload(doc).Pages.Select(p => new PdfContentExtractor(p).ExtractText()).ToArray();

            Assert.True(pages.Length >= 2);
            Assert.All(pages, text => Assert.Single(Regex.Matches(text, "Name Value")));
            Assert.Equal(120, pages.Sum(text => Regex.Matches(text, "item\\d+").Count));
        }

        [Fact]
        public void ASpanAfterAnOverlappingSpanStillSpansItsColumns()
        {
            PdfFlowTableContent table = new PdfFlowTableContent(3);
            table.Rows.AddRowWithCells("a", "b", "c");
            table.Rows[0].Cells[1].RowSpan = 2;
            // Column 1 is taken by the row span above, so this span overlaps it and is left out.
            table.Rows.AddRowWithCells("d");
            table.Rows[1].Cells[0].ColSpan = 2;
            table.Rows.AddRowWithCells("wide");
            table.Rows[2].Cells[0].ColSpan = 3;
            var widths = new System.Collections.Generic.Dictionary<PdfFlowTableCell, double>();
            table.BeforeCellDraw += (sender, e) => widths[e.Cell] = e.CellBounds.Width;
            PdfFlowDocument doc = new PdfFlowDocument();
            doc.AddContent(table);
            ExtractionTests.Save(doc);

            Assert.Equal(table.Rows[0].Cells.Sum(c => widths[c]), widths[table.Rows[2].Cells[0]], 6);
        }
    }
}
