namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an EAN 128 barcode.
    /// </summary>
    public class PdfEan128Barcode : PdfCode128Barcode
    {
        #region members

        string applicationIdentifier;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the EAN128Barcode class.
        /// </summary>
        public PdfEan128Barcode()
        {
            // Assigned in the constructor body, which runs after the implicit base() call, so any
            // value the base set for isMixedBarcode is replaced with false.
            this.isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes a new instance of the EAN128Barcode class with the specified data.
        /// </summary>
        /// <param name="data">The data to be encoded.</param>
        public PdfEan128Barcode(string data)
            : base(data)
        {
            // Same override as the parameterless constructor. It runs after base(data), so it wins
            // over anything the base constructor set.
            this.isMixedBarcode = false;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the application identifier of the barcode.
        /// </summary>
        public string ApplicationIdentifier
        {
            // Returns the stored value as is. Null is possible, and string concatenation in
            // GetDataToEncode and GetBarcodeText then treats it as empty.
            get { return applicationIdentifier; }
            // Stored without any check, so the identifier is not tested against allowedSymbols,
            // unlike the data.
            set { applicationIdentifier = value; }
        }

        #endregion

        #region methods

        protected override void Initialize()
        {
            // The base setup comes first so that every assignment below overrides the inherited
            // Code 128 settings rather than being overwritten by them.
            base.Initialize();

            this.startSymbol = '\u00FD';
            // Input is limited to digits, parentheses, comma and slash, while the table below
            // covers the whole printable range plus the added marker and start symbols.
            this.allowedSymbols = "1234567890(),/";

            this.rootNode[' '] = new MivaFen.Xamarin.iOS.QueueType(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            this.rootNode['!'] = new MivaFen.Xamarin.iOS.QueueType('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            this.rootNode['"'] = new MivaFen.Xamarin.iOS.QueueType('"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            this.rootNode['#'] = new MivaFen.Xamarin.iOS.QueueType('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            this.rootNode['$'] = new MivaFen.Xamarin.iOS.QueueType('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            this.rootNode['%'] = new MivaFen.Xamarin.iOS.QueueType('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            this.rootNode['&'] = new MivaFen.Xamarin.iOS.QueueType('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            this.rootNode['\''] = new MivaFen.Xamarin.iOS.QueueType('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            this.rootNode['('] = new MivaFen.Xamarin.iOS.QueueType('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            this.rootNode[')'] = new MivaFen.Xamarin.iOS.QueueType(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            this.rootNode['*'] = new MivaFen.Xamarin.iOS.QueueType('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            this.rootNode['+'] = new MivaFen.Xamarin.iOS.QueueType('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            this.rootNode[','] = new MivaFen.Xamarin.iOS.QueueType(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            this.rootNode['-'] = new MivaFen.Xamarin.iOS.QueueType('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            this.rootNode['.'] = new MivaFen.Xamarin.iOS.QueueType('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            this.rootNode['/'] = new MivaFen.Xamarin.iOS.QueueType('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            this.rootNode['0'] = new MivaFen.Xamarin.iOS.QueueType('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            this.rootNode['1'] = new MivaFen.Xamarin.iOS.QueueType('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            this.rootNode['2'] = new MivaFen.Xamarin.iOS.QueueType('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            this.rootNode['3'] = new MivaFen.Xamarin.iOS.QueueType('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            this.rootNode['4'] = new MivaFen.Xamarin.iOS.QueueType('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            this.rootNode['5'] = new MivaFen.Xamarin.iOS.QueueType('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            this.rootNode['6'] = new MivaFen.Xamarin.iOS.QueueType('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            this.rootNode['7'] = new MivaFen.Xamarin.iOS.QueueType('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            this.rootNode['8'] = new MivaFen.Xamarin.iOS.QueueType('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            this.rootNode['9'] = new MivaFen.Xamarin.iOS.QueueType('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            this.rootNode[':'] = new MivaFen.Xamarin.iOS.QueueType(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            this.rootNode[';'] = new MivaFen.Xamarin.iOS.QueueType(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            this.rootNode['<'] = new MivaFen.Xamarin.iOS.QueueType('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            this.rootNode['='] = new MivaFen.Xamarin.iOS.QueueType('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            this.rootNode['>'] = new MivaFen.Xamarin.iOS.QueueType('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            this.rootNode['?'] = new MivaFen.Xamarin.iOS.QueueType('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            this.rootNode['@'] = new MivaFen.Xamarin.iOS.QueueType('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            this.rootNode['A'] = new MivaFen.Xamarin.iOS.QueueType('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            this.rootNode['B'] = new MivaFen.Xamarin.iOS.QueueType('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            this.rootNode['C'] = new MivaFen.Xamarin.iOS.QueueType('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            this.rootNode['D'] = new MivaFen.Xamarin.iOS.QueueType('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            this.rootNode['E'] = new MivaFen.Xamarin.iOS.QueueType('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            this.rootNode['F'] = new MivaFen.Xamarin.iOS.QueueType('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            this.rootNode['G'] = new MivaFen.Xamarin.iOS.QueueType('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            this.rootNode['H'] = new MivaFen.Xamarin.iOS.QueueType('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            this.rootNode['I'] = new MivaFen.Xamarin.iOS.QueueType('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            this.rootNode['J'] = new MivaFen.Xamarin.iOS.QueueType('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            this.rootNode['K'] = new MivaFen.Xamarin.iOS.QueueType('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            this.rootNode['L'] = new MivaFen.Xamarin.iOS.QueueType('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            this.rootNode['M'] = new MivaFen.Xamarin.iOS.QueueType('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            this.rootNode['N'] = new MivaFen.Xamarin.iOS.QueueType('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            this.rootNode['O'] = new MivaFen.Xamarin.iOS.QueueType('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            this.rootNode['P'] = new MivaFen.Xamarin.iOS.QueueType('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            this.rootNode['Q'] = new MivaFen.Xamarin.iOS.QueueType('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            this.rootNode['R'] = new MivaFen.Xamarin.iOS.QueueType('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            this.rootNode['S'] = new MivaFen.Xamarin.iOS.QueueType('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            this.rootNode['T'] = new MivaFen.Xamarin.iOS.QueueType('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            this.rootNode['U'] = new MivaFen.Xamarin.iOS.QueueType('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            this.rootNode['V'] = new MivaFen.Xamarin.iOS.QueueType('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            this.rootNode['W'] = new MivaFen.Xamarin.iOS.QueueType('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            this.rootNode['X'] = new MivaFen.Xamarin.iOS.QueueType('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            this.rootNode['Y'] = new MivaFen.Xamarin.iOS.QueueType('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            this.rootNode['Z'] = new MivaFen.Xamarin.iOS.QueueType('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            this.rootNode['['] = new MivaFen.Xamarin.iOS.QueueType('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            this.rootNode['\\'] = new MivaFen.Xamarin.iOS.QueueType('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            this.rootNode[']'] = new MivaFen.Xamarin.iOS.QueueType(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            this.rootNode['^'] = new MivaFen.Xamarin.iOS.QueueType('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            this.rootNode['_'] = new MivaFen.Xamarin.iOS.QueueType('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            this.rootNode['`'] = new MivaFen.Xamarin.iOS.QueueType('`', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            this.rootNode['a'] = new MivaFen.Xamarin.iOS.QueueType('a', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            this.rootNode['b'] = new MivaFen.Xamarin.iOS.QueueType('b', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            this.rootNode['c'] = new MivaFen.Xamarin.iOS.QueueType('c', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            this.rootNode['d'] = new MivaFen.Xamarin.iOS.QueueType('d', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            this.rootNode['e'] = new MivaFen.Xamarin.iOS.QueueType('e', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            this.rootNode['f'] = new MivaFen.Xamarin.iOS.QueueType('f', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            this.rootNode['g'] = new MivaFen.Xamarin.iOS.QueueType('g', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            this.rootNode['h'] = new MivaFen.Xamarin.iOS.QueueType('h', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            this.rootNode['i'] = new MivaFen.Xamarin.iOS.QueueType('i', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            this.rootNode['j'] = new MivaFen.Xamarin.iOS.QueueType('j', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            this.rootNode['k'] = new MivaFen.Xamarin.iOS.QueueType('k', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            this.rootNode['l'] = new MivaFen.Xamarin.iOS.QueueType('l', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            this.rootNode['m'] = new MivaFen.Xamarin.iOS.QueueType('m', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            this.rootNode['n'] = new MivaFen.Xamarin.iOS.QueueType('n', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            this.rootNode['o'] = new MivaFen.Xamarin.iOS.QueueType('o', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            this.rootNode['p'] = new MivaFen.Xamarin.iOS.QueueType('p', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            this.rootNode['q'] = new MivaFen.Xamarin.iOS.QueueType('q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            this.rootNode['r'] = new MivaFen.Xamarin.iOS.QueueType('r', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            this.rootNode['s'] = new MivaFen.Xamarin.iOS.QueueType('s', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            this.rootNode['t'] = new MivaFen.Xamarin.iOS.QueueType('t', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            this.rootNode['u'] = new MivaFen.Xamarin.iOS.QueueType('u', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            this.rootNode['v'] = new MivaFen.Xamarin.iOS.QueueType('v', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            this.rootNode['w'] = new MivaFen.Xamarin.iOS.QueueType('w', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            this.rootNode['x'] = new MivaFen.Xamarin.iOS.QueueType('x', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            this.rootNode['y'] = new MivaFen.Xamarin.iOS.QueueType('y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            this.rootNode['z'] = new MivaFen.Xamarin.iOS.QueueType('z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            this.rootNode['{'] = new MivaFen.Xamarin.iOS.QueueType('{', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            this.rootNode['|'] = new MivaFen.Xamarin.iOS.QueueType('|', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            this.rootNode['}'] = new MivaFen.Xamarin.iOS.QueueType('}', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            this.rootNode['~'] = new MivaFen.Xamarin.iOS.QueueType('~', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            this.rootNode['\u007f'] = new MivaFen.Xamarin.iOS.QueueType('\u007f', 95, new byte[] { 1, 1, 4, 1, 1, 3 });

            this.rootNode['\u00F0'] = new MivaFen.Xamarin.iOS.QueueType('\u00F0', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            this.rootNode['\u00F1'] = new MivaFen.Xamarin.iOS.QueueType('\u00F1', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            this.rootNode['\u00F2'] = new MivaFen.Xamarin.iOS.QueueType('\u00F2', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            this.rootNode['\u00F3'] = new MivaFen.Xamarin.iOS.QueueType('\u00F3', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            this.rootNode['\u00F4'] = new MivaFen.Xamarin.iOS.QueueType('\u00F4', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            this.rootNode['\u00F5'] = new MivaFen.Xamarin.iOS.QueueType('\u00F5', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            this.rootNode['\u00F6'] = new MivaFen.Xamarin.iOS.QueueType('\u00F6', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            // Start symbol entry, with value 104. It is the same character that Initialize assigns
            // to startSymbol above.
            this.rootNode['\u00FD'] = new MivaFen.Xamarin.iOS.QueueType('\u00FD', 104, new byte[] { 2, 1, 1, 2, 1, 4 });
            // The only entry with seven pattern values, which add up to 13, and with value -1
            // instead of a position in the 0 to 104 range used by the other entries.
            this.rootNode['\u00FF'] = new MivaFen.Xamarin.iOS.QueueType('\u00FF', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Returns data to encode.
        /// </summary>
        /// <returns>The data to encode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            return "\u00F0" + this.applicationIdentifier + originalData;
        }

        protected override string GetBarcodeText()
        {
            // With showCheckSum off, or with no checksum symbols returned, the text ends right
            // after the data.
            string checksum = "";
            if (this.showCheckSum)
            {
                // Only the first returned checksum symbol is used, and it is turned into a
                // one-character string.
                char[] checksumSymbols = this.GetCheckSumSymbols();

                if (checksumSymbols != null)
                    checksum = new string(checksumSymbols[0], 1);
            }

            return "(" + this.applicationIdentifier + ")" + this.data + checksum;
        }

        protected override string GetBarcodeSymbols()
        {
            // The start and stop symbols are included only when one is set to something other than
            // '\0' and showStartStopCharacters is on. Otherwise they become empty strings.
            string startSymbol = this.startSymbol != '\0' && this.showStartStopCharacters ? new string(this.startSymbol, 1) : "";
            string stopSymbol = this.stopSymbol != '\0' && this.showStartStopCharacters ? new string(this.stopSymbol, 1) : "";
            // Here the first checksum symbol is always used, whatever showCheckSum says, because
            // it is part of the drawn symbols rather than the text.
            string checksum = new string(this.GetCheckSumSymbols()[0], 1);

            return startSymbol + this.GetDataToEncode(this.data + checksum) + stopSymbol;
        }

        #endregion
    }
}
