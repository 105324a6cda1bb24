using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents an index subtable of same-size glyph images listed by glyph index.</summary>
    internal class IndexSubTableFormat5 : IndexSubTable
    {
        /// <summary>Defines the size of each glyph image.</summary>
        private uint imageSize;

        /// <summary>Defines the metrics shared by all glyphs.</summary>
        private BigGlyphMetrics bigMetrics;

        /// <summary>Defines the glyph indices.</summary>
        private ushort[] glyphIds;

        /// <summary>Initializes a new instance of the IndexSubTableFormat5 class.</summary>
        internal IndexSubTableFormat5()
        {
        }

        /// <summary>Reads the subtable from the stream.</summary>
        /// <param name="stream">The stream to read from.</param>
        internal static IndexSubTableFormat5 Read(Stream stream)
        {
            IndexSubTableFormat5 a = new IndexSubTableFormat5();

            // The image size and 8 bytes of big metrics come before the glyph count.
            a.imageSize = ViewCollection.ReplaceTreeNode(stream, ref a.uriToken);
            a.bigMetrics = BigGlyphMetrics.Read(stream, 8U);

            uint b = ViewCollection.ReplaceTreeNode(stream, ref a.uriToken);

            // The glyph list is capped at the 2-byte entries left in the stream.
            a.glyphIds = new ushort[Math.Min((long)b, Math.Max(0L, (stream.Length - stream.Position) / 2L))];

            ViewCollection.ReplaceVector(stream, a.glyphIds, ref a.uriToken);

            return a;
        }

        /// <summary>Returns the image data offset of a glyph, or 0xFFFFFFFF when it is not found.</summary>
        /// <param name="glyphId">The glyph index.</param>
        /// <param name="firstGlyphIndex">The first glyph index of the range.</param>
        internal override uint GetGlyphOffset(ushort glyphId, ushort firstGlyphIndex)
        {
            // The offset is the glyph's position in the list times the image size; for a duplicate
            // glyph only its first position counts.
            int a = Array.IndexOf(this.glyphIds, glyphId);

            return a != -1 ? (uint)a * this.imageSize : 0xFFFFFFFF;
        }
    }
}
