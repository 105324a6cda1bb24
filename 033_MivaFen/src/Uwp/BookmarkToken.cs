/*
 * Decodes a byte array in a mixed single- and double-byte encoding, either into per-character
 * glyph records or into a string. Both methods run the same range tests: bytes below 128 become
 * characters directly, bytes 161 to 223 go through categoryMap, and lead bytes in 129–132, 135–159
 * or 224–234 join the next byte into a code looked up in the static firstCaption dictionary. Any
 * other byte, an unmapped pair or a trailing lead byte yields nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Content;

namespace MivaFen.Uwp
{
    internal partial class BookmarkToken : ProjectStack
    {
        private int[] categoryMap;

        /// <summary>
        /// Keyed by lead byte times 256 plus trail byte; it is shared by all instances and must be
        /// filled before either method runs.
        /// </summary>
        private static Dictionary<int, int> firstCaption;

        /// <summary>
        /// Each glyph keeps its raw byte or pair code in ReplaceProject, and only pair glyphs set
        /// IncreaseCommand to 2, matching the two bytes they consume.
        /// </summary>
        internal override List<PdfTextGlyph> CopyToolbar(byte[] syncObjectInstance)
        {
            List<PdfTextGlyph> list = new List<PdfTextGlyph>();
            for (int i = 0; i < syncObjectInstance.Length; i++)
            {
                PdfTextGlyph glyph = null;
                if (syncObjectInstance[i] < 128)
                {
                    glyph = new PdfTextGlyph();
                    glyph.ReplaceProject = syncObjectInstance[i];
                    glyph.Text = ((char)syncObjectInstance[i]).ToString();
                }
                else if (syncObjectInstance[i] >= 129 && syncObjectInstance[i] <= 132 || (syncObjectInstance[i] >= 135 && syncObjectInstance[i] <= 159 || syncObjectInstance[i] >= 224 && syncObjectInstance[i] <= 234))
                {
                    // A lead byte in the last position has no trail byte and is dropped.
                    if (i + 1 < syncObjectInstance.Length)
                    {
                        // For bytes 136 and 159 the code is 136 * 256 + 159 = 34975.
                        int code = syncObjectInstance[i] * 256 + syncObjectInstance[i + 1];
                        if (firstCaption.TryGetValue(code, out int mapped))
                        {
                            glyph = new PdfTextGlyph();
                            glyph.ReplaceProject = code;
                            glyph.IncreaseCommand = 2;
                            glyph.Text = ((char)mapped).ToString();
                        }
                        // The trail byte is skipped even when the lookup fails, so it is never
                        // read as a character of its own.
                        i++;
                    }
                }
                else if (syncObjectInstance[i] >= 161 && syncObjectInstance[i] <= 223)
                {
                    glyph = new PdfTextGlyph();
                    glyph.ReplaceProject = syncObjectInstance[i];
                    // The index runs from 0 to 62, so categoryMap needs at least 63 entries.
                    glyph.Text = ((char)categoryMap[syncObjectInstance[i] - 161]).ToString();
                }
                if (glyph != null)
                {
                    list.Add(glyph);
                }
            }
            return list;
        }

        /// <summary>
        /// Uses the same ranges as CopyToolbar but builds a plain string with no codes or byte
        /// counts, so changes to the ranges must be made in both methods.
        /// </summary>
        internal override string DisableGroup(byte[] syncObjectInstance)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < syncObjectInstance.Length; i++)
            {
                if (syncObjectInstance[i] < 128)
                {
                    stringBuilder.Append((char)syncObjectInstance[i]);
                }
                else if (syncObjectInstance[i] >= 129 && syncObjectInstance[i] <= 132 || (syncObjectInstance[i] >= 135 && syncObjectInstance[i] <= 159 || syncObjectInstance[i] >= 224 && syncObjectInstance[i] <= 234))
                {
                    if (i + 1 < syncObjectInstance.Length)
                    {
                        if (firstCaption.TryGetValue(syncObjectInstance[i] * 256 + syncObjectInstance[i + 1], out int mapped))
                        {
                            stringBuilder.Append((char)mapped);
                        }
                        i++;
                    }
                }
                else if (syncObjectInstance[i] >= 161 && syncObjectInstance[i] <= 223)
                {
                    stringBuilder.Append((char)categoryMap[syncObjectInstance[i] - 161]);
                }
            }
            return stringBuilder.ToString();
        }
    }
}
