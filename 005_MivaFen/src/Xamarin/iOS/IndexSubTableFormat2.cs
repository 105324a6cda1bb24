/*
 * Index subtable where every glyph image has the same size and shares one metrics record. A
 * glyph's offset is its position in the range times that size.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class IndexSubTableFormat2 : IndexSubTable
    {
        #region Private Fields

        private uint imageSize;
        private BigGlyphMetrics bigMetrics;

        #endregion Private Fields

        #region Internal Constructors

        internal IndexSubTableFormat2() { }

        #endregion Internal Constructors
        #region Internal Methods

        internal static IndexSubTableFormat2 Read(Stream stream)
        {
            IndexSubTableFormat2 subTable = new IndexSubTableFormat2();
            subTable.imageSize = JoinLine(stream, ref subTable.isValid);
            subTable.bigMetrics = BigGlyphMetrics.Read(stream, 0);
            return subTable;
        }

        internal override uint GetGlyphOffset(ushort glyphId, ushort firstGlyphIndex)
        {
            // For example, first 20, glyph 23 and imageSize 64 give 3 * 64 = 192. GetGlyphLocation
            // only calls this for glyphs inside the entry's range.
            return (uint)((glyphId - firstGlyphIndex) * imageSize);
        }

        #endregion Internal Methods
    }
}
