/*
 * Extension methods that translate page label numbering styles to the one-letter PDF names D, R,
 * r, A and a, and back again. PdfPageLabelingRange uses them to read and write the S entry of its
 * dictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
	/// <summary>
	/// Converts page label numbering styles to and from PDF names.
	/// </summary>
    static class PageManager
	{
        internal static PdfCosName BatchBuildTeltanex(this PdfPageLabelNumberStyle style)
		{
            // A style outside the five cases, such as None, falls through and returns null.
            PdfCosName result = null;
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

        internal static PdfPageLabelNumberStyle CloneDirectory(this PdfCosName name)
		{
            // Names are matched case by case, so R means uppercase Roman and r means lowercase
            // Roman. A name that matches none of the five gives None.
            PdfPageLabelNumberStyle result = PdfPageLabelNumberStyle.None;
            if (PdfNames.D.Equals(name))
			{
                result = PdfPageLabelNumberStyle.Arabic;
			}
            else if (PdfNames.R.Equals(name))
			{
                result = PdfPageLabelNumberStyle.UppercaseRoman;
			}
            else if (PdfNames.r.Equals(name))
			{
                result = PdfPageLabelNumberStyle.LowercaseRoman;
			}
            else if (PdfNames.A.Equals(name))
			{
                result = PdfPageLabelNumberStyle.UppercaseLetter;
			}
            else if (PdfNames.a.Equals(name))
			{
                result = PdfPageLabelNumberStyle.LowercaseLetter;
			}

			return result;
		}
	}
}
