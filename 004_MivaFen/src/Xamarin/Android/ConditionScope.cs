/*
 * Turns a byte string into characters under a mixed single- and double-byte scheme, either as
 * glyph records (PrintCommand) or as plain text (EditFunction). Both methods sort each byte the
 * same way. Bytes below 128 map to themselves. A lead byte in 129–132, 135–159 or 224–234 that has
 * a following byte forms a two-byte code, which is looked up in parentValues. Bytes 161–223 go
 * through lastName. Any other byte produces nothing.
 */
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Xamarin.Android
{
    partial class ConditionScope : BookmarkDesigner
    {
        /// <summary>
        /// Maps bytes 161–223 by index (byte - 161), so it needs at least 63 entries.
        /// </summary>
        int[] lastName;
        /// <summary>
        /// Maps a two-byte code (lead * 256 + trail) to a character code and is shared by all
        /// instances; a code with no key throws KeyNotFoundException.
        /// </summary>
        static Dictionary<int, int> parentValues;

        /// <summary>
        /// Returns one glyph per decoded character, keeping the raw code in EnableMenu alongside
        /// the text.
        /// </summary>
        internal override List<MivaFen.Content.PdfTextGlyph> PrintCommand(byte[] data)
        {
            List<MivaFen.Content.PdfTextGlyph> glyphs = new List<MivaFen.Content.PdfTextGlyph>();
            {
                MivaFen.Content.PdfTextGlyph glyph;

                for (int i = 0; i < data.Length; i++)
                {
                    glyph = null;

                    if (data[i] < 128)
                    {
                        glyph = new MivaFen.Content.PdfTextGlyph();
                        glyph.EnableMenu = data[i];
                        glyph.Text = ((char)data[i]).ToString();
                    }
                    else if (i + 1 < data.Length && ((data[i] >= 129 && data[i] <= 132) || (data[i] >= 135 && data[i] <= 159) || (data[i] >= 224 && data[i] <= 234)))
                    {
                        glyph = new MivaFen.Content.PdfTextGlyph();
                        // Example: lead 0x82 with trail 0xA0 gives 130 * 256 + 160 = 33440. A lead
                        // byte in last position is dropped.
                        glyph.EnableMenu = data[i] * 256 + data[i + 1];
                        // Only two-byte glyphs set this to 2; single-byte glyphs leave it at its
                        // default.
                        glyph.NavigateRegistry = 2;
                        glyph.Text = ((char)parentValues[glyph.EnableMenu]).ToString();
                        // Skips the trail byte so it is not decoded again as a character of its
                        // own.
                        i++;
                    }
                    else if (data[i] >= 161 && data[i] <= 223)
                    {
                        glyph = new MivaFen.Content.PdfTextGlyph();
                        glyph.EnableMenu = data[i];
                        // Example: byte 0xA1 (161) reads lastName[0].
                        glyph.Text = ((char)lastName[data[i] - 161]).ToString();
                    }

                    // Bytes that fall in no range, such as 128, 133, 134 or 160, are dropped
                    // silently.
                    if (glyph != null)
                    {
                        glyphs.Add(glyph);
                    }
                }
            }
            return glyphs;
        }

        /// <summary>
        /// Uses the same byte rules as PrintCommand but builds only the string.
        /// </summary>
        internal override string EditFunction(byte[] data)
        {
            StringBuilder text = new StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] < 128)
                {
                    text.Append((char)data[i]);
                }
                else if (i + 1 < data.Length && ((data[i] >= 129 && data[i] <= 132) || (data[i] >= 135 && data[i] <= 159) || (data[i] >= 224 && data[i] <= 234)))
                {
                    text.Append((char)parentValues[data[i] * 256 + data[i + 1]]);
                    i++;
                }
                else if (data[i] >= 161 && data[i] <= 223)
                {
                    text.Append((char)lastName[data[i] - 161]);
                }
            }
            return text.ToString();
        }
    }
}
