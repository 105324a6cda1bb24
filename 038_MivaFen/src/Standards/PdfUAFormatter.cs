using System.IO;
using MivaFen;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Standards
{
	/// <summary>
	/// Provides methods for saving document in Universal Accessibility (PDF/UA) standard.
	/// </summary>
	public class PdfUAFormatter : PdfStandardFormatter
	{
		#region .ctor

		/// <summary>
		/// Hidden so that every public instance is created with an explicit PDF/UA flavor.
		/// </summary>
		private PdfUAFormatter()
		{
		}

		/// <summary>
		/// Initializes new instance of PdfUAFormatter class.
		/// </summary>
		/// <param name="format">Specific PDF/UA format.</param>
		public PdfUAFormatter(PdfUAFormat format)
			: this()
		{
			this.flavor = format;
		}
		#endregion

		#region Public Static Methods

		/// <summary>
		/// Saves PDF document in Universal Accessibility (PDF/UA) standard. 
		/// </summary>
		/// <param name="document">PDF document to save.</param>
		/// <param name="fileName">Name of the file to save document to.</param>
		/// <param name="format">Specific PDF/UA format.</param>
		public static void Save(PdfFixedDocument document, string fileName, PdfUAFormat format)
		{
			Save(document, fileName, format, false);
		}

		/// <summary>
		/// Saves PDF document in Universal Accessibility (PDF/UA) standard. 
		/// </summary>
		/// <param name="document">PDF document to save.</param>
		/// <param name="fileName">Name of the file to save document to.</param>
		/// <param name="format">Specific PDF/UA format.</param>
		/// <param name="enablePdfStructureCompression">Enable compression of objects stored inside ObjectStream.</param>
		public static void Save(PdfFixedDocument document, string fileName, PdfUAFormat format, bool enablePdfStructureCompression)
		{
			// FileMode.Create truncates an existing file; FileShare.Read lets other readers open
			// it while it is being written.
			using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
			{
				Save(document, fileStream, format, enablePdfStructureCompression);
				// Flush before Close so buffered bytes reach the file before the handle is
				// released.
				fileStream.Flush();
				fileStream.Close();
			}
		}

		/// <summary>
		/// Saves PDF document in Universal Accessibility (PDF/UA) standard.
		/// </summary>
		/// <param name="document">PDF document to save.</param>
		/// <param name="stream">Stream to save document to.</param>
		/// <param name="format">Specific PDF/UA format.</param>
		public static void Save(PdfFixedDocument document, Stream stream, PdfUAFormat format)
		{
			Save(document, stream, format, false);
		}

		/// <summary>
		/// Saves PDF document in Universal Accessibility (PDF/UA) standard.
		/// </summary>
		/// <param name="document">PDF document to save.</param>
		/// <param name="stream">Stream to save document to.</param>
		/// <param name="format">Specific PDF/UA format.</param>
		/// <param name="enablePdfStructureCompression">Enable compression of objects stored inside ObjectStream.</param>
		public static void Save(PdfFixedDocument document, Stream stream, PdfUAFormat format, bool enablePdfStructureCompression)
		{
			// The standard is applied to the document itself before saving, so the caller's
			// document keeps the changed metadata afterwards.
			new PdfUAFormatter(format).ApplyStandard(document);
			document.Save(stream, enablePdfStructureCompression);
		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// Only the PdfUA1 flavor sets the extra metadata values; any other flavor gets just the
		/// common flag.
		/// </summary>
		internal override void ApplyStandard(PdfFixedDocument document)
		{
			document.XmpMetadata.TestStub = true;
			if (flavor == PdfUAFormat.PdfUA1)
			{
				document.XmpMetadata.ToggleForm = FileCollection.DetachQueue(12249);
				// Both values are cleared to empty strings rather than left unchanged from the
				// document's earlier metadata.
				document.XmpMetadata.AllocateResource = "";
				document.XmpMetadata.AllocateReference = "";
			}
		}
		#endregion

		#region Privates

		private PdfUAFormat flavor;

		#endregion
	}
}
