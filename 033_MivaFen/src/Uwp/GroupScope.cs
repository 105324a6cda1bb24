/*
 * Converts between the page label numbering styles and the PDF names that encode them, in both
 * directions, pairing each of the five listed styles with one name.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Uwp;

internal static class GroupScope
{
    internal static PdfCosName SaveAddin(this PdfPageLabelNumberStyle style)
    {
        // Styles not listed in the switch, such as None, leave this null, so the caller gets no
        // name back.
        PdfCosName numberingStyle = null;

        switch (style)
        {
            case PdfPageLabelNumberStyle.Arabic:
                {
                    numberingStyle = Core.PdfNames.D;
                    break;
                }
            case PdfPageLabelNumberStyle.UppercaseRoman:
                {
                    numberingStyle = Core.PdfNames.R;
                    break;
                }
            case PdfPageLabelNumberStyle.LowercaseRoman:
                {
                    numberingStyle = Core.PdfNames.r;
                    break;
                }
            case PdfPageLabelNumberStyle.UppercaseLetter:
                {
                    numberingStyle = Core.PdfNames.A;
                    break;
                }
            case PdfPageLabelNumberStyle.LowercaseLetter:
                {
                    numberingStyle = Core.PdfNames.a;
                    break;
                }
        }

        return numberingStyle;
    }

    internal static PdfPageLabelNumberStyle JoinDeployment(this Core.Cos.PdfCosName name)
    {
        // Any name other than the five matched below maps to None, so a round trip through
        // SaveAddin and then JoinDeployment preserves only the five listed styles.
        PdfPageLabelNumberStyle numberingStyle = PdfPageLabelNumberStyle.None;

        if (Core.PdfNames.D.Equals(name))
        {
            numberingStyle = PdfPageLabelNumberStyle.Arabic;
        }
        else if (Core.PdfNames.R.Equals(name))
        {
            numberingStyle = PdfPageLabelNumberStyle.UppercaseRoman;
        }
        else if (Core.PdfNames.r.Equals(name))
        {
            numberingStyle = PdfPageLabelNumberStyle.LowercaseRoman;
        }
        else if (Core.PdfNames.A.Equals(name))
        {
            numberingStyle = PdfPageLabelNumberStyle.UppercaseLetter;
        }
        else if (Core.PdfNames.a.Equals(name))
        {
            numberingStyle = PdfPageLabelNumberStyle.LowercaseLetter;
        }

        return numberingStyle;
    }
}
