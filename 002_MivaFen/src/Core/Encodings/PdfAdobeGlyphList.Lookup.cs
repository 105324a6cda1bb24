/*
 * Maps a glyph name to a character code. The name is cut at its first '.' or '_' after position 0
 * and looked up in the shared static glyphs table. Failing that, it is parsed as a uniXXXX or
 * uXXXX hex form or an aNN decimal form, and 0 is returned when nothing matches.
 */
using System.Collections.Generic;
using System.Globalization;

namespace MivaFen.Core.Encodings
{
    public partial class PdfAdobeGlyphList
    {
        private static Dictionary<string, char> glyphs;
        
        public PdfAdobeGlyphList()
        {
        }
        
        internal static Dictionary<string, char> Glyphs
        {
            get
            {
                return glyphs;
            }
        }
        
        public static int LookupGlyphCode(string charName)
        {
            // Only a separator after the first character cuts the name, so "A.sc" becomes "A"
            // while ".notdef" keeps its leading dot.
            int suffixIndex = charName.IndexOfAny(new char[] {'.', '_'});
            if (suffixIndex > 0)
            {
                charName = charName.Substring(0, suffixIndex);
            }
            char glyphValue = '\0';
            if (glyphs.TryGetValue(charName, out glyphValue))
            {
                return glyphValue;
            }
            int glyphCode = 0;
            // The "uni" test must come before "u"; otherwise "uni0041" would be parsed as
            // "ni0041", fail, and give 0 instead of 0x41 (65).
            if (charName.StartsWith("uni"))
            {
                bool scan1 = int.TryParse(charName.Substring(3), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out glyphCode);
            }
            else if (charName.StartsWith("u"))
            {
                bool scan2 = int.TryParse(charName.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out glyphCode);
            }
            else if (charName.StartsWith("a"))
            {
                if (charName.Length >= 3)
                {
                    bool scan3 = int.TryParse(charName.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out glyphCode);
                }
            }

            // A failed TryParse leaves glyphCode at 0, so a name such as "uniZZ" returns 0.
            return glyphCode;
        }
    }
}
