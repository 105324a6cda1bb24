/*
 * Parses a header that describes a run of glyphs: four 32-bit values, two nested metric blocks
 * read by PluginSet, the first and last glyph index, two size bytes, a bit depth and flags. It
 * then walks an array of 8-byte entries found at tableOffset plus the stored array offset. Each
 * entry goes to GroupTable with that array's absolute position as its base. tableOffset must be
 * the absolute start of the enclosing table, and the stream is not moved back to where the header
 * ended.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp {
    internal class BitmapSerializer : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private uint indexTablesSize;
        private uint indexSubTableCount;
        private PluginSet horizontalMetrics;
        private PluginSet verticalMetrics;
        private ushort startGlyphIndex;
        private ushort endGlyphIndex;
        private byte ppemX;
        private byte ppemY;
        private byte bitDepth;
        private byte flags;
        private GroupTable[] indexSubTables;
        internal BitmapSerializer() {
        }
        
        internal ushort GenerateEmulator {
            get {
                return startGlyphIndex;
            }
        }
        
        internal ushort IncreaseCommand {
            get {
                return endGlyphIndex;
            }
        }
        
        internal GroupTable[] PrintDevice {
            get {
                return indexSubTables;
            }
        }
        
        internal static BitmapSerializer DetachImage(System.IO.Stream stream, uint length, uint tableOffset) {
            long start = stream.Position;
            BitmapSerializer table = new BitmapSerializer();
            if ((length > 0)) {
                table.IsValid = ((start + length) 
                            <= stream.Length);
            }
            uint subTableArrayOffset = OtfTable.ResolveMemory(stream, ref table.isValid);
            table.indexTablesSize = OtfTable.ResolveMemory(stream, ref table.isValid);
            table.indexSubTableCount = OtfTable.ResolveMemory(stream, ref table.isValid);
            uint colorRef = OtfTable.ResolveMemory(stream, ref table.isValid);
            // Both nested blocks are parsed with length 0, so they do no bounds check of their own
            // and continue from the current position.
            table.horizontalMetrics = PluginSet.DetachImage(stream, 0);
            table.verticalMetrics = PluginSet.DetachImage(stream, 0);
            table.startGlyphIndex = OtfTable.QuoteDrive(stream, ref table.isValid);
            table.endGlyphIndex = OtfTable.QuoteDrive(stream, ref table.isValid);
            table.ppemX = OtfTable.ReplaceTeltanex(stream, ref table.isValid);
            table.ppemY = OtfTable.ReplaceTeltanex(stream, ref table.isValid);
            table.bitDepth = OtfTable.ReplaceTeltanex(stream, ref table.isValid);
            table.flags = OtfTable.ReplaceTeltanex(stream, ref table.isValid);
            long subTableArrayPosition = stream.Seek((tableOffset + subTableArrayOffset), System.IO.SeekOrigin.Begin);
            // The array size is the header count, so a count of 0 gives an empty array and no
            // entries are read.
            table.indexSubTables = new GroupTable[table.indexSubTableCount];
            for (uint i = 0; (i < table.indexSubTableCount); i = (i + 1)) {
                // Entry i starts 8 bytes after entry i-1. With tableOffset 1000 and an array
                // offset of 56, entry 2 is read at 1000 + 56 + 16 = 1072. Seeking for each entry
                // keeps that stride fixed however far GroupTable reads.
                stream.Seek((tableOffset 
                                + (subTableArrayOffset + (i * 8))), System.IO.SeekOrigin.Begin);
                table.indexSubTables[i] = GroupTable.DetachImage(stream, 0, (tableOffset + subTableArrayOffset));
            }
            return table;
        }
    }
}
