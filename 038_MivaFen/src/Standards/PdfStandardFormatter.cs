using MivaFen;

namespace MivaFen.Standards
{
	/// <summary>
	/// Base class for specific standard saving logic.
	/// </summary>
	public abstract class PdfStandardFormatter
	{
		#region .ctor
		/// <summary>
		/// Protected so that only derived formatters can be created.
		/// </summary>
		protected PdfStandardFormatter()
		{
		}
		#endregion
		#region Internal Methods

		/// <summary>
		/// Default does nothing; derived formatters override it only when they need a preparation
		/// step.
		/// </summary>
		internal virtual void PrepareDocument(PdfFixedDocument document, bool flag)
		{
		}

		/// <summary>
		/// Default does nothing, so a formatter that does not override it saves the document
		/// unchanged.
		/// </summary>
		internal virtual void ApplyStandard(PdfFixedDocument document)
		{
		}
		#endregion
	}
}
