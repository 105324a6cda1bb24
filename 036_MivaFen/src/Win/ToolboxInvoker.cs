/*
 * Converts between PdfPageLabelNumberStyle values and their PdfCosName objects with two extension
 * methods, which form a round trip for the five named styles.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen;

namespace MivaFen.Win
{
    internal static class ToolboxInvoker
    {
        #region InsertMethod(PdfPageLabelNumberStyle)

        /// <summary>
        /// Maps each of the five numbered styles to its name through a switch.
        /// </summary>
        internal static PdfCosName InsertMethod(this PdfPageLabelNumberStyle pageLabelNumberStyle)
        {
            // Stays null for None or for any value the switch does not list, so callers get no
            // name back and must handle null.
            PdfCosName pageLabelStyle = null;

            switch (pageLabelNumberStyle)
            {
                case PdfPageLabelNumberStyle.Arabic:

                    pageLabelStyle = PdfNames.D;

                    break;

                case PdfPageLabelNumberStyle.UppercaseRoman:

                    pageLabelStyle = PdfNames.R;

                    break;

                case PdfPageLabelNumberStyle.LowercaseRoman:

                    pageLabelStyle = PdfNames.r;

                    break;

                case PdfPageLabelNumberStyle.UppercaseLetter:

                    pageLabelStyle = PdfNames.A;

                    break;

                case PdfPageLabelNumberStyle.LowercaseLetter:

                    pageLabelStyle = PdfNames.a;

                    break;
            }

            return pageLabelStyle;
        }

        #endregion

        #region ConnectActivity(PdfCosName)

        /// <summary>
        /// Tests the given name against each known name with Equals and takes the first match; for
        /// example, InsertMethod turns Arabic into PdfNames.D, and this method turns D back into
        /// Arabic.
        /// </summary>
        internal static PdfPageLabelNumberStyle ConnectActivity(this PdfCosName pageLabelStyle)
        {
            // A name that matches none of the five gives None, the value that InsertMethod turns
            // into null.
            PdfPageLabelNumberStyle pageLabelNumberStyle = PdfPageLabelNumberStyle.None;

            if (PdfNames.D.Equals(pageLabelStyle) == true)
            {
                pageLabelNumberStyle = PdfPageLabelNumberStyle.Arabic;
            }
            else
                if (PdfNames.R.Equals(pageLabelStyle) == true)
                {
                    pageLabelNumberStyle = PdfPageLabelNumberStyle.UppercaseRoman;
                }
                else
                    if (PdfNames.r.Equals(pageLabelStyle) == true)
                    {
                        pageLabelNumberStyle = PdfPageLabelNumberStyle.LowercaseRoman;
                    }
                    else
                        if (PdfNames.A.Equals(pageLabelStyle) == true)
                        {
                            pageLabelNumberStyle = PdfPageLabelNumberStyle.UppercaseLetter;
                        }
                        else
                            if (PdfNames.a.Equals(pageLabelStyle) == true)
                            {
                                pageLabelNumberStyle = PdfPageLabelNumberStyle.LowercaseLetter;
                            }

            return pageLabelNumberStyle;
        }

        #endregion
    }
}
