using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Standards
{
	/// <summary>
	/// Performs formatting PDF document according to the concrete standard.
	/// </summary>
	public abstract class PdfStandardFormatter
	{
		/// <summary>
		/// Performs standard-related updates for input PDF document.
		/// </summary>
		/// <param name="document">The PDF document to update.</param>
		internal virtual void UpdateDocument(PdfFixedDocument document, bool option)
		{
		}

		/// <summary>
		/// Performs modifications required to make the PDF document compatible with the standard.
		/// </summary>
		/// <param name="document">The PDF document to process.</param>
		internal virtual void FormatDocument(PdfFixedDocument document)
		{
		}

		/// <summary>
		/// Constructs new instance of PdfStandardFormatter class.
		/// </summary>
		protected PdfStandardFormatter()
		{
		}
	}
}
