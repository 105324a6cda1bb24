/*
 * Holds horizontal-header values as public fields. These are the ascender, descender, line gap,
 * extents, caret slope and metric counts. All are ints except the uint version, and nothing here
 * checks their ranges.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType
{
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
        public int NumberOfHMetrics;
    }
}
