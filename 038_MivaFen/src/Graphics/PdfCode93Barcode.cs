/*
 * Describes the Code-93 symbology for the shared one-dimensional barcode code. Initialize sets the
 * start and stop characters, turns on the checksum, removes the gap between characters and fills
 * windowCache with a pattern and a numeric value for each symbol. GetCheckSumSymbols uses those
 * values to compute two modulo-47 check characters: C over the encoded data, and K over the data
 * followed by C. Both sums are built from the values 0 to 46 stored in windowCache, so changing a
 * value changes the check characters computed from it.
 */
using MivaFen;
using MivaFen.Xamarin.Mac;


namespace MivaFen.Graphics
{
    /// <summary>
    /// Provides functionality to draw Code-93 barcodes.
    /// </summary>
    public class PdfCode93Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode93Barcode"/> class.
        /// </summary>
        public PdfCode93Barcode()
        {

        }

        /// <summary>
        /// Performs initialization of <see cref="PdfCode93Barcode"/> instance.
        /// </summary>
        /// <param name="data">Data to encode.</param>
        public PdfCode93Barcode(string data) : this()
        {
            // Chains to the parameterless constructor first, then assigns Data through the
            // property.
            Data = data;
        }

        protected override void Initialize()
        {
            // The start character '*' and the stop character 'ÿ' both get checksum value 0. The
            // stop entry's pattern array has one more element than every other entry's.
            startSymbol = '*';
            stopSymbol = 'ÿ';

            allowedSymbols = FileCollection.DetachQueue(30318);

            // Set to true here, so GetCheckSumSymbols returns two slots unless the flag is cleared
            // later.
            enableCheckSum = true;

            // No gap, so Code-93 characters sit directly next to each other.
            intercharacterGapSize = 0.0;

            // Each entry pairs a character with its checksum value (0 for '0' up to 42 for '%')
            // and its pattern. The values, not the characters, enter the checksum sums.
            windowCache['0'] = new GroupStream('0', 0, new byte[6] { 1, 3, 1, 1, 1, 2 });
            windowCache['1'] = new GroupStream('1', 1, new byte[6] { 1, 1, 1, 2, 1, 3 });
            windowCache['2'] = new GroupStream('2', 2, new byte[6] { 1, 1, 1, 3, 1, 2 });
            windowCache['3'] = new GroupStream('3', 3, new byte[6] { 1, 1, 1, 4, 1, 1 });
            windowCache['4'] = new GroupStream('4', 4, new byte[6] { 1, 2, 1, 1, 1, 2 });
            windowCache['5'] = new GroupStream('5', 5, new byte[6] { 1, 2, 1, 2, 1, 2 });
            windowCache['6'] = new GroupStream('6', 6, new byte[6] { 1, 2, 1, 3, 1, 1 });
            windowCache['7'] = new GroupStream('7', 7, new byte[6] { 1, 1, 1, 1, 1, 4 });
            windowCache['8'] = new GroupStream('8', 8, new byte[6] { 1, 3, 1, 2, 1, 1 });
            windowCache['9'] = new GroupStream('9', 9, new byte[6] { 1, 4, 1, 1, 1, 1 });
            windowCache['A'] = new GroupStream('A', 10, new byte[6] { 2, 1, 1, 1, 1, 3 });
            windowCache['B'] = new GroupStream('B', 11, new byte[6] { 2, 1, 1, 2, 1, 2 });
            windowCache['C'] = new GroupStream('C', 12, new byte[6] { 2, 1, 1, 3, 1, 1 });
            windowCache['D'] = new GroupStream('D', 13, new byte[6] { 2, 2, 1, 1, 1, 2 });
            windowCache['E'] = new GroupStream('E', 14, new byte[6] { 2, 2, 1, 2, 1, 1 });
            windowCache['F'] = new GroupStream('F', 15, new byte[6] { 2, 3, 1, 1, 1, 1 });
            windowCache['G'] = new GroupStream('G', 16, new byte[6] { 1, 1, 2, 1, 1, 3 });
            windowCache['H'] = new GroupStream('H', 17, new byte[6] { 1, 1, 2, 2, 1, 2 });
            windowCache['I'] = new GroupStream('I', 18, new byte[6] { 1, 1, 2, 3, 1, 1 });
            windowCache['J'] = new GroupStream('J', 19, new byte[6] { 1, 2, 2, 1, 1, 2 });
            windowCache['K'] = new GroupStream('K', 20, new byte[6] { 1, 3, 2, 1, 1, 1 });
            windowCache['L'] = new GroupStream('L', 21, new byte[6] { 1, 1, 1, 1, 2, 3 });
            windowCache['M'] = new GroupStream('M', 22, new byte[6] { 1, 1, 1, 2, 2, 2 });
            windowCache['N'] = new GroupStream('N', 23, new byte[6] { 1, 1, 1, 3, 2, 1 });
            windowCache['O'] = new GroupStream('O', 24, new byte[6] { 1, 2, 1, 1, 2, 2 });
            windowCache['P'] = new GroupStream('P', 25, new byte[6] { 1, 3, 1, 1, 2, 1 });
            windowCache['Q'] = new GroupStream('Q', 26, new byte[6] { 2, 1, 2, 1, 1, 2 });
            windowCache['R'] = new GroupStream('R', 27, new byte[6] { 2, 1, 2, 2, 1, 1 });
            windowCache['S'] = new GroupStream('S', 28, new byte[6] { 2, 1, 1, 1, 2, 2 });
            windowCache['T'] = new GroupStream('T', 29, new byte[6] { 2, 1, 1, 2, 2, 1 });
            windowCache['U'] = new GroupStream('U', 30, new byte[6] { 2, 2, 1, 1, 2, 1 });
            windowCache['V'] = new GroupStream('V', 31, new byte[6] { 2, 2, 2, 1, 1, 1 });
            windowCache['W'] = new GroupStream('W', 32, new byte[6] { 1, 1, 2, 1, 2, 2 });
            windowCache['X'] = new GroupStream('X', 33, new byte[6] { 1, 1, 2, 2, 2, 1 });
            windowCache['Y'] = new GroupStream('Y', 34, new byte[6] { 1, 2, 2, 1, 2, 1 });
            windowCache['Z'] = new GroupStream('Z', 35, new byte[6] { 1, 2, 3, 1, 1, 1 });
            windowCache['-'] = new GroupStream('-', 36, new byte[6] { 1, 2, 1, 1, 3, 1 });
            windowCache['.'] = new GroupStream('.', 37, new byte[6] { 3, 1, 1, 1, 1, 2 });
            windowCache[' '] = new GroupStream(' ', 38, new byte[6] { 3, 1, 1, 2, 1, 1 });
            windowCache['$'] = new GroupStream('$', 39, new byte[6] { 3, 2, 1, 1, 1, 1 });
            windowCache['/'] = new GroupStream('/', 40, new byte[6] { 1, 1, 2, 1, 3, 1 });
            windowCache['+'] = new GroupStream('+', 41, new byte[6] { 1, 1, 3, 1, 2, 1 });
            windowCache['%'] = new GroupStream('%', 42, new byte[6] { 2, 1, 1, 1, 3, 1 });
            windowCache['*'] = new GroupStream('*', 0, new byte[6] { 1, 1, 1, 1, 4, 1 }); // start/stop symbol
            windowCache['ÿ'] = new GroupStream('ÿ', 0, new byte[7] { 1, 1, 1, 1, 4, 1, 1 }); // termination bar symbol

            // "special symbols"
            windowCache['û'] = new GroupStream('û', 43, new byte[6] { 1, 2, 1, 2, 2, 1 });
            // Values 43 to 46 complete the range 0 to 46, so every remainder of a modulo-47 sum
            // has an entry with that value.
            windowCache['ü'] = new GroupStream('ü', 44, new byte[6] { 3, 1, 2, 1, 1, 1 });
            windowCache['ý'] = new GroupStream('ý', 45, new byte[6] { 3, 1, 1, 1, 2, 1 });
            windowCache['þ'] = new GroupStream('þ', 46, new byte[6] { 1, 2, 2, 2, 1, 1 });
        }

