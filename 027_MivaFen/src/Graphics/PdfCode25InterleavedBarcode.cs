/*
 * Turns a string of decimal digits into interleaved two-digit symbols for drawing as a barcode.
 * Initialize fills currentOptions with one pattern for each pair value from 0 to 99, adds start
 * and stop entries, and sets the shared fields the base class reads. GetBarcodeSymbols appends any
 * check sum symbols to data and passes the result to GetDataToEncode. GetDataToEncode pads
 * odd-length input and turns each digit pair into one char whose code is the pair's value.
 * GetBarcodeSymbols then wraps that result in optional start and stop chars. The chars produced
 * are exactly the keys Initialize places in currentOptions, so the two methods must change
 * together.
 */
using System.Text;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Code 2/5 Interleaved barcode.
    /// </summary>
    public class PdfCode25InterleavedBarcode : PdfCode25Barcode
    {
        /// <summary>
        /// Creates new instance of the PdfCode25InterleavedBarcode object.
        /// </summary>
        public PdfCode25InterleavedBarcode()
        {
        }

        /// <summary>
        /// Creates new instance of the PdfCode25InterleavedBarcode object.
        /// </summary>
        /// <param name="data">The data to encode into barcode.</param>
        public PdfCode25InterleavedBarcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Initializes overall barcode settings.
        /// </summary>
        protected override void Initialize()
        {
            // The start and stop chars have codes 254 and 255, above the 0–99 range used for digit
            // pairs, so their currentOptions entries never collide with a pair value.
            startSymbol = '\xfe';
            stopSymbol = '\xff';

            // allowedSymbols is read from a stored string rather than a literal. Whatever it
            // holds, GetDataToEncode still needs every pair to parse as an integer, or int.Parse
            // throws FormatException.
            allowedSymbols = ClientSettings.CloneDirectory(30101);
            intercharacterGapSize = 0;
            wideToNarrowRatio = 3;

            // Entry k, for k from 0 to 99, is keyed by (char)k, the same char GetDataToEncode
            // emits for the digit pair whose value is k. For example, the pair "07" parses to 7
            // and looks up the entry keyed by (char)7. The second argument repeats k, and every
            // pattern has ten elements. Removing or rekeying an entry breaks lookup for that pair.
            currentOptions[(char)0] = new EditorSettings((char)0, 0, new byte[] { 1, 1, 1, 1, 2, 2, 2, 2, 1, 1 });
            currentOptions[(char)1] = new EditorSettings((char)1, 1, new byte[] { 1, 2, 1, 1, 2, 1, 2, 1, 1, 2 });
            currentOptions[(char)2] = new EditorSettings((char)2, 2, new byte[] { 1, 1, 1, 2, 2, 1, 2, 1, 1, 2 });
            currentOptions[(char)3] = new EditorSettings((char)3, 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1, 1, 1 });
            currentOptions[(char)4] = new EditorSettings((char)4, 4, new byte[] { 1, 1, 1, 1, 2, 2, 2, 1, 1, 2 });
            currentOptions[(char)5] = new EditorSettings((char)5, 5, new byte[] { 1, 2, 1, 1, 2, 2, 2, 1, 1, 1 });
            currentOptions[(char)6] = new EditorSettings((char)6, 6, new byte[] { 1, 1, 1, 2, 2, 2, 2, 1, 1, 1 });
            currentOptions[(char)7] = new EditorSettings((char)7, 7, new byte[] { 1, 1, 1, 1, 2, 1, 2, 2, 1, 2 });
            currentOptions[(char)8] = new EditorSettings((char)8, 8, new byte[] { 1, 2, 1, 1, 2, 1, 2, 2, 1, 1 });
            currentOptions[(char)9] = new EditorSettings((char)9, 9, new byte[] { 1, 1, 1, 2, 2, 1, 2, 2, 1, 1 });
            currentOptions[(char)10] = new EditorSettings((char)10, 10, new byte[] { 2, 1, 1, 1, 1, 2, 1, 2, 2, 1 });
            currentOptions[(char)11] = new EditorSettings((char)11, 11, new byte[] { 2, 2, 1, 1, 1, 1, 1, 1, 2, 2 });
            currentOptions[(char)12] = new EditorSettings((char)12, 12, new byte[] { 2, 1, 1, 2, 1, 1, 1, 1, 2, 2 });
            currentOptions[(char)13] = new EditorSettings((char)13, 13, new byte[] { 2, 2, 1, 2, 1, 1, 1, 1, 2, 1 });
            currentOptions[(char)14] = new EditorSettings((char)14, 14, new byte[] { 2, 1, 1, 1, 1, 2, 1, 1, 2, 2 });
            currentOptions[(char)15] = new EditorSettings((char)15, 15, new byte[] { 2, 2, 1, 1, 1, 2, 1, 1, 2, 1 });
            currentOptions[(char)16] = new EditorSettings((char)16, 16, new byte[] { 2, 1, 1, 2, 1, 2, 1, 1, 2, 1 });
            currentOptions[(char)17] = new EditorSettings((char)17, 17, new byte[] { 2, 1, 1, 1, 1, 1, 1, 2, 2, 2 });
            currentOptions[(char)18] = new EditorSettings((char)18, 18, new byte[] { 2, 2, 1, 1, 1, 1, 1, 2, 2, 1 });
            currentOptions[(char)19] = new EditorSettings((char)19, 19, new byte[] { 2, 1, 1, 2, 1, 1, 1, 2, 2, 1 });
            currentOptions[(char)20] = new EditorSettings((char)20, 20, new byte[] { 1, 1, 2, 1, 1, 2, 1, 2, 2, 1 });
            currentOptions[(char)21] = new EditorSettings((char)21, 21, new byte[] { 1, 2, 2, 1, 1, 1, 1, 1, 2, 2 });
            currentOptions[(char)22] = new EditorSettings((char)22, 22, new byte[] { 1, 1, 2, 2, 1, 1, 1, 1, 2, 2 });
            currentOptions[(char)23] = new EditorSettings((char)23, 23, new byte[] { 1, 2, 2, 2, 1, 1, 1, 1, 2, 1 });
            currentOptions[(char)24] = new EditorSettings((char)24, 24, new byte[] { 1, 1, 2, 1, 1, 2, 1, 1, 2, 2 });
            currentOptions[(char)25] = new EditorSettings((char)25, 25, new byte[] { 1, 2, 2, 1, 1, 2, 1, 1, 2, 1 });
            currentOptions[(char)26] = new EditorSettings((char)26, 26, new byte[] { 1, 1, 2, 2, 1, 2, 1, 1, 2, 1 });
            currentOptions[(char)27] = new EditorSettings((char)27, 27, new byte[] { 1, 1, 2, 1, 1, 1, 1, 2, 2, 2 });
            currentOptions[(char)28] = new EditorSettings((char)28, 28, new byte[] { 1, 2, 2, 1, 1, 1, 1, 2, 2, 1 });
            currentOptions[(char)29] = new EditorSettings((char)29, 29, new byte[] { 1, 1, 2, 2, 1, 1, 1, 2, 2, 1 });
            currentOptions[(char)30] = new EditorSettings((char)30, 30, new byte[] { 2, 1, 2, 1, 1, 2, 1, 2, 1, 1 });
            currentOptions[(char)31] = new EditorSettings((char)31, 31, new byte[] { 2, 2, 2, 1, 1, 1, 1, 1, 1, 2 });
            currentOptions[(char)32] = new EditorSettings((char)32, 32, new byte[] { 2, 1, 2, 2, 1, 1, 1, 1, 1, 2 });
            currentOptions[(char)33] = new EditorSettings((char)33, 33, new byte[] { 2, 2, 2, 2, 1, 1, 1, 1, 1, 1 });
            currentOptions[(char)34] = new EditorSettings((char)34, 34, new byte[] { 2, 1, 2, 1, 1, 2, 1, 1, 1, 2 });
            currentOptions[(char)35] = new EditorSettings((char)35, 35, new byte[] { 2, 2, 2, 1, 1, 2, 1, 1, 1, 1 });
            currentOptions[(char)36] = new EditorSettings((char)36, 36, new byte[] { 2, 1, 2, 2, 1, 2, 1, 1, 1, 1 });
            currentOptions[(char)37] = new EditorSettings((char)37, 37, new byte[] { 2, 1, 2, 1, 1, 1, 1, 2, 1, 2 });
            currentOptions[(char)38] = new EditorSettings((char)38, 38, new byte[] { 2, 2, 2, 1, 1, 1, 1, 2, 1, 1 });
            currentOptions[(char)39] = new EditorSettings((char)39, 39, new byte[] { 2, 1, 2, 2, 1, 1, 1, 2, 1, 1 });
            currentOptions[(char)40] = new EditorSettings((char)40, 40, new byte[] { 1, 1, 1, 1, 2, 2, 1, 2, 2, 1 });
            currentOptions[(char)41] = new EditorSettings((char)41, 41, new byte[] { 1, 2, 1, 1, 2, 1, 1, 1, 2, 2 });
            currentOptions[(char)42] = new EditorSettings((char)42, 42, new byte[] { 1, 1, 1, 2, 2, 1, 1, 1, 2, 2 });
            currentOptions[(char)43] = new EditorSettings((char)43, 43, new byte[] { 1, 2, 1, 2, 2, 1, 1, 1, 2, 1 });
            currentOptions[(char)44] = new EditorSettings((char)44, 44, new byte[] { 1, 1, 1, 1, 2, 2, 1, 1, 2, 2 });
            currentOptions[(char)45] = new EditorSettings((char)45, 45, new byte[] { 1, 2, 1, 1, 2, 2, 1, 1, 2, 1 });
            currentOptions[(char)46] = new EditorSettings((char)46, 46, new byte[] { 1, 1, 1, 2, 2, 2, 1, 1, 2, 1 });
            currentOptions[(char)47] = new EditorSettings((char)47, 47, new byte[] { 1, 1, 1, 1, 2, 1, 1, 2, 2, 2 });
            currentOptions[(char)48] = new EditorSettings((char)48, 48, new byte[] { 1, 2, 1, 1, 2, 1, 1, 2, 2, 1 });
            currentOptions[(char)49] = new EditorSettings((char)49, 49, new byte[] { 1, 1, 1, 2, 2, 1, 1, 2, 2, 1 });
            currentOptions[(char)50] = new EditorSettings((char)50, 50, new byte[] { 2, 1, 1, 1, 2, 2, 1, 2, 1, 1 });
            currentOptions[(char)51] = new EditorSettings((char)51, 51, new byte[] { 2, 2, 1, 1, 2, 1, 1, 1, 1, 2 });
            currentOptions[(char)52] = new EditorSettings((char)52, 52, new byte[] { 2, 1, 1, 2, 2, 1, 1, 1, 1, 2 });
            currentOptions[(char)53] = new EditorSettings((char)53, 53, new byte[] { 2, 2, 1, 2, 2, 1, 1, 1, 1, 1 });
            currentOptions[(char)54] = new EditorSettings((char)54, 54, new byte[] { 2, 1, 1, 1, 2, 2, 1, 1, 1, 2 });
            currentOptions[(char)55] = new EditorSettings((char)55, 55, new byte[] { 2, 2, 1, 1, 2, 2, 1, 1, 1, 1 });
            currentOptions[(char)56] = new EditorSettings((char)56, 56, new byte[] { 2, 1, 1, 2, 2, 2, 1, 1, 1, 1 });
            currentOptions[(char)57] = new EditorSettings((char)57, 57, new byte[] { 2, 1, 1, 1, 2, 1, 1, 2, 1, 2 });
            currentOptions[(char)58] = new EditorSettings((char)58, 58, new byte[] { 2, 2, 1, 1, 2, 1, 1, 2, 1, 1 });
            currentOptions[(char)59] = new EditorSettings((char)59, 59, new byte[] { 2, 1, 1, 2, 2, 1, 1, 2, 1, 1 });
            currentOptions[(char)60] = new EditorSettings((char)60, 60, new byte[] { 1, 1, 2, 1, 2, 2, 1, 2, 1, 1 });
            currentOptions[(char)61] = new EditorSettings((char)61, 61, new byte[] { 1, 2, 2, 1, 2, 1, 1, 1, 1, 2 });
            currentOptions[(char)62] = new EditorSettings((char)62, 62, new byte[] { 1, 1, 2, 2, 2, 1, 1, 1, 1, 2 });
            currentOptions[(char)63] = new EditorSettings((char)63, 63, new byte[] { 1, 2, 2, 2, 2, 1, 1, 1, 1, 1 });
            currentOptions[(char)64] = new EditorSettings((char)64, 64, new byte[] { 1, 1, 2, 1, 2, 2, 1, 1, 1, 2 });
            currentOptions[(char)65] = new EditorSettings((char)65, 65, new byte[] { 1, 2, 2, 1, 2, 2, 1, 1, 1, 1 });
            currentOptions[(char)66] = new EditorSettings((char)66, 66, new byte[] { 1, 1, 2, 2, 2, 2, 1, 1, 1, 1 });
            currentOptions[(char)67] = new EditorSettings((char)67, 67, new byte[] { 1, 1, 2, 1, 2, 1, 1, 2, 1, 2 });
            currentOptions[(char)68] = new EditorSettings((char)68, 68, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2, 1, 1 });
            currentOptions[(char)69] = new EditorSettings((char)69, 69, new byte[] { 1, 1, 2, 2, 2, 1, 1, 2, 1, 1 });
            currentOptions[(char)70] = new EditorSettings((char)70, 70, new byte[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 1 });
            currentOptions[(char)71] = new EditorSettings((char)71, 71, new byte[] { 1, 2, 1, 1, 1, 1, 2, 1, 2, 2 });
            currentOptions[(char)72] = new EditorSettings((char)72, 72, new byte[] { 1, 1, 1, 2, 1, 1, 2, 1, 2, 2 });
            currentOptions[(char)73] = new EditorSettings((char)73, 73, new byte[] { 1, 2, 1, 2, 1, 1, 2, 1, 2, 1 });
            currentOptions[(char)74] = new EditorSettings((char)74, 74, new byte[] { 1, 1, 1, 1, 1, 2, 2, 1, 2, 2 });
            currentOptions[(char)75] = new EditorSettings((char)75, 75, new byte[] { 1, 2, 1, 1, 1, 2, 2, 1, 2, 1 });
            currentOptions[(char)76] = new EditorSettings((char)76, 76, new byte[] { 1, 1, 1, 2, 1, 2, 2, 1, 2, 1 });
            currentOptions[(char)77] = new EditorSettings((char)77, 77, new byte[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 });
            currentOptions[(char)78] = new EditorSettings((char)78, 78, new byte[] { 1, 2, 1, 1, 1, 1, 2, 2, 2, 1 });
            currentOptions[(char)79] = new EditorSettings((char)79, 79, new byte[] { 1, 1, 1, 2, 1, 1, 2, 2, 2, 1 });
            currentOptions[(char)80] = new EditorSettings((char)80, 80, new byte[] { 2, 1, 1, 1, 1, 2, 2, 2, 1, 1 });
            currentOptions[(char)81] = new EditorSettings((char)81, 81, new byte[] { 2, 2, 1, 1, 1, 1, 2, 1, 1, 2 });
            currentOptions[(char)82] = new EditorSettings((char)82, 82, new byte[] { 2, 1, 1, 2, 1, 1, 2, 1, 1, 2 });
            currentOptions[(char)83] = new EditorSettings((char)83, 83, new byte[] { 2, 2, 1, 2, 1, 1, 2, 1, 1, 1 });
            currentOptions[(char)84] = new EditorSettings((char)84, 84, new byte[] { 2, 1, 1, 1, 1, 2, 2, 1, 1, 2 });
            currentOptions[(char)85] = new EditorSettings((char)85, 85, new byte[] { 2, 2, 1, 1, 1, 2, 2, 1, 1, 1 });
            currentOptions[(char)86] = new EditorSettings((char)86, 86, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1, 1, 1 });
            currentOptions[(char)87] = new EditorSettings((char)87, 87, new byte[] { 2, 1, 1, 1, 1, 1, 2, 2, 1, 2 });
            currentOptions[(char)88] = new EditorSettings((char)88, 88, new byte[] { 2, 2, 1, 1, 1, 1, 2, 2, 1, 1 });
            currentOptions[(char)89] = new EditorSettings((char)89, 89, new byte[] { 2, 1, 1, 2, 1, 1, 2, 2, 1, 1 });
            currentOptions[(char)90] = new EditorSettings((char)90, 90, new byte[] { 1, 1, 2, 1, 1, 2, 2, 2, 1, 1 });
            currentOptions[(char)91] = new EditorSettings((char)91, 91, new byte[] { 1, 2, 2, 1, 1, 1, 2, 1, 1, 2 });
            currentOptions[(char)92] = new EditorSettings((char)92, 92, new byte[] { 1, 1, 2, 2, 1, 1, 2, 1, 1, 2 });
            currentOptions[(char)93] = new EditorSettings((char)93, 93, new byte[] { 1, 2, 2, 2, 1, 1, 2, 1, 1, 1 });
            currentOptions[(char)94] = new EditorSettings((char)94, 94, new byte[] { 1, 1, 2, 1, 1, 2, 2, 1, 1, 2 });
            currentOptions[(char)95] = new EditorSettings((char)95, 95, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1, 1, 1 });
            currentOptions[(char)96] = new EditorSettings((char)96, 96, new byte[] { 1, 1, 2, 2, 1, 2, 2, 1, 1, 1 });
            currentOptions[(char)97] = new EditorSettings((char)97, 97, new byte[] { 1, 1, 2, 1, 1, 1, 2, 2, 1, 2 });
            currentOptions[(char)98] = new EditorSettings((char)98, 98, new byte[] { 1, 2, 2, 1, 1, 1, 2, 2, 1, 1 });
            currentOptions[(char)99] = new EditorSettings((char)99, 99, new byte[] { 1, 1, 2, 2, 1, 1, 2, 2, 1, 1 });

            // Start and stop are keyed by the chars set above and both carry value 0. Their
            // patterns are four and three elements long instead of ten, so they are told apart
            // from pair entries only by key.
            currentOptions[startSymbol] = new EditorSettings(startSymbol, 0, new byte[] { 1, 1, 1, 1 });
            currentOptions[stopSymbol] = new EditorSettings(stopSymbol, 0, new byte[] { 2, 1, 1 });
        }

        /// <summary>
        /// Returns symbols that should be encoded into a barcode.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            // Start and stop are left out when showStartStopCharacters is false or the symbol is
            // '\0'. With both present, the result is startSymbol, then the encoded pairs, then
            // stopSymbol.
            string start = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            string stop = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);

            char[] checkSumSymbols = null;
            string checkSum = "";

            // A null result means no check sum. Otherwise its chars are appended to data before
            // encoding, so check digits are paired and encoded exactly like data digits and count
            // toward the odd or even length test.
            checkSumSymbols = GetCheckSumSymbols();
            if (checkSumSymbols != null)
            {
                // Characters are concatenated in array order, so the check sum keeps the sequence
                // GetCheckSumSymbols returned.
                for (int i = 0; i < checkSumSymbols.Length; i++)
                {
                    checkSum += checkSumSymbols[i];
                }
            }

            // Worked example: data "1234" with no check sum has even length and pairs into "12"
            // and "34". Those become the chars with codes 12 and 34, so with start and stop shown
            // the output is '\xfe', (char)12, (char)34, '\xff'.
            return start + GetDataToEncode(data + checkSum) + stop;
        }

        /// <summary>
        /// Returns data encoded for output.
        /// </summary>
        /// <param name="originalData">The original data.</param>
        /// <returns>The data to encode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder copyOfdata = new StringBuilder();

            string copyOfOriginalData = originalData;
            // Pairing needs an even length, so an odd-length input gets a fixed prefix from
            // ClientSettings before the loop. An even-length input is used unchanged, and an empty
            // string yields an empty result because the loop never runs.
            if (copyOfOriginalData.Length % 2 == 1)
            {
                copyOfOriginalData = ClientSettings.CloneDirectory(30098) + copyOfOriginalData;
            }

            // i advances by two, so each iteration consumes one pair and the output has half as
            // many chars as the padded input.
            for (int i = 0; i < copyOfOriginalData.Length; i += 2)
            {
                // Each two-character slice is parsed as a decimal integer and cast to char, so
                // "45" becomes the char with code 45, which is the key of the matching
                // currentOptions entry. A slice that is not a number makes int.Parse throw
                // FormatException.
                char result = (char)int.Parse(copyOfOriginalData.Substring(i, 2));
                copyOfdata.Append(result);
            }
            return copyOfdata.ToString();
        }
    }
}
