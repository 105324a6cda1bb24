/*
 * Builds EAN-128 on top of the Code 128 base. It swaps in its own start symbol, allowed characters
 * and symbol table, then prefixes every encoded payload with PdfCharSets.CharSetC and the
 * application identifier. GetBarcodeSymbols assembles the start symbol, the prefixed data followed
 * by one check symbol, and the stop symbol. GetBarcodeText shows the identifier in parentheses
 * before the data. ApplicationIdentifier is plain state read by both paths, so it has to be set
 * before symbols or text are produced.
 */
using System;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the EAN-128 barcode.
    /// </summary>
    public class PdfEan128Barcode : PdfCode128Barcode
    {
        /// <summary>
        /// The application identifier
        /// </summary>
        private string applicationIdentifier;

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        public PdfEan128Barcode()
            : base()
        {
            // Runs after the base constructor has finished, so it overrides whatever value the
            // base left in isMixedBarcode. The other constructor repeats the same assignment.
            this.isMixedBarcode = false;
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="data">Barcode data</param>
        public PdfEan128Barcode(string data)
            : base(data)
        {
            this.isMixedBarcode = false;
        }

        /// <summary>
        /// Gets or sets the application identifier.
        /// </summary>
        /// <value>The application identifier.</value>
        public string ApplicationIdentifier 
        { 
            get 
            { 
                return this.applicationIdentifier; 
            } 
            
            set 
            { 
                this.applicationIdentifier = value; 
            } 
        }

        /// <summary>
        /// Initializes barcode properties
        /// </summary>
        protected override void Initialize()
        {
            // Base setup runs first, and then the start symbol, the allowed set and the table
            // entries below overwrite it. This method never assigns stopSymbol, so whatever the
            // base leaves there is kept.
            base.Initialize();
            this.startSymbol = 'ý';
            // Unlike the table below, this string lists 'ý' and 'ÿ' but none of 'ð' to 'ö'.
            this.allowedSymbols = @" !""#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\]^_`abcdefghijklmnopqrstuvwxyz{|}~☺☻♥♦♣♠•◘○ýÿ";

            // From ' ' to '\x7f', the value argument is the character code minus 32. For example,
            // 'A' (65) carries 33 and '\x7f' (127) carries 95. Each of these patterns has six
            // entries.
            this.activeLock[' '] = new ComponentSet(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            this.activeLock['!'] = new ComponentSet('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            this.activeLock['\"'] = new ComponentSet('\"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            this.activeLock['#'] = new ComponentSet('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            this.activeLock['$'] = new ComponentSet('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            this.activeLock['%'] = new ComponentSet('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            this.activeLock['&'] = new ComponentSet('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            this.activeLock['\''] = new ComponentSet('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            this.activeLock['('] = new ComponentSet('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            this.activeLock[')'] = new ComponentSet(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            this.activeLock['*'] = new ComponentSet('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            this.activeLock['+'] = new ComponentSet('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            this.activeLock[','] = new ComponentSet(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            this.activeLock['-'] = new ComponentSet('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            this.activeLock['.'] = new ComponentSet('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            this.activeLock['/'] = new ComponentSet('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            this.activeLock['0'] = new ComponentSet('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            this.activeLock['1'] = new ComponentSet('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            this.activeLock['2'] = new ComponentSet('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            this.activeLock['3'] = new ComponentSet('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            this.activeLock['4'] = new ComponentSet('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            this.activeLock['5'] = new ComponentSet('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            this.activeLock['6'] = new ComponentSet('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            this.activeLock['7'] = new ComponentSet('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            this.activeLock['8'] = new ComponentSet('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            this.activeLock['9'] = new ComponentSet('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            this.activeLock[':'] = new ComponentSet(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            this.activeLock[';'] = new ComponentSet(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            this.activeLock['<'] = new ComponentSet('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            this.activeLock['='] = new ComponentSet('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            this.activeLock['>'] = new ComponentSet('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            this.activeLock['?'] = new ComponentSet('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            this.activeLock['@'] = new ComponentSet('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            this.activeLock['A'] = new ComponentSet('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            this.activeLock['B'] = new ComponentSet('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            this.activeLock['C'] = new ComponentSet('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            this.activeLock['D'] = new ComponentSet('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            this.activeLock['E'] = new ComponentSet('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            this.activeLock['F'] = new ComponentSet('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            this.activeLock['G'] = new ComponentSet('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            this.activeLock['H'] = new ComponentSet('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            this.activeLock['I'] = new ComponentSet('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            this.activeLock['J'] = new ComponentSet('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            this.activeLock['K'] = new ComponentSet('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            this.activeLock['L'] = new ComponentSet('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            this.activeLock['M'] = new ComponentSet('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            this.activeLock['N'] = new ComponentSet('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            this.activeLock['O'] = new ComponentSet('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            this.activeLock['P'] = new ComponentSet('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            this.activeLock['Q'] = new ComponentSet('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            this.activeLock['R'] = new ComponentSet('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            this.activeLock['S'] = new ComponentSet('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            this.activeLock['T'] = new ComponentSet('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            this.activeLock['U'] = new ComponentSet('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            this.activeLock['V'] = new ComponentSet('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            this.activeLock['W'] = new ComponentSet('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            this.activeLock['X'] = new ComponentSet('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            this.activeLock['Y'] = new ComponentSet('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            this.activeLock['Z'] = new ComponentSet('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            this.activeLock['['] = new ComponentSet('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            this.activeLock['\\'] = new ComponentSet('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            this.activeLock[']'] = new ComponentSet(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            this.activeLock['^'] = new ComponentSet('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            this.activeLock['_'] = new ComponentSet('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            this.activeLock['`'] = new ComponentSet('`', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            this.activeLock['a'] = new ComponentSet('a', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            this.activeLock['b'] = new ComponentSet('b', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            this.activeLock['c'] = new ComponentSet('c', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            this.activeLock['d'] = new ComponentSet('d', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            this.activeLock['e'] = new ComponentSet('e', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            this.activeLock['f'] = new ComponentSet('f', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            this.activeLock['g'] = new ComponentSet('g', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            this.activeLock['h'] = new ComponentSet('h', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            this.activeLock['i'] = new ComponentSet('i', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            this.activeLock['j'] = new ComponentSet('j', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            this.activeLock['k'] = new ComponentSet('k', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            this.activeLock['l'] = new ComponentSet('l', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            this.activeLock['m'] = new ComponentSet('m', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            this.activeLock['n'] = new ComponentSet('n', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            this.activeLock['o'] = new ComponentSet('o', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            this.activeLock['p'] = new ComponentSet('p', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            this.activeLock['q'] = new ComponentSet('q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            this.activeLock['r'] = new ComponentSet('r', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            this.activeLock['s'] = new ComponentSet('s', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            this.activeLock['t'] = new ComponentSet('t', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            this.activeLock['u'] = new ComponentSet('u', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            this.activeLock['v'] = new ComponentSet('v', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            this.activeLock['w'] = new ComponentSet('w', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            this.activeLock['x'] = new ComponentSet('x', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            this.activeLock['y'] = new ComponentSet('y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            this.activeLock['z'] = new ComponentSet('z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            this.activeLock['{'] = new ComponentSet('{', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            this.activeLock['|'] = new ComponentSet('|', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            this.activeLock['}'] = new ComponentSet('}', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            this.activeLock['~'] = new ComponentSet('~', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            this.activeLock['\x7f'] = new ComponentSet('\x7f', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            // The 'ð' to 'ö' entries take values 96 to 102, but in an order that does not follow
            // their character codes. Each value must be read from its own line rather than
            // inferred from position.
            this.activeLock['ð'] = new ComponentSet('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            this.activeLock['ñ'] = new ComponentSet('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            this.activeLock['ò'] = new ComponentSet('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            this.activeLock['ó'] = new ComponentSet('ó', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            this.activeLock['ô'] = new ComponentSet('ô', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            this.activeLock['õ'] = new ComponentSet('õ', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            this.activeLock['ö'] = new ComponentSet('ö', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            // 'ý' is the start symbol assigned above and carries value 104.
            this.activeLock['ý'] = new ComponentSet('ý', 104, new byte[] { 2, 1, 1, 2, 1, 4 });
            // 'ÿ' differs from every other entry in this table: its pattern has seven entries and
            // its value is -1.
            this.activeLock['ÿ'] = new ComponentSet('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Gets the data string encoded in barcodes
        /// </summary>
        /// <param name="originalData">String which is an arugument of Encode method</param>
        /// <returns>String encoded in barcodes</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // A null identifier concatenates as an empty string. For example, identifier "01" and
            // data "123" give CharSetC followed by "01123".
            return PdfCharSets.CharSetC + this.applicationIdentifier + originalData;
        }

        /// <summary>
        /// Gets the barcode text
        /// </summary>
        /// <returns>Barcode text</returns>
        protected override string GetBarcodeText()
        {
            // Stays empty unless the check sum is both requested through showCheckSum and actually
            // returned.
            var checkSum = "";
            if (this.showCheckSum)
            {
                var checkSumSymbols = this.GetCheckSumSymbols();
                if (checkSumSymbols != null)
                {
                    // Only the first checksum symbol is shown, converted to a one-character
                    // string.
                    checkSum = new string(checkSumSymbols[0], 1);
                }
            }

            // The readable form puts the identifier in parentheses ahead of the raw data, without
            // the CharSetC prefix. For example, identifier "01", data "123" and check 'X' give
            // "(01)123X". A null identifier yields "()" before the data.
            return "(" + this.applicationIdentifier + ")" + this.data + checkSum;
        }

        /// <summary>
        /// Gets barcode sybols
        /// </summary>
        /// <returns>Barcode symbols string</returns>
        protected override string GetBarcodeSymbols()
        {
            // A start or stop symbol of '\0' counts as absent. Both are also dropped whenever
            // showStartStopCharacters is false.
            var startSymbols = (this.startSymbol != '\0' && this.showStartStopCharacters) ? new string(this.startSymbol, 1) : "";
            var stopSymbols = (this.stopSymbol != '\0' && this.showStartStopCharacters) ? new string(this.stopSymbol, 1) : "";
            // Only the first checksum symbol is used. It is appended to the data before the
            // prefixing step, so it ends up after the data rather than before the identifier.
            var checkSymbol = new string(this.GetCheckSumSymbols()[0], 1);
            // Worked example with identifier "01", data "123", check 'X' and start and stop shown:
            // the result is 'ý', then CharSetC, then "01123X", then the stop symbol.
            return startSymbols + this.GetDataToEncode(this.data + checkSymbol) + stopSymbols;
        }
    }
}
