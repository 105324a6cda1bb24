/*
 * Adds a per-code width table to PdfFontMetrics. The table holds 256 entries at first and can be
 * replaced through ReplaceProcess; ExtractPath reads it.
 */
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    internal class ToolboxProvider : PdfFontMetrics
    {
        private int[] charWidths;

        internal ToolboxProvider(
            string fontFamily,
            double capHeight,
            double xHeight,
            double ascent,
            double descent,
            double leading,
            double avgWidth,
            double maxWidth,
            double missingWidth,
            double italicAngle,
            double[] fontBBox)
            : base(fontFamily, capHeight, xHeight, ascent, descent, leading, avgWidth, maxWidth, missingWidth, italicAngle, fontBBox)
        {
            this.charWidths = new int[256];
        }


        internal int[] ReplaceProcess
        {
            get { return charWidths; }
            set { charWidths = value; }
        }

        /// <summary>
        /// The bounds check uses the current array length, so a replacement table changes the valid
        /// range. Negative codes and codes past the end return 0: with the initial table, code 300
        /// gives 0.
        /// </summary>
        internal override int ExtractPath(int charCode)
        {
            int width = 0;
            if (charCode >= 0)
            {
                if (charCode < charWidths.Length)
                {
                    width = charWidths[charCode];
                }
            }

            return width;
        }
    }
}
