/*
 * Index subtable that stores explicit glyph ID and offset pairs. Read loads them into a
 * dictionary, and GetGlyphOffset looks the glyph up by ID, ignoring the first glyph index.
 */
using System.IO;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal class IndexSubTableFormat4 : IndexSubTable
    {
        #region Private Fields

        private Dictionary<ushort, ushort> glyphOffsets;

        #endregion Private Fields

        #region Internal Constructors

        internal IndexSubTableFormat4() { }

        #endregion Internal Constructors
        #region Internal Methods

        internal static IndexSubTableFormat4 Read(Stream stream)
        {
            IndexSubTableFormat4 subTable = new IndexSubTableFormat4();
            // The stored value is one less than the number of pairs read, so 3 gives 4 pairs.
            // Using long keeps the + 1 from wrapping when the value is the uint maximum.
            long pairCount = (long)JoinLine(stream, ref subTable.isValid) + 1;
            long availablePairs = (stream.Length - stream.Position) / 4;
            // Clamped to the whole 4-byte pairs left in the stream. For example, 4 wanted with 10
            // bytes left gives 2 and marks the subtable invalid.
            if (pairCount > availablePairs)
            {
                subTable.isValid = false;
                pairCount = availablePairs < 0 ? 0 : availablePairs;
            }
            ushort[] pairs = new ushort[pairCount * 2];
            OpenDeployment(stream, pairs, ref subTable.isValid);

            subTable.glyphOffsets = new Dictionary<ushort, ushort>();
            // Even slots are glyph IDs and odd slots their offsets; a repeated ID keeps the last
            // offset read.
            for (int i = 0; i < pairs.Length; i += 2)
                subTable.glyphOffsets[pairs[i]] = pairs[i + 1];


            return subTable;
        }

        internal override uint GetGlyphOffset(ushort glyphId, ushort firstGlyphIndex)
        {
            // Glyphs absent from the dictionary yield 0.
            if (!glyphOffsets.ContainsKey(glyphId))
                return 0;
            else
                return glyphOffsets[glyphId];
        }

        #endregion Internal Methods
    }
}
