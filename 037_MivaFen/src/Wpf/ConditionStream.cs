/*
 * Decodes bytes of a mixed single- and two-byte encoding into glyphs (NavigateBuilder) or plain
 * text (ClosePage), using the same rules in both. Bytes below 128 stand for themselves. Bytes
 * 161–223 are single-byte codes looked up in wrapperCount. Bytes 129–132, 135–159 and 224–234 are
 * lead bytes that join the next byte into the key lead*256 + trail for the static reasonAvailable
 * map. The values 128, 133, 134, 160 and 235–255 produce nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Content;

namespace MivaFen.Wpf
{
    partial class ConditionStream : FileQueue
    {
        /// <summary>
        /// Holds characters for codes 161–223, indexed by code minus 161: 161 reads element 0 and
        /// 223 reads element 62.
        /// </summary>
        private int[] wrapperCount;
        /// <summary>
        /// Maps a two-byte key, lead*256 + trail, to its character; shared by all instances.
        /// </summary>
        private static Dictionary<int, int> reasonAvailable;
        
        internal override List<PdfTextGlyph> NavigateBuilder(byte[] generator)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            for (int i = 0; i < generator.Length; i++)
            {
                PdfTextGlyph glyph = null;

                if (generator[i] < 128)
                {
                    glyph = new PdfTextGlyph();
                    glyph.RegisterSymbol = generator[i];
                    glyph.Text = ((char)generator[i]).ToString();
                }
                else if (generator[i] >= 129 && generator[i] <= 132 || (generator[i] >= 135 && generator[i] <= 159 || (generator[i] >= 224 && generator[i] <= 234)))
                {
                    glyph = new PdfTextGlyph();
                    // Bytes 0x81 0x40 give 129*256+64 = 33088 as the key. The i++ below consumes
                    // the trail byte, and SearchGroup is set to 2 only for these two-byte glyphs.
                    glyph.RegisterSymbol = generator[i] * 256 + generator[i + 1];
                    glyph.SearchGroup = 2;
                    glyph.Text = ((char)reasonAvailable[glyph.RegisterSymbol]).ToString();
                    i++;
                }
                else if (generator[i] >= 161 && generator[i] <= 223)
                {
                    glyph = new PdfTextGlyph();
                    glyph.RegisterSymbol = generator[i];
                    glyph.Text = ((char)wrapperCount[generator[i] - 161]).ToString();
                }

                // A byte outside all three ranges yields no glyph and is dropped.
                if (glyph != null)
                {
                    glyphs.Add(glyph);
                }
            }

            return glyphs;
        }
        internal override string ClosePage(byte[] generator)
        {
            StringBuilder text = new StringBuilder();

            for (int i = 0; i < generator.Length; i++)
            {
                if (generator[i] < 128)
                {
                    text.Append((char)generator[i]);
                }
                else if (generator[i] >= 129 && generator[i] <= 132 || (generator[i] >= 135 && generator[i] <= 159 || (generator[i] >= 224 && generator[i] <= 234)))
                {
                    text.Append((char)reasonAvailable[generator[i] * 256 + generator[i + 1]]);
                    i++;
                }
                else if (generator[i] >= 161 && generator[i] <= 223)
                {
                    text.Append((char)wrapperCount[generator[i] - 161]);
                }
            }

            return text.ToString();
        }
    }
}
