/*
 * Turns a digit string into interleaved pair symbols. Initialize fills the filterEnabled table
 * with one entry for each pair value from 0 to 99, plus separate start and stop entries keyed 254
 * and 255. GetBarcodeSymbols appends any checksum symbols to the data and hands the result to
 * GetDataToEncode. GetDataToEncode turns each two-digit group into a single character whose code
 * is that pair's numeric value. Every character in the returned string, including the start and
 * stop characters around it, is therefore a key that Initialize placed in the table, so Initialize
 * must have filled the table before these keys are looked up.
 */
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Code25Interleaved barcode.
    /// </summary>
    public class PdfCode25InterleavedBarcode : PdfCode25Barcode
    {
        #region Public constructors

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
        /// <param name="data">The data converted to Code25 barcode.</param>
        public PdfCode25InterleavedBarcode(string data)
            : base(data)
        {
        }

        #endregion

        #region Protected methods

        /// <inheritdoc />
        protected override void Initialize()
        {
            // Start and stop use character codes 254 and 255. These lie above the 0 to 99 range of
            // the pair characters, so they can share the same table without colliding with any
            // data pair.
            startSymbol = (char)254;
            stopSymbol = (char)255;
            // Only decimal digits are allowed. GetDataToEncode parses each two-character group
            // with int.Parse, which throws FormatException on text that is not numeric.
            allowedSymbols = "0123456789";
            intercharacterGapSize = 0;
            wideToNarrowRatio = 3;
            // Each data entry has the key (char)n and the value n as its second argument, for
            // every n from 0 to 99, and carries a ten-byte array. These keys match the characters
            // that GetDataToEncode produces, so every group from "00" to "99" finds its entry.
            filterEnabled[(char)0] = new PaneConverter((char)0, 0, new byte[] { 1, 1, 1, 1, 2, 2, 2, 2, 1, 1 });
            filterEnabled[(char)1] = new PaneConverter((char)1, 1, new byte[] { 1, 2, 1, 1, 2, 1, 2, 1, 1, 2 });
            filterEnabled[(char)2] = new PaneConverter((char)2, 2, new byte[] { 1, 1, 1, 2, 2, 1, 2, 1, 1, 2 });
            filterEnabled[(char)3] = new PaneConverter((char)3, 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1, 1, 1 });
            filterEnabled[(char)4] = new PaneConverter((char)4, 4, new byte[] { 1, 1, 1, 1, 2, 2, 2, 1, 1, 2 });
            filterEnabled[(char)5] = new PaneConverter((char)5, 5, new byte[] { 1, 2, 1, 1, 2, 2, 2, 1, 1, 1 });
            filterEnabled[(char)6] = new PaneConverter((char)6, 6, new byte[] { 1, 1, 1, 2, 2, 2, 2, 1, 1, 1 });
            filterEnabled[(char)7] = new PaneConverter((char)7, 7, new byte[] { 1, 1, 1, 1, 2, 1, 2, 2, 1, 2 });
            filterEnabled[(char)8] = new PaneConverter((char)8, 8, new byte[] { 1, 2, 1, 1, 2, 1, 2, 2, 1, 1 });
            filterEnabled[(char)9] = new PaneConverter((char)9, 9, new byte[] { 1, 1, 1, 2, 2, 1, 2, 2, 1, 1 });
            filterEnabled[(char)10] = new PaneConverter((char)10, 10, new byte[] { 2, 1, 1, 1, 1, 2, 1, 2, 2, 1 });
            filterEnabled[(char)11] = new PaneConverter((char)11, 11, new byte[] { 2, 2, 1, 1, 1, 1, 1, 1, 2, 2 });
            filterEnabled[(char)12] = new PaneConverter((char)12, 12, new byte[] { 2, 1, 1, 2, 1, 1, 1, 1, 2, 2 });
            filterEnabled[(char)13] = new PaneConverter((char)13, 13, new byte[] { 2, 2, 1, 2, 1, 1, 1, 1, 2, 1 });
            filterEnabled[(char)14] = new PaneConverter((char)14, 14, new byte[] { 2, 1, 1, 1, 1, 2, 1, 1, 2, 2 });
            filterEnabled[(char)15] = new PaneConverter((char)15, 15, new byte[] { 2, 2, 1, 1, 1, 2, 1, 1, 2, 1 });
            filterEnabled[(char)16] = new PaneConverter((char)16, 16, new byte[] { 2, 1, 1, 2, 1, 2, 1, 1, 2, 1 });
            filterEnabled[(char)17] = new PaneConverter((char)17, 17, new byte[] { 2, 1, 1, 1, 1, 1, 1, 2, 2, 2 });
            filterEnabled[(char)18] = new PaneConverter((char)18, 18, new byte[] { 2, 2, 1, 1, 1, 1, 1, 2, 2, 1 });
            filterEnabled[(char)19] = new PaneConverter((char)19, 19, new byte[] { 2, 1, 1, 2, 1, 1, 1, 2, 2, 1 });
            filterEnabled[(char)20] = new PaneConverter((char)20, 20, new byte[] { 1, 1, 2, 1, 1, 2, 1, 2, 2, 1 });
            filterEnabled[(char)21] = new PaneConverter((char)21, 21, new byte[] { 1, 2, 2, 1, 1, 1, 1, 1, 2, 2 });
            filterEnabled[(char)22] = new PaneConverter((char)22, 22, new byte[] { 1, 1, 2, 2, 1, 1, 1, 1, 2, 2 });
            filterEnabled[(char)23] = new PaneConverter((char)23, 23, new byte[] { 1, 2, 2, 2, 1, 1, 1, 1, 2, 1 });
            filterEnabled[(char)24] = new PaneConverter((char)24, 24, new byte[] { 1, 1, 2, 1, 1, 2, 1, 1, 2, 2 });
            filterEnabled[(char)25] = new PaneConverter((char)25, 25, new byte[] { 1, 2, 2, 1, 1, 2, 1, 1, 2, 1 });
            filterEnabled[(char)26] = new PaneConverter((char)26, 26, new byte[] { 1, 1, 2, 2, 1, 2, 1, 1, 2, 1 });
            filterEnabled[(char)27] = new PaneConverter((char)27, 27, new byte[] { 1, 1, 2, 1, 1, 1, 1, 2, 2, 2 });
            filterEnabled[(char)28] = new PaneConverter((char)28, 28, new byte[] { 1, 2, 2, 1, 1, 1, 1, 2, 2, 1 });
            filterEnabled[(char)29] = new PaneConverter((char)29, 29, new byte[] { 1, 1, 2, 2, 1, 1, 1, 2, 2, 1 });
            filterEnabled[(char)30] = new PaneConverter((char)30, 30, new byte[] { 2, 1, 2, 1, 1, 2, 1, 2, 1, 1 });
            filterEnabled[(char)31] = new PaneConverter((char)31, 31, new byte[] { 2, 2, 2, 1, 1, 1, 1, 1, 1, 2 });
            filterEnabled[(char)32] = new PaneConverter((char)32, 32, new byte[] { 2, 1, 2, 2, 1, 1, 1, 1, 1, 2 });
            filterEnabled[(char)33] = new PaneConverter((char)33, 33, new byte[] { 2, 2, 2, 2, 1, 1, 1, 1, 1, 1 });
            filterEnabled[(char)34] = new PaneConverter((char)34, 34, new byte[] { 2, 1, 2, 1, 1, 2, 1, 1, 1, 2 });
            filterEnabled[(char)35] = new PaneConverter((char)35, 35, new byte[] { 2, 2, 2, 1, 1, 2, 1, 1, 1, 1 });
            filterEnabled[(char)36] = new PaneConverter((char)36, 36, new byte[] { 2, 1, 2, 2, 1, 2, 1, 1, 1, 1 });
            filterEnabled[(char)37] = new PaneConverter((char)37, 37, new byte[] { 2, 1, 2, 1, 1, 1, 1, 2, 1, 2 });
            filterEnabled[(char)38] = new PaneConverter((char)38, 38, new byte[] { 2, 2, 2, 1, 1, 1, 1, 2, 1, 1 });
            filterEnabled[(char)39] = new PaneConverter((char)39, 39, new byte[] { 2, 1, 2, 2, 1, 1, 1, 2, 1, 1 });
            filterEnabled[(char)40] = new PaneConverter((char)40, 40, new byte[] { 1, 1, 1, 1, 2, 2, 1, 2, 2, 1 });
            filterEnabled[(char)41] = new PaneConverter((char)41, 41, new byte[] { 1, 2, 1, 1, 2, 1, 1, 1, 2, 2 });
            filterEnabled[(char)42] = new PaneConverter((char)42, 42, new byte[] { 1, 1, 1, 2, 2, 1, 1, 1, 2, 2 });
            filterEnabled[(char)43] = new PaneConverter((char)43, 43, new byte[] { 1, 2, 1, 2, 2, 1, 1, 1, 2, 1 });
            filterEnabled[(char)44] = new PaneConverter((char)44, 44, new byte[] { 1, 1, 1, 1, 2, 2, 1, 1, 2, 2 });
            filterEnabled[(char)45] = new PaneConverter((char)45, 45, new byte[] { 1, 2, 1, 1, 2, 2, 1, 1, 2, 1 });
            filterEnabled[(char)46] = new PaneConverter((char)46, 46, new byte[] { 1, 1, 1, 2, 2, 2, 1, 1, 2, 1 });
            filterEnabled[(char)47] = new PaneConverter((char)47, 47, new byte[] { 1, 1, 1, 1, 2, 1, 1, 2, 2, 2 });
            filterEnabled[(char)48] = new PaneConverter((char)48, 48, new byte[] { 1, 2, 1, 1, 2, 1, 1, 2, 2, 1 });
            filterEnabled[(char)49] = new PaneConverter((char)49, 49, new byte[] { 1, 1, 1, 2, 2, 1, 1, 2, 2, 1 });
            filterEnabled[(char)50] = new PaneConverter((char)50, 50, new byte[] { 2, 1, 1, 1, 2, 2, 1, 2, 1, 1 });
            filterEnabled[(char)51] = new PaneConverter((char)51, 51, new byte[] { 2, 2, 1, 1, 2, 1, 1, 1, 1, 2 });
            filterEnabled[(char)52] = new PaneConverter((char)52, 52, new byte[] { 2, 1, 1, 2, 2, 1, 1, 1, 1, 2 });
            filterEnabled[(char)53] = new PaneConverter((char)53, 53, new byte[] { 2, 2, 1, 2, 2, 1, 1, 1, 1, 1 });
            filterEnabled[(char)54] = new PaneConverter((char)54, 54, new byte[] { 2, 1, 1, 1, 2, 2, 1, 1, 1, 2 });
            filterEnabled[(char)55] = new PaneConverter((char)55, 55, new byte[] { 2, 2, 1, 1, 2, 2, 1, 1, 1, 1 });
            filterEnabled[(char)56] = new PaneConverter((char)56, 56, new byte[] { 2, 1, 1, 2, 2, 2, 1, 1, 1, 1 });
            filterEnabled[(char)57] = new PaneConverter((char)57, 57, new byte[] { 2, 1, 1, 1, 2, 1, 1, 2, 1, 2 });
            filterEnabled[(char)58] = new PaneConverter((char)58, 58, new byte[] { 2, 2, 1, 1, 2, 1, 1, 2, 1, 1 });
            filterEnabled[(char)59] = new PaneConverter((char)59, 59, new byte[] { 2, 1, 1, 2, 2, 1, 1, 2, 1, 1 });
            filterEnabled[(char)60] = new PaneConverter((char)60, 60, new byte[] { 1, 1, 2, 1, 2, 2, 1, 2, 1, 1 });
            filterEnabled[(char)61] = new PaneConverter((char)61, 61, new byte[] { 1, 2, 2, 1, 2, 1, 1, 1, 1, 2 });
            filterEnabled[(char)62] = new PaneConverter((char)62, 62, new byte[] { 1, 1, 2, 2, 2, 1, 1, 1, 1, 2 });
            filterEnabled[(char)63] = new PaneConverter((char)63, 63, new byte[] { 1, 2, 2, 2, 2, 1, 1, 1, 1, 1 });
            filterEnabled[(char)64] = new PaneConverter((char)64, 64, new byte[] { 1, 1, 2, 1, 2, 2, 1, 1, 1, 2 });
            filterEnabled[(char)65] = new PaneConverter((char)65, 65, new byte[] { 1, 2, 2, 1, 2, 2, 1, 1, 1, 1 });
            filterEnabled[(char)66] = new PaneConverter((char)66, 66, new byte[] { 1, 1, 2, 2, 2, 2, 1, 1, 1, 1 });
            filterEnabled[(char)67] = new PaneConverter((char)67, 67, new byte[] { 1, 1, 2, 1, 2, 1, 1, 2, 1, 2 });
            filterEnabled[(char)68] = new PaneConverter((char)68, 68, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2, 1, 1 });
            filterEnabled[(char)69] = new PaneConverter((char)69, 69, new byte[] { 1, 1, 2, 2, 2, 1, 1, 2, 1, 1 });
            filterEnabled[(char)70] = new PaneConverter((char)70, 70, new byte[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 1 });
            filterEnabled[(char)71] = new PaneConverter((char)71, 71, new byte[] { 1, 2, 1, 1, 1, 1, 2, 1, 2, 2 });
            filterEnabled[(char)72] = new PaneConverter((char)72, 72, new byte[] { 1, 1, 1, 2, 1, 1, 2, 1, 2, 2 });
            filterEnabled[(char)73] = new PaneConverter((char)73, 73, new byte[] { 1, 2, 1, 2, 1, 1, 2, 1, 2, 1 });
            filterEnabled[(char)74] = new PaneConverter((char)74, 74, new byte[] { 1, 1, 1, 1, 1, 2, 2, 1, 2, 2 });
            filterEnabled[(char)75] = new PaneConverter((char)75, 75, new byte[] { 1, 2, 1, 1, 1, 2, 2, 1, 2, 1 });
            filterEnabled[(char)76] = new PaneConverter((char)76, 76, new byte[] { 1, 1, 1, 2, 1, 2, 2, 1, 2, 1 });
            filterEnabled[(char)77] = new PaneConverter((char)77, 77, new byte[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 });
            filterEnabled[(char)78] = new PaneConverter((char)78, 78, new byte[] { 1, 2, 1, 1, 1, 1, 2, 2, 2, 1 });
            filterEnabled[(char)79] = new PaneConverter((char)79, 79, new byte[] { 1, 1, 1, 2, 1, 1, 2, 2, 2, 1 });
            filterEnabled[(char)80] = new PaneConverter((char)80, 80, new byte[] { 2, 1, 1, 1, 1, 2, 2, 2, 1, 1 });
            filterEnabled[(char)81] = new PaneConverter((char)81, 81, new byte[] { 2, 2, 1, 1, 1, 1, 2, 1, 1, 2 });
            filterEnabled[(char)82] = new PaneConverter((char)82, 82, new byte[] { 2, 1, 1, 2, 1, 1, 2, 1, 1, 2 });
            filterEnabled[(char)83] = new PaneConverter((char)83, 83, new byte[] { 2, 2, 1, 2, 1, 1, 2, 1, 1, 1 });
            filterEnabled[(char)84] = new PaneConverter((char)84, 84, new byte[] { 2, 1, 1, 1, 1, 2, 2, 1, 1, 2 });
            filterEnabled[(char)85] = new PaneConverter((char)85, 85, new byte[] { 2, 2, 1, 1, 1, 2, 2, 1, 1, 1 });
            filterEnabled[(char)86] = new PaneConverter((char)86, 86, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1, 1, 1 });
            filterEnabled[(char)87] = new PaneConverter((char)87, 87, new byte[] { 2, 1, 1, 1, 1, 1, 2, 2, 1, 2 });
            filterEnabled[(char)88] = new PaneConverter((char)88, 88, new byte[] { 2, 2, 1, 1, 1, 1, 2, 2, 1, 1 });
            filterEnabled[(char)89] = new PaneConverter((char)89, 89, new byte[] { 2, 1, 1, 2, 1, 1, 2, 2, 1, 1 });
            filterEnabled[(char)90] = new PaneConverter((char)90, 90, new byte[] { 1, 1, 2, 1, 1, 2, 2, 2, 1, 1 });
            filterEnabled[(char)91] = new PaneConverter((char)91, 91, new byte[] { 1, 2, 2, 1, 1, 1, 2, 1, 1, 2 });
            filterEnabled[(char)92] = new PaneConverter((char)92, 92, new byte[] { 1, 1, 2, 2, 1, 1, 2, 1, 1, 2 });
            filterEnabled[(char)93] = new PaneConverter((char)93, 93, new byte[] { 1, 2, 2, 2, 1, 1, 2, 1, 1, 1 });
            filterEnabled[(char)94] = new PaneConverter((char)94, 94, new byte[] { 1, 1, 2, 1, 1, 2, 2, 1, 1, 2 });
            filterEnabled[(char)95] = new PaneConverter((char)95, 95, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1, 1, 1 });
            filterEnabled[(char)96] = new PaneConverter((char)96, 96, new byte[] { 1, 1, 2, 2, 1, 2, 2, 1, 1, 1 });
            filterEnabled[(char)97] = new PaneConverter((char)97, 97, new byte[] { 1, 1, 2, 1, 1, 1, 2, 2, 1, 2 });
            filterEnabled[(char)98] = new PaneConverter((char)98, 98, new byte[] { 1, 2, 2, 1, 1, 1, 2, 2, 1, 1 });
            filterEnabled[(char)99] = new PaneConverter((char)99, 99, new byte[] { 1, 1, 2, 2, 1, 1, 2, 2, 1, 1 });
            // The start entry has a four-byte array. Unlike the data entries, its second argument
            // is 0 instead of its own key value.
            filterEnabled[(char)254] = new PaneConverter((char)254, 0, new byte[] { 1, 1, 1, 1 });
            // The stop entry has a three-byte array and a second argument of 0. GetBarcodeSymbols
            // adds the start and stop characters outside GetDataToEncode, so they reach the table
            // unchanged and are never parsed as digits.
            filterEnabled[(char)255] = new PaneConverter((char)255, 0, new byte[] { 2, 1, 1 });
        }

        /// <inheritdoc />
        protected override string GetBarcodeSymbols()
        {
            // Each end marker becomes an empty string when its symbol is the zero character or
            // when showStartStopCharacters is false. In that case the result is only the
            // interleaved data.
            string start = (startSymbol == (char)0 || !showStartStopCharacters) ? "" : new string(startSymbol, 1);
            string end = (stopSymbol == (char)0 || !showStartStopCharacters) ? "" : new string(stopSymbol, 1);

            char[] checkSum = null;
            string checkSumSymbols = "";

            // Checksum symbols are joined to the data before pairing, so they count toward the
            // odd-or-even length check. For example, four data digits plus one checksum symbol
            // make five characters, which GetDataToEncode pads to six and encodes as three pair
            // characters.
            checkSum = GetCheckSumSymbols();

            // When GetCheckSumSymbols returns null, checkSumSymbols stays empty and only the data
            // itself is paired.
            if (checkSum != null)
            {
                for (int cs = 0; cs < checkSum.Length; cs++) checkSumSymbols += checkSum[cs];
            }

            // The start and end markers wrap the output of GetDataToEncode rather than passing
            // through it, because int.Parse cannot read them as two-digit numbers. Example: data
            // "1234" with checksum "5", with start and stop shown, yields (char)254, (char)1,
            // (char)23, (char)45, (char)255.
            return start + GetDataToEncode(data + checkSumSymbols) + end;
        }

        /// <inheritdoc />
        protected override string GetDataToEncode(string originalData)
        {
            // The builder collects exactly one character for each two-digit group, so the output
            // is half the length of the padded input.
            System.Text.StringBuilder interleavedData = new System.Text.StringBuilder();

            string workData = originalData;

            // An odd-length input gets a leading "0" so that every character belongs to a pair.
            // For example, "123" becomes "0123" and yields (char)1 and (char)23; the added zero
            // leaves the first pair's value unchanged. An empty input stays empty, so the loop
            // never runs and an empty string is returned.
            if (workData.Length % 2 == 1) workData = "0" + workData;

            for (int i = 0; i < workData.Length; i += 2)
            {
                // Each two-character group is read as a decimal number from 0 to 99 and cast to
                // the character with that code. For example, "07" becomes (char)7 and "99" becomes
                // (char)99, which are exactly the keys registered in Initialize.
                char dataSymbol = (char)(int.Parse(workData.Substring(i, 2)));

                var r = interleavedData.Append(dataSymbol);
            }

            return interleavedData.ToString();
        }

        #endregion
    }
}
