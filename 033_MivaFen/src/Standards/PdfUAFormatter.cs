/*
 * Saves a document as PDF/UA. Each static Save overload creates a formatter for the requested
 * format. Allocate then adjusts the document's XMP metadata, and afterwards the document writes
 * itself to a stream. The file overloads open the file and delegate to the stream overloads, and
 * the short overloads pass false for structure compression.
 */
using MivaFen.Core;
using System;
using System.IO;

namespace MivaFen.Standards
{
    public class PdfUAFormatter : PdfStandardFormatter
    {
        private PdfUAFormatter()
            :base()
        {
        }

        public PdfUAFormatter(PdfUAFormat format)
            : this()
        {
            this.format = format;
        }

        private PdfUAFormat format;

        public static void Save(PdfFixedDocument document, String fileName, PdfUAFormat format)
        {
            PdfUAFormatter.Save(document, fileName, format, false);
        }
        public static void Save(PdfFixedDocument document, String fileName, PdfUAFormat format, bool enablePdfStructureCompression)
        {
            // FileMode.Create replaces any existing file, and FileShare.Read lets other readers
            // open it during the write.
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            {
                PdfUAFormatter.Save(document, stream, format, enablePdfStructureCompression);

                stream.Flush();
                stream.Close();
            }
        }

        public static void Save(PdfFixedDocument document, Stream stream, PdfUAFormat format)
        {
            PdfUAFormatter.Save(document, stream, format, false);
        }

        public static void Save(PdfFixedDocument document, Stream stream, PdfUAFormat format, bool enablePdfStructureCompression)
        {
            PdfUAFormatter formatter = new PdfUAFormatter(format);
            // Allocate runs before document.Save so that its metadata changes are written in the
            // same save.
            formatter.Allocate(document);

            document.Save(stream, enablePdfStructureCompression);
        }

        internal override void Allocate(PdfFixedDocument document)
        {
            document.XmpMetadata.UnregisterStub = true;

            // Only PDFUA1_20071118 sets these three properties; any other format gets just the
            // flag set above.
            if (this.format == PdfUAFormat.PDFUA1_20071118)
            {
                document.XmpMetadata.ReduceComponent = "1";
                document.XmpMetadata.SortImage = "";
				document.XmpMetadata.UncheckAssembly = "";
            }
        }
    }
}
