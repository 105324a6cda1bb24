/*
 * Horizontal metrics as parallel per-glyph arrays of widths, advance widths and left side
 * bearings.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType {
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class HmtxTable {
        public ushort[] Widths;
        public ushort[] AdvanceWidth;
        public short[]  LeftSideBearing;
    }
} // namespace
