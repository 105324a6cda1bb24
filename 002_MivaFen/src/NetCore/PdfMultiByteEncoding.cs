/*
 * Decodes a byte string into glyphs for a font whose codes are one or two bytes long. GetChars
 * walks the data, reading bytes below 128 as single codes and other bytes as the lead of a
 * big-endian pair. It looks up each code's text in the table filled by AddCharacter.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.NetCore
{
    internal class PdfMultiByteEncoding : NullEncoding
    {
        private Dictionary<int, string> codeTexts;
        
        internal PdfMultiByteEncoding()
        {
            codeTexts = new Dictionary<int, string>();
        }
        
        internal override void AddCharacter(int code, string text)
        {
            codeTexts[code] = text;
        }
        
        internal override int IndexOf(char ch)
        {
            return -1;
        }
        
        internal override char[] GetCharacters(int code)
        {
            string text = "";
            // An unmapped code gives an empty array rather than failing, so GetChars still emits a
            // glyph, with empty text.
            if (!codeTexts.TryGetValue(code, out text))
            {
                return "".ToCharArray();
            }

            return text.ToCharArray();
        }
        
        internal override byte[] GetBytes(string text)
        {
            return null;
        }
        
        internal override int GetBytes(string text, byte[] buffer)
        {
            return 0;
        }
        
        internal override string GetString(byte[] data, int offset, int count)
        {
            return null;
        }
        
        internal virtual List<PdfTextGlyph> GetChars(byte[] data)
        {
            List<PdfTextGlyph> textGlyphs = new List<PdfTextGlyph>();
            
            for (int i = 0; i < data.Length; i++)
            {
                PdfTextGlyph glyph = new PdfTextGlyph();
                if (data[i] < 128)
                {
                    glyph.FontIndex = data[i];
                    glyph.Text = new string(GetCharacters(data[i]));
                }
                else
                {
                    // A lead byte in the last position has no second byte, so it is dropped.
                    if (i + 1 >= data.Length)
                    {
                        break;
                    }
                    // The lead byte forms the high half: bytes 0x81 0x40 give 0x8140 (33088).
                    // WidthIndex is set to 2 only for these two-byte glyphs.
                    glyph.FontIndex = (data[i] << 8) + data[i + 1];
                    glyph.WidthIndex = 2;
                    glyph.Text = new string(GetCharacters(glyph.FontIndex));
                    // Skips the trail byte just consumed so it is not read again as a code of its
                    // own.
                    i++;
                }
                
                textGlyphs.Add(glyph);
            }

            return textGlyphs;
        }
    }
}
