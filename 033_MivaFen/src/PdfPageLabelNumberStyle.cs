/*
 * Lists page label numbering styles; UppercaseRoman is 0 and None comes last at 5.
 */
namespace MivaFen
{
	public enum PdfPageLabelNumberStyle
	{
		UppercaseRoman,
		LowercaseRoman,
		UppercaseLetter,
		LowercaseLetter,
		Arabic,
		None
	}
}
