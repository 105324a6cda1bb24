/*
 * Widens the Code 93 base encoding so that every character from code 0 to 127 can be encoded, by
 * rewriting each input character as one or two symbols before the base encoding sees it.
 * Initialize runs the base setup first, then replaces allowedSymbols and rebuilds the
 * messagePosition map. GetDataToEncode walks the input and concatenates each character's mapped
 * symbols. GetDataToEncode depends on Initialize having filled messagePosition first; while the
 * field is still null, the lookup throws a NullReferenceException.
 */
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Extended Code 93 barcode.
    /// </summary>
    public class PdfCode93ExtendedBarcode : PdfCode93Barcode
    {
        /// <summary>
        /// Maps each input character to the symbol sequence that replaces it in the encoded data.
        /// Space, digits and uppercase letters map to themselves as one symbol. Every other
        /// character maps to a prefix symbol followed by a letter. The map is rebuilt on each
        /// Initialize call.
        /// </summary>
        private Dictionary<char, char[]> messagePosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode93ExtendedBarcode"/> class.
        /// </summary>
        public PdfCode93ExtendedBarcode()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode93ExtendedBarcode"/> class.
        /// </summary>
        /// <param name="data">The data to encode as barcode.</param>
		public PdfCode93ExtendedBarcode(string data)
            : base(data)
        {

        }

        /// <summary>
        /// Initializes barcode encoding.
        /// </summary>
        protected override void Initialize()
        {
            // The base setup runs first so that the allowedSymbols assignment below replaces the
            // value the base set, instead of being overwritten by it.
            base.Initialize();
            // Lists every character from code 0 through 127 in order, 128 in all. The map below
            // has exactly one entry for each of them, so any character that passes this list also
            // has a mapping.
            allowedSymbols = "\0\u0001\u0002\u0003\u0004\u0005\u0006\a\b\t\n\v\f\r\u000e\u000f\u0010\u0011\u0012\u0013\u0014\u0015\u0016\u0017\u0018\u0019\u001a\u001b\u001c\u001d\u001e\u001f !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007f";
            // A fresh dictionary is created on every call, so entries from an earlier Initialize
            // cannot linger. Each key is then assigned exactly once.
            this.messagePosition = new Dictionary<char, char[]>();
            // '\0' is the one control character outside the 'û' run that follows. It uses 'ü' with
            // 'U'. No other key in the map shares this pair, so every pair in the table stands for
            // exactly one input character.
            this.messagePosition['\0'] = new char[] { 'ü', 'U' };
            this.messagePosition['\u0001'] = new char[] { 'û', 'A' };
            this.messagePosition['\u0002'] = new char[] { 'û', 'B' };
            this.messagePosition['\u0003'] = new char[] { 'û', 'C' };
            this.messagePosition['\u0004'] = new char[] { 'û', 'D' };
            this.messagePosition['\u0005'] = new char[] { 'û', 'E' };
            this.messagePosition['\u0006'] = new char[] { 'û', 'F' };
            this.messagePosition['\a'] = new char[] { 'û', 'G' };
            this.messagePosition['\b'] = new char[] { 'û', 'H' };
            this.messagePosition['\t'] = new char[] { 'û', 'I' };
            this.messagePosition['\n'] = new char[] { 'û', 'J' };
            this.messagePosition['\v'] = new char[] { 'û', 'K' };
            this.messagePosition['\f'] = new char[] { 'û', 'L' };
            this.messagePosition['\r'] = new char[] { 'û', 'M' };
            this.messagePosition['\u000e'] = new char[] { 'û', 'N' };
            this.messagePosition['\u000f'] = new char[] { 'û', 'O' };
            this.messagePosition['\u0010'] = new char[] { 'û', 'P' };
            this.messagePosition['\u0011'] = new char[] { 'û', 'Q' };
            this.messagePosition['\u0012'] = new char[] { 'û', 'R' };
            this.messagePosition['\u0013'] = new char[] { 'û', 'S' };
            this.messagePosition['\u0014'] = new char[] { 'û', 'T' };
            this.messagePosition['\u0015'] = new char[] { 'û', 'U' };
            this.messagePosition['\u0016'] = new char[] { 'û', 'V' };
            this.messagePosition['\u0017'] = new char[] { 'û', 'W' };
            this.messagePosition['\u0018'] = new char[] { 'û', 'X' };
            this.messagePosition['\u0019'] = new char[] { 'û', 'Y' };
            this.messagePosition['\u001a'] = new char[] { 'û', 'Z' };
            // Codes 27 to 31 continue with the 'ü' prefix, taking the letters A to E in order.
            this.messagePosition['\u001b'] = new char[] { 'ü', 'A' };
            this.messagePosition['\u001c'] = new char[] { 'ü', 'B' };
            this.messagePosition['\u001d'] = new char[] { 'ü', 'C' };
            this.messagePosition['\u001e'] = new char[] { 'ü', 'D' };
            this.messagePosition['\u001f'] = new char[] { 'ü', 'E' };
            // Space, the digits and the uppercase letters are the only entries with a single
            // symbol. Each of these input characters takes one position in the encoded data, while
            // every other character takes two.
            this.messagePosition[' '] = new char[] { ' ' };
            // Punctuation from '!' (33) to '/' (47) maps to 'ý' plus A to O in order. ':' later
            // reuses the same prefix with 'Z'.
            this.messagePosition['!'] = new char[] { 'ý', 'A' };
            this.messagePosition['"'] = new char[] { 'ý', 'B' };
            this.messagePosition['#'] = new char[] { 'ý', 'C' };
            this.messagePosition['$'] = new char[] { 'ý', 'D' };
            this.messagePosition['%'] = new char[] { 'ý', 'E' };
            this.messagePosition['&'] = new char[] { 'ý', 'F' };
            this.messagePosition['\''] = new char[] { 'ý', 'G' };
            this.messagePosition['('] = new char[] { 'ý', 'H' };
            this.messagePosition[')'] = new char[] { 'ý', 'I' };
            this.messagePosition['*'] = new char[] { 'ý', 'J' };
            this.messagePosition['+'] = new char[] { 'ý', 'K' };
            this.messagePosition[','] = new char[] { 'ý', 'L' };
            this.messagePosition['-'] = new char[] { 'ý', 'M' };
            this.messagePosition['.'] = new char[] { 'ý', 'N' };
            this.messagePosition['/'] = new char[] { 'ý', 'O' };
            this.messagePosition['0'] = new char[] { '0' };
            this.messagePosition['1'] = new char[] { '1' };
            this.messagePosition['2'] = new char[] { '2' };
            this.messagePosition['3'] = new char[] { '3' };
            this.messagePosition['4'] = new char[] { '4' };
            this.messagePosition['5'] = new char[] { '5' };
            this.messagePosition['6'] = new char[] { '6' };
            this.messagePosition['7'] = new char[] { '7' };
            this.messagePosition['8'] = new char[] { '8' };
            this.messagePosition['9'] = new char[] { '9' };
            this.messagePosition[':'] = new char[] { 'ý', 'Z' };
            // The characters ';' to '?' take 'ü' with F to J. '@' breaks that sequence and uses
            // 'ü','V'.
            this.messagePosition[';'] = new char[] { 'ü', 'F' };
            this.messagePosition['<'] = new char[] { 'ü', 'G' };
            this.messagePosition['='] = new char[] { 'ü', 'H' };
            this.messagePosition['>'] = new char[] { 'ü', 'I' };
            this.messagePosition['?'] = new char[] { 'ü', 'J' };
            this.messagePosition['@'] = new char[] { 'ü', 'V' };
            this.messagePosition['A'] = new char[] { 'A' };
            this.messagePosition['B'] = new char[] { 'B' };
            this.messagePosition['C'] = new char[] { 'C' };
            this.messagePosition['D'] = new char[] { 'D' };
            this.messagePosition['E'] = new char[] { 'E' };
            this.messagePosition['F'] = new char[] { 'F' };
            this.messagePosition['G'] = new char[] { 'G' };
            this.messagePosition['H'] = new char[] { 'H' };
            this.messagePosition['I'] = new char[] { 'I' };
            this.messagePosition['J'] = new char[] { 'J' };
            this.messagePosition['K'] = new char[] { 'K' };
            this.messagePosition['L'] = new char[] { 'L' };
            this.messagePosition['M'] = new char[] { 'M' };
            this.messagePosition['N'] = new char[] { 'N' };
            this.messagePosition['O'] = new char[] { 'O' };
            this.messagePosition['P'] = new char[] { 'P' };
            this.messagePosition['Q'] = new char[] { 'Q' };
            this.messagePosition['R'] = new char[] { 'R' };
            this.messagePosition['S'] = new char[] { 'S' };
            this.messagePosition['T'] = new char[] { 'T' };
            this.messagePosition['U'] = new char[] { 'U' };
            this.messagePosition['V'] = new char[] { 'V' };
            this.messagePosition['W'] = new char[] { 'W' };
            this.messagePosition['X'] = new char[] { 'X' };
            this.messagePosition['Y'] = new char[] { 'Y' };
            this.messagePosition['Z'] = new char[] { 'Z' };
            // The characters '[' to '_' continue the 'ü' letters from K to O. The backquote uses
            // 'ü','W'.
            this.messagePosition['['] = new char[] { 'ü', 'K' };
            this.messagePosition['\\'] = new char[] { 'ü', 'L' };
            this.messagePosition[']'] = new char[] { 'ü', 'M' };
            this.messagePosition['^'] = new char[] { 'ü', 'N' };
            this.messagePosition['_'] = new char[] { 'ü', 'O' };
            this.messagePosition['`'] = new char[] { 'ü', 'W' };
            // Each lowercase letter maps to 'þ' followed by the same letter in uppercase. For
            // example, 'q' gives 'þ','Q'.
            this.messagePosition['a'] = new char[] { 'þ', 'A' };
            this.messagePosition['b'] = new char[] { 'þ', 'B' };
            this.messagePosition['c'] = new char[] { 'þ', 'C' };
            this.messagePosition['d'] = new char[] { 'þ', 'D' };
            this.messagePosition['e'] = new char[] { 'þ', 'E' };
            this.messagePosition['f'] = new char[] { 'þ', 'F' };
            this.messagePosition['g'] = new char[] { 'þ', 'G' };
            this.messagePosition['h'] = new char[] { 'þ', 'H' };
            this.messagePosition['i'] = new char[] { 'þ', 'I' };
            this.messagePosition['j'] = new char[] { 'þ', 'J' };
            this.messagePosition['k'] = new char[] { 'þ', 'K' };
            this.messagePosition['l'] = new char[] { 'þ', 'L' };
            this.messagePosition['m'] = new char[] { 'þ', 'M' };
            this.messagePosition['n'] = new char[] { 'þ', 'N' };
            this.messagePosition['o'] = new char[] { 'þ', 'O' };
            this.messagePosition['p'] = new char[] { 'þ', 'P' };
            this.messagePosition['q'] = new char[] { 'þ', 'Q' };
            this.messagePosition['r'] = new char[] { 'þ', 'R' };
            this.messagePosition['s'] = new char[] { 'þ', 'S' };
            this.messagePosition['t'] = new char[] { 'þ', 'T' };
            this.messagePosition['u'] = new char[] { 'þ', 'U' };
            this.messagePosition['v'] = new char[] { 'þ', 'V' };
            this.messagePosition['w'] = new char[] { 'þ', 'W' };
            this.messagePosition['x'] = new char[] { 'þ', 'X' };
            this.messagePosition['y'] = new char[] { 'þ', 'Y' };
            this.messagePosition['z'] = new char[] { 'þ', 'Z' };
            // The characters '{' through code 127 take the last 'ü' letters, P to T. Together with
            // the earlier 'ü' rows, the 'ü' prefix is paired with 23 different letters.
            this.messagePosition['{'] = new char[] { 'ü', 'P' };
            this.messagePosition['|'] = new char[] { 'ü', 'Q' };
            this.messagePosition['}'] = new char[] { 'ü', 'R' };
            this.messagePosition['~'] = new char[] { 'ü', 'S' };
            this.messagePosition['\u007f'] = new char[] { 'ü', 'T' };
        }

        /// <summary>
        /// Converts original data to data to encode (for example data with check digits).
        /// </summary>
        /// <param name="originalData">The original data.</param>
        /// <returns>The data to encode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // The output grows by one or two symbols per input character. For example, "aB1"
            // becomes 'þ','A','B','1': four symbols from three characters.
            StringBuilder builder = new StringBuilder();
            // An empty input gives an empty result. A null input throws when its Length is read.
            for (int i = 0; i < originalData.Length; i++)
            {
                // The Dictionary indexer throws KeyNotFoundException for a character missing from
                // the map. This covers any character above code 127.
                char[] symbols = this.messagePosition[originalData[i]];
                if (symbols != null)
                {
                    for (int j = 0; j < symbols.Length; j++)
                    {
                        builder.Append(symbols[j]);
                    }
                }
            }

            // The result replaces the caller's text as the data handed on to the rest of the Code
            // 93 encoding.
            return builder.ToString();
        }
    }
}
