using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents an index subtable with 16-bit offsets.</summary>
    internal class IndexSubTableFormat3 : IndexSubTable
    {
        /// <summary>Defines the offsets of the glyph images.</summary>
        private ushort[] offsets;

        /// <summary>Initializes a new instance of the IndexSubTableFormat3 class.</summary>
        internal IndexSubTableFormat3()
        {
        }

        /// <summary>Reads the subtable from the stream.</summary>
        /// <param name="stream">The stream to read from.</param>
        /// <param name="glyphCount">The number of offsets.</param>
        internal static IndexSubTableFormat3 Read(Stream stream, uint glyphCount)
        {
            IndexSubTableFormat3 a = new IndexSubTableFormat3();

            // The array is capped at the 2-byte offsets left in the stream, so a large declared
            // count cannot over-allocate.
            a.offsets = new ushort[Math.Min((long)glyphCount, Math.Max(0L, (stream.Length - stream.Position) / 2L))];

            ViewCollection.ReplaceVector(stream, a.offsets, ref a.uriToken);

            return a;
        }

        /// <summary>Returns the image data offset of a glyph, or 0xFFFFFFFF when it is not found.</summary>
        /// <param name="glyphId">The glyph index.</param>
        /// <param name="firstGlyphIndex">The first glyph index of the range.</param>
        internal override uint GetGlyphOffset(ushort glyphId, ushort firstGlyphIndex) => glyphId - firstGlyphIndex < this.offsets.Length ? this.offsets[glyphId - firstGlyphIndex] : 0xFFFFFFFF;
    }
}
