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
        static PdfPage Reload(PdfPage page) => ExtractionTests.Reload(page.Document).Pages[0];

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

        [Fact]
        public void BatchedAreasAndContentTypes()
        {
            PdfPage page = ExtractionTests.DrawnPage();
            PdfContentRedactor redactor = new PdfContentRedactor(page);
            redactor.BeginRedaction();
            // "Second" (x 50-92 on the line at y 100) and the image at (50, 200, 40, 40); images only.
            redactor.RedactArea(new PdfVisualRectangle(48, 88, 45, 14), new PdfContentRedactionOptions { ContentRedactType = PdfContentRedactType.Image });
            redactor.RedactArea(new PdfVisualRectangle(40, 190, 60, 60), new PdfContentRedactionOptions { ContentRedactType = PdfContentRedactType.Image });
            redactor.ApplyRedaction();

            PdfContentExtractor ce = new PdfContentExtractor(Reload(page));
            Assert.Contains("Second line here", ce.ExtractText());
            // A fully covered image stays, its pixels cleared to one value.
            Assert.Single(ImagesTests.Bytes(Assert.Single(ce.ExtractImages(true))).Distinct());
        }

        [Fact]
        public void PartialCharactersGoOnlyWhenAsked()
        {
            // The area covers only the right half of the "o" of "Hello" (x 70.7-77.3).
            PdfVisualRectangle area = new PdfVisualRectangle(75, 30, 2, 30);
            PdfPage kept = ExtractionTests.DrawnPage();
            new PdfContentRedactor(kept).RedactArea(area, new PdfContentRedactionOptions { IncludePartialCharacters = false });
            PdfPage removed = ExtractionTests.DrawnPage();
            new PdfContentRedactor(removed).RedactArea(area, new PdfContentRedactionOptions());

            Assert.Contains("Hello", new PdfContentExtractor(Reload(kept)).ExtractText());
            string text = new PdfContentExtractor(Reload(removed)).ExtractText();
            Assert.Contains("Hell", text);
            Assert.DoesNotContain("Hello", text);
        }

        [Fact]
        public void MisuseIsRefused()
        {
            PdfContentRedactor redactor = new PdfContentRedactor(ExtractionTests.DrawnPage());
            Assert.Throws<ArgumentNullException>(() => redactor.RedactArea(new PdfVisualRectangle(0, 0, 10, 10), (PdfContentRedactionOptions)null));
            Assert.Throws<InvalidOperationException>(() => redactor.ApplyRedaction());
            redactor.BeginRedaction();
            Assert.Throws<InvalidOperationException>(() => redactor.ApplyRedaction());
        }
    }
}
