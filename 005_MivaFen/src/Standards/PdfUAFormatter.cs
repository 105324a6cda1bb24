using System.IO;
using MivaFen.Core;

namespace MivaFen.Standards
{
    /// <summary>
    ///     Represents the formatter for PDF/UA standard files.
    /// </summary>
    public class PdfUAFormatter : PdfStandardFormatter
    {
        #region Private Fields

        private PdfUAFormat format;
        #endregion

        #region Constructor(s)

        /// <summary>
        /// The parameterless constructor is private, so a formatter cannot be created without a
        /// format; ReplaceFile compares that format.
        /// </summary>
        private PdfUAFormatter()
        {
        }

        /// <summary>
        ///     Initializes a new instance of PdfUAFormatter class.
        /// </summary>
        /// <param name="format">The PDF/UA format.</param>
        public PdfUAFormatter(PdfUAFormat format) : this()
        {
            this.format = format;
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Saves the provided PDF/UA document at the specified file path.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="fileName">The file path.</param>
        /// <param name="format">The target PDF/UA format.</param>
        public static void Save(PdfFixedDocument document, string fileName, PdfUAFormat format)
        {
            Save(document, fileName, format, false);
        }

        /// <summary>
        ///     Saves the provided PDF/UA document at the specified file path
        ///     and indicates if <see cref="PdfCosObject" />s are to be compressed.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="fileName">The file path.</param>
        /// <param name="format">The target PDF/UA format.</param>
        /// <param name="enablePdfStructureCompression">
        ///     True to enable compression of
        ///     <see cref="PdfCosObject" />s;
        ///     otherwise, false.
        /// </param>
        public static void Save(PdfFixedDocument document, string fileName, PdfUAFormat format,
            bool enablePdfStructureCompression)
        {
            // FileMode.Create truncates an existing file of the same name. FileShare.Read lets
            // other readers open the file while it is being written.
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            {
                Save(document, stream, format, enablePdfStructureCompression);

                // The stream is flushed and closed inside the using block. Disposal at the end of
                // the block repeats the close, which FileStream tolerates.
                stream.Flush();
                stream.Close();
            }
        }

        /// <summary>
        ///     Saves the provided PDF/UA document into the provided stream.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="stream">The stream to receive the saved document.</param>
        /// <param name="format">The target PDF/UA format.</param>
        public static void Save(PdfFixedDocument document, Stream stream, PdfUAFormat format)
        {
            Save(document, stream, format, false);
        }

        /// <summary>
        ///     Saves the provided PDF/UA document into the provided stream
        ///     and indicates if <see cref="PdfCosObject" />s are to be compressed.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="stream">The stream to receive the saved document.</param>
        /// <param name="format">The target PDF/UA format.</param>
        /// <param name="enablePdfStructureCompression">
        ///     True to enable compression of
        ///     <see cref="PdfCosObject" />s;
        ///     otherwise, false.
        /// </param>
        public static void Save(PdfFixedDocument document, Stream stream, PdfUAFormat format,
            bool enablePdfStructureCompression)
        {
            // Each call creates a fresh formatter, so nothing carries over from one save to the
            // next.
            var formatter = new PdfUAFormatter(format);

            // The metadata must be rewritten before document.Save. Otherwise the written file
            // would not carry the PDF/UA identification.
            formatter.ReplaceFile(document);

            document.Save(stream, enablePdfStructureCompression);
        }

        /// <summary>
        /// This mutates the caller's document XMP metadata in place. The changes stay on the
        /// document after the save returns.
        /// </summary>
        internal override void ReplaceFile(PdfFixedDocument document)
        {
            //xmp
            document.XmpMetadata.ExitGroup = true;
            // Only PdfUA1 gets the identifying reference and the cleared fields. For any other
            // format value, only ExitGroup is set.
            if (this.format == PdfUAFormat.PdfUA1)
            {
                document.XmpMetadata.PrintControl  ="https://www.pdfa.org/norm-refs/#PDFUA-1";
                // These are set to empty strings rather than null, so the properties hold a value
                // instead of being absent.
                document.XmpMetadata.OrderForm = "";
                document.XmpMetadata.ChangeResource  = "";
            }
        }

        #endregion
    }
}
