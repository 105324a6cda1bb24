namespace MivaFen.Standards
{
	using MivaFen;
	using MivaFen.Actions;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Descriptors;
	using MivaFen.Events;
	using MivaFen.FormFields;
	using MivaFen.Functions;
	using MivaFen.Graphics;
	using MivaFen.Xmp;

	/// <summary>
	/// Base class of all standard compliant handlers.
	/// </summary>
	public abstract class PdfStandardFormatter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfStandardFormatter"/> class.
		/// </summary>
		protected PdfStandardFormatter()
		{
		}

		/// <summary>
		/// Both hooks are empty here, so a derived handler only changes behaviour for the steps it
		/// overrides.
		/// </summary>
		internal virtual void RebuildToolbar(PdfFixedDocument document, bool flag)
		{
		}

		internal virtual void NavigateRegistry(PdfFixedDocument document)
		{
		}
	}
}
