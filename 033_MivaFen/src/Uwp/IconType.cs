/*
 * Font metrics that add a 256-entry integer table and answer per-character lookups from it,
 * returning 0 for codes outside the table.
 */
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    internal class IconType : PdfFontMetrics
    {
        /// <summary>
        /// The table holds 256 zeroed entries at first; EditToolbar can swap in an array of any
        /// length, and the lookup bounds-checks against the array it actually has.
        /// </summary>
        private int[] charWidths;

        internal IconType(string fontName, double metric1, double metric2, double metric3, double metric4, double metric5, double metric6, double metric7, double metric8, double metric9, double[] metricValues)
            : base(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, metricValues)
        {
            charWidths = new int[0x100];
        }

        internal int[] EditToolbar
        {
            get
            {
                return this.charWidths;
            }
            set
            {
                this.charWidths = value;
            }
        }

        /// <summary>
        /// Negative codes and codes at or past the table's length both give 0, so for the default
        /// table -1 and 256 each return 0.
        /// </summary>
        internal override int CleanServer(int charCode)
        {
            int width = 0;
            if (charCode >= 0)
            {
                if (charCode < this.charWidths.Length)
                {
                    width = this.charWidths[charCode];
                }
            }
            return width;
        }
    }
}
