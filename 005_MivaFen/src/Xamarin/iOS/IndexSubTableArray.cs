/*
 * Parses one entry of a bitmap size's index subtable array: its first and last glyph IDs and the
 * offset of its subtable. Read takes those fields, seeks to arrayOffset plus that offset, and
 * reads the subtable with a glyph count taken from the inclusive range. The stream is left inside
 * the subtable rather than after the entry, so callers seek again before the next entry.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Represents an entry of the index subtable array.
    /// </summary>
    internal class IndexSubTableArray : OtfTable
    {

        #region Private Fields

        private ushort firstGlyphIndex;
        private ushort lastGlyphIndex;
        private IndexSubTable subTable;

        #endregion Private Fields

        #region Internal Constructors

        internal IndexSubTableArray()
        {
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal ushort FirstGlyphIndex
        {
            get
            {
                return firstGlyphIndex;
            }
        }

        internal ushort LastGlyphIndex
        {
            get
            {
                return lastGlyphIndex;
            }
        }

        internal IndexSubTable SubTable
        {
            get
            {
                return subTable;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal static IndexSubTableArray Read(Stream stream, uint length, uint arrayOffset)
        {
            long startData = stream.Position;

            IndexSubTableArray subTableArray = new IndexSubTableArray();
            if (length > 0)
                subTableArray.IsValid = startData + length <= stream.Length;

            subTableArray.firstGlyphIndex = ProcessEditor(stream, ref subTableArray.isValid);
            subTableArray.lastGlyphIndex = ProcessEditor(stream, ref subTableArray.isValid);

            // Relative to arrayOffset, the start of the array, not to this entry.
            uint additionalOffset = JoinLine(stream, ref subTableArray.isValid);

            long recordData = stream.Seek(arrayOffset + additionalOffset, SeekOrigin.Begin);

            // The range is inclusive, so first 10 and last 14 give 5 glyphs.
            subTableArray.subTable = IndexSubTable.Read(stream, (uint)subTableArray.lastGlyphIndex - (uint)subTableArray.firstGlyphIndex + 1);

            return subTableArray;
        }

        #endregion Internal Methods
    }
}
