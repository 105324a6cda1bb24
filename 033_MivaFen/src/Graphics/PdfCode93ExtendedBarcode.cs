/*
 * Turns any text made of character codes 0 through 127 into a longer string of replacement
 * characters, which the inherited Code 93 handling then works with. Initialize widens the accepted
 * character set to all 128 codes and builds a table mapping each code to one or two replacement
 * characters. The GetDataToEncode override walks the input and concatenates each character's table
 * entry. Initialize must run before GetDataToEncode, because the table is only created there and
 * is null until then.
 */
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Graphics
{
    public class PdfCode93ExtendedBarcode : PdfCode93Barcode
    {
        /// <summary>
        /// Maps each code 0 to 127 to the characters written in its place. Space, digits and
        /// uppercase letters get a one-element array holding themselves. Every other code gets two
        /// elements: a prefix character ('ü', 'û', 'ý' or 'þ') followed by an uppercase letter.
        /// </summary>
        private Dictionary<char, char[]> extendedSymbols;

        public PdfCode93ExtendedBarcode()
        {
        }

        /// <summary>
        /// Passes the data straight to the base constructor; nothing is translated until
        /// GetDataToEncode is called.
        /// </summary>
        public PdfCode93ExtendedBarcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Calls base.Initialize first and only then replaces allowedSymbols, so the wider set here
        /// is the one left in effect; in the reverse order the base values would overwrite it.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Lists all 128 codes from 0 through 127 in order. The empty string after (char)0
            // makes the expression string concatenation from the start; without it, (char)0 +
            // (char)1 + ... would be added together as integers.
            allowedSymbols = (char) 0 + "" +
                             (char)1 + (char)2 + (char)3 + (char)4 + (char)5 + (char)6 + (char)7 + (char)8 + (char)9 + (char)10 +
                             (char)11 + (char)12 + (char)13 + (char)14 + (char)15 + (char)16 + (char)17 + (char)18 + (char)19 + (char)20 + 
                             (char)21 + (char)22 + (char)23 + (char)24 + (char)25 + (char)26 + (char)27 + (char)28 + (char)29 + (char)30 +
                             (char)31 + " !\u0022#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`" +
                             "abcdefghijklmnopqrstuvwxyz{|}~" + (char)127;

            // A new Dictionary is created on every call, so calling Initialize again leaves one
            // fresh table rather than a merged one.
            extendedSymbols = new Dictionary<char, char[]>();

            // Code 0 uses the 'ü' prefix with 'U'. Codes 1 to 26 below use 'û' followed by the
            // letters A to Z in order, so code 3 becomes 'û','C'.
            extendedSymbols[(char)0] = new[] { 'ü', 'U' };

            extendedSymbols[(char)1] = new[] { 'û', 'A' };
            extendedSymbols[(char)2] = new[] { 'û', 'B' };
            extendedSymbols[(char)3] = new[] { 'û', 'C' };
            extendedSymbols[(char)4] = new[] { 'û', 'D' };
            extendedSymbols[(char)5] = new[] { 'û', 'E' };
            extendedSymbols[(char)6] = new[] { 'û', 'F' };
            extendedSymbols[(char)7] = new[] { 'û', 'G' };
            extendedSymbols[(char)8] = new[] { 'û', 'H' };
            extendedSymbols[(char)9] = new[] { 'û', 'I' };
            extendedSymbols[(char)10] = new[] { 'û', 'J' };
            extendedSymbols[(char)11] = new[] { 'û', 'K' };
            extendedSymbols[(char)12] = new[] { 'û', 'L' };
            extendedSymbols[(char)13] = new[] { 'û', 'M' };
            extendedSymbols[(char)14] = new[] { 'û', 'N' };
            extendedSymbols[(char)15] = new[] { 'û', 'O' };
            extendedSymbols[(char)16] = new[] { 'û', 'P' };
            extendedSymbols[(char)17] = new[] { 'û', 'Q' };
            extendedSymbols[(char)18] = new[] { 'û', 'R' };
            extendedSymbols[(char)19] = new[] { 'û', 'S' };
            extendedSymbols[(char)20] = new[] { 'û', 'T' };
            extendedSymbols[(char)21] = new[] { 'û', 'U' };
            extendedSymbols[(char)22] = new[] { 'û', 'V' };
            extendedSymbols[(char)23] = new[] { 'û', 'W' };
            extendedSymbols[(char)24] = new[] { 'û', 'X' };
            extendedSymbols[(char)25] = new[] { 'û', 'Y' };
            extendedSymbols[(char)26] = new[] { 'û', 'Z' };

            // Codes 27 to 31 take the 'ü' prefix with letters A to E; the 'ü' sequence picks up
            // again at ';' with F.
            extendedSymbols[(char)27] = new[] { 'ü', 'A' };
            extendedSymbols[(char)28] = new[] { 'ü', 'B' };
            extendedSymbols[(char)29] = new[] { 'ü', 'C' };
            extendedSymbols[(char)30] = new[] { 'ü', 'D' };
            extendedSymbols[(char)31] = new[] { 'ü', 'E' };
            // Space, digits and uppercase letters map to themselves, so text made only of them
            // passes through unchanged at one character each.
            extendedSymbols[' '] = new[] { ' ' };
            // Punctuation from '!' to '/' takes the 'ý' prefix with letters A to O in order; ':'
            // below also uses 'ý', but with Z.
            extendedSymbols['!'] = new[] { 'ý', 'A' };
            extendedSymbols['\"'] = new[] { 'ý', 'B' };
            extendedSymbols['#'] = new[] { 'ý', 'C' };
            extendedSymbols['$'] = new[] { 'ý', 'D' };
            extendedSymbols['%'] = new[] { 'ý', 'E' };
            extendedSymbols['&'] = new[] { 'ý', 'F' };
            extendedSymbols['\''] = new[] { 'ý', 'G' };
            extendedSymbols['('] = new[] { 'ý', 'H' };
            extendedSymbols[')'] = new[] { 'ý', 'I' };
            extendedSymbols['*'] = new[] { 'ý', 'J' };
            extendedSymbols['+'] = new[] { 'ý', 'K' };
            extendedSymbols[','] = new[] { 'ý', 'L' };
            extendedSymbols['-'] = new[] { 'ý', 'M' };
            extendedSymbols['.'] = new[] { 'ý', 'N' };
            extendedSymbols['/'] = new[] { 'ý', 'O' };
            extendedSymbols['0'] = new[] { '0' };
            extendedSymbols['1'] = new[] { '1' };
            extendedSymbols['2'] = new[] { '2' };
            extendedSymbols['3'] = new[] { '3' };
            extendedSymbols['4'] = new[] { '4' };
            extendedSymbols['5'] = new[] { '5' };
            extendedSymbols['6'] = new[] { '6' };
            extendedSymbols['7'] = new[] { '7' };
            extendedSymbols['8'] = new[] { '8' };
            extendedSymbols['9'] = new[] { '9' };
            extendedSymbols[':'] = new[] { 'ý', 'Z' };
            extendedSymbols[';'] = new[] { 'ü', 'F' };
            extendedSymbols['<'] = new[] { 'ü', 'G' };
            extendedSymbols['='] = new[] { 'ü', 'H' };
            extendedSymbols['>'] = new[] { 'ü', 'I' };
            extendedSymbols['?'] = new[] { 'ü', 'J' };
            extendedSymbols['@'] = new[] { 'ü', 'V' };
            extendedSymbols['A'] = new[] { 'A' };
            extendedSymbols['B'] = new[] { 'B' };
            extendedSymbols['C'] = new[] { 'C' };
            extendedSymbols['D'] = new[] { 'D' };
            extendedSymbols['E'] = new[] { 'E' };
            extendedSymbols['F'] = new[] { 'F' };
            extendedSymbols['G'] = new[] { 'G' };
            extendedSymbols['H'] = new[] { 'H' };
            extendedSymbols['I'] = new[] { 'I' };
            extendedSymbols['J'] = new[] { 'J' };
            extendedSymbols['K'] = new[] { 'K' };
            extendedSymbols['L'] = new[] { 'L' };
            extendedSymbols['M'] = new[] { 'M' };
            extendedSymbols['N'] = new[] { 'N' };
            extendedSymbols['O'] = new[] { 'O' };
            extendedSymbols['P'] = new[] { 'P' };
            extendedSymbols['Q'] = new[] { 'Q' };
            extendedSymbols['R'] = new[] { 'R' };
            extendedSymbols['S'] = new[] { 'S' };
            extendedSymbols['T'] = new[] { 'T' };
            extendedSymbols['U'] = new[] { 'U' };
            extendedSymbols['V'] = new[] { 'V' };
            extendedSymbols['W'] = new[] { 'W' };
            extendedSymbols['X'] = new[] { 'X' };
            extendedSymbols['Y'] = new[] { 'Y' };
            extendedSymbols['Z'] = new[] { 'Z' };
            extendedSymbols['['] = new[] { 'ü', 'K' };
            extendedSymbols['\\'] = new[] { 'ü', 'L' };
            extendedSymbols[']'] = new[] { 'ü', 'M' };
            extendedSymbols['^'] = new[] { 'ü', 'N' };
            extendedSymbols['_'] = new[] { 'ü', 'O' };
            extendedSymbols['`'] = new[] { 'ü', 'W' };
            // Lowercase letters take the 'þ' prefix with the matching uppercase letter, so 'q'
            // becomes 'þ','Q' and all-lowercase text doubles in length.
            extendedSymbols['a'] = new[] { 'þ', 'A' };
            extendedSymbols['b'] = new[] { 'þ', 'B' };
            extendedSymbols['c'] = new[] { 'þ', 'C' };
            extendedSymbols['d'] = new[] { 'þ', 'D' };
            extendedSymbols['e'] = new[] { 'þ', 'E' };
            extendedSymbols['f'] = new[] { 'þ', 'F' };
            extendedSymbols['g'] = new[] { 'þ', 'G' };
            extendedSymbols['h'] = new[] { 'þ', 'H' };
            extendedSymbols['i'] = new[] { 'þ', 'I' };
            extendedSymbols['j'] = new[] { 'þ', 'J' };
            extendedSymbols['k'] = new[] { 'þ', 'K' };
            extendedSymbols['l'] = new[] { 'þ', 'L' };
            extendedSymbols['m'] = new[] { 'þ', 'M' };
            extendedSymbols['n'] = new[] { 'þ', 'N' };
            extendedSymbols['o'] = new[] { 'þ', 'O' };
            extendedSymbols['p'] = new[] { 'þ', 'P' };
            extendedSymbols['q'] = new[] { 'þ', 'Q' };
            extendedSymbols['r'] = new[] { 'þ', 'R' };
            extendedSymbols['s'] = new[] { 'þ', 'S' };
            extendedSymbols['t'] = new[] { 'þ', 'T' };
            extendedSymbols['u'] = new[] { 'þ', 'U' };
            extendedSymbols['v'] = new[] { 'þ', 'V' };
            extendedSymbols['w'] = new[] { 'þ', 'W' };
            extendedSymbols['x'] = new[] { 'þ', 'X' };
            extendedSymbols['y'] = new[] { 'þ', 'Y' };
            extendedSymbols['z'] = new[] { 'þ', 'Z' };
            extendedSymbols['{'] = new[] { 'ü', 'P' };
            extendedSymbols['|'] = new[] { 'ü', 'Q' };
            extendedSymbols['}'] = new[] { 'ü', 'R' };
            extendedSymbols['~'] = new[] { 'ü', 'S' };
            extendedSymbols[(char)127] = new[] { 'ü', 'T' };
        }

        /// <summary>
        /// Builds the result by appending each input character's table entry in order. For example,
        /// "a1" gives 'þ','A' for 'a' and '1' for '1', so the result is "þA1" of length 3. An empty
        /// input gives an empty string. A character above code 127 has no entry, and the Dictionary
        /// indexer then throws KeyNotFoundException before the null test is reached.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            var stringBuilder = new StringBuilder();

            for (var i = 0; i < originalData.Length; ++i)
            {
                var ch = originalData[i];
                var value = extendedSymbols[ch];
                if (value != null)
                {
                    for (var j = 0; j < value.Length; ++j)
                    {
                        stringBuilder.Append(value[j]);
                    }
                }
            }

            return stringBuilder.ToString();
        }
    }
}
