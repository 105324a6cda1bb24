/*
 * Parses a palette table. It has a header with an entry count, a palette count, a record count and
 * an offset, then a per-palette array of starting indices right after the header. A flat array of
 * 32-bit records sits at that offset from the table start. CloneToolbar maps a palette and an
 * entry to one of those records.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp {
    internal class ProjectEventArgs : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private ushort version;
        private ushort paletteEntryCount;
        private uint[] colorRecords;
        private ushort[] colorRecordIndices;
        internal ProjectEventArgs() {
            tag = 1129333068;
        }
        
        internal uint[] Select {
            get {
                return colorRecords;
            }
        }
        
        internal static ProjectEventArgs DetachImage(System.IO.Stream stream, uint length) {
            long start = stream.Position;
            ProjectEventArgs table = new ProjectEventArgs();
            if ((length > 0)) {
                table.IsValid = ((start + length) 
                            <= stream.Length);
            }
            table.version = OtfTable.QuoteDrive(stream, ref table.isValid);
            table.paletteEntryCount = OtfTable.QuoteDrive(stream, ref table.isValid);
            ushort paletteCount = OtfTable.QuoteDrive(stream, ref table.isValid);
            table.colorRecordIndices = new ushort[paletteCount];
            ushort colorRecordCount = OtfTable.QuoteDrive(stream, ref table.isValid);
            table.colorRecords = new uint[colorRecordCount];
            uint colorRecordsOffset = OtfTable.ResolveMemory(stream, ref table.isValid);
            // The starting indices are read straight after the header, before the seek to the
            // records.
            OtfTable.QuoteTeltanex(stream, table.colorRecordIndices, ref table.isValid);
            long colorRecordsPosition = stream.Seek((start + colorRecordsOffset), System.IO.SeekOrigin.Begin);
            OtfTable.SortDialog(stream, table.colorRecords, ref table.isValid);
            return table;
        }
        
        /// <summary>
        /// Returns the record at the palette's starting index plus the entry. With starting indices
        /// [0, 4], palette 1 entry 2 reads record 6. Any out-of-range index returns 0, which looks
        /// the same as a stored 0.
        /// </summary>
        internal uint CloneToolbar(int paletteIndex, int entryIndex) {
            if (((paletteIndex < 0) 
                        || (paletteIndex >= colorRecordIndices.Length))) {
                return 0;
            }
            if (((entryIndex < 0) 
                        || (entryIndex >= paletteEntryCount))) {
                return 0;
            }
            int index = (colorRecordIndices[paletteIndex] + entryIndex);
            if ((index >= colorRecords.Length)) {
                return 0;
            }
            return colorRecords[index];
        }
    }
}
