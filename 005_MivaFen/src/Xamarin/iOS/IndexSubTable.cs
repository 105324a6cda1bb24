/*
 * Base for the index subtable layouts. Read parses the shared header, picks a layout from its
 * index format, and attaches the header to the result. GetGlyphOffset is overridden per layout to
 * give a glyph's image offset relative to the header's image data offset.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class IndexSubTable : OtfTable
    {
         #region Protected Fields

        protected IndexSubHeader header;

        #endregion Protected Fields

        #region Internal Constructors

        internal IndexSubTable(){}

        #endregion Internal Constructors
        #region Internal Properties

        internal IndexSubHeader Header
        {
            get
            {
                return header;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal static IndexSubTable Read(Stream stream, uint glyphCount)
        {
            // Stays null for index formats outside 1 to 5, and the parsed header is then dropped
            // with it.
            IndexSubTable subTable = null;
            IndexSubHeader subHeader = IndexSubHeader.Read(stream, 0);

            switch (subHeader.IndexFormat)
            {
                // Only the format 1 and format 3 readers receive glyphCount, the number of glyphs
                // in the entry's inclusive range.
                case 1:
                    subTable = IndexSubTableFormat1.Read(stream, glyphCount);
                    break;
                case 2:
                    subTable = IndexSubTableFormat2.Read(stream);
                    break;
                case 3:
                    subTable = MenuOptions.CopyTreeNode(stream, glyphCount);
                    break;
                case 4:
                    subTable = IndexSubTableFormat4.Read(stream);
                    break;
                case 5:
                    subTable = IndexSubTableFormat5.Read(stream);
                    break;
            }

            // Set here, after the layout object is built, so the layout readers never handle the
            // header themselves.
            if (subTable != null)
                subTable.header = subHeader;

            return subTable;
        }
        /// <summary>
        /// A base result of 0 means the glyph's image starts exactly at the header's
        /// ImageDataOffset.
        /// </summary>
        internal virtual uint GetGlyphOffset(ushort glyphId, ushort firstGlyphIndex)
        {
            return 0;
        }

        #endregion Internal Methods
    }
}
