/*
 * Parses a 14-byte header: version, base glyph count, two 32-bit offsets and a layer count. It
 * then reads base glyph records and layer records from where the two offsets point. Base glyph
 * records go into a dictionary keyed by ToggleDomain, and layer records go into an array in stream
 * order.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp {
    internal class NetworkSerializer : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private ushort version;
        private System.Collections.Generic.Dictionary<ushort, StubAttribute> baseGlyphRecords;
        private EditorConverter[] layerRecords;
        internal NetworkSerializer() {
            tag = 1129270354;
            baseGlyphRecords = new System.Collections.Generic.Dictionary<ushort, StubAttribute>();
        }
        
        internal System.Collections.Generic.Dictionary<ushort, StubAttribute> EnableMemory {
            get {
                return baseGlyphRecords;
            }
        }
        
        internal EditorConverter[] UncheckTemplate {
            get {
                return layerRecords;
            }
        }
        
        internal static NetworkSerializer DetachImage(System.IO.Stream stream, uint length) {
            long start = stream.Position;
            NetworkSerializer table = new NetworkSerializer();
            if ((length > 0)) {
                table.IsValid = ((start + length) 
                            <= stream.Length);
            }
            table.version = OtfTable.QuoteDrive(stream, ref table.isValid);
            ushort baseGlyphCount = OtfTable.QuoteDrive(stream, ref table.isValid);
            uint baseGlyphOffset = OtfTable.ResolveMemory(stream, ref table.isValid);
            uint layerOffset = OtfTable.ResolveMemory(stream, ref table.isValid);
            ushort layerCount = OtfTable.QuoteDrive(stream, ref table.isValid);
            // Both offsets count from start, so with start 2000 and a base glyph offset of 14,
            // records are read from 2014.
            long baseGlyphPosition = stream.Seek((start + baseGlyphOffset), System.IO.SeekOrigin.Begin);
            for (int i = 0; (i < baseGlyphCount); i = (i + 1)) {
                StubAttribute record = StubAttribute.DetachImage(stream, 0);
                // Records sharing a key overwrite each other, so the last one wins and the
                // dictionary can end up smaller than baseGlyphCount.
                table.baseGlyphRecords[record.ToggleDomain] = record;
            }
            table.layerRecords = new EditorConverter[layerCount];
            long layerPosition = stream.Seek((start + layerOffset), System.IO.SeekOrigin.Begin);
            for (int i = 0; (i < layerCount); i = (i + 1)) {
                table.layerRecords[i] = EditorConverter.DetachImage(stream, 0);
            }
            return table;
        }
    }
}
