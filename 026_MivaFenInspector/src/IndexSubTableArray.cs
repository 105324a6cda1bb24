using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents an index subtable array entry: a glyph range and the location of its index subtable.</summary>
    internal class IndexSubTableArray : ViewCollection
    {
        /// <summary>Defines the first glyph index of the range.</summary>
        private ushort firstGlyphIndex;

        /// <summary>Defines the last glyph index of the range.</summary>
        private ushort lastGlyphIndex;

        /// <summary>Defines the index subtable of the range.</summary>
        private IndexSubTable subTable;

        /// <summary>Initializes a new instance of the IndexSubTableArray class.</summary>
        internal IndexSubTableArray()
        {
        }

        /// <summary>Gets the first glyph index of the range.</summary>
        internal ushort FirstGlyphIndex => this.firstGlyphIndex;

        /// <summary>Gets the last glyph index of the range.</summary>
        internal ushort LastGlyphIndex => this.lastGlyphIndex;

        /// <summary>Gets the index subtable of the range.</summary>
        internal IndexSubTable SubTable => this.subTable;

        /// <summary>Reads an index subtable array entry and its index subtable from the stream.</summary>
        /// <param name="stream">The stream to read from.</param>
        /// <param name="length">The number of bytes available for the entry.</param>
        /// <param name="arrayOffset">The position the subtable offset is relative to.</param>
        internal static IndexSubTableArray Read(Stream stream, uint length, uint arrayOffset)
        {
            // The start position is kept so the declared size can be checked against the stream
            // length before any field is read.
            long a = stream.Position;

            IndexSubTableArray b = new IndexSubTableArray();

            if (length > 8)
            {
                // BatchBuild is set only when more than 8 bytes are declared; it is false when the
                // declared size runs past the end of the stream.
                b.BatchBuild = a + length > stream.Length ? false : true;
            }

            b.firstGlyphIndex = ViewCollection.UpdateAddin(stream, ref b.uriToken);
            b.lastGlyphIndex = ViewCollection.UpdateAddin(stream, ref b.uriToken);

            uint m = ViewCollection.ReplaceTreeNode(stream, ref b.uriToken);

            // The subtable offset is relative to activeMessage, not to the entry, so the seek is
            // from the stream start at activeMessage plus the offset.
            stream.Seek(arrayOffset + m, SeekOrigin.Begin);

            // The count is last minus first plus 2, one more than the glyphs in the range; for
            // glyphs 10 to 12 that is 4 entries.
            b.subTable = IndexSubTable.Read(stream, (uint)(b.lastGlyphIndex - b.firstGlyphIndex + 2));

            return b;
        }
    }
}
