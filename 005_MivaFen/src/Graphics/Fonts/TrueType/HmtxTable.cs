/*
 * Holds horizontal metrics per glyph: advance widths and left side bearings, plus a separate
 * Widths array.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType
{
    /// <summary>
    /// PdfTruetypeHorizontalMetricsTable
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HmtxTable
    {
        public ushort[] Widths;

        public ushort[] AdvanceWidth;

        public short[] LeftSideBearing;
    }
}
