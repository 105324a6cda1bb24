/*
 * Fields of the horizontal header: vertical metrics, extents, caret slope and offset, and the
 * count of horizontal metric entries that hmtx stores.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType {
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class HheaTable {
        public uint Version;
        public int  Ascender;
        public int  Descender;
        public int  LineGap;
        public int  AdvanceWidthMax;
        public int  MinLeftSideBearing;
        public int  MinRightSideBearing;
        public int  XMaxExtent;
        public int  CaretSlopRise;
        public int  CaretSlopRun;
        public int  CaretOffset;
        public int  MetricDataFormat;
        public int  NumberOfHMetrics;
    }
} // namespace
