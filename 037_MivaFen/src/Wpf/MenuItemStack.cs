/*
 * Decodes a mixed single- and double-byte text encoding. Bytes below 128 stand for themselves; a
 * lead byte in 129–132, 135–159 or 224–234 followed by another byte forms the code lead*256+trail,
 * looked up in parentAddress; bytes 161–223 map through syncObject. Any other byte, and a lead
 * byte with no trail, is dropped. ExtractPath returns one glyph per decoded character, while
 * ShowLine returns only the text.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
    internal class MenuItemStack : MethodContext
    {
        /// <summary>
        /// Indexed by byte minus 161, so byte 161 reads entry 0 and byte 223 reads entry 62; it
        /// needs 63 entries.
        /// </summary>
        int[] syncObject;

		/// <summary>
		/// Static and shared by all instances; a pair missing from it makes the lookup throw
		/// KeyNotFoundException.
		/// </summary>
		static Dictionary<int, int> parentAddress;

        internal override List<PdfTextGlyph> ExtractPath(byte[] valuesEnabled)
        {
            List<PdfTextGlyph> textGlyphs = new List<PdfTextGlyph>();

            for (int i = 0; i < valuesEnabled.Length; i++)
            {

                PdfTextGlyph textGlyph = null;

                // A single byte below 128 keeps its value as both code and character.
                if (valuesEnabled[i] < 128)
                {
                    textGlyph = new PdfTextGlyph();
                    textGlyph.CloneXmlFile = valuesEnabled[i];
                    textGlyph.Text = ((char)valuesEnabled[i]).ToString();
                }
                else if (i + 1 < valuesEnabled.Length && (valuesEnabled[i] >= 129 && valuesEnabled[i] <= 132 || valuesEnabled[i] >= 135 && valuesEnabled[i] <= 159 || valuesEnabled[i] >= 224 && valuesEnabled[i] <= 234))
                {
                    textGlyph = new PdfTextGlyph();
                    // The code is lead*256 + trail, e.g. bytes 129 and 64 give 33088; a lead byte
                    // as the last element has no trail and is skipped.
                    textGlyph.CloneXmlFile = valuesEnabled[i] * 256 + valuesEnabled[i + 1];
                    // Set to 2 only for paired codes; other glyphs leave it unset.
                    textGlyph.BatchBuildForm = 2;
                    textGlyph.Text = ((char)parentAddress[textGlyph.CloneXmlFile]).ToString();
                    // Skips the trail byte, which is already part of the code.
                    i++;
                }
                else if (valuesEnabled[i] >= 161 && valuesEnabled[i] <= 223)
                {
                    textGlyph = new PdfTextGlyph();
                    textGlyph.CloneXmlFile = valuesEnabled[i];
                    textGlyph.Text = ((char)syncObject[valuesEnabled[i] - 161]).ToString();
                }

                if (textGlyph != null)
                {
                    textGlyphs.Add(textGlyph);
                }
            }

            return textGlyphs;
        }

        internal override string ShowLine(byte[] valuesEnabled)
        {
            StringBuilder result = new StringBuilder();

            // Same rules as ExtractPath, building only the text.
            for (int i = 0; i < valuesEnabled.Length; i++)
            {
                if (valuesEnabled[i] < 128)
                {
                    result.Append((char)valuesEnabled[i]);
                }
                else if (i + 1 < valuesEnabled.Length && (valuesEnabled[i] >= 129 && valuesEnabled[i] <= 132 || valuesEnabled[i] >= 135 && valuesEnabled[i] <= 159 || valuesEnabled[i] >= 224 && valuesEnabled[i] <= 234))
                {
                    result.Append((char)parentAddress[valuesEnabled[i] * 256 + valuesEnabled[i + 1]]);
                    i++;
                }
                else if (valuesEnabled[i] >= 161 && valuesEnabled[i] <= 223)
                {
                    result.Append((char)syncObject[valuesEnabled[i] - 161]);
                }
            }

            return result.ToString();
        }
    }
}
