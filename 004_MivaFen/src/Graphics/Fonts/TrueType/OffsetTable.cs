/*
 * The font file's leading header: the sfnt version, the number of table directory entries, and
 * three values used to binary search that directory.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OffsetTable {
        public double SfntVersion;
        public ushort NumTables;
        public ushort SearchRange;
        public ushort EntryRange;
        public ushort RangeShift;
    }
} // namespace
