/*
 * Converts between PdfPageLabelNumberStyle values and the single-letter PDF names D, R, r, A and a
 * used for page label numbering, in both directions, through two extension methods.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono {
    internal static class ToolboxLoader {
        /// <summary>
        /// Any style without a matching case, such as None, gives null. Callers must therefore be
        /// ready to write no name at all.
        /// </summary>
        internal static PdfCosName CloseConnection(this PdfPageLabelNumberStyle numberStyle) {
            PdfCosName resultName = null;
            switch (numberStyle) {
                case PdfPageLabelNumberStyle.Arabic: {
                    resultName = PdfNames.D;
                    break;
                }
                case PdfPageLabelNumberStyle.UppercaseRoman: {
                    resultName = PdfNames.R;
                    break;
                }
                case PdfPageLabelNumberStyle.LowercaseRoman: {
                    resultName = PdfNames.r;
                    break;
                }
                case PdfPageLabelNumberStyle.UppercaseLetter: {
                    resultName = PdfNames.A;
                    break;
                }
                case PdfPageLabelNumberStyle.LowercaseLetter: {
                    resultName = PdfNames.a;
                    break;
                }
            }
            return resultName;
        }

        /// <summary>
        /// The names are case-sensitive, so R maps to uppercase Roman and r to lowercase Roman. A
        /// name matching none of the five, including null, gives None. Equals is called on the
        /// PdfNames constant, so a null argument is never dereferenced here.
        /// </summary>
        internal static PdfPageLabelNumberStyle FindBuilder(this PdfCosName styleName) {
            PdfPageLabelNumberStyle result = PdfPageLabelNumberStyle.None;

            if (PdfNames.D.Equals(styleName)) {
                result = PdfPageLabelNumberStyle.Arabic;
            }
            else {
                if (PdfNames.R.Equals(styleName)) {
                    result = PdfPageLabelNumberStyle.UppercaseRoman;
                }
                else {
                    if (PdfNames.r.Equals(styleName)) {
                        result = PdfPageLabelNumberStyle.LowercaseRoman;
                    }
                    else {
                        if (PdfNames.A.Equals(styleName)) {
                            result = PdfPageLabelNumberStyle.UppercaseLetter;
                        }
                        else {
                            if (PdfNames.a.Equals(styleName)) {
                                result = PdfPageLabelNumberStyle.LowercaseLetter;
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
