using System;
using System.IO;

namespace MivaFen.Standards
{
	/// <summary>
	/// Performs PDF document formatting according to the PDF/UA standards.
	/// </summary>
	public class PdfUAFormatter : PdfStandardFormatter
	{
		/// <summary>
		/// Set only by the public constructor; the private constructor leaves it at the enum
		/// default.
		/// </summary>
		private PdfUAFormat uaFormat;

		private PdfUAFormatter()
		{
		}

		/// <summary>
		/// Constructs new instance of PdfUAFormatter class.
		/// </summary>
		/// <param name="format">PDF/UA-specific format to use for the output PDF document.</param>
		public PdfUAFormatter(PdfUAFormat format) : this()
		{
			uaFormat = format;
		}

		/// <summary>
		/// Saves provided PdfFixedDocument to a local file with PDF/UA-specific formatting.
		/// </summary>
		/// <param name="format">PDF/UA format to use while saving PDF document.</param>
		public static void Save(PdfFixedDocument document, string fileName, PdfUAFormat format)
		{
			Save(document, fileName, format, false);
		}

		/// <summary>
		/// Saves provided PdfFixedDocument to a local file with PDF/UA-specific formatting.
		/// </summary>
		/// <param name="format">PDF/UA format to use while saving PDF document.</param>
		/// <param name="enablePdfStructureCompression">Determines whether to use Pdf Structure Compression (Requires PDF 1.5 or above)</param>
		public static void Save(PdfFixedDocument document, string fileName, PdfUAFormat format, bool enablePdfStructureCompression)
		{
			// FileMode.Create truncates an existing file, so a failed save still leaves the target
			// emptied or partly written.
			System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read);

			try
			{
				// The formatted document is written through the stream overload so file and stream
				// saves share one path.
				Save(document, stream, format, enablePdfStructureCompression);
				stream.Flush();
				stream.Close();
			}
			finally
			{
				// The finally block disposes the stream even when formatting or saving throws;
				// disposing after Close has no further effect.
				if (stream != null)
					((IDisposable)stream).Dispose();
			}
		}

		/// <summary>
		/// Saves the PDF document to a stream with PDF/UA formatting applied.
		/// </summary>
		/// <param name="document">The PDF document to save.</param>
		/// <param name="stream">The stream to save the document to.</param>
		/// <param name="format">The target PDF/UA format to use.</param>
		public static void Save(PdfFixedDocument document, System.IO.Stream stream, PdfUAFormat format)
		{
			Save(document, stream, format, false);
		}

		/// <summary>
		/// Saves the PDF document to a stream with PDF/UA formatting applied.
		/// </summary>
		/// <param name="document">The PDF document to save.</param>
		/// <param name="stream">The stream to save the document to.</param>
		/// <param name="format">The target PDF/UA format to use.</param>
		/// <param name="enablePdfStructureCompression">Determines whether to use Pdf Structure Compression (Requires PDF 1.5 or above)</param>
		public static void Save(PdfFixedDocument document, System.IO.Stream stream, PdfUAFormat format, bool enablePdfStructureCompression)
		{
			// Formatting must run before the save so the updated XMP metadata is part of the
			// written output.
			new PdfUAFormatter(format).FormatDocument(document);
			document.Save(stream, enablePdfStructureCompression);
		}

		/// <summary>
		/// Performs modifications required to convert the PDF to PDF/UA compatible.
		/// </summary>
		/// <param name="document">The PDF document to process.</param>
		internal override void FormatDocument(PdfFixedDocument document)
		{
			// Set for every PDF/UA format; the three properties below are set only for PdfUA1.
			document.XmpMetadata.AllocatePartition = true;
			// Add only for the PDF/UA-1.
			if (uaFormat == PdfUAFormat.PdfUA1)
			{
				// These values are written only for PdfUA1; other formats keep whatever the
				// document already holds.
				document.XmpMetadata.OrderEditor = Win.ActivatorEditor.ConnectActivity(12415);
				document.XmpMetadata.IncreaseSelection = "";
				document.XmpMetadata.ConnectMemory = "";
			}
		}
	}
}
