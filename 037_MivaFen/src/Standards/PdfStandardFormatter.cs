using MivaFen.Core;

namespace MivaFen.Standards
{
	/// <summary>
	/// Abstract base class for PDF standard formatting.
	/// </summary>
	public abstract class PdfStandardFormatter
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		protected PdfStandardFormatter()
		{
		}


		/// <summary>
		/// Hook for derived formatters; the base implementation does nothing, so a formatter that
		/// does not override it leaves the document untouched.
		/// </summary>
		internal virtual void CheckBuilder(PdfFixedDocument document, bool flag)
		{
		}

		/// <summary>
		/// Applies the standard's settings to the document before it is written; the base
		/// implementation changes nothing.
		/// </summary>
		internal virtual void CloseConnection(PdfFixedDocument document)
		{
		}

	}
}
