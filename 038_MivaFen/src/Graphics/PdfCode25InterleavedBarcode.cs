/*
 * Encodes numeric data for an interleaved Code 25 barcode by turning each two-digit pair into a
 * single symbol. Initialize fills windowCache with one ten-width pattern for each pair value from
 * 0 to 99, keyed by the char whose code is that value, and adds one start and one stop entry.
 * GetBarcodeSymbols appends any check characters to the data and passes the result to
 * GetDataToEncode, which turns the digit string into pair characters. It then wraps that result in
 * the start and stop characters. Each pair character selects its windowCache entry, so the keys
 * set in Initialize and the char codes GetDataToEncode produces must use the same numbering.
 */
namespace MivaFen.Graphics
{
    using System.Text;
    using MivaFen.Xamarin.Mac;

    /// <summary>
    /// Represents Code 25 Interleaved barcode.
    /// </summary>
    public class PdfCode25InterleavedBarcode : PdfCode25Barcode
    {
        /// <summary>
        /// Initializes new instance of the PdfCode25InterleavedBarcode type.
        /// </summary>
        public PdfCode25InterleavedBarcode()
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfCode25InterleavedBarcode type.
        /// </summary>
        /// <param name="data">The data to encode, numbers only.</param>
        public PdfCode25InterleavedBarcode(string data) 
            : base(data)
        {
        }

