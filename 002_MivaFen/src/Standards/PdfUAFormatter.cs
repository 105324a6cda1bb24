/*
 * Applies PDF/UA settings to a document's XMP metadata and then saves the document, either to a
 * given stream or to a file it creates.
 */
using System;
using System.IO;
using MivaFen;
namespace MivaFen.Standards
{
	public class PdfUAFormatter : PdfStandardFormatter
	{
		private PdfUAFormat uaFormat;
		private PdfUAFormatter()
		{
		}
		public PdfUAFormatter(PdfUAFormat format)
			: this()
		{
			uaFormat = format;
		}
		public static void Save(PdfFixedDocument document, Stream stream,
			PdfUAFormat format)
		{
			// The metadata is changed before saving, so the document keeps these settings after
			// the call returns.
			new PdfUAFormatter(format).ApplyFormat(document);
			document.Save(stream);
		}
		/// <summary>
		/// PdfUA is set for every format, but the other three XMP fields are written only for
		/// PdfUA1.
		/// </summary>
		internal override void ApplyFormat(PdfFixedDocument document)
		{
			document.XmpMetadata.PdfUA = true;
			if (uaFormat == PdfUAFormat.PdfUA1)
			{
				document.XmpMetadata.PdfAAdvancedFields = "1";
				document.XmpMetadata.ExtensionFields = "";
				document.XmpMetadata.XmpExtension = "";
			}
		}
		public static void Save(PdfFixedDocument document, string fileName,PdfUAFormat format)
		{
			// FileMode.Create makes a new file or truncates an existing one, and the finally block
			// disposes the stream even when saving throws.
			FileStream fileStream = new FileStream(fileName, FileMode.Create,
				FileAccess.ReadWrite, FileShare.Read);
			try
			{
				Save(document, fileStream, format);
				fileStream.Flush();
				fileStream.Close();
			}
			finally
			{
				if (fileStream != null)
				{
					((IDisposable)fileStream).Dispose();
				}
			}
		}
	}
}
