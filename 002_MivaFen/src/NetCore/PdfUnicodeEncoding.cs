/*
 * Encodes text as UTF-16 big-endian, two bytes per char, and decodes a code by casting it straight
 * to one char. A single shared instance, created with the type, is exposed through Instance.
 */
using System.Xml.Serialization;

namespace MivaFen.NetCore
{
    internal class PdfUnicodeEncoding : NullEncoding
    {
        
        public PdfUnicodeEncoding()
        {
        }
        
        private static PdfUnicodeEncoding instance = new PdfUnicodeEncoding();
        
        internal override int IndexOf(char ch)
        {
            return -1;
        }
        
        internal override char[] GetCharacters(int code)
        {
            // The cast keeps only the low 16 bits of the code.
            return new char[] {(char)code};
        }
        
        internal override byte[] GetBytes(string text)
        {
            byte[] bytes = null;
            if (text != null)
            {
                // GetBytes fills exactly two bytes per char, so this array is full when it
                // returns; null text gives null.
                bytes = new byte[text.Length * 2];
                int byteCount = GetBytes(text, bytes);
            }

            return bytes;
        }
        
        internal override int GetBytes(string text, byte[] buffer)
        {
            int length = 0;
            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    int ch = text[i];
                    // High byte first: 'A' (0x0041) is written as 0x00 then 0x41. The buffer must
                    // hold at least 2 * text.Length bytes.
                    buffer[2 * i] = (byte)((ch >> 8) & 0xFF);
                    buffer[2 * i + 1] = (byte)(ch & 0xFF);
                }

                length = text.Length * 2;
            }

            return length;
        }
        
        internal override string GetString(byte[] data, int offset, int count)
        {
            return null;
        }
        
        internal static PdfUnicodeEncoding Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
