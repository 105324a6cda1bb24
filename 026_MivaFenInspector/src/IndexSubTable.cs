using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents an index subtable that locates glyph images.</summary>
    internal class IndexSubTable : ViewCollection
    {
        /// <summary>Defines the header of the subtable.</summary>
        protected IndexSubHeader header;

        /// <summary>Initializes a new instance of the IndexSubTable class.</summary>
        internal IndexSubTable()
        {
        }

        /// <summary>Gets the header of the subtable.</summary>
        internal IndexSubHeader Header => this.header;

        /// <summary>Reads an index subtable of the format given by its header from the stream.</summary>
        /// <param name="stream">The stream to read from.</param>
        /// <param name="glyphCount">The number of entries in the subtable.</param>
        internal static IndexSubTable Read(Stream stream, uint glyphCount)
        {
            IndexSubTable subTable = null;
            // The 8-byte header comes first for every format and decides which reader handles the
            // rest.
            IndexSubHeader subHeader = IndexSubHeader.Read(stream, 8U);

            // Index formats 1 to 5 map to cases 0 to 4; any other format leaves the result null.
            switch (subHeader.IndexFormat - 1)
            {
                case 0:

                    subTable = IndexSubTableFormat1.Read(stream, glyphCount);

                    break;

                case 1:

                    subTable = IndexSubTableFormat2.Read(stream);

                    break;

                case 2:

                    subTable = IndexSubTableFormat3.Read(stream, glyphCount);

                    break;

                case 3:

                    subTable = IndexSubTableFormat4.Read(stream);

                    break;

                case 4:

                    subTable = IndexSubTableFormat5.Read(stream);

                    break;
            }

            // The header is attached only when a subtable was built, so an unknown format returns
            // null with no header.
            if (subTable != null)
            {
                subTable.header = subHeader;
            }

            return subTable;
        }

        /// <summary>Returns the image data offset of a glyph, or 0xFFFFFFFF when it is not found.</summary>
        /// <param name="glyphId">The glyph index.</param>
        /// <param name="firstGlyphIndex">The first glyph index of the range.</param>
        internal virtual uint GetGlyphOffset(ushort glyphId, ushort firstGlyphIndex) => 0xFFFFFFFF;
    }
}
