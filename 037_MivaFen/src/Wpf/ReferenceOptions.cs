/*
 * Maps glyphs to 32-bit offsets by position in a contiguous range; it matches the 16-bit variant
 * except for the entry width.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
    internal class ReferenceOptions
        : DriveDesigner
    {
        private uint[] offsets;                 // Array of offsets, length is last - first + 1

        internal ReferenceOptions()
        { }

        internal static ReferenceOptions ReplaceProcess(Stream stream, uint glyphCount)
        {
            ReferenceOptions ltsub = new ReferenceOptions();
            // The array is sized by the caller's glyphCount, so the number of entries read depends
            // on that count.
            ltsub.offsets = new uint[glyphCount];
            OtfTable.PrintDevice(stream, ltsub.offsets, ref ltsub.isValid);
            return ltsub;
        }

        internal override uint OpenEmulator(ushort glyphId, ushort firstGlyphId)
        {
            // Past the array end gives 0. For example, first 10 and glyph 14 reads offsets[4].
            if (glyphId - firstGlyphId >= this.offsets.Length)
                return 0;
            return this.offsets[glyphId - firstGlyphId];
        }
    }
}
