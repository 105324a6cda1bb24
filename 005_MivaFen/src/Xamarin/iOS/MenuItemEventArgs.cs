/*
 * Converts page label number styles to and from the one-letter PDF names D, R, r, A and a, in both
 * directions.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal static class MenuItemEventArgs
	{
        internal static PdfCosName FindView(this PdfPageLabelNumberStyle previousOutput)
		{
			PdfCosName model = null;

			// A style with no case here, such as None, leaves the result null.
			switch (previousOutput)
			{
				case PdfPageLabelNumberStyle.Arabic: model = PdfNames.D; break;
				case PdfPageLabelNumberStyle.UppercaseRoman: model = PdfNames.R; break;
				case PdfPageLabelNumberStyle.LowercaseRoman: model = PdfNames.r; break;
				case PdfPageLabelNumberStyle.UppercaseLetter: model = PdfNames.A; break;
				case PdfPageLabelNumberStyle.LowercaseLetter: model = PdfNames.a; break;
			}

			return model;
		}

        internal static PdfPageLabelNumberStyle EditConnection(this PdfCosName previousOutput)
		{
			// Names compare case-sensitively, so R gives uppercase Roman and r gives lowercase.
			// Any other name yields None.
			var model = PdfPageLabelNumberStyle.None;

			if (PdfNames.D.Equals(previousOutput))
			{
				model = PdfPageLabelNumberStyle.Arabic;
			}
			else if (PdfNames.R.Equals(previousOutput))
			{
				model = PdfPageLabelNumberStyle.UppercaseRoman;
			}
			else if (PdfNames.r.Equals(previousOutput))
			{
				model = PdfPageLabelNumberStyle.LowercaseRoman;
			}
			else if (PdfNames.A.Equals(previousOutput))
			{
				model = PdfPageLabelNumberStyle.UppercaseLetter;
			}
			else if (PdfNames.a.Equals(previousOutput))
			{
				model = PdfPageLabelNumberStyle.LowercaseLetter;
			}

			return model;
		}
	}
}
