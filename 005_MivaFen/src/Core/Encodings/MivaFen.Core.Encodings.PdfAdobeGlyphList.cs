/*
 * Maps a glyph name to a character code: any suffix is dropped, the name is looked up in a shared
 * table, and failing that, names with particular prefixes are parsed as hexadecimal or signed
 * decimal numbers; anything unmatched yields 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core.Encodings
{
    public partial class PdfAdobeGlyphList
    {
        /// <summary>
        /// Name-to-character table checked before any numeric parsing; exposed read-only through
        /// NavigateProcess.
        /// </summary>
        private static Dictionary<string, char> nodeInitialized;

        public PdfAdobeGlyphList()
        {
        }

        internal static Dictionary<string, char> NavigateProcess
        {
            get
            {
                return nodeInitialized;
            }
        }
    
        public static int LookupGlyphCode(string charName)
        {

            // Everything from the first '.' or '_' on is dropped, so "a.sc" and "a_b" are both
            // looked up as "a"; a null name throws here.
            int index = charName.IndexOfAny(new char[] {'.','_'});
            if (index != -1)
            {
                charName = charName.Substring(0, index);
            }

            char c = '\0';
            if (nodeInitialized.TryGetValue(charName, out c))
            {
                return c;
            }

            int code = 0;
            if (charName.StartsWith(SelectionResolver.NavigateProcess(519966)))
            {
                // The first three characters are skipped and the rest read as hex, so a remainder
                // of "0041" gives 65; a failed parse leaves code at 0.
                int.TryParse(charName.Substring(3),
                    NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier,
                    CultureInfo.InvariantCulture, out code);
                return code;
            }

            if (charName.StartsWith(SelectionResolver.NavigateProcess(127740)))
            {
                int.TryParse(charName.Substring(1),
                    NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier,
                    CultureInfo.InvariantCulture, out code);
                return code;
            }

            // Needs at least three characters; the text after the first is read as signed decimal
            // and returned below, or 0 when it does not parse.
            if (charName.StartsWith(SelectionResolver.NavigateProcess(127725)) && charName.Length >= 3)
            {
                bool checkPosition = int.TryParse(charName.Substring(1),
                    NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign,
                    CultureInfo.InvariantCulture, out code);
            }

            return code;
        }
    }
}
