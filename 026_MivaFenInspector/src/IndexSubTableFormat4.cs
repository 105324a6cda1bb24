using System;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>Represents an index subtable of glyph index and offset pairs.</summary>
    internal class IndexSubTableFormat4 : IndexSubTable
    {
        /// <summary>Defines the offsets keyed by glyph index.</summary>
        private Dictionary<ushort, ushort> glyphOffsets;

        /// <summary>Initializes a new instance of the IndexSubTableFormat4 class.</summary>
        internal IndexSubTableFormat4()
        {
        }

        /// <summary>Reads the subtable from the stream.</summary>
        /// <param name="stream">The stream to read from.</param>
        internal static IndexSubTableFormat4 Read(Stream stream)
        {
            IndexSubTableFormat4 a = new IndexSubTableFormat4();

            uint b = ViewCollection.ReplaceTreeNode(stream, ref a.uriToken);

            // Pairs are read for count plus 1 entries, capped at the 4-byte pairs left in the
            // stream.
            long f = Math.Min((long)b + 1L, Math.Max(0L, (stream.Length - stream.Position) / 4L));

            // Each pair holds a glyph index then an offset, so the flat array is twice the pair
            // count.
            ushort[] e = new ushort[f * 2L];

            ViewCollection.ReplaceVector(stream, e, ref a.uriToken);

            a.glyphOffsets = new Dictionary<ushort, ushort>();

            for (int m = 0; m < e.Length; m += 2)
            {
                // A duplicate glyph index keeps the offset of its last pair.
                a.glyphOffsets[e[m]] = e[m + 1];
            }

            return a;
        }

        /// <summary>Returns the image data offset of a glyph, or 0xFFFFFFFF when it is not found.</summary>
        /// <param name="glyphId">The glyph index.</param>
        /// <param name="firstGlyphIndex">The first glyph index of the range.</param>
        internal override uint GetGlyphOffset(ushort glyphId, ushort firstGlyphIndex) => this.glyphOffsets.ContainsKey(glyphId) ? this.glyphOffsets[glyphId] : 0xFFFFFFFF;
    }
}
