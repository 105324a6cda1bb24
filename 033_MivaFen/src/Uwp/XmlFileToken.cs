/*
 * Adds a per-code width table to the base metrics, which pass through unchanged. The table starts
 * as 256 zeros and can be replaced through SelectEmulator, after which its length sets the range
 * of codes UpdateFile can answer.
 */
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    // Font metrics with a width table indexed by character code.
    internal class XmlFileToken : MivaFen.Graphics.PdfFontMetrics
    {
        private int[] widths;

        internal XmlFileToken(string fontName, double ascent, double descent,
                     double leading, double capHeight, double xHeight,
                     double stemV, double stemH, double avgWidth,
                     double maxWidth, double[] fontBBox)
            : base(fontName, ascent, descent, leading, capHeight, xHeight,
                   stemV, stemH, avgWidth, maxWidth, fontBBox)
        {
            widths = new int[256];
        }

        /// <summary>
        /// Must not be set to null, since UpdateFile reads widths.Length.
        /// </summary>
        internal int[] SelectEmulator { get => widths; set => widths = value; }

        // Returns 0 for codes outside the table.
        internal override int UpdateFile(int charCode)
        {
            int result = 0;
            if (charCode >= 0)
            {
                if (charCode < widths.Length)
                {
                    result = widths[charCode];
                }
            }
            return result;
        }
    }
}
