using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents an index subtable whose glyph images all have the same size.</summary>
    internal class IndexSubTableFormat2 : IndexSubTable
    {
        /// <summary>Defines the size of each glyph image.</summary>
        private uint imageSize;

        /// <summary>Defines the metrics shared by all glyphs.</summary>
        private BigGlyphMetrics bigMetrics;

        /// <summary>Initializes a new instance of the IndexSubTableFormat2 class.</summary>
        internal IndexSubTableFormat2()
        {
        }

        /// <summary>Reads the subtable from the stream.</summary>
        /// <param name="stream">The stream to read from.</param>
        internal static IndexSubTableFormat2 Read(Stream stream)
        {
            IndexSubTableFormat2 a = new IndexSubTableFormat2();

            // The image size comes before the 8 bytes of big metrics shared by every glyph in the
            // range.
            a.imageSize = ViewCollection.ReplaceTreeNode(stream, ref a.uriToken);
            a.bigMetrics = BigGlyphMetrics.Read(stream, 8U);

            return a;
        }

        /// <summary>Returns the image data offset of a glyph.</summary>
        /// <param name="glyphId">The glyph index.</param>
        /// <param name="firstGlyphIndex">The first glyph index of the range.</param>
        internal override uint GetGlyphOffset(ushort glyphId, ushort firstGlyphIndex) => (uint)((glyphId - firstGlyphIndex) * this.imageSize);
    }
}
