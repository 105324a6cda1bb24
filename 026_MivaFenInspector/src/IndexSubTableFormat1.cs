using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents an index subtable with 32-bit offsets.</summary>
    internal class IndexSubTableFormat1 : IndexSubTable
    {
        /// <summary>Defines the offsets of the glyph images.</summary>
        private uint[] offsets;

        /// <summary>Initializes a new instance of the IndexSubTableFormat1 class.</summary>
        internal IndexSubTableFormat1()
        {
        }

        /// <summary>Reads the subtable from the stream.</summary>
        /// <param name="stream">The stream to read from.</param>
        /// <param name="glyphCount">The number of offsets.</param>
        internal static IndexSubTableFormat1 Read(Stream stream, uint glyphCount)
        {
            IndexSubTableFormat1 a = new IndexSubTableFormat1();

            // The array is capped at the 4-byte offsets left in the stream, so a large declared
            // count on a short stream cannot over-allocate; never negative.
            a.offsets = new uint[Math.Min((long)glyphCount, Math.Max(0L, (stream.Length - stream.Position) / 4L))];

            ViewCollection.CleanAssembly(stream, a.offsets, ref a.uriToken);

            return a;
        }

        /// <summary>Returns the image data offset of a glyph, or 0xFFFFFFFF when it is not found.</summary>
        /// <param name="glyphId">The glyph index.</param>
        /// <param name="firstGlyphIndex">The first glyph index of the range.</param>
        internal override uint GetGlyphOffset(ushort glyphId, ushort firstGlyphIndex) => glyphId - firstGlyphIndex < this.offsets.Length ? this.offsets[glyphId - firstGlyphIndex] : 0xFFFFFFFF;
    }
}
