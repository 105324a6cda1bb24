/*
 * Converts page-label number styles to and from their PDF name objects through two extension
 * methods that share the same five style-name pairs.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    static class CommandHelper
    {
        internal static PdfCosName ConnectTemplate(this PdfPageLabelNumberStyle style)
        {
            PdfCosName numberStyle = null;

            switch (style)
            {
            // Styles other than these five, such as None, leave the result null.
            case PdfPageLabelNumberStyle.Arabic: numberStyle = Core.PdfNames.D; break;
            case PdfPageLabelNumberStyle.UppercaseRoman: numberStyle = Core.PdfNames.R; break;
            case PdfPageLabelNumberStyle.LowercaseRoman: numberStyle = Core.PdfNames.r; break;
            case PdfPageLabelNumberStyle.UppercaseLetter: numberStyle = Core.PdfNames.A; break;
            case PdfPageLabelNumberStyle.LowercaseLetter: numberStyle = Core.PdfNames.a; break;
            }

            return numberStyle;
        }

        internal static PdfPageLabelNumberStyle BatchBuildMethod(this PdfCosName name)
        {
            // Starts as None, which is returned when the name equals none of the five.
            PdfPageLabelNumberStyle numberStyle = PdfPageLabelNumberStyle.None;

            if (Core.PdfNames.D.Equals(name))
            {
                numberStyle = PdfPageLabelNumberStyle.Arabic;
            }
            else if (Core.PdfNames.R.Equals(name))
            {
                numberStyle = PdfPageLabelNumberStyle.UppercaseRoman;
            }
            else if (Core.PdfNames.r.Equals(name))
            {
                numberStyle = PdfPageLabelNumberStyle.LowercaseRoman;
            }
            else if (Core.PdfNames.A.Equals(name))
            {
                numberStyle = PdfPageLabelNumberStyle.UppercaseLetter;
            }
            else if (Core.PdfNames.a.Equals(name))
            {
                numberStyle = PdfPageLabelNumberStyle.LowercaseLetter;
            }

            return numberStyle;
        }
    }
}
