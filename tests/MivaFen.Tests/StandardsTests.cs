using System.IO;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Standards;
using Xunit;

namespace MivaFen.Tests
{
    public class StandardsTests
    {
        // A document ready for PDF/A: information, XMP, an sRGB output intent and an embedded font.
        static PdfFixedDocument Document(bool outputIntent = true, bool metadata = true)
        {
            var doc = new PdfFixedDocument();
            doc.DocumentInformation = new PdfDocumentInformation { Title = "Archived" };
            if (metadata)
                doc.XmpMetadata = new PdfXmpMetadata();
            if (outputIntent)
            {
                doc.OutputIntents = new PdfOutputIntentCollection();
                doc.OutputIntents.Add(new PdfOutputIntent { Type = PdfOutputIntentType.PdfA1, OutputConditionIdentifier = "sRGB", DestinationOutputProfile = new PdfIccColorSpace { IccProfile = File.ReadAllBytes("/usr/share/color/icc/ghostscript/srgb.icc") } });
            }
            using (var ttf = File.OpenRead(TestFiles.DejaVuSans))
                doc.Pages.Add().Graphics.DrawString("Archived text", new PdfUnicodeTrueTypeFont(ttf, 12, true), new PdfBrush(new PdfRgbColor(0, 0, 0)), 50, 50);
            return doc;
        }

        static string SavedMetadata(System.Action<PdfFixedDocument, Stream> save)
        {
            var ms = new MemoryStream();
            save(Document(), ms);
            ms.Position = 0;
            return new PdfFixedDocument(ms).XmpMetadata.Metadata;
        }

        [Fact]
        public void FormattersSaveTheConformanceIntoTheMetadata()
        {
            var pdfa = SavedMetadata((d, s) => PdfAFormatter.Save(d, s, PdfAFormat.PdfA2u));
            Assert.Contains("<pdfaid:part>2</pdfaid:part>", pdfa);
            Assert.Contains("<pdfaid:conformance>U</pdfaid:conformance>", pdfa);
            Assert.Contains("Archived", pdfa);

            var pdfua = SavedMetadata((d, s) => PdfUAFormatter.Save(d, s, PdfUAFormat.PdfUA1));
            Assert.Contains("<pdfuaid:part>1</pdfuaid:part>", pdfua);
            Assert.DoesNotContain("pdfaid:part", pdfua);
        }

        [Fact]
        public void PdfAFormatterRefusesWhatTheStandardForbids()
        {
            var e = Assert.Throws<PdfAAggregateException>(() => PdfAFormatter.Save(Document(outputIntent: false, metadata: false), new MemoryStream(), PdfAFormat.PdfA1b));
            Assert.Equal(new[] { PdfAError.DocumentMetadataIsMissing, PdfAError.RgbCmykMixIsNotAllowed }, e.InnerExceptions.Select(x => x.ErrorCode).OrderBy(x => x));

            // A standard font, which is not embedded.
            var doc = Document();
            doc.Pages[0].Graphics.DrawString("not embedded", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(new PdfRgbColor(0, 0, 0)), 50, 80);
            var font = Assert.Throws<PdfAAggregateException>(() => PdfAFormatter.Save(doc, new MemoryStream(), PdfAFormat.PdfA2b));
            Assert.Equal(PdfAError.StandardPdfFontIsNotAllowed, Assert.Single(font.InnerExceptions).ErrorCode);
        }

        [Fact]
        public void PdfAFormatterChecksPagesBelowAnIntermediatePagesNode()
        {
            var doc = DocumentTests.FromObjects(
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Pages /Parent 2 0 R /Kids [4 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 3 0 R /MediaBox [0 0 100 100] /Resources << /Font << /F1 << /Type /Font /Subtype /Type1 /BaseFont /Helvetica >> >> >> >>");
            var e = Assert.Throws<PdfAAggregateException>(() => PdfAFormatter.Save(doc, new MemoryStream(), PdfAFormat.PdfA2b));
            Assert.Contains(PdfAError.StandardPdfFontIsNotAllowed, e.InnerExceptions.Select(x => x.ErrorCode));
        }

        [Fact]
        public void PdfAFormatterAcceptsAGrayShadingWithOnlyAnRgbOutputProfile()
        {
            var doc = Document();
            doc.Pages[0].Graphics.DrawShading(new PdfAxialShading { StartColor = new PdfGrayColor(0), EndColor = new PdfGrayColor(1) });
            var ms = new MemoryStream();
            PdfAFormatter.Save(doc, ms, PdfAFormat.PdfA2b);
            Assert.True(ms.Length > 0);
        }
    }
}
