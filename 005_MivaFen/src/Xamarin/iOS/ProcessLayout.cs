/*
 * Decodes a byte array into text with a mixed one- and two-byte scheme. RebuildDirectory returns
 * one PdfTextGlyph per decoded character, keeping its source code, and ConnectContext returns the
 * text as a plain string. Both use the same branches: bytes below 0x80 stand for themselves, bytes
 * 0xA1–0xDF index nextWindow, and the listed lead bytes combine with the following byte for a
 * lookup in filterCollection. Both tables must be filled before either method runs.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;

namespace MivaFen.Xamarin.iOS
{
    internal partial class ProcessLayout : QueueConverter
    {
        /// <summary>
        /// Indexed by byte minus 0xA1, so it needs at least 63 entries to cover 0xA1 through 0xDF.
        /// </summary>
        private int[] nextWindow;
        /// <summary>
        /// Keys are lead * 0x100 + trail, e.g. lead 0x81 with trail 0x40 gives 0x8140; each value
        /// is the character code to emit.
        /// </summary>
        private static Dictionary<int, int> filterCollection;

        internal override List<PdfTextGlyph> RebuildDirectory(byte[] parentReason)
        {
            var outputNode = new List<PdfTextGlyph>();

            PdfTextGlyph newGlyph;
            for (var i = 0; i < parentReason.Length; i++)
            {
                newGlyph = null;

                // ASCII
                if (parentReason[i] < 0x80)
                {
                    newGlyph = new PdfTextGlyph();
                    newGlyph.FormatEditor = parentReason[i];
                    newGlyph.Text = ((char)parentReason[i]).ToString();
                }
                // 129-132 135-159 224-234
                else if ((parentReason[i] >= 0x81 && parentReason[i] <= 0x84) ||
                    (parentReason[i] >= 0x87 && parentReason[i] <= 0x9F) ||
                    (parentReason[i] >= 0xE0 && parentReason[i] <= 0xEA))
                {
                    // A lead byte in the last position has no trail byte, so it produces no glyph
                    // and the following i++ ends the loop.
                    if (i + 1 < parentReason.Length)
                    {
                        var code = parentReason[i] * 0x100 + parentReason[i + 1];
                        int mapped;
                        // A pair missing from the table is dropped, yet both of its bytes are
                        // still consumed.
                        if (filterCollection.TryGetValue(code, out mapped))
                        {
                            newGlyph = new PdfTextGlyph();
                            newGlyph.FormatEditor = code;
                            // Set only on glyphs decoded from a two-byte code.
                            newGlyph.ViewMethod = 2;
                            newGlyph.Text = ((char)mapped).ToString();
                        }
                    }
                    // Skips the trail byte whether or not a glyph was made.
                    i++;
                }
                else if (parentReason[i] >= 0xA1 && parentReason[i] <= 0xDF)
                {
                    newGlyph = new PdfTextGlyph();
                    newGlyph.FormatEditor = parentReason[i];
                    newGlyph.Text = ((char)nextWindow[parentReason[i] - 0xA1]).ToString();
                }

                // Bytes outside every range (0x80, 0x85, 0x86, 0xA0, 0xEB–0xFF) leave newGlyph
                // null and are skipped.
                if (newGlyph != null)
                {
                    outputNode.Add(newGlyph);
                }

            }

            return outputNode;
        }

        internal override string ConnectContext(byte[] parentReason)
        {
            var responseCollection = new StringBuilder();

            for (int i = 0; i < parentReason.Length; i++)
            {
                // ASCII
                if (parentReason[i] < 0x80)
                {
                    responseCollection.Append((char)parentReason[i]);
                }
                // 129-132 135-159 224-234
                else if ((parentReason[i] >= 0x81 && parentReason[i] <= 0x84) ||
                    (parentReason[i] >= 0x87 && parentReason[i] <= 0x9F) ||
                    (parentReason[i] >= 0xE0 && parentReason[i] <= 0xEA))
                {
                    if (i + 1 < parentReason.Length)
                    {
                        int mapped;
                        if (filterCollection.TryGetValue(parentReason[i] * 0x100 + parentReason[i + 1], out mapped))
                        {
                            responseCollection.Append((char)mapped);
                        }
                    }
                    // Consumes the trail byte, as in RebuildDirectory, so it is never read as a
                    // lead byte.
                    i++;
                }
                else if (parentReason[i] >= 0xA1 && parentReason[i] <= 0xDF)
                {
                    responseCollection.Append((char)nextWindow[parentReason[i] - 0xA1]);
                }
            }

            return responseCollection.ToString();
        }
    }
}
