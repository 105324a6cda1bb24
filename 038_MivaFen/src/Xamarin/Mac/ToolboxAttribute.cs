/*
 * Converts, through extension methods, between the page-label number style enum and the
 * single-letter PDF names D, R, r, A and a, in both directions.
 */
using MivaFen;

namespace MivaFen.Xamarin.Mac
{
	internal static class ToolboxAttribute
	{

		internal static Core.Cos.PdfCosName GeneratePlugin(this PdfPageLabelNumberStyle style)
		{
			// Any style outside the five mapped cases, such as None, leaves the result null.
			Core.Cos.PdfCosName name = null;
			switch (style)
			{
				case PdfPageLabelNumberStyle.Arabic:
					name = Core.PdfNames.D;
					break;
				case PdfPageLabelNumberStyle.UppercaseRoman:
					name = Core.PdfNames.R;
					break;
				case PdfPageLabelNumberStyle.LowercaseRoman:
					name = Core.PdfNames.r;
					break;
				case PdfPageLabelNumberStyle.UppercaseLetter:
					name = Core.PdfNames.A;
					break;
				case PdfPageLabelNumberStyle.LowercaseLetter:
					name = Core.PdfNames.a;
					break;
			}
			return name;
		}

		internal static PdfPageLabelNumberStyle DetachQueue(this Core.Cos.PdfCosName name)
		{
			// Any name other than the five yields None. A style therefore survives GeneratePlugin
			// followed by DetachQueue only if it is one of the mapped styles.
			var result = PdfPageLabelNumberStyle.None;
			if (Core.PdfNames.D.Equals(name))
				result = PdfPageLabelNumberStyle.Arabic;
			else if (Core.PdfNames.R.Equals(name))
				result = PdfPageLabelNumberStyle.UppercaseRoman;
			else if (Core.PdfNames.r.Equals(name))
				result = PdfPageLabelNumberStyle.LowercaseRoman;
			else if (Core.PdfNames.A.Equals(name))
				result = PdfPageLabelNumberStyle.UppercaseLetter;
			else if (Core.PdfNames.a.Equals(name))
				result = PdfPageLabelNumberStyle.LowercaseLetter;
			return result;
		}
	}
}