        /// <summary>
        /// Initializes encoding windows.
        /// </summary>
        protected override void Initialize()
        {
            // The start and stop chars have codes above 99, so they share windowCache with the
            // pair entries without clashing. GetBarcodeSymbols adds them only after pairing, so
            // they are never parsed as digits.
            this.startSymbol = 'þ';
            this.stopSymbol = 'ÿ';
            this.allowedSymbols = PdfTextBarcode.DefaultAllowedSymbols;
            // Pattern widths for consecutive symbols follow each other with no extra
            // intercharacter space.
            this.intercharacterGapSize = 0d;
            this.wideToNarrowRatio = 3d;

            // Each pair entry maps the char whose code equals the pair value to a GroupStream that
            // carries the same value and ten widths. The trailing comments give the value for the
            // control-char keys. From 32 upward the keys are the printable chars with those codes,
            // for example '-' is 45 and 'c' is 99. Changing a key here breaks lookups for the pair
            // GetDataToEncode emits for that number.
            this.windowCache['\0'] = new GroupStream('\0', 0, new byte[] { 1, 1, 1, 1, 2, 2, 2, 2, 1, 1 }); // 0
            this.windowCache['\x01'] = new GroupStream('\x01', 1, new byte[] { 1, 2, 1, 1, 2, 1, 2, 1, 1, 2 }); // 1
            this.windowCache['\x02'] = new GroupStream('\x02', 2, new byte[] { 1, 1, 1, 2, 2, 1, 2, 1, 1, 2 }); // 2
            this.windowCache['\x03'] = new GroupStream('\x03', 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1, 1, 1 }); // 3
            this.windowCache['\x04'] = new GroupStream('\x04', 4, new byte[] { 1, 1, 1, 1, 2, 2, 2, 1, 1, 2 }); // 4
            this.windowCache['\x05'] = new GroupStream('\x05', 5, new byte[] { 1, 2, 1, 1, 2, 2, 2, 1, 1, 1 }); // 5
            this.windowCache['\x06'] = new GroupStream('\x06', 6, new byte[] { 1, 1, 1, 2, 2, 2, 2, 1, 1, 1 }); // 6
            this.windowCache['\x07'] = new GroupStream('\x07', 7, new byte[] { 1, 1, 1, 1, 2, 1, 2, 2, 1, 2 }); // 7
            this.windowCache['\x08'] = new GroupStream('\x08', 8, new byte[] { 1, 2, 1, 1, 2, 1, 2, 2, 1, 1 }); // 8
            this.windowCache['\x09'] = new GroupStream('\x09', 9, new byte[] { 1, 1, 1, 2, 2, 1, 2, 2, 1, 1 }); // 9
            this.windowCache['\x0A'] = new GroupStream('\x0A', 10, new byte[] { 2, 1, 1, 1, 1, 2, 1, 2, 2, 1 });
            this.windowCache['\x0B'] = new GroupStream('\x0B', 11, new byte[] { 2, 2, 1, 1, 1, 1, 1, 1, 2, 2 });
            this.windowCache['\x0C'] = new GroupStream('\x0C', 12, new byte[] { 2, 1, 1, 2, 1, 1, 1, 1, 2, 2 });
            this.windowCache['\x0D'] = new GroupStream('\x0D', 13, new byte[] { 2, 2, 1, 2, 1, 1, 1, 1, 2, 1 });
            this.windowCache['\x0E'] = new GroupStream('\x0E', 14, new byte[] { 2, 1, 1, 1, 1, 2, 1, 1, 2, 2 });
            this.windowCache['\x0F'] = new GroupStream('\x0F', 15, new byte[] { 2, 2, 1, 1, 1, 2, 1, 1, 2, 1 });
            this.windowCache['\x10'] = new GroupStream('\x10', 16, new byte[] { 2, 1, 1, 2, 1, 2, 1, 1, 2, 1 });
            this.windowCache['\x11'] = new GroupStream('\x11', 17, new byte[] { 2, 1, 1, 1, 1, 1, 1, 2, 2, 2 });
            this.windowCache['\x12'] = new GroupStream('\x12', 18, new byte[] { 2, 2, 1, 1, 1, 1, 1, 2, 2, 1 });
            this.windowCache['\x13'] = new GroupStream('\x13', 19, new byte[] { 2, 1, 1, 2, 1, 1, 1, 2, 2, 1 });
            this.windowCache['\x14'] = new GroupStream('\x14', 20, new byte[] { 1, 1, 2, 1, 1, 2, 1, 2, 2, 1 });
            this.windowCache['\x15'] = new GroupStream('\x15', 21, new byte[] { 1, 2, 2, 1, 1, 1, 1, 1, 2, 2 });
            this.windowCache['\x16'] = new GroupStream('\x16', 22, new byte[] { 1, 1, 2, 2, 1, 1, 1, 1, 2, 2 });
            this.windowCache['\x17'] = new GroupStream('\x17', 23, new byte[] { 1, 2, 2, 2, 1, 1, 1, 1, 2, 1 });
            this.windowCache['\x18'] = new GroupStream('\x18', 24, new byte[] { 1, 1, 2, 1, 1, 2, 1, 1, 2, 2 });
            this.windowCache['\x19'] = new GroupStream('\x19', 25, new byte[] { 1, 2, 2, 1, 1, 2, 1, 1, 2, 1 });
            this.windowCache['\x1A'] = new GroupStream('\x1A', 26, new byte[] { 1, 1, 2, 2, 1, 2, 1, 1, 2, 1 });
            this.windowCache['\x1B'] = new GroupStream('\x1B', 27, new byte[] { 1, 1, 2, 1, 1, 1, 1, 2, 2, 2 });
            this.windowCache['\x1C'] = new GroupStream('\x1C', 28, new byte[] { 1, 2, 2, 1, 1, 1, 1, 2, 2, 1 });
            this.windowCache['\x1D'] = new GroupStream('\x1D', 29, new byte[] { 1, 1, 2, 2, 1, 1, 1, 2, 2, 1 });
            this.windowCache['\x1E'] = new GroupStream('\x1E', 30, new byte[] { 2, 1, 2, 1, 1, 2, 1, 2, 1, 1 });
            this.windowCache['\x1F'] = new GroupStream('\x1F', 31, new byte[] { 2, 2, 2, 1, 1, 1, 1, 1, 1, 2 });
            this.windowCache[' '] = new GroupStream(' ', 32, new byte[] { 2, 1, 2, 2, 1, 1, 1, 1, 1, 2 });
            this.windowCache['!'] = new GroupStream('!', 33, new byte[] { 2, 2, 2, 2, 1, 1, 1, 1, 1, 1 });
            this.windowCache['"'] = new GroupStream('"', 34, new byte[] { 2, 1, 2, 1, 1, 2, 1, 1, 1, 2 });
            this.windowCache['#'] = new GroupStream('#', 35, new byte[] { 2, 2, 2, 1, 1, 2, 1, 1, 1, 1 });
            this.windowCache['$'] = new GroupStream('$', 36, new byte[] { 2, 1, 2, 2, 1, 2, 1, 1, 1, 1 });
            this.windowCache['%'] = new GroupStream('%', 37, new byte[] { 2, 1, 2, 1, 1, 1, 1, 2, 1, 2 });
            this.windowCache['&'] = new GroupStream('&', 38, new byte[] { 2, 2, 2, 1, 1, 1, 1, 2, 1, 1 });
            this.windowCache['\''] = new GroupStream('\'', 39, new byte[] { 2, 1, 2, 2, 1, 1, 1, 2, 1, 1 });
            this.windowCache['('] = new GroupStream('(', 40, new byte[] { 1, 1, 1, 1, 2, 2, 1, 2, 2, 1 });
            this.windowCache[')'] = new GroupStream(')', 41, new byte[] { 1, 2, 1, 1, 2, 1, 1, 1, 2, 2 });
            this.windowCache['*'] = new GroupStream('*', 42, new byte[] { 1, 1, 1, 2, 2, 1, 1, 1, 2, 2 });
            this.windowCache['+'] = new GroupStream('+', 43, new byte[] { 1, 2, 1, 2, 2, 1, 1, 1, 2, 1 });
            this.windowCache[','] = new GroupStream(',', 44, new byte[] { 1, 1, 1, 1, 2, 2, 1, 1, 2, 2 });
            this.windowCache['-'] = new GroupStream('-', 45, new byte[] { 1, 2, 1, 1, 2, 2, 1, 1, 2, 1 });
            this.windowCache['.'] = new GroupStream('.', 46, new byte[] { 1, 1, 1, 2, 2, 2, 1, 1, 2, 1 });
            this.windowCache['/'] = new GroupStream('/', 47, new byte[] { 1, 1, 1, 1, 2, 1, 1, 2, 2, 2 });
            this.windowCache['0'] = new GroupStream('0', 48, new byte[] { 1, 2, 1, 1, 2, 1, 1, 2, 2, 1 });
            this.windowCache['1'] = new GroupStream('1', 49, new byte[] { 1, 1, 1, 2, 2, 1, 1, 2, 2, 1 });
            this.windowCache['2'] = new GroupStream('2', 50, new byte[] { 2, 1, 1, 1, 2, 2, 1, 2, 1, 1 });
            this.windowCache['3'] = new GroupStream('3', 51, new byte[] { 2, 2, 1, 1, 2, 1, 1, 1, 1, 2 });
            this.windowCache['4'] = new GroupStream('4', 52, new byte[] { 2, 1, 1, 2, 2, 1, 1, 1, 1, 2 });
            this.windowCache['5'] = new GroupStream('5', 53, new byte[] { 2, 2, 1, 2, 2, 1, 1, 1, 1, 1 });
            this.windowCache['6'] = new GroupStream('6', 54, new byte[] { 2, 1, 1, 1, 2, 2, 1, 1, 1, 2 });
            this.windowCache['7'] = new GroupStream('7', 55, new byte[] { 2, 2, 1, 1, 2, 2, 1, 1, 1, 1 });
            this.windowCache['8'] = new GroupStream('8', 56, new byte[] { 2, 1, 1, 2, 2, 2, 1, 1, 1, 1 });
            this.windowCache['9'] = new GroupStream('9', 57, new byte[] { 2, 1, 1, 1, 2, 1, 1, 2, 1, 2 });
            this.windowCache[':'] = new GroupStream(':', 58, new byte[] { 2, 2, 1, 1, 2, 1, 1, 2, 1, 1 });
            this.windowCache[';'] = new GroupStream(';', 59, new byte[] { 2, 1, 1, 2, 2, 1, 1, 2, 1, 1 });
            this.windowCache['<'] = new GroupStream('<', 60, new byte[] { 1, 1, 2, 1, 2, 2, 1, 2, 1, 1 });
            this.windowCache['='] = new GroupStream('=', 61, new byte[] { 1, 2, 2, 1, 2, 1, 1, 1, 1, 2 });
            this.windowCache['>'] = new GroupStream('>', 62, new byte[] { 1, 1, 2, 2, 2, 1, 1, 1, 1, 2 });
            this.windowCache['?'] = new GroupStream('?', 63, new byte[] { 1, 2, 2, 2, 2, 1, 1, 1, 1, 1 });
            this.windowCache['@'] = new GroupStream('@', 64, new byte[] { 1, 1, 2, 1, 2, 2, 1, 1, 1, 2 });
            this.windowCache['A'] = new GroupStream('A', 65, new byte[] { 1, 2, 2, 1, 2, 2, 1, 1, 1, 1 });
            this.windowCache['B'] = new GroupStream('B', 66, new byte[] { 1, 1, 2, 2, 2, 2, 1, 1, 1, 1 });
            this.windowCache['C'] = new GroupStream('C', 67, new byte[] { 1, 1, 2, 1, 2, 1, 1, 2, 1, 2 });
            this.windowCache['D'] = new GroupStream('D', 68, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2, 1, 1 });
            this.windowCache['E'] = new GroupStream('E', 69, new byte[] { 1, 1, 2, 2, 2, 1, 1, 2, 1, 1 });
            this.windowCache['F'] = new GroupStream('F', 70, new byte[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 1 });
            this.windowCache['G'] = new GroupStream('G', 71, new byte[] { 1, 2, 1, 1, 1, 1, 2, 1, 2, 2 });
            this.windowCache['H'] = new GroupStream('H', 72, new byte[] { 1, 1, 1, 2, 1, 1, 2, 1, 2, 2 });
            this.windowCache['I'] = new GroupStream('I', 73, new byte[] { 1, 2, 1, 2, 1, 1, 2, 1, 2, 1 });
            this.windowCache['J'] = new GroupStream('J', 74, new byte[] { 1, 1, 1, 1, 1, 2, 2, 1, 2, 2 });
            this.windowCache['K'] = new GroupStream('K', 75, new byte[] { 1, 2, 1, 1, 1, 2, 2, 1, 2, 1 });
            this.windowCache['L'] = new GroupStream('L', 76, new byte[] { 1, 1, 1, 2, 1, 2, 2, 1, 2, 1 });
            this.windowCache['M'] = new GroupStream('M', 77, new byte[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 });
            this.windowCache['N'] = new GroupStream('N', 78, new byte[] { 1, 2, 1, 1, 1, 1, 2, 2, 2, 1 });
            this.windowCache['O'] = new GroupStream('O', 79, new byte[] { 1, 1, 1, 2, 1, 1, 2, 2, 2, 1 });
            this.windowCache['P'] = new GroupStream('P', 80, new byte[] { 2, 1, 1, 1, 1, 2, 2, 2, 1, 1 });
            this.windowCache['Q'] = new GroupStream('Q', 81, new byte[] { 2, 2, 1, 1, 1, 1, 2, 1, 1, 2 });
            this.windowCache['R'] = new GroupStream('R', 82, new byte[] { 2, 1, 1, 2, 1, 1, 2, 1, 1, 2 });
            this.windowCache['S'] = new GroupStream('S', 83, new byte[] { 2, 2, 1, 2, 1, 1, 2, 1, 1, 1 });
            this.windowCache['T'] = new GroupStream('T', 84, new byte[] { 2, 1, 1, 1, 1, 2, 2, 1, 1, 2 });
            this.windowCache['U'] = new GroupStream('U', 85, new byte[] { 2, 2, 1, 1, 1, 2, 2, 1, 1, 1 });
            this.windowCache['V'] = new GroupStream('V', 86, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1, 1, 1 });
            this.windowCache['W'] = new GroupStream('W', 87, new byte[] { 2, 1, 1, 1, 1, 1, 2, 2, 1, 2 });
            this.windowCache['X'] = new GroupStream('X', 88, new byte[] { 2, 2, 1, 1, 1, 1, 2, 2, 1, 1 });
            this.windowCache['Y'] = new GroupStream('Y', 89, new byte[] { 2, 1, 1, 2, 1, 1, 2, 2, 1, 1 });
            this.windowCache['Z'] = new GroupStream('Z', 90, new byte[] { 1, 1, 2, 1, 1, 2, 2, 2, 1, 1 });
            this.windowCache['['] = new GroupStream('[', 91, new byte[] { 1, 2, 2, 1, 1, 1, 2, 1, 1, 2 });
            this.windowCache['\\'] = new GroupStream('\\', 92, new byte[] { 1, 1, 2, 2, 1, 1, 2, 1, 1, 2 });
            this.windowCache[']'] = new GroupStream(']', 93, new byte[] { 1, 2, 2, 2, 1, 1, 2, 1, 1, 1 });
            this.windowCache['^'] = new GroupStream('^', 94, new byte[] { 1, 1, 2, 1, 1, 2, 2, 1, 1, 2 });
            this.windowCache['_'] = new GroupStream('_', 95, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1, 1, 1 });
            this.windowCache['`'] = new GroupStream('`', 96, new byte[] { 1, 1, 2, 2, 1, 2, 2, 1, 1, 1 });
            this.windowCache['a'] = new GroupStream('a', 97, new byte[] { 1, 1, 2, 1, 1, 1, 2, 2, 1, 2 });
            this.windowCache['b'] = new GroupStream('b', 98, new byte[] { 1, 2, 2, 1, 1, 1, 2, 2, 1, 1 });
            this.windowCache['c'] = new GroupStream('c', 99, new byte[] { 1, 1, 2, 2, 1, 1, 2, 2, 1, 1 });
            // The start and stop entries carry value 0 and shorter width lists, four and three
            // entries. Their keys differ from the '\0' pair entry, so the shared value does not
            // collide with pair 00.
            this.windowCache['þ'] = new GroupStream('þ', 0, new byte[] { 1, 1, 1, 1 });
            this.windowCache['ÿ'] = new GroupStream('ÿ', 0, new byte[] { 2, 1, 1 });            
        }

        /// <summary>
        /// Gets barcode symbols.
        /// </summary>
        /// <returns>The barcode symbols.</returns>
        protected override string GetBarcodeSymbols()
        {
            // Each frame char is left out when its symbol is '\0' or showStartStopCharacters is
            // false. In that case the result holds only the pair characters.
            string startCharToAdd = this.startSymbol == '\0' || !showStartStopCharacters ? string.Empty : new string(this.startSymbol, 1);
            string stopCharToAdd = this.stopSymbol == '\0' || !showStartStopCharacters ? string.Empty : new string(this.stopSymbol, 1);

            char[] checkSum = null;
            string extendedCheckSum = string.Empty;

            // Check characters are added to the raw digits before pairing, so they become part of
            // the pair stream and the digit count that decides padding. A null result from
            // GetCheckSumSymbols adds nothing.
            checkSum = this.GetCheckSumSymbols();
            if (checkSum != null)
            {
                // Concatenates the check chars in array order onto the digit string.
                for (int i = 0; i < checkSum.Length; i++)
                {
                    extendedCheckSum = extendedCheckSum + checkSum[i];
                }
            }

            // Example: data "12345" with no check chars is padded to "012345", giving the chars
            // with codes 1, 23 and 45 ('-'). The result is then 'þ' followed by those three chars
            // and 'ÿ' when the frame is shown.
            return startCharToAdd + GetDataToEncode(this.data + extendedCheckSum) + stopCharToAdd;
        }

        /// <inheritdoc/>
        protected override string GetDataToEncode(string originalData)
        {
            // Collects one output char for every two input digits.
            StringBuilder dataToEncode = new StringBuilder();
            
            string tempData = originalData;

            // An odd digit count gets a leading '0' so every digit falls into a pair without
            // changing the numeric value; for example "123" becomes "0123", which pairs as 01 and
            // 23.
            if (tempData.Length % 2 == 1)
            {
                tempData = '0' + tempData;
            }

            for (int i = 0; i < tempData.Length; )
            {
                // Each two-char slice is parsed as a decimal number and cast to the char with that
                // code, which is the windowCache key for the pair. A slice such as "1A" makes
                // int.Parse throw FormatException. An empty input skips the loop and yields an
                // empty string.
                char firstChar = (char)int.Parse(tempData.Substring(i, 2));

                dataToEncode.Append(firstChar);

                // The index advances in the body rather than in the for header. The padding above
                // keeps the length even, so Substring(i, 2) never runs past the end.
                i = i + 2;
            }

            // The output is half the padded length, so "012345" gives three chars.
            return dataToEncode.ToString();
        }
    }
}
