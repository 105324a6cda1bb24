using MivaFen;

namespace MivaFen.Standards
{
	///<summary>
	///Base class for PDF Standard formatters.
	///</summary>
	public abstract class PdfStandardFormatter
	{
		///<summary>
		///Initializes a new instance of the PdfStandardFormatter class.
		///</summary>
		protected PdfStandardFormatter()
		{
		}

		/// <summary>
		/// Both hooks are empty in the base class, so a formatter overrides only the ones it needs.
		/// </summary>
		internal virtual void Validate(PdfFixedDocument document,
		bool checkTrueTypeFonts)
		{
		}

		///<exclude/>
		internal virtual void ApplyFormat(
			PdfFixedDocument document)
		{
		}
	}
}
