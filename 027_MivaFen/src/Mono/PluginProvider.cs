/*
 * Converts between page-label number styles and the single-letter PDF names D, R, r, A and a, in
 * both directions. A style outside the five cases gives null, and a name matching none of the five
 * gives PdfPageLabelNumberStyle.None.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
	internal static class PluginProvider
	{
		internal static PdfCosName SortPane(this PdfPageLabelNumberStyle style)
		{
			PdfCosName numberStyle = null;

			switch (style)
			{
				case PdfPageLabelNumberStyle.Arabic:
					numberStyle = Core.PdfNames.D;
					break;
				case PdfPageLabelNumberStyle.UppercaseRoman:
					numberStyle = Core.PdfNames.R;
					break;
				case PdfPageLabelNumberStyle.LowercaseRoman:
					numberStyle = Core.PdfNames.r;
					break;
				case PdfPageLabelNumberStyle.UppercaseLetter:
					numberStyle = Core.PdfNames.A;
					break;
				case PdfPageLabelNumberStyle.LowercaseLetter:
					numberStyle = Core.PdfNames.a;
					break;
			}

			return numberStyle;
		}

		internal static PdfPageLabelNumberStyle EditComponent(this PdfCosName name)
		{
			var style = PdfPageLabelNumberStyle.None;
			// The names are checked in the same order as the switch above, and the first one that
			// equals the name wins.
			if (Core.PdfNames.D.Equals(name)) style = PdfPageLabelNumberStyle.Arabic;
			else if (Core.PdfNames.R.Equals(name)) style = PdfPageLabelNumberStyle.UppercaseRoman;
			else if (Core.PdfNames.r.Equals(name)) style = PdfPageLabelNumberStyle.LowercaseRoman;
			else if (Core.PdfNames.A.Equals(name)) style = PdfPageLabelNumberStyle.UppercaseLetter;
			else if (Core.PdfNames.a.Equals(name)) style = PdfPageLabelNumberStyle.LowercaseLetter;

			return style;
		}
	}
}
