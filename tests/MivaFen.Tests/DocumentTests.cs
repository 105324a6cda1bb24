using System.IO;
using System.Linq;
using MivaFen;
using MivaFen.Content;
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
        public void DamagedFileThrowsTheLibrarysException()
        {
            var bytes = TestFiles.Document("page").ToArray();
            var cut = new MemoryStream(bytes.Take(bytes.Length / 3).ToArray());
            Assert.ThrowsAny<PdfException>(() => new PdfFixedDocument(cut));
            Assert.ThrowsAny<PdfException>(() => new PdfFixedDocument(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("not a pdf at all"))));
        }
    }
}
