/*
 * Encodes a digit string as an interleaved barcode by turning each pair of digits into one
 * character whose code point is the pair's value. Initialize fills the symbol settings and a table
 * of 100 pair patterns keyed by the characters with codes 0 through 99. It also adds separate
 * start and stop entries at codes 254 and 255. GetBarcodeSymbols appends any checksum characters
 * to the data, passes the result to GetDataToEncode for pairing, and wraps it in the start and
 * stop characters when those are shown. The table keys and the characters built by GetDataToEncode
 * must stay in step, since each pair's character is one of the table's keys.
 */
using System.Text;
using System.Linq;
using MivaFen.NetCore;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Interleaved 2 of 5 barcode.
    /// </summary>
    public class PdfCode25InterleavedBarcode : PdfCode25Barcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode25InterleavedBarcode"/> class.
        /// </summary>
        public PdfCode25InterleavedBarcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode25InterleavedBarcode"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public PdfCode25InterleavedBarcode(string data)
            : base(data)
        {
        }

        #region methods
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            // Start and stop use codes 254 and 255, which the pair table never reaches; these two
            // values must match the keys of the last two table entries.
            startSymbol = '\u00FE';
            stopSymbol = '\u00FF';
            // Only the ten digit characters are listed here, while the table below is keyed by the
            // pair characters built in GetDataToEncode, so the two sets differ.
            allowedSymbols = "0123456789";
            intercharacterGapSize = 0;
            wideToNarrowRatio = 3.0;
            // Each pair entry is keyed by the character whose code equals its value, so the pair
            // value 0 maps to '\0' and 9 maps to '\t'; every pair pattern in this table has ten
            // entries.
            symbolBars['\0'] = new BarcodeCharacter('\0', 0, new byte[] { 1, 1, 1, 1, 2, 2, 2, 2, 1, 1 });
            symbolBars['\u0001'] = new BarcodeCharacter('\u0001', 1, new byte[] { 1, 2, 1, 1, 2, 1, 2, 1, 1, 2 });
            symbolBars['\u0002'] = new BarcodeCharacter('\u0002', 2, new byte[] { 1, 1, 1, 2, 2, 1, 2, 1, 1, 2 });
            symbolBars['\u0003'] = new BarcodeCharacter('\u0003', 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1, 1, 1 });
            symbolBars['\u0004'] = new BarcodeCharacter('\u0004', 4, new byte[] { 1, 1, 1, 1, 2, 2, 2, 1, 1, 2 });
            symbolBars['\u0005'] = new BarcodeCharacter('\u0005', 5, new byte[] { 1, 2, 1, 1, 2, 2, 2, 1, 1, 1 });
            symbolBars['\u0006'] = new BarcodeCharacter('\u0006', 6, new byte[] { 1, 1, 1, 2, 2, 2, 2, 1, 1, 1 });
            symbolBars['\u0007'] = new BarcodeCharacter('\u0007', 7, new byte[] { 1, 1, 1, 1, 2, 1, 2, 2, 1, 2 });
            symbolBars['\b'] = new BarcodeCharacter('\b', 8, new byte[] { 1, 2, 1, 1, 2, 1, 2, 2, 1, 1 });
            symbolBars['\t'] = new BarcodeCharacter('\t', 9, new byte[] { 1, 1, 1, 2, 2, 1, 2, 2, 1, 1 });

            // Values 10 through 19 follow the same rule; keys such as '\n' (10) and '\r' (13) are
            // used only as code points and carry no text meaning here.
            symbolBars['\n'] = new BarcodeCharacter('\n', 10, new byte[] { 2, 1, 1, 1, 1, 2, 1, 2, 2, 1 });
            symbolBars['\u000b'] = new BarcodeCharacter('\u000b', 11, new byte[] { 2, 2, 1, 1, 1, 1, 1, 1, 2, 2 });
            symbolBars['\f'] = new BarcodeCharacter('\f', 12, new byte[] { 2, 1, 1, 2, 1, 1, 1, 1, 2, 2 });
            symbolBars['\r'] = new BarcodeCharacter('\r', 13, new byte[] { 2, 2, 1, 2, 1, 1, 1, 1, 2, 1 });
            symbolBars['\u000e'] = new BarcodeCharacter('\u000e', 14, new byte[] { 2, 1, 1, 1, 1, 2, 1, 1, 2, 2 });
            symbolBars['\u000f'] = new BarcodeCharacter('\u000f', 15, new byte[] { 2, 2, 1, 1, 1, 2, 1, 1, 2, 1 });
            symbolBars['\u0010'] = new BarcodeCharacter('\u0010', 16, new byte[] { 2, 1, 1, 2, 1, 2, 1, 1, 2, 1 });
            symbolBars['\u0011'] = new BarcodeCharacter('\u0011', 17, new byte[] { 2, 1, 1, 1, 1, 1, 1, 2, 2, 2 });
            symbolBars['\u0012'] = new BarcodeCharacter('\u0012', 18, new byte[] { 2, 2, 1, 1, 1, 1, 1, 2, 2, 1 });
            symbolBars['\u0013'] = new BarcodeCharacter('\u0013', 19, new byte[] { 2, 1, 1, 2, 1, 1, 1, 2, 2, 1 });

            // Each block of ten entries covers the next ten pair values, so this block holds
            // values 20 through 29 in order.
            symbolBars['\u0014'] = new BarcodeCharacter('\u0014', 20, new byte[] { 1, 1, 2, 1, 1, 2, 1, 2, 2, 1 });
            symbolBars['\u0015'] = new BarcodeCharacter('\u0015', 21, new byte[] { 1, 2, 2, 1, 1, 1, 1, 1, 2, 2 });
            symbolBars['\u0016'] = new BarcodeCharacter('\u0016', 22, new byte[] { 1, 1, 2, 2, 1, 1, 1, 1, 2, 2 });
            symbolBars['\u0017'] = new BarcodeCharacter('\u0017', 23, new byte[] { 1, 2, 2, 2, 1, 1, 1, 1, 2, 1 });
            symbolBars['\u0018'] = new BarcodeCharacter('\u0018', 24, new byte[] { 1, 1, 2, 1, 1, 2, 1, 1, 2, 2 });
            symbolBars['\u0019'] = new BarcodeCharacter('\u0019', 25, new byte[] { 1, 2, 2, 1, 1, 2, 1, 1, 2, 1 });
            symbolBars['\u001a'] = new BarcodeCharacter('\u001a', 26, new byte[] { 1, 1, 2, 2, 1, 2, 1, 1, 2, 1 });
            symbolBars['\u001b'] = new BarcodeCharacter('\u001b', 27, new byte[] { 1, 1, 2, 1, 1, 1, 1, 2, 2, 2 });
            symbolBars['\u001c'] = new BarcodeCharacter('\u001c', 28, new byte[] { 1, 2, 2, 1, 1, 1, 1, 2, 2, 1 });
            symbolBars['\u001d'] = new BarcodeCharacter('\u001d', 29, new byte[] { 1, 1, 2, 2, 1, 1, 1, 2, 2, 1 });

            symbolBars['\u001e'] = new BarcodeCharacter('\u001e', 30, new byte[] { 2, 1, 2, 1, 1, 2, 1, 2, 1, 1 });
            symbolBars['\u001f'] = new BarcodeCharacter('\u001f', 31, new byte[] { 2, 2, 2, 1, 1, 1, 1, 1, 1, 2 });
            // From value 32 onward the keys are printable characters, but the rule is unchanged: '
            // ' is simply the entry for the pair value 32.
            symbolBars[' '] = new BarcodeCharacter(' ', 32, new byte[] { 2, 1, 2, 2, 1, 1, 1, 1, 1, 2 });
            symbolBars['!'] = new BarcodeCharacter('!', 33, new byte[] { 2, 2, 2, 2, 1, 1, 1, 1, 1, 1 });
            symbolBars['\"'] = new BarcodeCharacter('\"', 34, new byte[] { 2, 1, 2, 1, 1, 2, 1, 1, 1, 2 });
            symbolBars['#'] = new BarcodeCharacter('#', 35, new byte[] { 2, 2, 2, 1, 1, 2, 1, 1, 1, 1 });
            symbolBars['$'] = new BarcodeCharacter('$', 36, new byte[] { 2, 1, 2, 2, 1, 2, 1, 1, 1, 1 });
            symbolBars['%'] = new BarcodeCharacter('%', 37, new byte[] { 2, 1, 2, 1, 1, 1, 1, 2, 1, 2 });
            symbolBars['&'] = new BarcodeCharacter('&', 38, new byte[] { 2, 2, 2, 1, 1, 1, 1, 2, 1, 1 });
            symbolBars['\''] = new BarcodeCharacter('\'', 39, new byte[] { 2, 1, 2, 2, 1, 1, 1, 2, 1, 1 });

            symbolBars['('] = new BarcodeCharacter('(', 40, new byte[] { 1, 1, 1, 1, 2, 2, 1, 2, 2, 1 });
            symbolBars[')'] = new BarcodeCharacter(')', 41, new byte[] { 1, 2, 1, 1, 2, 1, 1, 1, 2, 2 });
            symbolBars['*'] = new BarcodeCharacter('*', 42, new byte[] { 1, 1, 1, 2, 2, 1, 1, 1, 2, 2 });
            symbolBars['+'] = new BarcodeCharacter('+', 43, new byte[] { 1, 2, 1, 2, 2, 1, 1, 1, 2, 1 });
            symbolBars[','] = new BarcodeCharacter(',', 44, new byte[] { 1, 1, 1, 1, 2, 2, 1, 1, 2, 2 });
            symbolBars['-'] = new BarcodeCharacter('-', 45, new byte[] { 1, 2, 1, 1, 2, 2, 1, 1, 2, 1 });
            symbolBars['.'] = new BarcodeCharacter('.', 46, new byte[] { 1, 1, 1, 2, 2, 2, 1, 1, 2, 1 });
            symbolBars['/'] = new BarcodeCharacter('/', 47, new byte[] { 1, 1, 1, 1, 2, 1, 1, 2, 2, 2 });
            // The key '0' here is the pair value 48, not the digit zero, so the input digits "48"
            // select this entry while the input pair "00" selects '\0'.
            symbolBars['0'] = new BarcodeCharacter('0', 48, new byte[] { 1, 2, 1, 1, 2, 1, 1, 2, 2, 1 });
            symbolBars['1'] = new BarcodeCharacter('1', 49, new byte[] { 1, 1, 1, 2, 2, 1, 1, 2, 2, 1 });

            symbolBars['2'] = new BarcodeCharacter('2', 50, new byte[] { 2, 1, 1, 1, 2, 2, 1, 2, 1, 1 });
            symbolBars['3'] = new BarcodeCharacter('3', 51, new byte[] { 2, 2, 1, 1, 2, 1, 1, 1, 1, 2 });
            symbolBars['4'] = new BarcodeCharacter('4', 52, new byte[] { 2, 1, 1, 2, 2, 1, 1, 1, 1, 2 });
            symbolBars['5'] = new BarcodeCharacter('5', 53, new byte[] { 2, 2, 1, 2, 2, 1, 1, 1, 1, 1 });
            symbolBars['6'] = new BarcodeCharacter('6', 54, new byte[] { 2, 1, 1, 1, 2, 2, 1, 1, 1, 2 });
            symbolBars['7'] = new BarcodeCharacter('7', 55, new byte[] { 2, 2, 1, 1, 2, 2, 1, 1, 1, 1 });
            symbolBars['8'] = new BarcodeCharacter('8', 56, new byte[] { 2, 1, 1, 2, 2, 2, 1, 1, 1, 1 });
            symbolBars['9'] = new BarcodeCharacter('9', 57, new byte[] { 2, 1, 1, 1, 2, 1, 1, 2, 1, 2 });
            symbolBars[':'] = new BarcodeCharacter(':', 58, new byte[] { 2, 2, 1, 1, 2, 1, 1, 2, 1, 1 });
            symbolBars[';'] = new BarcodeCharacter(';', 59, new byte[] { 2, 1, 1, 2, 2, 1, 1, 2, 1, 1 });

            symbolBars['<'] = new BarcodeCharacter('<', 60, new byte[] { 1, 1, 2, 1, 2, 2, 1, 2, 1, 1 });
            symbolBars['='] = new BarcodeCharacter('=', 61, new byte[] { 1, 2, 2, 1, 2, 1, 1, 1, 1, 2 });
            symbolBars['>'] = new BarcodeCharacter('>', 62, new byte[] { 1, 1, 2, 2, 2, 1, 1, 1, 1, 2 });
            symbolBars['?'] = new BarcodeCharacter('?', 63, new byte[] { 1, 2, 2, 2, 2, 1, 1, 1, 1, 1 });
            symbolBars['@'] = new BarcodeCharacter('@', 64, new byte[] { 1, 1, 2, 1, 2, 2, 1, 1, 1, 2 });
            symbolBars['A'] = new BarcodeCharacter('A', 65, new byte[] { 1, 2, 2, 1, 2, 2, 1, 1, 1, 1 });
            symbolBars['B'] = new BarcodeCharacter('B', 66, new byte[] { 1, 1, 2, 2, 2, 2, 1, 1, 1, 1 });
            symbolBars['C'] = new BarcodeCharacter('C', 67, new byte[] { 1, 1, 2, 1, 2, 1, 1, 2, 1, 2 });
            symbolBars['D'] = new BarcodeCharacter('D', 68, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2, 1, 1 });
            symbolBars['E'] = new BarcodeCharacter('E', 69, new byte[] { 1, 1, 2, 2, 2, 1, 1, 2, 1, 1 });
            symbolBars['F'] = new BarcodeCharacter('F', 70, new byte[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 1 });
            symbolBars['G'] = new BarcodeCharacter('G', 71, new byte[] { 1, 2, 1, 1, 1, 1, 2, 1, 2, 2 });
            symbolBars['H'] = new BarcodeCharacter('H', 72, new byte[] { 1, 1, 1, 2, 1, 1, 2, 1, 2, 2 });
            symbolBars['I'] = new BarcodeCharacter('I', 73, new byte[] { 1, 2, 1, 2, 1, 1, 2, 1, 2, 1 });
            symbolBars['J'] = new BarcodeCharacter('J', 74, new byte[] { 1, 1, 1, 1, 1, 2, 2, 1, 2, 2 });
            symbolBars['K'] = new BarcodeCharacter('K', 75, new byte[] { 1, 2, 1, 1, 1, 2, 2, 1, 2, 1 });
            symbolBars['L'] = new BarcodeCharacter('L', 76, new byte[] { 1, 1, 1, 2, 1, 2, 2, 1, 2, 1 });
            symbolBars['M'] = new BarcodeCharacter('M', 77, new byte[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 });
            symbolBars['N'] = new BarcodeCharacter('N', 78, new byte[] { 1, 2, 1, 1, 1, 1, 2, 2, 2, 1 });
            symbolBars['O'] = new BarcodeCharacter('O', 79, new byte[] { 1, 1, 1, 2, 1, 1, 2, 2, 2, 1 });

            symbolBars['P'] = new BarcodeCharacter('P', 80, new byte[] { 2, 1, 1, 1, 1, 2, 2, 2, 1, 1 });
            symbolBars['Q'] = new BarcodeCharacter('Q', 81, new byte[] { 2, 2, 1, 1, 1, 1, 2, 1, 1, 2 });
            symbolBars['R'] = new BarcodeCharacter('R', 82, new byte[] { 2, 1, 1, 2, 1, 1, 2, 1, 1, 2 });
            symbolBars['S'] = new BarcodeCharacter('S', 83, new byte[] { 2, 2, 1, 2, 1, 1, 2, 1, 1, 1 });
            symbolBars['T'] = new BarcodeCharacter('T', 84, new byte[] { 2, 1, 1, 1, 1, 2, 2, 1, 1, 2 });
            symbolBars['U'] = new BarcodeCharacter('U', 85, new byte[] { 2, 2, 1, 1, 1, 2, 2, 1, 1, 1 });
            symbolBars['V'] = new BarcodeCharacter('V', 86, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1, 1, 1 });
            symbolBars['W'] = new BarcodeCharacter('W', 87, new byte[] { 2, 1, 1, 1, 1, 1, 2, 2, 1, 2 });
            symbolBars['X'] = new BarcodeCharacter('X', 88, new byte[] { 2, 2, 1, 1, 1, 1, 2, 2, 1, 1 });
            symbolBars['Y'] = new BarcodeCharacter('Y', 89, new byte[] { 2, 1, 1, 2, 1, 1, 2, 2, 1, 1 });

            symbolBars['Z'] = new BarcodeCharacter('Z', 90, new byte[] { 1, 1, 2, 1, 1, 2, 2, 2, 1, 1 });
            symbolBars['['] = new BarcodeCharacter('[', 91, new byte[] { 1, 2, 2, 1, 1, 1, 2, 1, 1, 2 });
            symbolBars['\\'] = new BarcodeCharacter('\\', 92, new byte[] { 1, 1, 2, 2, 1, 1, 2, 1, 1, 2 });
            symbolBars[']'] = new BarcodeCharacter(']', 93, new byte[] { 1, 2, 2, 2, 1, 1, 2, 1, 1, 1 });
            symbolBars['^'] = new BarcodeCharacter('^', 94, new byte[] { 1, 1, 2, 1, 1, 2, 2, 1, 1, 2 });
            symbolBars['_'] = new BarcodeCharacter('_', 95, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1, 1, 1 });
            symbolBars['`'] = new BarcodeCharacter('`', 96, new byte[] { 1, 1, 2, 2, 1, 2, 2, 1, 1, 1 });
            // The entries 'a', 'b' and 'c' (97 to 99) close the pair table; 99 is the largest
            // value two decimal digits can give, so no higher pair key is needed.
            symbolBars['a'] = new BarcodeCharacter('a', 97, new byte[] { 1, 1, 2, 1, 1, 1, 2, 2, 1, 2 });
            symbolBars['b'] = new BarcodeCharacter('b', 98, new byte[] { 1, 2, 2, 1, 1, 1, 2, 2, 1, 1 });
            symbolBars['c'] = new BarcodeCharacter('c', 99, new byte[] { 1, 1, 2, 2, 1, 1, 2, 2, 1, 1 });

            // The start entry sits at code 254 and the stop entry below at 255, outside 0 to 99,
            // so neither can collide with a pair character; both carry the value 0 and have four
            // and three pattern entries instead of ten.
            symbolBars['\u00FE'] = new BarcodeCharacter('\u00FE', 0, new byte[] { 1, 1, 1, 1 });
            symbolBars['\u00FF'] = new BarcodeCharacter('\u00FF', 0, new byte[] { 2, 1, 1 });
        }

        /// <summary>
        /// Responds to the encode event, which composes the barcode symbols.
        /// </summary>
        /// <returns>The barcode symbols.</returns>
        /// <remarks>
        /// The symbols are not just the actual encoded messasge.
        /// Rather, they also include additional data such as start and end codes, and in some instances,
        /// the actual human-readable version of some of the bits. Some barcodes also include their own check digits.
        /// </remarks>
        protected override string GetBarcodeSymbols()
        {
            string codeBegin = (startSymbol == 0 || !showStartStopCharacters) ? "" : new string(this.startSymbol, 1);
            string codeStop = (stopSymbol == 0 || !showStartStopCharacters) ? "" : new string(this.stopSymbol, 1);
            // Checksum characters are appended to the data before pairing, so they join the digit
            // pairs and count toward the odd-length check in GetDataToEncode; a null result adds
            // nothing.
            var checkSums = GetCheckSumSymbols();
            string addtitionalSymbols = "";
            if (checkSums != null)
            {
                // The characters are added in array order, so the first checksum character sits
                // directly after the last data digit.
                for (int i = 0; i < checkSums.Length; i++)
                {
                    addtitionalSymbols += checkSums[i];
                }
            }

            // Concatenating a null data field with a string gives that string, so null data with
            // no checksum reaches GetDataToEncode as an empty string and yields no pair
            // characters.
            var code = GetDataToEncode(data + addtitionalSymbols);

            return codeBegin + code + codeStop;
        }

        /// <summary>
        /// the format of the symbol. used by the barcode reader
        /// </summary>
        /// <returns>Return the format of the symbol representing a barcode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder builder = new StringBuilder();
            string datas = originalData;
            // An odd digit count gets a leading "0" so every character is built from exactly two
            // digits; "123" becomes "0123" and yields codes 1 and 23. Because the zero goes in
            // front, it changes the first pair rather than the last. A null originalData fails
            // here on Length.
            if (datas.Length % 2 == 1)
            {
                datas = "0" + datas;
            }
            // The index steps by two and the length is even after padding, so Substring(index, 2)
            // always has two characters available; an empty string skips the loop and returns an
            // empty string.
            for (int index = 0; index < datas.Length; index += 2)
            {
                char val_ = (char)int.Parse(datas.Substring(index, 2));
                builder.Append(val_);
            }
            // The result has one character per digit pair, so six digits give three characters,
            // and contains no start or stop characters, which GetBarcodeSymbols adds.
            return builder.ToString();
        }
        #endregion

    }
}
