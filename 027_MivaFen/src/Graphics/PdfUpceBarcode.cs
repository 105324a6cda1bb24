/*
 * Builds a UPC version E symbol from seven-character data whose first digit must be 0 or 1.
 * ReplaceOptions expands the data into an eleven-character form, and the checksum digit is
 * computed from that form. The checksum digit and the first data digit together pick one of twenty
 * six-entry rows in currentWindow. GetDataToEncode then offsets each of the six digits after the
 * first by the matching entry of that row. GetBarcodeText, GetBarcodeSymbols and GetDataToEncode
 * therefore all rely on Initialize having filled currentWindow first.
 */
using System.Text;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents universal product code (UPC) symbol version E barcode.
    /// </summary>
    public class PdfUpceBarcode : PdfEanBarcode
    {
        /// <summary>
        /// Twenty rows of six offsets, filled in Initialize. Rows 0–9 serve data starting with '0'
        /// and rows 10–19 serve data starting with '1', indexed by the checksum digit.
        /// </summary>
        private byte[][] currentWindow;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUpceBarcode"/> class.
        /// </summary>
        public PdfUpceBarcode()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUpceBarcode"/> class.
        /// </summary>
        /// <param name="data">The barcode data.</param>
        public PdfUpceBarcode(string data)
            : base(data)
        { }

        #region PdfBarcode methods...

        /// <summary>
        /// Performs additional barcode initializations.
        /// </summary>
        protected override void Initialize()
        {
            // Base setup runs first so the assignments below take precedence over any it makes.
            base.Initialize();

            separateCheckDigit = true;
            splitData = false;
            // Seven is the length the rest of this class assumes: ReplaceOptions reads index 6,
            // and the six characters after the first are encoded.
            requiredLength = new int[] { 7 };
            currentWindow = new byte[20][];

            currentWindow[0] = new byte[] { 16, 16, 16, 0, 0, 0 };
            currentWindow[1] = new byte[] { 16, 16, 0, 16, 0, 0 };
            currentWindow[2] = new byte[] { 16, 16, 0, 0, 16, 0 };
            currentWindow[3] = new byte[] { 16, 16, 0, 0, 0, 16 };
            currentWindow[4] = new byte[] { 16, 0, 16, 16, 0, 0 };
            currentWindow[5] = new byte[] { 16, 0, 0, 16, 16, 0 };
            currentWindow[6] = new byte[] { 16, 0, 0, 0, 16, 16 };
            currentWindow[7] = new byte[] { 16, 0, 16, 0, 16, 0 };
            currentWindow[8] = new byte[] { 16, 0, 16, 0, 0, 16 };
            currentWindow[9] = new byte[] { 16, 0, 0, 16, 0, 16 };

            currentWindow[10] = new byte[] { 0, 0, 0, 16, 16, 16 };
            currentWindow[11] = new byte[] { 0, 0, 16, 0, 16, 16 };
            currentWindow[12] = new byte[] { 0, 0, 16, 16, 0, 16 };
            currentWindow[13] = new byte[] { 0, 0, 16, 16, 16, 0 };
            currentWindow[14] = new byte[] { 0, 16, 0, 0, 16, 16 };
            currentWindow[15] = new byte[] { 0, 16, 16, 0, 0, 16 };
            currentWindow[16] = new byte[] { 0, 16, 16, 16, 0, 0 };
            currentWindow[17] = new byte[] { 0, 16, 0, 16, 0, 16 };
            currentWindow[18] = new byte[] { 0, 16, 0, 16, 16, 0 };
            currentWindow[19] = new byte[] { 0, 16, 16, 0, 16, 0 };

            currentOptions['ÿ'] = new MivaFen.Mono.EditorSettings('ÿ', 0, new byte[]
            {
                0x0, 0x1, 0x1, 0x1, 0x1, 0x1, 0x1,
            });
        }

        /// <summary>
        /// Gets barcode text.
        /// </summary>
        /// <returns>barcode text</returns>
        protected override string GetBarcodeText()
        {
            // The checksum comes from the expanded form, but the text keeps the original seven
            // characters. For example, "0123453" expands to "01230000045", and the text is
            // "0123453" plus the check digit.
            string replacedData = ReplaceOptions(data);

            string checkSumChar = new string(GetCheckSumSymbols(replacedData));
            return data + checkSumChar;
        }

        /// <summary>
        /// Gets barcode symbols.
        /// </summary>
        /// <returns>barcode symbols</returns>
        protected override string GetBarcodeSymbols()
        {
            string startText = "";
            if (startSymbol != 0 && showStartStopCharacters)
            {
                startText = new string(startSymbol, 1);
            }

            string stopText = "";
            if (stopSymbol != 0 && showStartStopCharacters)
            {
                stopText = new string(stopSymbol, 1);
            }

            // The leading character is not encoded. Only the six characters after it go to
            // GetDataToEncode, one per entry of a window row.
            string dataToEncode = GetDataToEncode(data.Substring(1));
            return startText + dataToEncode + stopText;
        }

        /// <summary>
        /// Gets prepared data for encoding. Data is encoded with help of windows.
        /// </summary>
        /// <param name="originalData">original barcode data</param>
        /// <returns>prepared data</returns>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder sb = new StringBuilder();
            string replacedData = ReplaceOptions(data);
            // The checksum character is turned into its digit value to choose the row. It is
            // recomputed from the expanded data exactly as GetBarcodeText does.
            int checkSumIndex = GetCheckSumSymbols(replacedData)[0] - '0';

            // A leading '1' moves to the second half of the table: checksum 4 selects row 4 for a
            // leading '0' and row 14 for a leading '1'.
            checkSumIndex = data[0] == '0' ? checkSumIndex : (checkSumIndex + 10);
            byte[] window = currentWindow[checkSumIndex];
            for (int i = 0; i < originalData.Length; ++i)
            {
                int symbol = originalData[i] - '0';
                // Each digit is shifted by its row entry, 0 or 16, so digit 2 becomes char code 2
                // or 18. originalData may hold at most six characters, because a row has only six
                // entries.
                sb.Append((char)(symbol + window[i]));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Expands the data to eleven characters by inserting zeros at a place chosen by the digit
        /// at index 6, with the leading character kept in front.
        /// </summary>
        private string ReplaceOptions(string source)
        {
            string result = "";

            // Example: "0123452" gives "12" + "2" + "0000" + "345", returned as "01220000345".
            if ((source[6] == '0') || (source[6] == '1') || (source[6] == '2'))
            {
                result = source.Substring(1, 2) + source.Substring(6, 1) + "0000" + source.Substring(3, 3);
            }

            // Example: "0123453" gives "123" + "00000" + "45", returned as "01230000045".
            if (source[6] == '3')
            {
                result = source.Substring(1, 3) + "00000" + source.Substring(4, 2);
            }

            // Example: "0123454" gives "1234" + "00000" + "5", returned as "01234000005".
            if (source[6] == '4')
            {
                result = source.Substring(1, 4) + "00000"
                 + source.Substring(5, 1);
            }

            // Example: "0123457" gives "12345" + "0000" + "7", returned as "01234500007".
            if ((source[6] == '5') || (source[6] == '6') ||
                (source[6] == '7') || (source[6] == '8') || (source[6] == '9'))
            {
                result = source.Substring(1, 5) + "0000" + source.Substring(6, 1);
            }

            // When index 6 is not a digit, no branch matches and only the leading character is
            // returned.
            return source.Substring(0, 1) + result;
        }

        /// <summary>
        /// Validates barcode data.
        /// </summary>
        /// <param name="rawData">data to validate</param>
        /// <returns>whether data is valid</returns>
        protected internal override bool ValidateData(string rawData)
        {
            bool valid = base.ValidateData(rawData);
            if (valid)
            {
                // This check runs only after base validation passes. Rejecting any leading
                // character other than '0' or '1' keeps checkSumIndex in GetDataToEncode within
                // rows 0–19.
                if (rawData[0] != '0' && rawData[0] != '1')
                {
                    valid = false;
                }
            }
            return valid;
        }

        #endregion PdfBarcode methods...
    }
}
