/*
 * Extension methods that convert in both directions between the five PdfPageLabelNumberStyle
 * values and the PDF names D, R, r, A and a.
 */
namespace MivaFen.Uwp
{
    internal static class AssistantProvider
    {
        internal static Core.Cos.PdfCosName DisableNode(this PdfPageLabelNumberStyle style)
        {
            Core.Cos.PdfCosName name = null;
            // Any style outside the five, such as None, leaves the result null.
            switch (style)
            {
                case PdfPageLabelNumberStyle.Arabic:
                    name = Core.PdfNames.D;
                    break;
                case PdfPageLabelNumberStyle.UppercaseRoman:
                    name = Core.PdfNames.R;
                    break;
                case PdfPageLabelNumberStyle.LowercaseRoman:
                    name = Core.PdfNames.r;
                    break;
                case PdfPageLabelNumberStyle.UppercaseLetter:
                    name = Core.PdfNames.A;
                    break;
                case PdfPageLabelNumberStyle.LowercaseLetter:
                    name = Core.PdfNames.a;
                    break;
            }
            return name;
        }

        internal static PdfPageLabelNumberStyle ResolveControl(this Core.Cos.PdfCosName name)
        {
            PdfPageLabelNumberStyle style = PdfPageLabelNumberStyle.None;
            // Each of the five names maps back to the style that DisableNode turns into it. Any
            // other name yields None.
            if (Core.PdfNames.D.Equals(name))
            {
                style = PdfPageLabelNumberStyle.Arabic;
            }
            else if (Core.PdfNames.R.Equals(name))
            {
                style = PdfPageLabelNumberStyle.UppercaseRoman;
            }
            else if (Core.PdfNames.r.Equals(name))
            {
                style = PdfPageLabelNumberStyle.LowercaseRoman;
            }
            else if (Core.PdfNames.A.Equals(name))
            {
                style = PdfPageLabelNumberStyle.UppercaseLetter;
            }
            else if (Core.PdfNames.a.Equals(name))
            {
                style = PdfPageLabelNumberStyle.LowercaseLetter;
            }

            return style;
        }
    }
}
