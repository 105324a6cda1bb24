/*
 * Converts page label number styles to and from the one-letter PDF names for them: D for Arabic
 * numerals, R and r for upper and lower Roman, A and a for upper and lower letters.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal static class MenuItemDictionary
    {
        /// <summary>
        /// Returns null for a style without a case, such as None, so the caller must check before
        /// writing the name into a label dictionary.
        /// </summary>
        internal static PdfCosName AddCondition(this PdfPageLabelNumberStyle style)
        {
            PdfCosName pdfCosName = null;
            switch (style)
            {
                case PdfPageLabelNumberStyle.Arabic:
                    pdfCosName = PdfNames.D;
                    break;

                case PdfPageLabelNumberStyle.UppercaseRoman:
                    pdfCosName = PdfNames.R;
                    break;

                case PdfPageLabelNumberStyle.LowercaseRoman:
                    pdfCosName = PdfNames.r;
                    break;

                case PdfPageLabelNumberStyle.UppercaseLetter:
                    pdfCosName = PdfNames.A;
                    break;

                case PdfPageLabelNumberStyle.LowercaseLetter:
                    pdfCosName = PdfNames.a;
                    break;
            }
            return pdfCosName;
        }

        /// <summary>
        /// Any name other than the five yields None. This makes the two methods inverses for the
        /// five styles.
        /// </summary>
        internal static PdfPageLabelNumberStyle UncheckAction(this PdfCosName name)
        {
            var result = PdfPageLabelNumberStyle.None;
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
