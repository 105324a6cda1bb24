/*
 * Converts arbitrary 7-bit ASCII text into the narrower character set of the parent Code39
 * barcode. Initialize lets the base class set up first. It then widens allowedSymbols to all 128
 * codes from 0 to 127 and fills a table that maps each code to one or two base characters.
 * GetDataToEncode later walks the input and writes out those replacement sequences, so the
 * expanded string is what gets encoded. The table must be built by Initialize before
 * GetDataToEncode runs.
 */
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an Extended Code39 barcode.
    /// </summary>
    public class PdfCode39ExtendedBarcode : PdfCode39Barcode
    {
        /// <summary>
        /// Maps each ASCII character to the one or two base Code39 characters that stand for it. It
        /// stays null until Initialize builds it, and GetDataToEncode reads it.
        /// </summary>
        private Dictionary<char, char[]> extendedSymbols;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode39ExtendedBarcode"/> class.
        /// </summary>
        public PdfCode39ExtendedBarcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode39ExtendedBarcode"/> class
        /// based on specified data.
        /// </summary>
        /// <param name="data">Data to encode.</param>
        public PdfCode39ExtendedBarcode(string data) : base(data)
        {
        }

        protected override void Initialize()
        {
            // Runs first so the base set-up is in place. The assignment below then replaces
            // whatever allowedSymbols the base chose, rather than being replaced by it.
            base.Initialize();

            // Thirty-two control characters followed by space through DEL, 128 characters in all,
            // matching one for one the keys added to extendedSymbols below.
            allowedSymbols = "\0\u0001\u0002\u0003\u0004\u0005\u0006\u0007\u0008\t\n\u000B\u000C\r\u000E\u000F\u0010\u0011\u0012\u0013\u0014\u0015\u0016\u0017\u0018\u0019\u001A\u001B\u001C\u001D\u001E\u001F" + " !\"#$%&\'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007F";

            // A new table is built on each call, so running Initialize again discards the earlier
            // entries instead of adding to them.
            extendedSymbols = new Dictionary<char, char[]>();

            extendedSymbols['\0'] = new char[] { '%', 'U' };
            extendedSymbols['\u0001'] = new char[] { '$', 'A' };
            extendedSymbols['\u0002'] = new char[] { '$', 'B' };
            extendedSymbols['\u0003'] = new char[] { '$', 'C' };
            extendedSymbols['\u0004'] = new char[] { '$', 'D' };
            extendedSymbols['\u0005'] = new char[] { '$', 'E' };
            extendedSymbols['\u0006'] = new char[] { '$', 'F' };
            extendedSymbols['\u0007'] = new char[] { '$', 'G' };
            extendedSymbols['\u0008'] = new char[] { '$', 'H' };
            extendedSymbols['\u0009'] = new char[] { '$', 'I' };
            extendedSymbols['\u000A'] = new char[] { '$', 'J' };
            extendedSymbols['\u000B'] = new char[] { '$', 'K' };
            extendedSymbols['\u000C'] = new char[] { '$', 'L' };
            extendedSymbols['\u000D'] = new char[] { '$', 'M' };
            extendedSymbols['\u000E'] = new char[] { '$', 'N' };
            extendedSymbols['\u000F'] = new char[] { '$', 'O' };
            extendedSymbols['\u0010'] = new char[] { '$', 'P' };
            extendedSymbols['\u0011'] = new char[] { '$', 'Q' };
            extendedSymbols['\u0012'] = new char[] { '$', 'R' };
            extendedSymbols['\u0013'] = new char[] { '$', 'S' };
            extendedSymbols['\u0014'] = new char[] { '$', 'T' };
            extendedSymbols['\u0015'] = new char[] { '$', 'U' };
            extendedSymbols['\u0016'] = new char[] { '$', 'V' };
            extendedSymbols['\u0017'] = new char[] { '$', 'W' };
            extendedSymbols['\u0018'] = new char[] { '$', 'X' };
            extendedSymbols['\u0019'] = new char[] { '$', 'Y' };
            extendedSymbols['\u001A'] = new char[] { '$', 'Z' };
            extendedSymbols['\u001B'] = new char[] { '%', 'A' };
            extendedSymbols['\u001C'] = new char[] { '%', 'B' };
            extendedSymbols['\u001D'] = new char[] { '%', 'C' };
            extendedSymbols['\u001E'] = new char[] { '%', 'D' };
            extendedSymbols['\u001F'] = new char[] { '%', 'E' };
            // Space, digits and uppercase letters map to one-character arrays holding themselves,
            // so they pass through unchanged. Most punctuation up to '/' uses '/' followed by a
            // letter.
            extendedSymbols[' '] = new char[] { ' ' };
            extendedSymbols['!'] = new char[] { '/', 'A' };
            extendedSymbols['\"'] = new char[] { '/', 'B' };
            extendedSymbols['#'] = new char[] { '/', 'C' };
            extendedSymbols['$'] = new char[] { '/', 'D' };
            extendedSymbols['%'] = new char[] { '/', 'E' };
            extendedSymbols['&'] = new char[] { '/', 'F' };
            extendedSymbols['\''] = new char[] { '/', 'G' };
            extendedSymbols['('] = new char[] { '/', 'H' };
            extendedSymbols[')'] = new char[] { '/', 'I' };
            extendedSymbols['*'] = new char[] { '/', 'J' };
            extendedSymbols['+'] = new char[] { '/', 'K' };
            extendedSymbols[','] = new char[] { '/', 'L' };
            extendedSymbols['-'] = new char[] { '/', 'M' };
            extendedSymbols['.'] = new char[] { '/', 'N' };
            extendedSymbols['/'] = new char[] { '/', 'O' };
            extendedSymbols['0'] = new char[] { '0' };
            extendedSymbols['1'] = new char[] { '1' };
            extendedSymbols['2'] = new char[] { '2' };
            extendedSymbols['3'] = new char[] { '3' };
            extendedSymbols['4'] = new char[] { '4' };
            extendedSymbols['5'] = new char[] { '5' };
            extendedSymbols['6'] = new char[] { '6' };
            extendedSymbols['7'] = new char[] { '7' };
            extendedSymbols['8'] = new char[] { '8' };
            extendedSymbols['9'] = new char[] { '9' };
            extendedSymbols[':'] = new char[] { '/', 'Z' };
            // The punctuation from ';' to '@', the bracket group, '`' and '{' through DEL use '%'
            // followed by a letter.
            extendedSymbols[';'] = new char[] { '%', 'F' };
            extendedSymbols['<'] = new char[] { '%', 'G' };
            extendedSymbols['='] = new char[] { '%', 'H' };
            extendedSymbols['>'] = new char[] { '%', 'I' };
            extendedSymbols['?'] = new char[] { '%', 'J' };
            extendedSymbols['@'] = new char[] { '%', 'V' };
            extendedSymbols['A'] = new char[] { 'A' };
            extendedSymbols['B'] = new char[] { 'B' };
            extendedSymbols['C'] = new char[] { 'C' };
            extendedSymbols['D'] = new char[] { 'D' };
            extendedSymbols['E'] = new char[] { 'E' };
            extendedSymbols['F'] = new char[] { 'F' };
            extendedSymbols['G'] = new char[] { 'G' };
            extendedSymbols['H'] = new char[] { 'H' };
            extendedSymbols['I'] = new char[] { 'I' };
            extendedSymbols['J'] = new char[] { 'J' };
            extendedSymbols['K'] = new char[] { 'K' };
            extendedSymbols['L'] = new char[] { 'L' };
            extendedSymbols['M'] = new char[] { 'M' };
            extendedSymbols['N'] = new char[] { 'N' };
            extendedSymbols['O'] = new char[] { 'O' };
            extendedSymbols['P'] = new char[] { 'P' };
            extendedSymbols['Q'] = new char[] { 'Q' };
            extendedSymbols['R'] = new char[] { 'R' };
            extendedSymbols['S'] = new char[] { 'S' };
            extendedSymbols['T'] = new char[] { 'T' };
            extendedSymbols['U'] = new char[] { 'U' };
            extendedSymbols['V'] = new char[] { 'V' };
            extendedSymbols['W'] = new char[] { 'W' };
            extendedSymbols['X'] = new char[] { 'X' };
            extendedSymbols['Y'] = new char[] { 'Y' };
            extendedSymbols['Z'] = new char[] { 'Z' };
            extendedSymbols['['] = new char[] { '%', 'K' };
            extendedSymbols['\\'] = new char[] { '%', 'L' };
            extendedSymbols[']'] = new char[] { '%', 'M' };
            extendedSymbols['^'] = new char[] { '%', 'N' };
            extendedSymbols['_'] = new char[] { '%', 'O' };
            extendedSymbols['`'] = new char[] { '%', 'W' };
            // Lowercase letters become '+' followed by the matching uppercase letter, so 'q' is
            // written as '+','Q'.
            extendedSymbols['a'] = new char[] { '+', 'A' };
            extendedSymbols['b'] = new char[] { '+', 'B' };
            extendedSymbols['c'] = new char[] { '+', 'C' };
            extendedSymbols['d'] = new char[] { '+', 'D' };
            extendedSymbols['e'] = new char[] { '+', 'E' };
            extendedSymbols['f'] = new char[] { '+', 'F' };
            extendedSymbols['g'] = new char[] { '+', 'G' };
            extendedSymbols['h'] = new char[] { '+', 'H' };
            extendedSymbols['i'] = new char[] { '+', 'I' };
            extendedSymbols['j'] = new char[] { '+', 'J' };
            extendedSymbols['k'] = new char[] { '+', 'K' };
            extendedSymbols['l'] = new char[] { '+', 'L' };
            extendedSymbols['m'] = new char[] { '+', 'M' };
            extendedSymbols['n'] = new char[] { '+', 'N' };
            extendedSymbols['o'] = new char[] { '+', 'O' };
            extendedSymbols['p'] = new char[] { '+', 'P' };
            extendedSymbols['q'] = new char[] { '+', 'Q' };
            extendedSymbols['r'] = new char[] { '+', 'R' };
            extendedSymbols['s'] = new char[] { '+', 'S' };
            extendedSymbols['t'] = new char[] { '+', 'T' };
            extendedSymbols['u'] = new char[] { '+', 'U' };
            extendedSymbols['v'] = new char[] { '+', 'V' };
            extendedSymbols['w'] = new char[] { '+', 'W' };
            extendedSymbols['x'] = new char[] { '+', 'X' };
            extendedSymbols['y'] = new char[] { '+', 'Y' };
            extendedSymbols['z'] = new char[] { '+', 'Z' };
            extendedSymbols['{'] = new char[] { '%', 'P' };
            extendedSymbols['|'] = new char[] { '%', 'Q' };
            extendedSymbols['}'] = new char[] { '%', 'R' };
            extendedSymbols['~'] = new char[] { '%', 'S' };
            extendedSymbols['\u007F'] = new char[] { '%', 'T' };
        }

        /// <summary>
        /// Expands the input one character at a time into its table sequence, so the result is
        /// between one and two times the input length, and an empty string gives an empty result.
        /// Example: "a1!" becomes "+A", "1" and "/A", giving "+A1/A", five characters. A character
        /// that is not a key in extendedSymbols makes the Dictionary indexer throw
        /// KeyNotFoundException, and null input throws when Length is read.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder strbldData = new StringBuilder();

            for (int i = 0; i < originalData.Length; i++)
            {
                char[] strTemp = extendedSymbols[originalData[i]];
                // Every array stored by Initialize is non-null, so this branch is taken for each
                // character the lookup finds.
                if (strTemp != null)
                {
                    // Copies the one or two characters in order, so a prefix such as '+' or '%'
                    // always comes before its letter.
                    for (int j = 0; j < strTemp.Length; j++)
                    {
                        strbldData.Append(strTemp[j]);
                    }
                }
            }

            // Characters that need two symbols, such as lowercase letters, make the returned
            // string longer than originalData.
            return strbldData.ToString();
        }
    }
}
