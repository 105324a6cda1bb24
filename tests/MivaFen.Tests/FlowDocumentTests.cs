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

            MemoryStream ms = new MemoryStream();
            doc.Save(ms);
            AssertFlateStreamsInflate(ms.ToArray());
            PdfFixedDocument saved = new PdfFixedDocument(new MemoryStream(ms.ToArray()));

            Assert.True(saved.Pages.Count >= 4, "pages: " + saved.Pages.Count);
            string contents = new PdfContentExtractor(saved.Pages[0]).ExtractText();
            Assert.Contains("Introduction", contents);
            Assert.Contains("Table", contents);
            string all = string.Concat(saved.Pages.Select(p => new PdfContentExtractor(p).ExtractText()));
            Assert.Contains("row 59", all);
            Assert.Single(saved.Pages.SelectMany(p => new PdfContentExtractor(p).ExtractImages(false)));
            Assert.Equal(new[] { "Introduction", "Figures" }, saved.Outline.Select(o => o.Title).ToArray());
            Assert.Equal("Table", saved.Outline[1].Items[0].Title);
        }
    }
}