        /// <summary>
        /// Returns null when the checksum is off; otherwise returns a two-slot array holding C,
        /// then K.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] result = new char[2];

                int checkSum = 0;

                // do c
                string dataTmp = GetDataToEncode(data);

                // The sums run over the output of GetDataToEncode rather than the raw data field.
                int length = dataTmp.Length;

                for (int i = 0; i < length; ++i)
                {
                    // Weights count up from the right end starting at 1 and restart after 20. With
                    // length 3 the weights are 3, 2, 1; with length 21 the first character gets 21
                    // % 20 = 1 and the second gets 20.
                    int weight = (length - i) % 20;

                    if (weight == 0)
                    {
                        weight = 20;
                    }

                    GroupStream gorups = windowCache[dataTmp[i]];

                    // A character whose windowCache entry is null adds nothing to the sum.
                    if (gorups != null)
                    {
                        checkSum += (gorups).ChangeNode * weight;
                    }
                }

                // Example: for "AB" (values 10 and 11) the sum is 10*2 + 11*1 = 31, and 31 % 47 =
                // 31, the value the table gives 'V'.
                checkSum = checkSum % 47;

                char checkSumSymbolC = GetSymbolByValue(checkSum);

                // A '\0' here leaves result[0] as '\0' and skips the append, so K is then computed
                // over the data alone.
                if (checkSumSymbolC != '\0')
                {
                    result[0] = checkSumSymbolC;

                    // C joins the data before the K pass, because K covers the data plus C.
                    dataTmp += checkSumSymbolC;
                }

                // do k
                checkSum = 0;

                length = dataTmp.Length;

                for (int i = 0; i < length; ++i)
                {
                    // Same scheme as C, but the weights restart after 15 and the length now
                    // includes C.
                    int weight = (length - i) % 15;

                    if (weight == 0)
                    {
                        weight = 15;
                    }

                    GroupStream gorups = windowCache[dataTmp[i]];

                    if (gorups != null)
                    {
                        checkSum += (gorups).ChangeNode * weight;
                    }
                }

                // Continuing the example, "ABV" gives 10*3 + 11*2 + 31*1 = 83, and 83 % 47 = 36,
                // the value of '-'.
                checkSum = checkSum % 47;

                char checkSumSymbolK = GetSymbolByValue(checkSum);

                // A '\0' here leaves result[1] as '\0'.
                if (checkSumSymbolK != '\0')
                {
                    result[1] = checkSumSymbolK;
                }

                return result;
            }

            // Reached only when enableCheckSum is false; callers get null rather than an empty
            // array.
            return null;
        }
    }
}
