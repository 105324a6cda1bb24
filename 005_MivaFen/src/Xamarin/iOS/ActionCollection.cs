/*
 * Extension methods that convert between PdfPageLabelNumberStyle values and the style names D, R,
 * r, A and a, one method for each direction.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
	static class ActionCollection
	{
		internal static PdfCosName BatchBuildLine(this PdfPageLabelNumberStyle style)
		{
			PdfCosName result = null;

			// A style with no case here, such as None, returns null.
			switch (style)
			{
				case PdfPageLabelNumberStyle.Arabic:
					result = PdfNames.D;
					break;
				case PdfPageLabelNumberStyle.UppercaseRoman:
					result = PdfNames.R;
					break;
				case PdfPageLabelNumberStyle.LowercaseRoman:
					result = PdfNames.r;
					break;
				case PdfPageLabelNumberStyle.UppercaseLetter:
					result = PdfNames.A;
					break;
				case PdfPageLabelNumberStyle.LowercaseLetter:
					result = PdfNames.a;
					break;
			}

			return result;
		}

		internal static PdfPageLabelNumberStyle NavigateProcess(this PdfCosName styleName)
		{
			// A name that matches none of the five yields None. R and r are distinct names, so
			// letter case decides between upper and lower Roman.
			PdfPageLabelNumberStyle result = PdfPageLabelNumberStyle.None;

			if (PdfNames.D.Equals(styleName))
			{
				result = PdfPageLabelNumberStyle.Arabic;
			}
			else if (PdfNames.R.Equals(styleName))
			{
				result = PdfPageLabelNumberStyle.UppercaseRoman;
			}
			else if (PdfNames.r.Equals(styleName))
			{
				result = PdfPageLabelNumberStyle.LowercaseRoman;
			}
			else if (PdfNames.A.Equals(styleName))
			{
				result = PdfPageLabelNumberStyle.UppercaseLetter;
			}
			else if (PdfNames.a.Equals(styleName))
			{
				result = PdfPageLabelNumberStyle.LowercaseLetter;
			}

			return result;
		}
	}
}
