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
        public void ANewBatchAppliesOnlyItsOwnAreas()
        {
            PdfPage page = ExtractionTests.DrawnPage();
            PdfContentRedactor redactor = new PdfContentRedactor(page);
            redactor.BeginRedaction();
            redactor.RedactArea(new PdfVisualRectangle(295, 385, 80, 20), new PdfContentRedactionOptions());
            redactor.ApplyRedaction();
            // Drawn inside the first batch's area after it was applied; the second batch covers "brave".
            page.Graphics.DrawString("Late note", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(new PdfRgbColor(0, 0, 0)), 300, 400);
            redactor.BeginRedaction();
            redactor.RedactArea(new PdfVisualRectangle(79, 38, 33, 14), new PdfContentRedactionOptions());
            redactor.ApplyRedaction();

            string text = new PdfContentExtractor(Reload(page)).ExtractText();
            Assert.DoesNotContain("brave", text);
            Assert.Contains("Late note", text);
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

        [Fact]
        public void RedactedNextLineTextKeepsItsLine()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            PdfContentStream content = new PdfContentStream(page.Graphics);
            // The cm undoes the page's visual flip. Lines at baselines 700, 680, 660 and 640 (visual
            // y 92, 112, 132 and 152); the second is shown with ' and the third with ", spacings 0 and 1.
            content.WriteBytes(System.Text.Encoding.ASCII.GetBytes("q 1 0 0 -1 0 792 cm BT "));
            content.SetTextFontAndSize(new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), 12);
            content.WriteBytes(System.Text.Encoding.ASCII.GetBytes("50 700 Td 20 TL (First line) Tj (Second secret) ' 0 1 (Third secret) \" (Fourth line) ' ET Q"));
            page = ExtractionTests.Reload(doc).Pages[0];

            PdfContentRedactor redactor = new PdfContentRedactor(page);
            redactor.BeginRedaction();
            // "secret" starts at x 94 on the second line and, with the spacing, near x 87 on the third.
            redactor.RedactArea(new PdfVisualRectangle(93, 100, 40, 14), new PdfRgbColor(0, 0, 0));
            redactor.RedactArea(new PdfVisualRectangle(86, 120, 45, 14), new PdfRgbColor(0, 0, 0));
            redactor.ApplyRedaction();

            Assert.Equal(new[] { "First line", "Second", "Third", "Fourth line" }, new PdfContentExtractor(Reload(page)).ExtractTextLines().Select(l => l.Text.Trim()).ToArray());
        }

        // A 16 x 8 image mask stored with CCITT, every sample 0 (painted), drawn over (100, 500)-(260, 580)
        // is redacted over its columns 0-7: those stop painting and columns 8-15 still paint.
        [Fact]
        public void RedactedCcittImageMaskKeepsItsOtherPixels()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            Core.Cos.PdfCosStream mask = new Core.Cos.PdfCosStream { InternalStream = new Imaging.Tiff.CcittEncoder(16, 8, new MemoryStream(new byte[16]), true).Encode() };
            mask[Core.PdfNames.Subtype] = Core.PdfNames.Image;
            mask[Core.PdfNames.Width] = new Core.Cos.PdfCosNumber(16);
            mask[Core.PdfNames.Height] = new Core.Cos.PdfCosNumber(8);
            mask[Core.PdfNames.ImageMask] = new Core.Cos.PdfCosBoolean(true);
            mask[Core.PdfNames.Filter] = Core.PdfNames.CCITTFaxDecode;
            Core.Cos.PdfCosDictionary parms = new Core.Cos.PdfCosDictionary();
            parms[Core.PdfNames.K] = new Core.Cos.PdfCosNumber(-1);
            parms[Core.PdfNames.Columns] = new Core.Cos.PdfCosNumber(16);
            parms[Core.PdfNames.BlackIs1] = new Core.Cos.PdfCosBoolean(true);
            mask[Core.PdfNames.DecodeParms] = parms;
            Core.Cos.PdfCosDictionary xobjects = new Core.Cos.PdfCosDictionary();
            xobjects["/Im0"] = mask;
            Core.Cos.PdfCosDictionary resources = new Core.Cos.PdfCosDictionary();
            resources[Core.PdfNames.XObject] = xobjects;
            page.CosDictionary[Core.PdfNames.Resources] = resources;
            page.CosDictionary[Core.PdfNames.Contents] = new Core.Cos.PdfCosStream { InternalStream = new Core.PdfBlockStream(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("q 160 0 0 80 100 500 cm /Im0 Do Q\n"))) };
            page = ExtractionTests.Reload(doc).Pages[0];
            // Decoded, a painted pixel of a mask is a set bit.
            Assert.Equal(Enumerable.Repeat((byte)0xFF, 16), ImagesTests.Bytes(Assert.Single(new PdfContentExtractor(page).ExtractImages(true))));

            // Visual y 200-300 is PDF y 492-592; x 90-175 reaches into pixel 7.
            new PdfContentRedactor(page).RedactArea(new PdfVisualRectangle(90, 200, 85, 100), new PdfContentRedactionOptions { ContentRedactType = PdfContentRedactType.Image });

            byte[] painted = ImagesTests.Bytes(Assert.Single(new PdfContentExtractor(Reload(page)).ExtractImages(true)));
            Assert.Equal(Enumerable.Range(0, 16).Select(i => (byte)(i % 2 == 0 ? 0x00 : 0xFF)), painted);
        }

        [Fact]
        public void TextDrawnOnALoadedPageIsRedactedToo()
        {
            PdfPage page = ExtractionTests.DrawnPage();
            page.Graphics.DrawString("Late note", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(new PdfRgbColor(0, 0, 0)), 300, 400);
            new PdfContentRedactor(page).RedactArea(new PdfVisualRectangle(295, 385, 80, 20), new PdfRgbColor(0, 0, 0));

            string text = new PdfContentExtractor(Reload(page)).ExtractText();
            Assert.DoesNotContain("Late", text);
            Assert.Contains("Hello brave world", text);
        }
    }
}
