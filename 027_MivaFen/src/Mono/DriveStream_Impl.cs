/*
 * Decodes raw bytes under a mixed single- and double-byte scheme, producing either glyph tokens or
 * a plain string. Both methods walk the data with the same byte ranges. Bytes below 128 map
 * straight to characters. Lead bytes 129–132, 135–159 and 224–234 pair with the next byte into a
 * code looked up in the shared dictionary. Bytes 161–223 go through a per-instance table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Content;

namespace MivaFen.Mono
{
    internal partial class DriveStream : Teltanex
    {

        /// <summary>
        /// Indexed by byte minus 161, so it must hold 63 entries to cover bytes 161 through 223.
        /// </summary>
        private int[] currentFilter;
        /// <summary>
        /// Shared by all instances; keys are lead byte times 256 plus trail byte.
        /// </summary>
        private static Dictionary<int, int> logAvailable;

        internal override List<PdfTextGlyph> HideDockingPane(byte[] data)
        {
            var tokens = new List<PdfTextGlyph>();

            for (var index = 0; index < data.Length; index++)
            {
                PdfTextGlyph token = null;

                if (data[index] < 128)
                {
                    token = new PdfTextGlyph { ShowActivator = data[index], Text = ((char) data[index]).ToString() };
                }
                else if (data[index] >= 129 && data[index] <= 132 || data[index] >= 135 && data[index] <= 159 || data[index] >= 224 && data[index] <= 234)
                {
                    // For example, bytes 136 and 159 give 136*256+159 = 34975 as the code.
                    token = new PdfTextGlyph { ShowActivator = data[index] * 256 + data[index + 1], SelectClient = 2 };
                    token.Text = ((char)logAvailable[token.ShowActivator]).ToString();
                    // Steps past the trail byte already consumed, so it is never decoded on its
                    // own.
                    index++;
                }
                else if (data[index] >= 161 && data[index] <= 223)
                {
                    token = new PdfTextGlyph { ShowActivator = data[index], Text = ((char)currentFilter[data[index] - 161]).ToString() };
                }

                // Bytes in no range, such as 128, 133, 134, 160 or 235–255, add no token.
                if (token != null)
                {
                    tokens.Add(token);
                }
            }

            return tokens;
        }

        /// <summary>
        /// Applies the same ranges and tables as the token method but keeps only the characters.
        /// </summary>
        internal override string BuildDatabase(byte[] data)
        {
            var stringBuilder = new StringBuilder();

            for (var index = 0; (index < data.Length); index++)
            {
                if (data[index] < 128)
                {
                    stringBuilder.Append((char)data[index]);
                }
                else if (data[index] >= 129 && data[index] <= 132 || data[index] >= 135 && data[index] <= 159 || data[index] >= 224 && data[index] <= 234)
                {
                    stringBuilder.Append((char)logAvailable[(data[index] * 256 + data[index + 1])]);
                    index++;
                }
                else if (data[index] >= 161 && data[index] <= 223)
                {
                    stringBuilder.Append((char)currentFilter[data[index] - 161]);
                }
            }

            return stringBuilder.ToString();
        }
    }
}
