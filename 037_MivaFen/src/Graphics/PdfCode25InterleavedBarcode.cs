/*
 * Renders digit strings as interleaved Code 2 of 5 by turning each two-digit pair into one symbol.
 * Initialize sets the start and stop symbols, the digit-only allowed set and two spacing values.
 * It also fills containerMap, a table from each pair value 0–99, plus the start and stop symbols,
 * to a pattern array. GetBarcodeSymbols then builds the symbol string in this order: an optional
 * start symbol, the data with any checksum characters appended, converted to pairs by
 * GetDataToEncode, and an optional stop symbol. The table and GetDataToEncode must stay in step,
 * because every char GetDataToEncode emits is used as a key into containerMap.
 */
using System.Text;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Code 2 of 5 Interleaved barcode.
    /// </summary>
    public class PdfCode25InterleavedBarcode : PdfCode25Barcode
    {
        #region methods

        /// <summary>
        /// Initializes a new instance of the PdfCode25InterleavedBarcode class.
        /// </summary>
        public PdfCode25InterleavedBarcode() : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the PdfCode25InterleavedBarcode class with specified data.
        /// </summary>
        /// <param name="data">The data to encode in barcode. Data can only contain Arabic numbers and must correspond to AllowedData value.</param>
        public PdfCode25InterleavedBarcode(string data) : base(data)
        {

        }


        /// <summary>
        /// Initialize PdfCode25Barcode.
        /// </summary>
        protected override void Initialize()
        {
            // The start and stop symbols are chars above code 99, so their map keys cannot collide
            // with any pair value that GetDataToEncode emits. GetBarcodeSymbols leaves either one
            // out when it is '\0'.
            startSymbol = 'þ';
            stopSymbol = 'ÿ';
            // The allowed set lists single digits only, while containerMap is keyed by pair values
            // rather than by these characters; the pairing happens later, in GetDataToEncode.
            allowedSymbols = "0123456789";

            // These are plain field assignments, so a zero gap and a wide-to-narrow ratio of 3
            // replace whatever values the fields held before Initialize ran.
            intercharacterGapSize = 0d;
            wideToNarrowRatio = 3;

            // The entries run from 0 through 99, one per two-digit pair. The key is the char whose
            // code equals the pair value (for example "45" becomes '\x2D'), the second argument
            // repeats that value as an int, and each pattern array has ten elements. The table has
            // no gaps, so every output of GetDataToEncode finds an entry; removing an entry would
            // leave that pair with no pattern.
            containerMap['\0'] = new VectorHelper('\x00', 0, new byte[] { 1, 1, 1, 1, 2, 2, 2, 2, 1, 1 });
            containerMap['\x01'] = new VectorHelper('\x01', 1, new byte[] { 1, 2, 1, 1, 2, 1, 2, 1, 1, 2 });
            containerMap['\x02'] = new VectorHelper('\x02', 2, new byte[] { 1, 1, 1, 2, 2, 1, 2, 1, 1, 2 });
            containerMap['\x03'] = new VectorHelper('\x03', 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1, 1, 1 });
            containerMap['\x04'] = new VectorHelper('\x04', 4, new byte[] { 1, 1, 1, 1, 2, 2, 2, 1, 1, 2 });
            containerMap['\x05'] = new VectorHelper('\x05', 5, new byte[] { 1, 2, 1, 1, 2, 2, 2, 1, 1, 1 });
            containerMap['\x06'] = new VectorHelper('\x06', 6, new byte[] { 1, 1, 1, 2, 2, 2, 2, 1, 1, 1 });
            containerMap['\x07'] = new VectorHelper('\x07', 7, new byte[] { 1, 1, 1, 1, 2, 1, 2, 2, 1, 2 });
            containerMap['\x08'] = new VectorHelper('\x08', 8, new byte[] { 1, 2, 1, 1, 2, 1, 2, 2, 1, 1 });
            containerMap['\x09'] = new VectorHelper('\x09', 9, new byte[] { 1, 1, 1, 2, 2, 1, 2, 2, 1, 1 });

            containerMap['\x0A'] = new VectorHelper('\x0A', 10, new byte[] { 2, 1, 1, 1, 1, 2, 1, 2, 2, 1 });
            containerMap['\x0B'] = new VectorHelper('\x0B', 11, new byte[] { 2, 2, 1, 1, 1, 1, 1, 1, 2, 2 });
            containerMap['\x0C'] = new VectorHelper('\x0C', 12, new byte[] { 2, 1, 1, 2, 1, 1, 1, 1, 2, 2 });
            containerMap['\x0D'] = new VectorHelper('\x0D', 13, new byte[] { 2, 2, 1, 2, 1, 1, 1, 1, 2, 1 });
            containerMap['\x0E'] = new VectorHelper('\x0E', 14, new byte[] { 2, 1, 1, 1, 1, 2, 1, 1, 2, 2 });
            containerMap['\x0F'] = new VectorHelper('\x0F', 15, new byte[] { 2, 2, 1, 1, 1, 2, 1, 1, 2, 1 });
            containerMap['\x10'] = new VectorHelper('\x10', 16, new byte[] { 2, 1, 1, 2, 1, 2, 1, 1, 2, 1 });
            containerMap['\x11'] = new VectorHelper('\x11', 17, new byte[] { 2, 1, 1, 1, 1, 1, 1, 2, 2, 2 });
            containerMap['\x12'] = new VectorHelper('\x12', 18, new byte[] { 2, 2, 1, 1, 1, 1, 1, 2, 2, 1 });
            containerMap['\x13'] = new VectorHelper('\x13', 19, new byte[] { 2, 1, 1, 2, 1, 1, 1, 2, 2, 1 });

            containerMap['\x14'] = new VectorHelper('\x14', 20, new byte[] { 1, 1, 2, 1, 1, 2, 1, 2, 2, 1 });
            containerMap['\x15'] = new VectorHelper('\x15', 21, new byte[] { 1, 2, 2, 1, 1, 1, 1, 1, 2, 2 });
            containerMap['\x16'] = new VectorHelper('\x16', 22, new byte[] { 1, 1, 2, 2, 1, 1, 1, 1, 2, 2 });
            containerMap['\x17'] = new VectorHelper('\x17', 23, new byte[] { 1, 2, 2, 2, 1, 1, 1, 1, 2, 1 });
            containerMap['\x18'] = new VectorHelper('\x18', 24, new byte[] { 1, 1, 2, 1, 1, 2, 1, 1, 2, 2 });
            containerMap['\x19'] = new VectorHelper('\x19', 25, new byte[] { 1, 2, 2, 1, 1, 2, 1, 1, 2, 1 });
            containerMap['\x1A'] = new VectorHelper('\x1A', 26, new byte[] { 1, 1, 2, 2, 1, 2, 1, 1, 2, 1 });
            containerMap['\x1B'] = new VectorHelper('\x1B', 27, new byte[] { 1, 1, 2, 1, 1, 1, 1, 2, 2, 2 });
            containerMap['\x1C'] = new VectorHelper('\x1C', 28, new byte[] { 1, 2, 2, 1, 1, 1, 1, 2, 2, 1 });
            containerMap['\x1D'] = new VectorHelper('\x1D', 29, new byte[] { 1, 1, 2, 2, 1, 1, 1, 2, 2, 1 });

            containerMap['\x1E'] = new VectorHelper('\x1E', 30, new byte[] { 2, 1, 2, 1, 1, 2, 1, 2, 1, 1 });
            containerMap['\x1F'] = new VectorHelper('\x1F', 31, new byte[] { 2, 2, 2, 1, 1, 1, 1, 1, 1, 2 });
            containerMap['\x20'] = new VectorHelper('\x20', 32, new byte[] { 2, 1, 2, 2, 1, 1, 1, 1, 1, 2 });
            containerMap['\x21'] = new VectorHelper('\x21', 33, new byte[] { 2, 2, 2, 2, 1, 1, 1, 1, 1, 1 });
            containerMap['\x22'] = new VectorHelper('\x22', 34, new byte[] { 2, 1, 2, 1, 1, 2, 1, 1, 1, 2 });
            containerMap['\x23'] = new VectorHelper('\x23', 35, new byte[] { 2, 2, 2, 1, 1, 2, 1, 1, 1, 1 });
            containerMap['\x24'] = new VectorHelper('\x24', 36, new byte[] { 2, 1, 2, 2, 1, 2, 1, 1, 1, 1 });
            containerMap['\x25'] = new VectorHelper('\x25', 37, new byte[] { 2, 1, 2, 1, 1, 1, 1, 2, 1, 2 });
            containerMap['\x26'] = new VectorHelper('\x26', 38, new byte[] { 2, 2, 2, 1, 1, 1, 1, 2, 1, 1 });
            containerMap['\x27'] = new VectorHelper('\x27', 39, new byte[] { 2, 1, 2, 2, 1, 1, 1, 2, 1, 1 });

            containerMap['\x28'] = new VectorHelper('\x28', 40, new byte[] { 1, 1, 1, 1, 2, 2, 1, 2, 2, 1 });
            containerMap['\x29'] = new VectorHelper('\x29', 41, new byte[] { 1, 2, 1, 1, 2, 1, 1, 1, 2, 2 });
            containerMap['\x2A'] = new VectorHelper('\x2A', 42, new byte[] { 1, 1, 1, 2, 2, 1, 1, 1, 2, 2 });
            containerMap['\x2B'] = new VectorHelper('\x2B', 43, new byte[] { 1, 2, 1, 2, 2, 1, 1, 1, 2, 1 });
            containerMap['\x2C'] = new VectorHelper('\x2C', 44, new byte[] { 1, 1, 1, 1, 2, 2, 1, 1, 2, 2 });
            containerMap['\x2D'] = new VectorHelper('\x2D', 45, new byte[] { 1, 2, 1, 1, 2, 2, 1, 1, 2, 1 });
            containerMap['\x2E'] = new VectorHelper('\x2E', 46, new byte[] { 1, 1, 1, 2, 2, 2, 1, 1, 2, 1 });
            containerMap['\x2F'] = new VectorHelper('\x2F', 47, new byte[] { 1, 1, 1, 1, 2, 1, 1, 2, 2, 2 });
            containerMap['\x30'] = new VectorHelper('\x30', 48, new byte[] { 1, 2, 1, 1, 2, 1, 1, 2, 2, 1 });
            containerMap['\x31'] = new VectorHelper('\x31', 49, new byte[] { 1, 1, 1, 2, 2, 1, 1, 2, 2, 1 });

            containerMap['\x32'] = new VectorHelper('\x32', 50, new byte[] { 2, 1, 1, 1, 2, 2, 1, 2, 1, 1 });
            containerMap['\x33'] = new VectorHelper('\x33', 51, new byte[] { 2, 2, 1, 1, 2, 1, 1, 1, 1, 2 });
            containerMap['\x34'] = new VectorHelper('\x34', 52, new byte[] { 2, 1, 1, 2, 2, 1, 1, 1, 1, 2 });
            containerMap['\x35'] = new VectorHelper('\x35', 53, new byte[] { 2, 2, 1, 2, 2, 1, 1, 1, 1, 1 });
            containerMap['\x36'] = new VectorHelper('\x36', 54, new byte[] { 2, 1, 1, 1, 2, 2, 1, 1, 1, 2 });
            containerMap['\x37'] = new VectorHelper('\x37', 55, new byte[] { 2, 2, 1, 1, 2, 2, 1, 1, 1, 1 });
            containerMap['\x38'] = new VectorHelper('\x38', 56, new byte[] { 2, 1, 1, 2, 2, 2, 1, 1, 1, 1 });
            containerMap['\x39'] = new VectorHelper('\x39', 57, new byte[] { 2, 1, 1, 1, 2, 1, 1, 2, 1, 2 });
            containerMap['\x3A'] = new VectorHelper('\x3A', 58, new byte[] { 2, 2, 1, 1, 2, 1, 1, 2, 1, 1 });
            containerMap['\x3B'] = new VectorHelper('\x3B', 59, new byte[] { 2, 1, 1, 2, 2, 1, 1, 2, 1, 1 });

            containerMap['\x3C'] = new VectorHelper('\x3C', 60, new byte[] { 1, 1, 2, 1, 2, 2, 1, 2, 1, 1 });
            containerMap['\x3D'] = new VectorHelper('\x3D', 61, new byte[] { 1, 2, 2, 1, 2, 1, 1, 1, 1, 2 });
            containerMap['\x3E'] = new VectorHelper('\x3E', 62, new byte[] { 1, 1, 2, 2, 2, 1, 1, 1, 1, 2 });
            containerMap['\x3F'] = new VectorHelper('\x3F', 63, new byte[] { 1, 2, 2, 2, 2, 1, 1, 1, 1, 1 });
            containerMap['\x40'] = new VectorHelper('\x40', 64, new byte[] { 1, 1, 2, 1, 2, 2, 1, 1, 1, 2 });
            containerMap['\x41'] = new VectorHelper('\x41', 65, new byte[] { 1, 2, 2, 1, 2, 2, 1, 1, 1, 1 });
            containerMap['\x42'] = new VectorHelper('\x42', 66, new byte[] { 1, 1, 2, 2, 2, 2, 1, 1, 1, 1 });
            containerMap['\x43'] = new VectorHelper('\x43', 67, new byte[] { 1, 1, 2, 1, 2, 1, 1, 2, 1, 2 });
            containerMap['\x44'] = new VectorHelper('\x44', 68, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2, 1, 1 });
            containerMap['\x45'] = new VectorHelper('\x45', 69, new byte[] { 1, 1, 2, 2, 2, 1, 1, 2, 1, 1 });

            containerMap['\x46'] = new VectorHelper('\x46', 70, new byte[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 1 });
            containerMap['\x47'] = new VectorHelper('\x47', 71, new byte[] { 1, 2, 1, 1, 1, 1, 2, 1, 2, 2 });
            containerMap['\x48'] = new VectorHelper('\x48', 72, new byte[] { 1, 1, 1, 2, 1, 1, 2, 1, 2, 2 });
            containerMap['\x49'] = new VectorHelper('\x49', 73, new byte[] { 1, 2, 1, 2, 1, 1, 2, 1, 2, 1 });
            containerMap['\x4A'] = new VectorHelper('\x4A', 74, new byte[] { 1, 1, 1, 1, 1, 2, 2, 1, 2, 2 });
            containerMap['\x4B'] = new VectorHelper('\x4B', 75, new byte[] { 1, 2, 1, 1, 1, 2, 2, 1, 2, 1 });
            containerMap['\x4C'] = new VectorHelper('\x4C', 76, new byte[] { 1, 1, 1, 2, 1, 2, 2, 1, 2, 1 });
            containerMap['\x4D'] = new VectorHelper('\x4D', 77, new byte[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 });
            containerMap['\x4E'] = new VectorHelper('\x4E', 78, new byte[] { 1, 2, 1, 1, 1, 1, 2, 2, 2, 1 });
            containerMap['\x4F'] = new VectorHelper('\x4F', 79, new byte[] { 1, 1, 1, 2, 1, 1, 2, 2, 2, 1 });

            containerMap['\x50'] = new VectorHelper('\x50', 80, new byte[] { 2, 1, 1, 1, 1, 2, 2, 2, 1, 1 });
            containerMap['\x51'] = new VectorHelper('\x51', 81, new byte[] { 2, 2, 1, 1, 1, 1, 2, 1, 1, 2 });
            containerMap['\x52'] = new VectorHelper('\x52', 82, new byte[] { 2, 1, 1, 2, 1, 1, 2, 1, 1, 2 });
            containerMap['\x53'] = new VectorHelper('\x53', 83, new byte[] { 2, 2, 1, 2, 1, 1, 2, 1, 1, 1 });
            containerMap['\x54'] = new VectorHelper('\x54', 84, new byte[] { 2, 1, 1, 1, 1, 2, 2, 1, 1, 2 });
            containerMap['\x55'] = new VectorHelper('\x55', 85, new byte[] { 2, 2, 1, 1, 1, 2, 2, 1, 1, 1 });
            containerMap['\x56'] = new VectorHelper('\x56', 86, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1, 1, 1 });
            containerMap['\x57'] = new VectorHelper('\x57', 87, new byte[] { 2, 1, 1, 1, 1, 1, 2, 2, 1, 2 });
            containerMap['\x58'] = new VectorHelper('\x58', 88, new byte[] { 2, 2, 1, 1, 1, 1, 2, 2, 1, 1 });
            containerMap['\x59'] = new VectorHelper('\x59', 89, new byte[] { 2, 1, 1, 2, 1, 1, 2, 2, 1, 1 });

            containerMap['\x5A'] = new VectorHelper('\x5A', 90, new byte[] { 1, 1, 2, 1, 1, 2, 2, 2, 1, 1 });
            containerMap['\x5B'] = new VectorHelper('\x5B', 91, new byte[] { 1, 2, 2, 1, 1, 1, 2, 1, 1, 2 });
            containerMap['\x5C'] = new VectorHelper('\x5C', 92, new byte[] { 1, 1, 2, 2, 1, 1, 2, 1, 1, 2 });
            containerMap['\x5D'] = new VectorHelper('\x5D', 93, new byte[] { 1, 2, 2, 2, 1, 1, 2, 1, 1, 1 });
            containerMap['\x5E'] = new VectorHelper('\x5E', 94, new byte[] { 1, 1, 2, 1, 1, 2, 2, 1, 1, 2 });
            containerMap['\x5F'] = new VectorHelper('\x5F', 95, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1, 1, 1 });
            containerMap['\x60'] = new VectorHelper('\x60', 96, new byte[] { 1, 1, 2, 2, 1, 2, 2, 1, 1, 1 });
            containerMap['\x61'] = new VectorHelper('\x61', 97, new byte[] { 1, 1, 2, 1, 1, 1, 2, 2, 1, 2 });
            containerMap['\x62'] = new VectorHelper('\x62', 98, new byte[] { 1, 2, 2, 1, 1, 1, 2, 2, 1, 1 });
            containerMap['\x63'] = new VectorHelper('\x63', 99, new byte[] { 1, 1, 2, 2, 1, 1, 2, 2, 1, 1 });

            // The start and stop entries use index 0 and have shorter arrays, four and three
            // elements, because they carry no data. Their keys must match startSymbol and
            // stopSymbol set at the top of Initialize, so changing one means changing both places.
            containerMap['þ'] = new VectorHelper('þ', 0, new byte[] { 1, 1, 1, 1 });
            containerMap['ÿ'] = new VectorHelper('ÿ', 0, new byte[] { 2, 1, 1 });
        }

        /// <summary>
        /// Creates barcode symbols based on the symbology. 
        /// </summary>
        /// <returns>Barcode symbols.</returns>
        protected override string GetBarcodeSymbols()
        {
            // Each wrapper becomes a one-char string only when its symbol is set (not '\0') and
            // showStartStopCharacters is true. Otherwise it adds an empty string, and the result
            // is just the encoded pairs.
            string startItem = startSymbol != '\0' && showStartStopCharacters ? new string(startSymbol, 1) : "";
            string stopItem = stopSymbol != '\0' && showStartStopCharacters ? new string(stopSymbol, 1) : "";

            char[] checkSum = null;
            string checkSumItem = "";

            // A null return is treated the same as an empty checksum. Otherwise the checksum chars
            // are joined in order and appended to the raw digits before pairing, so they end up
            // inside the pairs rather than after them.
            checkSum = GetCheckSumSymbols();
            if (checkSum != null)
                for (int i = 0; i < checkSum.Length; i++)
                    checkSumItem += checkSum[i];


            // Padding is applied to data plus checksum, not to data alone. For example, data
            // "1234" with a one-digit checksum "5" becomes "12345", which is padded to "012345".
            // Data "12345" with no checksum also becomes "012345"; its pairs 01, 23 and 45 give
            // '\x01', '\x17' and '\x2D', and with start and stop enabled the result is 'þ', those
            // three chars, then 'ÿ'. String concatenation turns null data into "", so
            // GetDataToEncode never receives null from this call.
            return startItem + GetDataToEncode(data + checkSumItem) + stopItem;                        
        }

        /// <summary>
        /// Returns data to encode. Extends base class method in order to provide even length and split data into two characters pairs.
        /// </summary>
        /// <param name="originalData">Original data, which was provided.</param>
        /// <returns>Data which must to be used for barcode encoding.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // The method converts a digit string into one char per pair, using the pair's numeric
            // value as the char code. That lets each result char be looked up directly in the
            // containerMap table filled by Initialize.
            StringBuilder sb = new StringBuilder();
            string tempStr = originalData;

            // Interleaving needs an even number of digits, so an odd-length input gets a leading
            // zero, which keeps the numeric value of each pair readable: "7" becomes "07" and then
            // '\x07', and "123" becomes "0123" and then '\x01', '\x17'. An empty input has even
            // length, skips the loop and yields an empty string.
            if (tempStr.Length % 2 == 1)
                tempStr = "0" + tempStr;

            // The step of 2 matches the padding above, so Substring(j, 2) never runs past the end
            // of the string.
            for (int j = 0; j < tempStr.Length; j += 2)
            {
                // Each two-character substring is parsed as a decimal number, 0 to 99 for
                // digit-only input, and cast straight to char. A substring that int.Parse cannot
                // read throws FormatException, so the input must already be digits by this point.
                char characterValue = (char)int.Parse(tempStr.Substring(j, 2));
                sb.Append(characterValue);
            }

            // The result is half the padded length, one char per pair; for example, six digits
            // give three chars and five digits, padded to six, also give three.
            return sb.ToString();
        }
        #endregion
    }
}
