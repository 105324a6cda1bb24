/*
 * Saves a fixed document as PDF/UA by first adjusting its XMP metadata for the chosen conformance
 * level and then writing it out. The file and stream overloads all lead to the four-argument
 * stream overload. That overload builds a formatter, applies the metadata changes through
 * NavigateRegistry, and only then calls the document's own Save, so the changes are part of the
 * written output.
 */
using System.IO;
using MivaFen;
using MivaFen.Core.Cos;

namespace MivaFen.Standards
{
    public class PdfUAFormatter : PdfStandardFormatter
    {
        private PdfUAFormat optionsMap;

        private PdfUAFormatter()
        {
        }

        public PdfUAFormatter(PdfUAFormat format) : this()
        {
            optionsMap = format;
        }

        public static void Save(PdfFixedDocument document, string fileName, PdfUAFormat format)
        {
            Save(document, fileName, format, false);
        }

        public static void Save(PdfFixedDocument document, string fileName, PdfUAFormat format, bool enablePdfStructureCompression)
        {
            // FileMode.Create replaces an existing file, and FileShare.Read lets other processes
            // read it while it is being written.
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            {
                Save(document, fileStream, format, enablePdfStructureCompression);
                fileStream.Flush();
                fileStream.Close();
            }
        }

        public static void Save(PdfFixedDocument document, Stream stream, PdfUAFormat format)
        {
            Save(document, stream, format, false);
        }

        public static void Save(PdfFixedDocument document, Stream stream, PdfUAFormat format, bool enablePdfStructureCompression)
        {
            PdfUAFormatter pdfUAFormatter = new PdfUAFormatter(format);
            pdfUAFormatter.NavigateRegistry(document);
            document.Save(stream, enablePdfStructureCompression);
        }

        internal override void NavigateRegistry(PdfFixedDocument versionCache)
        {
            // Set for every format; the changes below apply only to PDFUA_1, and any other value
            // leaves those fields as they were.
            versionCache.XmpMetadata.OpenReference = true;
            PdfUAFormat pDFUAFormat = optionsMap;
            if (pDFUAFormat == PdfUAFormat.PDFUA_1)
            {
                versionCache.XmpMetadata.SortContext = "1";
                versionCache.XmpMetadata.SearchView = string.Empty;
                versionCache.XmpMetadata.AttachAspect = string.Empty;
            }
        }
    }
}
