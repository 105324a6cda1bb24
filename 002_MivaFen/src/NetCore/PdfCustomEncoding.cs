/*
 * Holds a per-code table of text for an encoding built up code by code, optionally seeded from a
 * single-byte base encoding for codes 0 to 255. AddCharacter fills or overrides entries, and
 * SetCodeKind tags each code as kind 1 (byte) or kind 2 (ushort). The CanConvert checks read those
 * tags, and GetCharacters returns a code's text.
 */
using System.Collections.Generic;

namespace MivaFen.NetCore
{
    internal class PdfCustomEncoding : NullEncoding
    {
        /// <summary>
        /// Maps each code to its kind tag. Only the values 1 and 2 are tested, and a code with no
        /// tag converts neither way.
        /// </summary>
        private Dictionary<int, int> codeKinds;
        private Dictionary<int, string> codeTexts;
        
        internal PdfCustomEncoding()
        {
            codeTexts = new Dictionary<int, string>();
            codeKinds = new Dictionary<int, int>();
        }
        
        /// <summary>
        /// Seeding marks every code 0 to 255 as kind 1, so later AddCharacter calls replace only
        /// the text and keep the byte tag.
        /// </summary>
        internal PdfCustomEncoding(SingleByteEncoding baseEncoding) : this()
        {
            if (baseEncoding != null)
            {
                char[] chars = null;
                for (int i = 0; i < 256; i++)
                {
                    chars = baseEncoding.GetCharacters(i);
                    codeTexts[i] = new string(chars);
                    codeKinds[i] = 1;
                }
            }
        }
        
        internal bool IsEmpty
        {
            get
            {
                return codeTexts.Count == 0;
            }
        }
        
        internal bool CanConvertToCharByte(int code)
        {
            bool result = false;
            if (codeKinds.ContainsKey(code))
            {
                // A code tagged with a kind other than 1 still counts as byte-convertible if text
                // was added for it, so kind 2 with text returns true here as well.
                if (codeKinds[code] == 1)
                {
                    result = true;
                }
                else
                {
                    result = codeTexts.ContainsKey(code);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Only an explicit kind 2 tag passes; having text alone is not enough.
        /// </summary>
        internal bool CanConvertToCharUshort(int code)
        {
            bool result = false;
            if (codeKinds.ContainsKey(code))
            {
                if (codeKinds[code] == 2)
                {
                    result = true;
                }
            }

            return result;
        }
        
        internal void SetCodeKind(int code, int kind)
        {
            codeKinds[code] = kind;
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
            if (codeTexts.ContainsKey(code))
            {
                text = codeTexts[code];
            }
            
            // Code 0 whose text is the single NUL character yields an empty array, just as any
            // code with no text does.
            if (code == 0)
            {
                if (text == "\0")
                {
                    text = "";
                }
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
    }
}
