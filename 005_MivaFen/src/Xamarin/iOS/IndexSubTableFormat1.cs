/*
 * Index subtable that stores one offset per glyph in the entry's range, looked up by the glyph's
 * position counted from the first glyph.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class IndexSubTableFormat1 : IndexSubTable
    {
        #region Private Fields

        private uint[] offsets;

        #endregion Private Fields

        #region Internal Constructors

        internal IndexSubTableFormat1() { }

        #endregion Internal Constructors
        #region Internal Methods

        internal static IndexSubTableFormat1 Read(Stream stream, uint glyphCount)
        {
            IndexSubTableFormat1 subTable = new IndexSubTableFormat1();
            // Sized from the count IndexSubTableArray derives from the entry's range, one slot per
            // glyph.
            subTable.offsets = new uint[glyphCount];
            ExitStream(stream, subTable.offsets, ref subTable.isValid);

            return subTable;
        }

        internal override uint GetGlyphOffset(ushort glyphId, ushort firstGlyphIndex)
        {
            // Positions past the array give 0. For example, first 10 and glyph 13 read offsets[3].
            if ((glyphId - firstGlyphIndex) < offsets.Length)
                return offsets[(glyphId - firstGlyphIndex)];
            else
                return 0;
        }

        #endregion Internal Methods
    }
}
