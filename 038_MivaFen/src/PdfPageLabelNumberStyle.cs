/*
 * Lists the numbering styles page labels can use, including none.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
	public enum PdfPageLabelNumberStyle
	{
		UppercaseRoman,
		LowercaseRoman,
		UppercaseLetter,
		LowercaseLetter,
		Arabic,
		None,
	}
}
