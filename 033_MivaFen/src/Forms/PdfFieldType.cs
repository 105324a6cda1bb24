/*
 * Lists form field kinds; TextBox is 0 and Unknown comes last at 7.
 */
namespace MivaFen.Forms
{
	public enum PdfFieldType
	{
		TextBox,
		PushButton,
		CheckBox,
		RadioButton,
		ComboBox,
		ListBox,
		Signature,
		Unknown
	}
}
