using System.Collections.Generic;
using System.Text;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Code 93 Extended barcode.
    /// </summary>
    public class PdfCode93ExtendedBarcode : PdfCode93Barcode
    {
        #region members

        /// <summary>
        /// Lookup from each accepted input character to the one or two symbols that replace it. It
        /// is created and filled only in Initialize, and GetDataToEncode reads it without checking
        /// that it exists.
        /// </summary>
        private Dictionary<char, char[]> firstHandler;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the PdfCode93ExtendedBarcode class.
        /// </summary>
        public PdfCode93ExtendedBarcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfCode93ExtendedBarcode class with the specified data.
        /// </summary>
        /// <param name="data">The data to be encoded.</param>
        public PdfCode93ExtendedBarcode(string data)
            : base(data)
        {
        }

        #endregion

        #region methods

        protected override void Initialize()
        {
            // The base setup runs first so that the allowedSymbols assignment below replaces the
            // inherited input set instead of being overwritten by it.
            base.Initialize();

            this.allowedSymbols = "\0\u0001\u0002\u0003\u0004\u0005\u0006\u0007\b\t\n\u000b\f\r\u000e\u000f\u0010\u0011\u0012\u0013\u0014\u0015\u0016\u0017\u0018\u0019\u001a\u001b\u001c\u001d\u001e\u001f !\"#$%&\x27()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007F";

            // A new dictionary is built on each call, so running Initialize again rebuilds the
            // table from scratch instead of adding to an old one.
            this.firstHandler = new Dictionary<char, char[]>();

            // \0 has its own pair, ü followed by U, separate from the run of control characters
            // that follows.
            firstHandler['\0'] = new char[] { 'ü', 'U' };
            firstHandler['\u0001'] = new char[] { 'û', 'A' };
            firstHandler['\u0002'] = new char[] { 'û', 'B' };
            firstHandler['\u0003'] = new char[] { 'û', 'C' };
            firstHandler['\u0004'] = new char[] { 'û', 'D' };
            firstHandler['\u0005'] = new char[] { 'û', 'E' };
            firstHandler['\u0006'] = new char[] { 'û', 'F' };
            firstHandler['\u0007'] = new char[] { 'û', 'G' };
            firstHandler['\u0008'] = new char[] { 'û', 'H' };
            firstHandler['\t'] = new char[] { 'û', 'I' };
            firstHandler['\n'] = new char[] { 'û', 'J' };
            firstHandler['\u000b'] = new char[] { 'û', 'K' };
            firstHandler['\u000c'] = new char[] { 'û', 'L' };
            firstHandler['\r'] = new char[] { 'û', 'M' };
            firstHandler['\u000e'] = new char[] { 'û', 'N' };
            firstHandler['\u000f'] = new char[] { 'û', 'O' };
            firstHandler['\u0010'] = new char[] { 'û', 'P' };
            firstHandler['\u0011'] = new char[] { 'û', 'Q' };
            firstHandler['\u0012'] = new char[] { 'û', 'R' };
            firstHandler['\u0013'] = new char[] { 'û', 'S' };
            firstHandler['\u0014'] = new char[] { 'û', 'T' };
            firstHandler['\u0015'] = new char[] { 'û', 'U' };
            firstHandler['\u0016'] = new char[] { 'û', 'V' };
            firstHandler['\u0017'] = new char[] { 'û', 'W' };
            firstHandler['\u0018'] = new char[] { 'û', 'X' };
            firstHandler['\u0019'] = new char[] { 'û', 'Y' };
            firstHandler['\u001a'] = new char[] { 'û', 'Z' };
            firstHandler['\u001b'] = new char[] { 'ü', 'A' };
            firstHandler['\u001c'] = new char[] { 'ü', 'B' };
            firstHandler['\u001d'] = new char[] { 'ü', 'C' };
            firstHandler['\u001e'] = new char[] { 'ü', 'D' };
            firstHandler['\u001f'] = new char[] { 'ü', 'E' };
            // Space, the digits and the uppercase letters are the only characters that map to
            // themselves as a single symbol.
            firstHandler[' '] = new char[] { ' ' };
            // The punctuation from ! to / maps in order to ý followed by A through O, for example
            // ( to "ýH".
            firstHandler['!'] = new char[] { 'ý', 'A' };
            firstHandler['"'] = new char[] { 'ý', 'B' };
            firstHandler['#'] = new char[] { 'ý', 'C' };
            firstHandler['$'] = new char[] { 'ý', 'D' };
            firstHandler['%'] = new char[] { 'ý', 'E' };
            firstHandler['&'] = new char[] { 'ý', 'F' };
            firstHandler['\''] = new char[] { 'ý', 'G' };
            firstHandler['('] = new char[] { 'ý', 'H' };
            firstHandler[')'] = new char[] { 'ý', 'I' };
            firstHandler['*'] = new char[] { 'ý', 'J' };
            firstHandler['+'] = new char[] { 'ý', 'K' };
            firstHandler[','] = new char[] { 'ý', 'L' };
            firstHandler['-'] = new char[] { 'ý', 'M' };
            firstHandler['.'] = new char[] { 'ý', 'N' };
            firstHandler['/'] = new char[] { 'ý', 'O' };
            // Digits pass through unchanged, so "42" expands to "42" with the same length.
            firstHandler['0'] = new char[] { '0' };
            firstHandler['1'] = new char[] { '1' };
            firstHandler['2'] = new char[] { '2' };
            firstHandler['3'] = new char[] { '3' };
            firstHandler['4'] = new char[] { '4' };
            firstHandler['5'] = new char[] { '5' };
            firstHandler['6'] = new char[] { '6' };
            firstHandler['7'] = new char[] { '7' };
            firstHandler['8'] = new char[] { '8' };
            firstHandler['9'] = new char[] { '9' };
            // The colon leaves the ý run above and takes ý followed by Z.
            firstHandler[':'] = new char[] { 'ý', 'Z' };
            firstHandler[';'] = new char[] { 'ü', 'F' };
            firstHandler['<'] = new char[] { 'ü', 'G' };
            firstHandler['='] = new char[] { 'ü', 'H' };
            firstHandler['>'] = new char[] { 'ü', 'I' };
            firstHandler['?'] = new char[] { 'ü', 'J' };
            // @ is out of sequence here and takes ü followed by V.
            firstHandler['@'] = new char[] { 'ü', 'V' };
            firstHandler['A'] = new char[] { 'A' };
            firstHandler['B'] = new char[] { 'B' };
            firstHandler['C'] = new char[] { 'C' };
            firstHandler['D'] = new char[] { 'D' };
            firstHandler['E'] = new char[] { 'E' };
            firstHandler['F'] = new char[] { 'F' };
            firstHandler['G'] = new char[] { 'G' };
            firstHandler['H'] = new char[] { 'H' };
            firstHandler['I'] = new char[] { 'I' };
            firstHandler['J'] = new char[] { 'J' };
            firstHandler['K'] = new char[] { 'K' };
            firstHandler['L'] = new char[] { 'L' };
            firstHandler['M'] = new char[] { 'M' };
            firstHandler['N'] = new char[] { 'N' };
            firstHandler['O'] = new char[] { 'O' };
            firstHandler['P'] = new char[] { 'P' };
            firstHandler['Q'] = new char[] { 'Q' };
            firstHandler['R'] = new char[] { 'R' };
            firstHandler['S'] = new char[] { 'S' };
            firstHandler['T'] = new char[] { 'T' };
            firstHandler['U'] = new char[] { 'U' };
            firstHandler['V'] = new char[] { 'V' };
            firstHandler['W'] = new char[] { 'W' };
            firstHandler['X'] = new char[] { 'X' };
            firstHandler['Y'] = new char[] { 'Y' };
            firstHandler['Z'] = new char[] { 'Z' };
            // [ \ ] ^ _ take ü followed by K through O, filling the letters between the ? and @
            // entries.
            firstHandler['['] = new char[] { 'ü', 'K' };
            firstHandler['\\'] = new char[] { 'ü', 'L' };
            firstHandler[']'] = new char[] { 'ü', 'M' };
            firstHandler['^'] = new char[] { 'ü', 'N' };
            firstHandler['_'] = new char[] { 'ü', 'O' };
            // The backquote takes ü followed by W, the letter after @'s V.
            firstHandler['`'] = new char[] { 'ü', 'W' };
            // Lowercase letters map to þ followed by the matching uppercase letter, so "ab"
            // expands to "þAþB".
            firstHandler['a'] = new char[] { 'þ', 'A' };
            firstHandler['b'] = new char[] { 'þ', 'B' };
            firstHandler['c'] = new char[] { 'þ', 'C' };
            firstHandler['d'] = new char[] { 'þ', 'D' };
            firstHandler['e'] = new char[] { 'þ', 'E' };
            firstHandler['f'] = new char[] { 'þ', 'F' };
            firstHandler['g'] = new char[] { 'þ', 'G' };
            firstHandler['h'] = new char[] { 'þ', 'H' };
            firstHandler['i'] = new char[] { 'þ', 'I' };
            firstHandler['j'] = new char[] { 'þ', 'J' };
            firstHandler['k'] = new char[] { 'þ', 'K' };
            firstHandler['l'] = new char[] { 'þ', 'L' };
            firstHandler['m'] = new char[] { 'þ', 'M' };
            firstHandler['n'] = new char[] { 'þ', 'N' };
            firstHandler['o'] = new char[] { 'þ', 'O' };
            firstHandler['p'] = new char[] { 'þ', 'P' };
            firstHandler['q'] = new char[] { 'þ', 'Q' };
            firstHandler['r'] = new char[] { 'þ', 'R' };
            firstHandler['s'] = new char[] { 'þ', 'S' };
            firstHandler['t'] = new char[] { 'þ', 'T' };
            firstHandler['u'] = new char[] { 'þ', 'U' };
            firstHandler['v'] = new char[] { 'þ', 'V' };
            firstHandler['w'] = new char[] { 'þ', 'W' };
            firstHandler['x'] = new char[] { 'þ', 'X' };
            firstHandler['y'] = new char[] { 'þ', 'Y' };
            firstHandler['z'] = new char[] { 'þ', 'Z' };
            firstHandler['{'] = new char[] { 'ü', 'P' };
            firstHandler['|'] = new char[] { 'ü', 'Q' };
            firstHandler['}'] = new char[] { 'ü', 'R' };
            firstHandler['~'] = new char[] { 'ü', 'S' };
            firstHandler['\u007f'] = new char[] { 'ü', 'T' };
        }

        /// <summary>
        /// Returns data to encode.
        /// </summary>
        /// <returns>The data to encode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // Collects the expansions in input order. An empty input leaves it empty, and "" is
            // returned.
            StringBuilder builder = new StringBuilder();

            for (int index = 0; index < originalData.Length; index++)
            {
                char[] handled = firstHandler[originalData[index]];

                // Every value stored in Initialize is a non-empty array, so for a mapped character
                // this branch always appends one or two symbols.
                if (handled != null)
                {
                    for (int i = 0; i < handled.Length; i++)
                        builder.Append(handled[i]);
                }
            }

            // For example, "a1!" becomes 'þ','A' + '1' + 'ý','A', giving "þA1ýA", which is five
            // symbols from three characters.
            return builder.ToString();
        }

        #endregion
    }
}
