/*
 * Converts between PDF page-label numbering styles and the PDF name objects that encode them, as a
 * pair of inverse extension methods. A style with no matching name maps to null, and a name with
 * no matching style maps to None.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
    static class DiskSettings
    {
        /// <summary>
        /// Maps the style enum to its PDF name object; any value without a case, such as None,
        /// falls through and returns null.
        /// </summary>
        internal static PdfCosName CheckClient(this PdfPageLabelNumberStyle wrapperHeader)
        {
            PdfCosName value = null;
            switch (wrapperHeader)
            {
                case PdfPageLabelNumberStyle.Arabic:
                    value = PdfNames.D;
                    break;
                case PdfPageLabelNumberStyle.UppercaseRoman:
                    value = PdfNames.R;
                    break;
                case PdfPageLabelNumberStyle.LowercaseRoman:
                    value = PdfNames.r;
                    break;
                case PdfPageLabelNumberStyle.UppercaseLetter:
                    value = PdfNames.A;
                    break;
                case PdfPageLabelNumberStyle.LowercaseLetter:
                    value = PdfNames.a;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Compares the name against each known PDF name in turn and returns the matching style, so
        /// an unrecognised name yields PdfPageLabelNumberStyle.None rather than throwing.
        /// </summary>
        internal static PdfPageLabelNumberStyle AttachDevice(this PdfCosName wrapperHeader)
        {
            PdfPageLabelNumberStyle value = PdfPageLabelNumberStyle.None;

            if (PdfNames.D.Equals(wrapperHeader))
            {
                value = PdfPageLabelNumberStyle.Arabic;
            }
            else if (PdfNames.R.Equals(wrapperHeader))
            {
                value = PdfPageLabelNumberStyle.UppercaseRoman;
            }
            else if (PdfNames.r.Equals(wrapperHeader))
            {
                value = PdfPageLabelNumberStyle.LowercaseRoman;
            }
            else if (PdfNames.A.Equals(wrapperHeader))
            {
                value = PdfPageLabelNumberStyle.UppercaseLetter;
            }
            else if (PdfNames.a.Equals(wrapperHeader))
            {
                value = PdfPageLabelNumberStyle.LowercaseLetter;
            }

            return value;
        }
    }
}
