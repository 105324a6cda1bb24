/*
 * Lists numbering styles for page labels, from Roman numerals to None.
 */
namespace MivaFen
{
	public enum PdfPageLabelNumberStyle
	{
		UppercaseRoman = 0,
		LowercaseRoman = 1,
		UppercaseLetter = 2,
		LowercaseLetter = 3,
		Arabic = 4,
		None = 5
	}
}
