using System;
using System.Collections.Generic;
using System.Globalization;

namespace MivaFen.Core.Encodings
{
    /// <summary>
    /// Maps glyph names to Unicode values. This type is for internal use only.
    /// </summary>
    public partial class PdfAdobeGlyphList
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfAdobeGlyphList" /> class.
        /// </summary>
        public PdfAdobeGlyphList()
        { }

        private static Dictionary<string, char> versionID;

        internal static Dictionary<string, char> UnregisterClient
        {
            get
            {
                return versionID;
            }
        }

        /// <summary>
        /// Returns utf16 integer assigned to charName.
        /// </summary>
        /// <param name="charName">The character name to convert into a utf16 character. Must not be null.</param>
        /// <returns>Integer containing the utf16 equivalent of charName, or 0 if it is unknown.</returns>
        public static int LookupGlyphCode(string charName)
        {
            // postscript allows suffixing, such as A.SC or f_i.
            // the part before the first '.' or '_' is used
            int dot = charName.IndexOfAny(new char[] { '.', '_' });
            // Only a suffix after the first character is dropped, so "A.SC" becomes "A" and "f_i"
            // becomes "f", while a name starting with '.' or '_' is looked up whole.
            if (dot > 0)
            {
                charName = charName.Substring(0, dot);
            }

            char val = '\0';
            // A table entry takes precedence over any numeric form of the name.
            if (versionID.TryGetValue(charName, out val))
            {
                return val;
            }

            // Stays 0 when no form matches, and TryParse also sets it to 0 on failure, so 0 means
            // unknown.
            int unicodeCode = 0;
            // "uni" must be tested before "u", because "uni0041" also starts with "u". Here
            // "uni0041" gives 0x41, which is 65.
            if (charName.StartsWith("uni"))
            {
                // this form (uni) must have pairs of HEX characters
                bool parsed = int.TryParse(charName.Substring(3), NumberStyles.HexNumber | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out unicodeCode);
            }
            else if (charName.StartsWith("u"))
            {
                // It is HEX
                bool parsed = int.TryParse(charName.Substring(1), NumberStyles.HexNumber | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out unicodeCode);
            }
            else if (charName.StartsWith("a") && charName.Length >= 3)
            {
                // It is DECIMAL digits
                bool parsed = int.TryParse(charName.Substring(1), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out unicodeCode);
            }

            // An "a" name is read as decimal, so "a123" gives 123.
            return unicodeCode;
        }
    }
}
