using System.IO;

using MivaFen.Core;

namespace MivaFen.Standards
{
	/// <summary>
	/// Class for PDF/UA formatting.
	/// </summary>
	public class PdfUAFormatter : PdfStandardFormatter
	{
		/// <summary>
		/// Private parameterless constructor, so callers must supply a format through the public
		/// constructor.
		/// </summary>
		private PdfUAFormatter() : base()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="format">PDF/UA format.</param>
		public PdfUAFormatter(PdfUAFormat format)
            : this()
		{
			this.uaFormat = format;
		}
	 
		/// <summary>
		/// Creates PDF/UA file.
		/// </summary>
		/// <param name="document">Document.</param>
		/// <param name="fileName">File name.</param>
		/// <param name="format">PDF/UA format.</param>
		public static void Save(PdfFixedDocument document, string fileName, PdfUAFormat format)
        {
			Save(document, fileName, format, false);
		}


		/// <summary>
		/// Creates PDF/UA file.
		/// </summary>
		/// <param name="document">Document.</param>
		/// <param name="fileName">File name.</param>
		/// <param name="format">PDF/UA format.</param>
		/// <param name="enablePdfStructureCompression">Enables PDF structure compression.</param>
		public static void Save(PdfFixedDocument document, string fileName, PdfUAFormat format, bool enablePdfStructureCompression)
        {
			// FileMode.Create truncates an existing file, and FileShare.Read lets other readers
			// open it while it is being written.
			using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
			{
				Save(document, fs, format, enablePdfStructureCompression);
				// Flush and Close run only if Save returns normally; on an exception the using
				// block still disposes the stream, which may leave a partial file.
				fs.Flush();
				fs.Close();
			}
		}


		/// <summary>
		/// Creates PDF/UA file.
		/// </summary>
		/// <param name="document">Document.</param>
		/// <param name="stream">Output stream.</param>
		/// <param name="format">PDF/UA format.</param>
		public static void Save(PdfFixedDocument document, Stream stream, PdfUAFormat format)
        {
			Save(document, stream, format, false);
		}


		/// <summary>
		/// Creates PDF/UA file.
		/// </summary>
		/// <param name="document">Document.</param>
		/// <param name="stream">Output stream.</param>
		/// <param name="format">PDF/UA format.</param>
		/// <param name="enablePdfStructureCompression">Enables PDF structure compression.</param>
		public static void Save(PdfFixedDocument document, Stream stream, PdfUAFormat format, bool enablePdfStructureCompression)
        {
			// The formatter's settings must be applied before Save, otherwise the written stream
			// carries no PDF/UA metadata.
			new PdfUAFormatter(format).CloseConnection(document);
			document.Save(stream, enablePdfStructureCompression);
		}
	

		/// <summary>
		/// Must run before the document is saved, because it writes XMP metadata that the save then
		/// serializes.
		/// </summary>
		internal override void CloseConnection(PdfFixedDocument document)
		{
			document.XmpMetadata.DeletePath = true;

			// Only PDF/UA-1 gets these extra metadata values; any other format value only gets the
			// flag set above.
			if (uaFormat == PdfUAFormat.PdfUA1)
			{
				document.XmpMetadata.OpenDevice = "1";
				document.XmpMetadata.OpenToolbar = "";
				document.XmpMetadata.SaveQueue = "";
			}
		}


		/// <summary>
		/// Set once in the constructor and read only by CloseConnection.
		/// </summary>
		private PdfUAFormat uaFormat;
	}
}
