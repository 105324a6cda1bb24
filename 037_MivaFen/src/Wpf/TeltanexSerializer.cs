/*
 * Converts page-label numbering styles to and from the PDF name objects that encode them, as two
 * extension methods that mirror each other over the same five pairs of styles and names.
 */
namespace MivaFen.Wpf
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	internal static class TeltanexSerializer
	{
		/// <summary>
		/// Returns null for any style outside the five handled cases, so callers must check the
		/// result before writing it into a dictionary.
		/// </summary>
		internal static PdfCosName OrderMemory(this PdfPageLabelNumberStyle style)
		{
			PdfCosName name = null;
			switch (style)
			{
				case PdfPageLabelNumberStyle.Arabic:
					name = PdfNames.D;
					break;
				case PdfPageLabelNumberStyle.UppercaseRoman:
					name = PdfNames.R;
					break;
				case PdfPageLabelNumberStyle.LowercaseRoman:
					name = PdfNames.r;
					break;
				case PdfPageLabelNumberStyle.UppercaseLetter:
					name = PdfNames.A;
					break;
				case PdfPageLabelNumberStyle.LowercaseLetter:
					name = PdfNames.a;
					break;
				default:
					break;
			}
			return name;
		}
		internal static PdfPageLabelNumberStyle ViewDomain(this PdfCosName name)
		{
			// Stays None when the name matches none of the five constants, which makes this the
			// inverse of OrderMemory for the supported styles.
			PdfPageLabelNumberStyle style = PdfPageLabelNumberStyle.None;
			if (PdfNames.D.Equals(name))
			{
				style = PdfPageLabelNumberStyle.Arabic;
			}
			else if (PdfNames.R.Equals(name))
			{
				style = PdfPageLabelNumberStyle.UppercaseRoman;
			}
			else if (PdfNames.r.Equals(name))
			{
				style = PdfPageLabelNumberStyle.LowercaseRoman;
			}
			else if (PdfNames.A.Equals(name))
			{
				style = PdfPageLabelNumberStyle.UppercaseLetter;
			}
			else if (PdfNames.a.Equals(name))
			{
				style = PdfPageLabelNumberStyle.LowercaseLetter;
			}
			return style;
		}
	}
}
