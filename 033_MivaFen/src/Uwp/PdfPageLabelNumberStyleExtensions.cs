/*
 * Converts between the page label numbering style enum and the PDF names kept in a page label's /S
 * entry: Arabic to /D, upper and lower Roman to /R and /r, upper and lower letters to /A and /a.
 * PdfPageLabelingRange calls ToPdfName when PageLabelNumberStyle is set and ToPageLabelNumberStyle
 * when it is read.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Uwp
{
    internal static class PdfPageLabelNumberStyleExtensions
    {
        internal static PdfCosName ToPdfName(this PdfPageLabelNumberStyle pageLabelNumberStyle)
        {
            // Any enum value outside the five cases, such as None, yields null.
            PdfCosName name = null;
            switch (pageLabelNumberStyle)
            {
                case PdfPageLabelNumberStyle.Arabic:
                    name = PdfNames.D;
                    break;
                case PdfPageLabelNumberStyle.UppercaseRoman:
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
        internal static PdfPageLabelNumberStyle ToPageLabelNumberStyle(this PdfCosName name)
        {
            // None is returned for a name matching none of the five, including a missing /S; the
            // constants are the receivers of Equals, so a null name is never dereferenced here.
            PdfPageLabelNumberStyle result = PdfPageLabelNumberStyle.None;
            if (PdfNames.D.Equals(name))
            {
                result = PdfPageLabelNumberStyle.Arabic;
            }
            else
            {
                if (PdfNames.R.Equals(name))
                {
                    result = PdfPageLabelNumberStyle.UppercaseRoman;
                }
                else
                {
                    if (PdfNames.r.Equals(name))
                    {
                        result = PdfPageLabelNumberStyle.LowercaseRoman;
                    }
                    else
                    {
                        if (PdfNames.A.Equals(name))
                        {
                            result = PdfPageLabelNumberStyle.UppercaseLetter;
                        }
                        else
                        {
                            if (PdfNames.a.Equals(name))
                            {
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
