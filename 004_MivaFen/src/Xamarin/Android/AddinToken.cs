/*
 * Converts between the page label numbering style enum and the PDF name objects for those styles,
 * in both directions, as extension methods. The two methods use the same five pairs, so a mapped
 * style converted to a name and back returns the same style.
 */
using System;
using MivaFen;

namespace MivaFen.Xamarin.Android
{
    static class AddinToken
    {
        /// <summary>
        /// Maps each of the five numbering styles to its name constant, for example UppercaseRoman
        /// gives PdfNames.R.
        /// </summary>
        internal static MivaFen.Core.Cos.PdfCosName FreeDialog(this PdfPageLabelNumberStyle versionCache)
        {
            // Starts as null and stays null when no case matches, such as for None or any other
            // unlisted value, so callers must handle a null name.
            MivaFen.Core.Cos.PdfCosName versionCacheResult = null;
            switch (versionCache)
            {
                case (PdfPageLabelNumberStyle.Arabic):
                    {
                        versionCacheResult = MivaFen.Core.PdfNames.D;
                        break;
                    }
                case (PdfPageLabelNumberStyle.UppercaseRoman):
                    {
                        versionCacheResult = MivaFen.Core.PdfNames.R;
                        break;
                    }
                case (PdfPageLabelNumberStyle.LowercaseRoman):
                    {
                        versionCacheResult = MivaFen.Core.PdfNames.r;
                        break;
                    }
                case (PdfPageLabelNumberStyle.UppercaseLetter):
                    {
                        versionCacheResult = MivaFen.Core.PdfNames.A;
                        break;
                    }
                case (PdfPageLabelNumberStyle.LowercaseLetter):
                    {
                        versionCacheResult = MivaFen.Core.PdfNames.a;
                        break;
                    }
            }
            return versionCacheResult;
        }

        /// <summary>
        /// Reverses FreeDialog by testing the name against each of the five constants in turn and
        /// stopping at the first match.
        /// </summary>
        internal static PdfPageLabelNumberStyle OpenNode(this MivaFen.Core.Cos.PdfCosName versionCache)
        {
            // None is the fallback for any name that matches none of the five constants.
            PdfPageLabelNumberStyle versionCacheResult = PdfPageLabelNumberStyle.None;
            // Equals is called on the known constant, not on the argument.
            if (MivaFen.Core.PdfNames.D.Equals(versionCache))
            {
                versionCacheResult = PdfPageLabelNumberStyle.Arabic;
            }
            else if (MivaFen.Core.PdfNames.R.Equals(versionCache))
            {
                versionCacheResult = PdfPageLabelNumberStyle.UppercaseRoman;
            }
            else if (MivaFen.Core.PdfNames.r.Equals(versionCache))
            {
                versionCacheResult = PdfPageLabelNumberStyle.LowercaseRoman;
            }
            else if (MivaFen.Core.PdfNames.A.Equals(versionCache))
            {
                versionCacheResult = PdfPageLabelNumberStyle.UppercaseLetter;
            }
            else if (MivaFen.Core.PdfNames.a.Equals(versionCache))
            {
                versionCacheResult = PdfPageLabelNumberStyle.LowercaseLetter;
            }
            return versionCacheResult;
        }
    }
}
