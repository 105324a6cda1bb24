/*
 * Holds the TrueType hhea table's horizontal layout metrics: ascender, descender, line gap,
 * extents and caret slope.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType
{
    /// <summary>
    /// PdfTruetypeHheaTable
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HheaTable
    {
        public uint Version;

        public int Ascender;

        public int Descender;

        public int LineGap;

        public int AdvanceWidthMax;

        public int MinLeftSideBearing;

        public int MinRightSideBearing;

        public int XMaxExtent;

        public int CaretSlopRise;

        public int CaretSlopRun;

        public int CaretOffset;

        public int MetricDataFormat;

        /// <summary>
        /// In TrueType this counts the advance-width and bearing pairs stored in the hmtx table.
        /// </summary>
        public int NumberOfHMetrics;
    }
}
