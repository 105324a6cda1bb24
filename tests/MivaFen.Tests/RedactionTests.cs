using System;
using System.IO;
using System.Linq;
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Redaction;
using Xunit;

namespace MivaFen.Tests
{
    public class RedactionTests
    {
        static PdfPage Reload(PdfPage page)
        {
            MemoryStream ms = new MemoryStream();
            page.Document.Save(ms);
            return new PdfFixedDocument(new MemoryStream(ms.ToArray())).Pages[0];
        }

        [Fact]
        public void RedactedTextIsGoneFromTheSavedFile()
        {
            PdfPage page = ExtractionTests.DrawnPage();
            // "brave" spans x 80.7-110.7 on the line whose baseline is at y 50.
            new PdfContentRedactor(page).RedactArea(new PdfVisualRectangle(79, 38, 33, 14), new PdfRgbColor(0, 0, 0));

            PdfContentExtractor ce = new PdfContentExtractor(Reload(page));
            string text = ce.ExtractText();
            Assert.DoesNotContain("brave", text);
            Assert.Contains("Hello", text);
            Assert.Contains("world", text);
            Assert.Contains("Second line here", text);
            Assert.Single(ce.ExtractImages(false));
        }
    }
}
