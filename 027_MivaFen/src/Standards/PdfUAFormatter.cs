/*
 * Prepares a document's XMP metadata for the chosen PdfUAFormat and then calls the document's own
 * Save. Every Save overload funnels into the stream overload that takes a compression flag, and
 * the short overloads pass false. The file overloads only wrap that call in a FileStream.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Mono;

namespace MivaFen.Standards
{
    public class PdfUAFormatter : PdfStandardFormatter
    {
        private PdfUAFormat uaFormat;

        private PdfUAFormatter() {


        }

        public PdfUAFormatter(PdfUAFormat format)
            : this()
        {
            this.uaFormat = format;
        }

        public static void Save(PdfFixedDocument document, string fileName, PdfUAFormat format) {

            Save(document, fileName, format, false);
        }

        public static void Save(PdfFixedDocument document, string fileName, PdfUAFormat format, bool enablePdfStructureCompression) {
            // FileMode.Create overwrites an existing file, and FileShare.Read lets other readers
            // open it while it is being written.
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read)) {
                Save(document, stream, format, enablePdfStructureCompression);
                stream.Flush();
                stream.Close();
            }
        }

        public static void Save(PdfFixedDocument document, Stream stream, PdfUAFormat format)
        {
            Save(document, stream, format, false);
        }

        public static void Save(PdfFixedDocument document, Stream stream, PdfUAFormat format, bool enablePdfStructureCompression) {
            PdfUAFormatter formatter = new PdfUAFormatter(format);
            // Must run before document.Save so that the metadata changes are part of what is
            // written.
            formatter.DisposeMethod(document);
            document.Save(stream, enablePdfStructureCompression);
        }

        internal override void DisposeMethod(PdfFixedDocument document)
        {
            // Set for every format; the three identification properties below are filled only for
            // PdfUA1, and other formats leave them unchanged.
            document.XmpMetadata.ResolveActivity = true;

            if (uaFormat == PdfUAFormat.PdfUA1) {
                document.XmpMetadata.UncheckGroup = ClientSettings.CloneDirectory(12249);
                document.XmpMetadata.FindPlugin = "pdfuaid";
                document.XmpMetadata.DisableDevice = "1";
            }
        }
    }
}
