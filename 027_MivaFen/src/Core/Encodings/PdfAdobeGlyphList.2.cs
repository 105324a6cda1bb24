/*
 * Maps glyph names to character codes by cutting a name at its first '.' or '_' after position
 * zero and looking it up in the static glyph table. A name not in the table is parsed as a number
 * after one of three prefixes from ClientSettings.CloneDirectory. The table is only read here and
 * is exposed through CloneDirectory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MivaFen.Core.Encodings
{
    /// <summary>
    /// Represents Adobe Glyph List.
    /// </summary>
    public partial class PdfAdobeGlyphList
    {

        /// <summary>
        /// Glyph name to character table; LookupGlyphCode calls TryGetValue on it with no null
        /// check, so it must be filled before any lookup.
        /// </summary>
        private static Dictionary<string, char> syncObjectHandle;

        /// <summary>
        /// Gets Adobe Glyph List dictionary.
        /// </summary>
        internal static Dictionary<string, char> CloneDirectory { get { return syncObjectHandle; } }

        public static int LookupGlyphCode(string charName)
        {

            int index = charName.IndexOfAny(new char[] { '.', '_' });

            // Index zero is excluded, so a name that begins with '.' or '_' stays whole, while
            // "a.sc" becomes "a".
            if (index > 0)
            {
                charName = charName.Substring(0, index);
            }

            char c = '\0';

            if (syncObjectHandle.TryGetValue(charName, out c))
            {
                return c;
            }

            // Stays 0 when no prefix matches or parsing fails, because TryParse writes 0 on
            // failure.
            int result = 0;

            if (charName.StartsWith(MivaFen.Mono.ClientSettings.CloneDirectory(519659)))
            {
                // Skips the first three characters and reads the rest as hexadecimal.
                int.TryParse(charName.Substring(3), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result);
            }
            else if (charName.StartsWith(MivaFen.Mono.ClientSettings.CloneDirectory(127670)))
            {
                bool test = int.TryParse(charName.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result);
            }
            else if (charName.StartsWith(MivaFen.Mono.ClientSettings.CloneDirectory(127655)))
            {
                if (charName.Length >= 3)
                {
                    int.TryParse(charName.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
                }
            }

            return result;
        }

    }

}
