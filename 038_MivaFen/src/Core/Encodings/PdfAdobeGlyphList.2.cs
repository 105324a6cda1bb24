/*
 * Maps a glyph name to a character code. Any suffix after a first '.' or '_' is dropped, and the
 * name is looked up in the shared static glyph dictionary. If it is not there, the name is parsed
 * numerically according to which of three prefixes it starts with. The result is 0 when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Core.Encodings
{
    public partial class PdfAdobeGlyphList
    {
        private static Dictionary<string, char> glyphList;

        public PdfAdobeGlyphList()
        {
        }

        /// <summary>
        /// Returns the shared dictionary object itself, so changes made through this property are
        /// seen by every lookup.
        /// </summary>
        internal static Dictionary<string, char> DetachQueue
        {
            get
            {
                return glyphList;
            }
        }

        public static int LookupGlyphCode(string charName)
        {
            int index = charName.IndexOfAny(new char[] { '.', '_' });

            // The name is cut only when the separator is past the first character. "A.sc" becomes
            // "A", but "_x" stays whole.
            if (index > 0)
            {
                charName = charName.Substring(0, index);
            }

            char glyphChar = '\0';

            if (glyphList.TryGetValue(charName, out glyphChar))
            {
                // The char converts to its numeric code, so a table hit returns values from 0 to
                // 65535.
                return glyphChar;
            }

            int glyphCode = 0;

            if (charName.StartsWith(FileCollection.DetachQueue(519966)))
            {
                // The three prefix characters are skipped and the rest is read as hex. If parsing
                // fails, glyphCode is left at 0.
                int.TryParse(charName.Substring(3), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out glyphCode);
            }
            else if (charName.StartsWith(FileCollection.DetachQueue(127740)))
            {
                int.TryParse(charName.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out glyphCode);
            }
            else if (charName.StartsWith(FileCollection.DetachQueue(127725)) && charName.Length >= 3)
            {
                // This branch needs at least three characters and reads the text after the first
                // one as a decimal integer.
                int.TryParse(charName.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out glyphCode);
            }

            return glyphCode;
        }
    }
}
