/*
 * Converts page label numbering styles to the PDF names D, R, r, A and a and back again, so a
 * style written with one method reads back unchanged with the other.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal static class NetworkTree
	{
		internal static MivaFen.Core.Cos.PdfCosName OrderNetwork(this PdfPageLabelNumberStyle activeOptions)
		{
			MivaFen.Core.Cos.PdfCosName numberSystem = null;
			// None, and any value without a case, falls through and returns null.
			switch (activeOptions)
			{
				case PdfPageLabelNumberStyle.Arabic:
					numberSystem = MivaFen.Core.PdfNames.D;
					break;
				case PdfPageLabelNumberStyle.UppercaseRoman:
					numberSystem = MivaFen.Core.PdfNames.R;
					break;
				case PdfPageLabelNumberStyle.LowercaseRoman:
					numberSystem = MivaFen.Core.PdfNames.r;
					break;
				case PdfPageLabelNumberStyle.UppercaseLetter:
					numberSystem = MivaFen.Core.PdfNames.A;
					break;
				case PdfPageLabelNumberStyle.LowercaseLetter:
					numberSystem = MivaFen.Core.PdfNames.a;
					break;
			}
			
			return numberSystem;
		}

		/// <summary>
		/// The name comparisons tell R from r and A from a; any name outside the five yields None.
		/// </summary>
		internal static PdfPageLabelNumberStyle ClearVector(this MivaFen.Core.Cos.PdfCosName activeOptions)
		{
			PdfPageLabelNumberStyle numberSystem = PdfPageLabelNumberStyle.None;
			if (MivaFen.Core.PdfNames.D.Equals(activeOptions))
			{
				numberSystem = PdfPageLabelNumberStyle.Arabic;
			}
			else if (MivaFen.Core.PdfNames.R.Equals(activeOptions))
			{
				numberSystem = PdfPageLabelNumberStyle.UppercaseRoman;
			}
			else if (MivaFen.Core.PdfNames.r.Equals(activeOptions))
			{
				numberSystem = PdfPageLabelNumberStyle.LowercaseRoman;
			}
			else if (MivaFen.Core.PdfNames.A.Equals(activeOptions))
			{
				numberSystem = PdfPageLabelNumberStyle.UppercaseLetter;
			}
			else if (MivaFen.Core.PdfNames.a.Equals(activeOptions))
			{
				numberSystem = PdfPageLabelNumberStyle.LowercaseLetter;
			}

			return numberSystem;
		}
	}
}
