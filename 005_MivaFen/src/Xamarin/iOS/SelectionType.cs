/*
 * Extension methods convert page label numbering styles to the one-letter PDF names D, R, r, A and
 * a, and back again. A style written with one method reads back unchanged with the other.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
	internal static class SelectionType
	{
        /// <summary>
        /// Each of the five styles maps to its own name. None, and any other value, give null,
        /// which SplitClient turns back into None.
        /// </summary>
        internal static PdfCosName PrintTeltanex(this PdfPageLabelNumberStyle style)
        {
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

        /// <summary>
        /// The reverse of PrintTeltanex. An unknown or null name gives None. Names are case
        /// sensitive, so R and r map to different styles.
        /// </summary>
        internal static PdfPageLabelNumberStyle SplitClient(this PdfCosName name)
        {
            // Equals is called on the fixed names rather than on the argument, so a null argument
            // never becomes the receiver of the call.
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
