/*
 * Builds a Code 128 derived barcode whose encoded data is a fixed prefix, then an optional
 * application identifier, then the caller's data. Initialize runs the base setup and then sets the
 * start symbol and the allowed characters. It fills windowCache with entries for the printable
 * characters plus extra entries keyed by 'ð' to 'ö', 'ý' and 'ÿ'. GetDataToEncode assembles prefix
 * + identifier + data. GetBarcodeSymbols appends the checksum symbol to the data and wraps the
 * whole in start and stop symbols. GetBarcodeText builds the readable line separately, with the
 * Code128Cs constant before the data.
 */
using MivaFen.Internal;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an EAN-128 barcode.
    /// </summary>
    public class PdfEan128Barcode : PdfCode128Barcode
    {
        /// <summary>
        /// Holds the application identifier and starts out null. Because C# string concatenation
        /// treats null as empty, leaving it unset simply drops the identifier from every string
        /// built below.
        /// </summary>
        private string firstLog;
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfEan128Barcode"/> class.
        /// </summary>
        public PdfEan128Barcode()
        {
            // This runs after the base constructor, so it replaces whatever value the base
            // assigned to isMixedBarcode.
            this.isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfEan128Barcode"/> class.
        /// </summary>
        /// <param name="data">The data to encode as barcode.</param>
		public PdfEan128Barcode(string data)
            : base(data)
        {
            // Set again here because this constructor does not chain to the parameterless one.
            // Without it, the data constructor would keep the base value.
            this.isMixedBarcode = false;
        }

        /// <summary>
        /// Gets or sets an application identifier appended to the beginning of the data message.
        /// </summary>
        /// <value>An application identifier appended to the beginning of the data message.</value>
        public string ApplicationIdentifier
        {
            // The value is stored and returned as is, with no check. Any text set here is inserted
            // verbatim after the fixed prefix in both the encoded data and the displayed text.
            get { return this.firstLog; }
            set { this.firstLog = value; }
        }

        /// <summary>
        /// Initializes barcode encoding of start stop.
        /// </summary>
        protected override void Initialize()
        {
            // The base setup runs first, so the startSymbol and allowedSymbols assignments below
            // are the values left in place for this class.
            base.Initialize();
            // 'ý' must match a windowCache key; its entry is added at the end of this method with
            // the number 104.
            this.startSymbol = 'ý';
            // Only characters in this constant are accepted as data, even though windowCache also
            // holds the extra keys added below.
            this.allowedSymbols = CodeConstants.Code128BAllowedCharacters;
            // CODE 128 B SYMBOLS
            this.windowCache[' '] = new GroupStream(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            // Each entry pairs a character with a number and a six-element byte array. For these
            // printable characters, the number equals the character code minus 32. For example,
            // '!' (33) gets 1 and 'A' (65) gets 33.
            this.windowCache['!'] = new GroupStream('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            // The tab inside this array is whitespace only and does not change its six values.
            this.windowCache['"'] = new GroupStream('"', 2, new byte[] { 2, 2, 2, 2,		 2, 1 });
            this.windowCache['#'] = new GroupStream('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            this.windowCache['$'] = new GroupStream('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            this.windowCache['%'] = new GroupStream('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            this.windowCache['&'] = new GroupStream('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            this.windowCache['\''] = new GroupStream('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            this.windowCache['('] = new GroupStream('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            this.windowCache[')'] = new GroupStream(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            this.windowCache['*'] = new GroupStream('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            this.windowCache['+'] = new GroupStream('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            this.windowCache[','] = new GroupStream(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            this.windowCache['-'] = new GroupStream('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            this.windowCache['.'] = new GroupStream('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            this.windowCache['/'] = new GroupStream('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            // The digit entries follow the same rule as the rest: '0' (48) gets 16 and '9' (57)
            // gets 25.
            this.windowCache['0'] = new GroupStream('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            this.windowCache['1'] = new GroupStream('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            this.windowCache['2'] = new GroupStream('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            this.windowCache['3'] = new GroupStream('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            this.windowCache['4'] = new GroupStream('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            this.windowCache['5'] = new GroupStream('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            this.windowCache['6'] = new GroupStream('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            this.windowCache['7'] = new GroupStream('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            this.windowCache['8'] = new GroupStream('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            this.windowCache['9'] = new GroupStream('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            this.windowCache[':'] = new GroupStream(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            this.windowCache[';'] = new GroupStream(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            this.windowCache['<'] = new GroupStream('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            this.windowCache['='] = new GroupStream('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            this.windowCache['>'] = new GroupStream('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            this.windowCache['?'] = new GroupStream('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            this.windowCache['@'] = new GroupStream('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            // Uppercase letters run from 33 for 'A' to 58 for 'Z', which keeps the code-minus-32
            // rule unbroken.
            this.windowCache['A'] = new GroupStream('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            this.windowCache['B'] = new GroupStream('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            this.windowCache['C'] = new GroupStream('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            this.windowCache['D'] = new GroupStream('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            this.windowCache['E'] = new GroupStream('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            this.windowCache['F'] = new GroupStream('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            this.windowCache['G'] = new GroupStream('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            this.windowCache['H'] = new GroupStream('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            this.windowCache['I'] = new GroupStream('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            this.windowCache['J'] = new GroupStream('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            this.windowCache['K'] = new GroupStream('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            this.windowCache['L'] = new GroupStream('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            this.windowCache['M'] = new GroupStream('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            this.windowCache['N'] = new GroupStream('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            this.windowCache['O'] = new GroupStream('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            this.windowCache['P'] = new GroupStream('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            this.windowCache['Q'] = new GroupStream('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            this.windowCache['R'] = new GroupStream('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            this.windowCache['S'] = new GroupStream('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            this.windowCache['T'] = new GroupStream('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            this.windowCache['U'] = new GroupStream('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            this.windowCache['V'] = new GroupStream('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            this.windowCache['W'] = new GroupStream('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            this.windowCache['X'] = new GroupStream('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            this.windowCache['Y'] = new GroupStream('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            this.windowCache['Z'] = new GroupStream('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            this.windowCache['['] = new GroupStream('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            this.windowCache['\\'] = new GroupStream('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            this.windowCache[']'] = new GroupStream(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            this.windowCache['^'] = new GroupStream('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            this.windowCache['_'] = new GroupStream('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            this.windowCache['`'] = new GroupStream('`', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            // Lowercase letters continue the sequence, from 65 for 'a' to 90 for 'z'.
            this.windowCache['a'] = new GroupStream('a', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            this.windowCache['b'] = new GroupStream('b', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            this.windowCache['c'] = new GroupStream('c', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            this.windowCache['d'] = new GroupStream('d', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            this.windowCache['e'] = new GroupStream('e', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            this.windowCache['f'] = new GroupStream('f', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            this.windowCache['g'] = new GroupStream('g', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            this.windowCache['h'] = new GroupStream('h', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            this.windowCache['i'] = new GroupStream('i', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            this.windowCache['j'] = new GroupStream('j', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            this.windowCache['k'] = new GroupStream('k', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            this.windowCache['l'] = new GroupStream('l', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            this.windowCache['m'] = new GroupStream('m', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            this.windowCache['n'] = new GroupStream('n', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            this.windowCache['o'] = new GroupStream('o', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            this.windowCache['p'] = new GroupStream('p', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            this.windowCache['q'] = new GroupStream('q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            this.windowCache['r'] = new GroupStream('r', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            this.windowCache['s'] = new GroupStream('s', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            this.windowCache['t'] = new GroupStream('t', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            this.windowCache['u'] = new GroupStream('u', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            this.windowCache['v'] = new GroupStream('v', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            this.windowCache['w'] = new GroupStream('w', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            this.windowCache['x'] = new GroupStream('x', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            this.windowCache['y'] = new GroupStream('y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            this.windowCache['z'] = new GroupStream('z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            this.windowCache['{'] = new GroupStream('{', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            this.windowCache['|'] = new GroupStream('|', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            this.windowCache['}'] = new GroupStream('}', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            this.windowCache['~'] = new GroupStream('~', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            // Code 127 gets 95. This closes the printable run, which covers every character from
            // space to code 127 with the numbers 0 to 95.
            this.windowCache['\u007f'] = new GroupStream('\u007f', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            // EAN 128
            this.windowCache['ð'] = new GroupStream('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            // These extra keys are characters outside the printable run. Their numbers lie between
            // 96 and 102 and do not follow the order of the keys: 'ð' has 102 while 'ñ' has 97.
            this.windowCache['ñ'] = new GroupStream('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            this.windowCache['ò'] = new GroupStream('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            this.windowCache['ó'] = new GroupStream('ó', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            this.windowCache['ô'] = new GroupStream('ô', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            this.windowCache['õ'] = new GroupStream('õ', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            this.windowCache['ö'] = new GroupStream('ö', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            // This is the entry for the start symbol set above.
            this.windowCache['ý'] = new GroupStream('ý', 104, new byte[] { 2, 1, 1, 2, 1, 4 });
            // 'ÿ' is the only entry with the number -1 and a seven-element array instead of six.
            this.windowCache['ÿ'] = new GroupStream('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Converts original data to data to encode (for example data with check digits).
        /// </summary>
        /// <param name="originalData">The original data.</param>
        /// <returns>The data to encode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // For example, with ApplicationIdentifier "01" and data "123", the result is the
            // prefix constant followed by "01123". With no identifier set, it is the prefix
            // followed by "123".
            return CodeConstants.Code128BEan128FirstData + this.firstLog + originalData;
        }

        /// <summary>
        /// Gets the barcode text displayed under the barcode.
        /// </summary>
        /// <returns>The barcode text displayed under the barcode.</returns>
        protected override string GetBarcodeText()
        {
            // The checksum part stays empty unless showCheckSum is set and the checksum lookup
            // returns an array.
            string character = "";
            if (this.showCheckSum)
            {
                // Only the first element of the returned array is shown, as a one-character
                // string.
                char[] checkSum = this.GetCheckSumSymbols();
                if (checkSum != null)
                    character = new string(checkSum[0], 1);
            }

            // The displayed text differs from the encoded data: it inserts the Code128Cs constant
            // between the identifier and the data, and it ends with the checksum character only
            // when one was chosen above.
            return CodeConstants.Code128BEan128FirstData + this.firstLog + CodeConstants.Code128Cs + this.data + character;
        }

        /// <summary>
        /// Gets the barcode symbols of the barcode.
        /// </summary>
        /// <returns>The barcode symbols of the barcode.</returns>
        protected override string GetBarcodeSymbols()
        {
            // The start symbol is left out when it is the zero character or when
            // showStartStopCharacters is off. The stop symbol on the next line follows the same
            // rule.
            string startCharacter = this.startSymbol == (char)0 || !this.showStartStopCharacters ? "" : new string(this.startSymbol, 1);
            string stopCharacter = this.stopSymbol == (char)0 || !this.showStartStopCharacters ? "" : new string(this.stopSymbol, 1);
            // The first checksum symbol is taken for the encoded symbols whether or not
            // showCheckSum is set. That setting affects only the displayed text.
            string checkSumCharacter = new string(this.GetCheckSumSymbols()[0], 1);

            // The checksum is appended to the raw data before GetDataToEncode runs, so it lands
            // after the prefix, identifier and data. For example, start 'ý', identifier "01" and
            // data "12" give 'ý', then the prefix, then "0112", then the checksum character, then
            // the stop symbol.
            return startCharacter + this.GetDataToEncode(this.data + checkSumCharacter) + stopCharacter;
        }
    }
}
