/*
 * Index subtable with a constant image size and shared metrics but a sparse list of glyph IDs. A
 * glyph's offset is its position in that list times the image size.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class IndexSubTableFormat5 : IndexSubTable
    {
        #region Private Fields

        private uint imageSize;
        private BigGlyphMetrics bigMetrics;
        private ushort[] glyphIds;

        #endregion Private Fields

        #region Internal Constructors

        internal IndexSubTableFormat5() { }

        #endregion Internal Constructors
        #region Internal Methods

        internal static IndexSubTableFormat5 Read(Stream stream)
        {
            IndexSubTableFormat5 subTable = new IndexSubTableFormat5();
            subTable.imageSize = JoinLine(stream, ref subTable.isValid);
            subTable.bigMetrics = BigGlyphMetrics.Read(stream, 0);

            uint glyphCount = JoinLine(stream, ref subTable.isValid);
            // Each ID takes two bytes, so the count is clamped to half the remaining bytes, and
            // the subtable is marked invalid when that is smaller.
            long availableGlyphs = (stream.Length - stream.Position) / 2;
            if (glyphCount > availableGlyphs)
            {
                subTable.isValid = false;
                glyphCount = availableGlyphs < 0 ? 0 : (uint)availableGlyphs;
            }
            subTable.glyphIds = new ushort[glyphCount];
            OpenDeployment(stream, subTable.glyphIds, ref subTable.isValid);

            return subTable;
        }

        internal override uint GetGlyphOffset(ushort glyphId, ushort firstGlyphIndex)
        {
            // The first match wins. For example, IDs {5, 9, 12} with imageSize 100 give glyph 12
            // an offset of 200. An absent glyph gives 0, the same as the first listed ID.
            int index = Array.IndexOf(glyphIds, (ushort)glyphId);
            return (uint)(index != -1 ? index * imageSize : 0);
        }

        #endregion Internal Methods
    }
}
