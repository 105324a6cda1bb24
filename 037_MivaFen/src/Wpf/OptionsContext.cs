/*
 * Maps individual glyph ids to 16-bit offsets using a list of (glyph, offset) pairs read from the
 * stream.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Wpf
{
    internal class OptionsContext
        : DriveDesigner
    {
        private Dictionary<ushort, ushort> glyphOffsets;              // dictionary mapping glyph to its offset

        internal OptionsContext()
        { }

        internal static OptionsContext ReplaceProcess(Stream stream)
        {
            OptionsContext ltsub = new OptionsContext();

            uint numGlyphs = OtfTable.InsertDirectory(stream, ref ltsub.isValid);                // count
            int count;
            // numGlyphs + 1 pairs are read, at four bytes per pair. For example, 3 gives 4 pairs,
            // which is 16 bytes. The sum is done in long so that the +1 cannot overflow.
            if ((long)numGlyphs + 1 > (stream.Length - stream.Position) / 4)
            {
                ltsub.isValid = false;
                count = 0;
            }
            else
                count = (int)numGlyphs + 1;
            ushort[] pairs = new ushort[2 * count];                 // array of (glyph, offset) pairs
            OtfTable.QuoteForm(stream, pairs, ref ltsub.isValid);
            ltsub.glyphOffsets = new Dictionary<ushort, ushort>();
            // If a glyph id appears twice, the later pair's offset wins.
            for (int i = 0; i < pairs.Length; i += 2)
                ltsub.glyphOffsets[pairs[i]] = pairs[i + 1];

            return ltsub;
        }

        internal override uint OpenEmulator(ushort glyphId, ushort firstGlyphId)
        {
            // A glyph without an entry gives 0; firstGlyphId is not used.
            if (!this.glyphOffsets.ContainsKey(glyphId))
                return 0;
            return this.glyphOffsets[glyphId];
        }
    }
}
