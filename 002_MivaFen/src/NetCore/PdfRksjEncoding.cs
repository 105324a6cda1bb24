/*
 * Decodes Shift-JIS style byte strings into PdfTextGlyph lists, reading one or two bytes per
 * character depending on the lead byte. Two-byte codes are looked up in the shared codeToUnicode
 * table, and half-width katakana bytes in the per-instance halfWidthKatakana array.
 */
using System.Collections.Generic;
using MivaFen.Content;
using System.Security.Cryptography.X509Certificates;

namespace MivaFen.NetCore
{
    // decodes single and double byte character codes into text glyphs
    internal partial class PdfRksjEncoding : PdfMultiByteEncoding
    {
        /// <summary>
        /// Indexed by the byte value minus 161, so bytes 0xA1 to 0xDF use entries 0 to 62.
        /// </summary>
        int[] halfWidthKatakana;
        /// <summary>
        /// Static, so one code-to-character table is shared by every instance.
        /// </summary>
        static Dictionary<int, int> codeToUnicode;

        // parses array of bytes and returns list of TextGlyph.
        internal override List<PdfTextGlyph> GetChars(byte[] bytes)
        {
            List<PdfTextGlyph> returnList = new List<PdfTextGlyph>();

            for (int i = 0; i < bytes.Length; i++)
            {
                PdfTextGlyph tg = null;
                if (bytes[i] < 128)  // 1 byte character
                {
                    tg = new PdfTextGlyph();
                    tg.FontIndex = bytes[i];
                    tg.Text = ((char)bytes[i]).ToString();
                }
                else if ((bytes[i] >= 129 && bytes[i] <= 132) || (bytes[i] >= 135 && bytes[i] <= 159) ||
                    (bytes[i] >= 224 && bytes[i] <= 234))
                {
                    // A lead byte in the last position has no trail byte; decoding stops there and
                    // the glyphs found so far are returned.
                    if (i + 1 >= bytes.Length)
                    {
                        break;
                    }

                    // The lead byte is the high half, so 0x82 followed by 0xA0 gives 0x82A0 =
                    // 33440. Both bytes are consumed even when the code is missing from the table,
                    // and then no glyph is added.
                    int code = (bytes[i] << 8) + (bytes[i + 1]);
                    i++; // takes care of second character

                    int unicode;
                    if (codeToUnicode.TryGetValue(code, out unicode))
                    {
                        tg = new PdfTextGlyph();
                        tg.FontIndex = code;
                        // WidthIndex 2 marks glyphs from two-byte codes; single-byte glyphs leave
                        // it unset.
                        tg.WidthIndex = 2;
                        tg.Text = ((char)unicode).ToString();
                    }
                }
                else if (bytes[i] >= 161 && bytes[i] <= 223)
                {
                    tg = new PdfTextGlyph();
                    tg.FontIndex = bytes[i];
                    tg.Text = ((char)(halfWidthKatakana[bytes[i] - 161])).ToString();
                }

                // Bytes outside every range, such as 0x80, 0x85, 0xA0 or 0xEB and above, produce
                // no glyph.
                if (tg != null)
                {
                    returnList.Add(tg);
                }
            }


            return returnList;
        }
    }
}
