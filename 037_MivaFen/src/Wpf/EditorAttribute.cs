/*
 * Maps glyphs to 16-bit offsets by position in a contiguous glyph range, with one entry per glyph
 * from the range start.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
    internal class EditorAttribute
        : DriveDesigner
    {
        private ushort[] offsets;                    // Array of offsets, length is last - first + 1

        internal EditorAttribute()
        { }

        internal static EditorAttribute ReplaceProcess(Stream stream, uint glyphCount)
        {
            EditorAttribute ltsub = new EditorAttribute();

            // The count comes from the caller as last - first + 1, so an index is glyph id minus
            // the first glyph id.
            ltsub.offsets = new ushort[glyphCount];
            OtfTable.QuoteForm(stream, ltsub.offsets, ref ltsub.isValid);
            return ltsub;
        }

        internal override uint OpenEmulator(ushort glyphId, ushort firstGlyphId)
        {
            // An index past the array end gives 0 instead of reading out of range. For example,
            // first 10 and glyph 12 reads offsets[2].
            if (glyphId - firstGlyphId >= this.offsets.Length)
                return 0;
            return this.offsets[glyphId - firstGlyphId];
        }
    }
}
