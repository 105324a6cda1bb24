/*
 * Holds options for filling form fields; padding for multiline text box fields starts enabled and
 * can be switched off.
 */
namespace MivaFen.Forms
{
	public class PdfFormFillOptions
	{
		private bool paddingForMultilineTextBoxFields;
		public PdfFormFillOptions()
		{
			paddingForMultilineTextBoxFields = true;
		}
		public bool PaddingForMultilineTextBoxFields
		{
			get
			{
				return paddingForMultilineTextBoxFields;
			}
			set
			{
				paddingForMultilineTextBoxFields = value;
			}
		}
	}
}
