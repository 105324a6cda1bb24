/*
 * Decodes a mix of single- and double-byte codes, either to per-code glyph objects or to plain
 * text, with the same byte classification in both methods. Bytes below 0x80 map to themselves, and
 * 0xA1 to 0xDF index nodeAvailable counting from 0xA1. Lead bytes 0x81 to 0x84, 0x87 to 0x9F and
 * 0xE0 to 0xEA join the next byte into a 16-bit key for the static colorCount dictionary. Any
 * other byte (0x80, 0x85, 0x86, 0xA0, 0xEB and up) produces nothing and is skipped.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;

namespace MivaFen.Mono
{
    internal partial class FunctionTree : ServerType
    {
        /// <summary>
        /// Shared by every instance and keyed by lead*256+trail; a key missing from it makes the
        /// indexer throw.
        /// </summary>
        private static Dictionary<int, int> colorCount;

        private int[] nodeAvailable;

        internal override List<PdfTextGlyph> ExitActivity(byte[] syncObjectHandle)
        {
            List<PdfTextGlyph> result = new List<PdfTextGlyph>();

            for (int i = 0; i < syncObjectHandle.Length; i++)
            {
                PdfTextGlyph glyph = null;

                if (syncObjectHandle[i] < 0x80)
                {
                    glyph = new PdfTextGlyph();
                    glyph.DisconnectFile = syncObjectHandle[i];
                    glyph.Text = ((char)syncObjectHandle[i]).ToString();
                }
                else if (syncObjectHandle[i] >= 0x81 && syncObjectHandle[i] <= 0x84 || (syncObjectHandle[i] >= 0x87 && syncObjectHandle[i] <= 0x9F ||
                    (syncObjectHandle[i] >= 0xE0 && syncObjectHandle[i] <= 0xEA)))
                {
                    glyph = new PdfTextGlyph();
                    // Example: 0x82 0xA0 gives code 33440. SelectTreeNode is set to 2 only on this
                    // path, and i++ consumes the trail byte.
                    glyph.DisconnectFile = syncObjectHandle[i] * 256 + syncObjectHandle[i + 1];
                    glyph.SelectTreeNode = 2;
                    glyph.Text = ((char)colorCount[glyph.DisconnectFile]).ToString();
                    i++;
                }
                else if (syncObjectHandle[i] >= 0xA1 && syncObjectHandle[i] <= 0xDF)
                {
                    glyph = new PdfTextGlyph();
                    glyph.DisconnectFile = syncObjectHandle[i];
                    // 0xA1 reads nodeAvailable[0] and 0xDF reads nodeAvailable[62]; the glyph code
                    // stays the single byte.
                    glyph.Text = ((char)nodeAvailable[syncObjectHandle[i] - 0xA1]).ToString();
                }

                if (glyph != null)
                {
                    result.Add(glyph);
                }
            }

            return result;
        }

        internal override string TestAction(byte[] syncObjectHandle)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < syncObjectHandle.Length; i++)
            {
                if (syncObjectHandle[i] < 0x80)
                {
                    sb.Append((char)syncObjectHandle[i]);
                }
                else if (syncObjectHandle[i] >= 0x81 && syncObjectHandle[i] <= 0x84 || (syncObjectHandle[i] >= 0x87 && syncObjectHandle[i] <= 0x9F ||
                    (syncObjectHandle[i] >= 0xE0 && syncObjectHandle[i] <= 0xEA)))
                {
                    sb.Append((char)colorCount[syncObjectHandle[i] * 256 + syncObjectHandle[i + 1]]);
                    i++;
                }
                else if (syncObjectHandle[i] >= 0xA1 && syncObjectHandle[i] <= 0xDF)
                {
                    sb.Append((char)nodeAvailable[syncObjectHandle[i] - 0xA1]);
                }
            }

            return sb.ToString();
        }
    }
}
