using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Contains extension methods to cast between page label number styles and PDF names.
	/// </summary>
	internal static class CastUtilities
	{
		#region Internal Methods

		/// <summary>
		/// Casts PdfPageLabelNumberStyle to string PDF name.
		/// </summary>
		/// <param name="style">PdfPageLabelNumberStyle to cast.</param>
		/// <returns>Cast result (PdfCosName).</returns>
		internal static PdfCosName ToCosName(this PdfPageLabelNumberStyle style)
		{
			// A style without a case, such as None, yields null.
			PdfCosName name = null;
			
			switch(style)
			{
				case PdfPageLabelNumberStyle.Arabic:
					name = PdfNames.D;
					break;
				case PdfPageLabelNumberStyle.UppercaseRoman:
					// Name tokens are case-sensitive: R and r, A and a select different styles.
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
			}
			
			return name;
		}

		/// <summary>
		/// Casts string PDF name to PdfPageLabelNumberStyle.
		/// </summary>
		/// <param name="name">PdfCosName to cast.</param>
		/// <returns>Cast result (PdfPageLabelNumberStyle).</returns>
		internal static PdfPageLabelNumberStyle ToPdfPageLabelNumberStyle(this PdfCosName name)
		{
			// Any name that matches none of the five tokens maps to None, so ToCosName and this
			// method round-trip only for the five listed styles.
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
		#endregion
	}
}
