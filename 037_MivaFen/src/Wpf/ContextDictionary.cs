/*
 * Decodes a byte string in a double-byte encoding into text, either as a list of glyph records
 * that keep each source code and its byte width, or as a plain string. Both methods walk the bytes
 * with the same three-way test. Bytes below 0x80 are taken as themselves. Listed lead bytes
 * combine with the next byte into a key for the static two-byte table. Bytes 0xA1–0xDF index the
 * single-byte table. Bytes outside all three ranges are skipped without output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Content;

namespace MivaFen.Wpf
{
    internal class ContextDictionary : ComponentDictionary
    {
        /// <summary>
        /// Holds 63 entries, one for each byte from 0xA1 to 0xDF. Byte b reads entry b - 0xA1, so
        /// 0xA1 reads index 0 and 0xDF reads index 62.
        /// </summary>
        int[] halfWidthCodes = new int[] { 65377, 65378, 12290, 65380, 65381, 12539, 12449, 12451, 12453, 12455, 12457, 12515, 12517, 12519, 12483, 12540,
            12450, 12452, 12454, 12456, 12458, 12459, 12461, 12463, 12465, 12467, 12469, 12471, 12473, 12475, 12477, 12479, 12481, 12484, 12486, 12488,
            12490, 12491, 12492, 12493, 12494, 12495, 12498, 12501, 12504, 12507, 12510, 12511, 12512, 12513, 12514, 12516, 12518, 12520, 12521, 12522,
            12523, 12524, 12525, 12527, 12531, 12441, 12442};

        /// <summary>
        /// Keyed by lead byte * 0x100 + trail byte. A pair missing from this table makes the lookup
        /// throw KeyNotFoundException rather than being skipped.
        /// </summary>
        static Dictionary<int, int> doubleByteCodes = new Dictionary<int, int>()
        {
            {0x8740, 0x2460}, {0x8741, 0x2461}, {0x8742, 0x2462}, {0x8743, 0x2463}, {0x8744, 0x2464}, {0x8745, 0x2465}, {0x8746, 0x2466}, {0x8747, 0x2467}, {0x8748, 0x2468}, {0x8749, 0x2469}, {0x874A, 0x246a}, {0x874B, 0x246b},
            {0x874C, 0x246c}, {0x874D, 0x246d}, {0x874E, 0x246e}, {0x874F, 0x246f}, {0x8750, 0x2470}, {0x8751, 0x2471}, {0x8752, 0x2472}, {0x8753, 0x2473}, {0x8754, 0x2160}, {0x8755, 0x2161}, {0x8756, 0x2162}, {0x8757, 0x2163},
            {0x8758, 0x2164}, {0x8759, 0x2165}, {0x875A, 0x2166}, {0x875B, 0x2167}, {0x875C, 0x2168}, {0x875D, 0x2169}, {0x875F, 0x3349}, {0x8760, 0x3314}, {0x8761, 0x3322}, {0x8762, 0x334d}, {0x8763, 0x3318}, {0x8764, 0x3327},
            {0x8765, 0x3303}, {0x8766, 0x3336}, {0x8767, 0x3351}, {0x8768, 0x3357}, {0x8769, 0x330d}, {0x876A, 0x3326}, {0x876B, 0x3323}, {0x876C, 0x332b}, {0x876D, 0x334a}, {0x876E, 0x333b}, {0x876F, 0x339c}, {0x8770, 0x339d},
            {0x8771, 0x339e}, {0x8772, 0x338e}, {0x8773, 0x338f}, {0x8774, 0x33c4}, {0x8775, 0x33a1}, {0x8776, 0x337b}, {0x8777, 0x301d}, {0x8778, 0x301f}, {0x8779, 0x2116}, {0x877A, 0x33cd}, {0x877B, 0x2121}, {0x877C, 0x32a4},
            {0x877D, 0x32a5}, {0x877E, 0x32a6}, {0x8780, 0x32a7}, {0x8781, 0x32a8}, {0x8782, 0x3231}, {0x8783, 0x3232}, {0x8784, 0x3239}, {0x8785, 0x337e}, {0x8786, 0x337d}, {0x8787, 0x337c}, {0x8788, 0x2252}, {0x8789, 0x2261},
            {0x878A, 0x222b}, {0x878B, 0x222e}, {0x878C, 0x2211}, {0x878D, 0x221a}, {0x878E, 0x22a5}, {0x878F, 0x2220}, {0x8790, 0x221f}, {0x8791, 0x22bf}, {0x8792, 0x2235}, {0x8793, 0x2229}, {0x8794, 0x222a},

            {0xEAA5, 0x2170}, {0xEAA6, 0x2171}, {0xEAA7, 0x2172}, {0xEAA8, 0x2173}, {0xEAA9, 0x2174}, {0xEAAA, 0x2175}, {0xEAAB, 0x2176}, {0xEAAC, 0x2177}, {0xEAAD, 0x2178}, {0xEAAE, 0x2179},
        };

        /// <summary>
        /// Produces one glyph for each decoded character. For two-byte characters the loop index
        /// advances an extra step, so the trail byte is not read again as a new character.
        /// </summary>
        internal override List<PdfTextGlyph> OrderContext(byte[] data)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
            for (int i = 0; i < data.Length; i++)
            {
                PdfTextGlyph glyph = null;
                if (data[i] < 0x80)
                {
                    glyph = new PdfTextGlyph();
                    glyph.ProcessAssistant = data[i];
                    glyph.Text = Convert.ToChar(data[i]).ToString();
                }
                //显示在ANSI范围内的双字节字符
                else if (data[i] >= 0x81 && data[i] <= 0x84 || data[i] >= 0x87 && data[i] <= 0x9f || data[i] >= 0xe0 && data[i] <= 0xea)
                {
                    glyph = new PdfTextGlyph();
                    // For bytes 0x87 then 0x41 the code is 0x87 * 0x100 + 0x41 = 0x8741. A lead
                    // byte in the last array position makes data[i + 1] throw
                    // IndexOutOfRangeException.
                    glyph.ProcessAssistant = data[i] * 0x100 + data[i + 1];
                    // Two-byte glyphs get 2 here, while one-byte glyphs keep the default.
                    glyph.BatchBuildPage = 2;
                    glyph.Text = Convert.ToChar(doubleByteCodes[glyph.ProcessAssistant]).ToString();
                    i++;
                }
                //显示日文标点于半角日文假名
                else if (data[i] >= 0xa1 && data[i] <= 0xdf)
                {
                    glyph = new PdfTextGlyph();
                    glyph.ProcessAssistant = data[i];
                    glyph.Text = Convert.ToChar(halfWidthCodes[data[i] - 0xa1]).ToString();
                }
                // Bytes 0x80, 0x85, 0x86, 0xA0 and 0xEB and above match no branch, leave glyph
                // null and add nothing.
                if (glyph != null)
                {
                    glyphs.Add(glyph);
                }
            }
            return glyphs;
        }

        /// <summary>
        /// Uses the same decoding as OrderContext but appends only the characters and keeps no
        /// codes or widths, so the two methods must be changed together to stay consistent.
        /// </summary>
        internal override string BuildResource(byte[] data)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                //显示ASCII字符
                if (data[i] < 0x80)
                {
                    text = text.Append(Convert.ToChar(data[i]));
                }
                //显示在ANSI范围内的双字节字符
                else if (data[i] >= 0x81 && data[i] <= 0x84 || data[i] >= 0x87 && data[i] <= 0x9f || data[i] >= 0xe0 && data[i] <= 0xea)
                {
                    text = text.Append(Convert.ToChar(doubleByteCodes[data[i] * 0x100 + data[i + 1]]));
                    i++;
                }
                //显示日文标点于半角日文假名
                else if (data[i] >= 0xa1 && data[i] <= 0xdf)
                {
                    text = text.Append(Convert.ToChar(halfWidthCodes[data[i] - 0xa1]));
                }
            }
            return text.ToString();
        }
    }
}
