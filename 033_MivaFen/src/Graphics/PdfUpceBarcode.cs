/*
 * Builds a UPC-E barcode on the EAN base from seven digits: a number system digit, which
 * validation limits to 0 or 1, followed by six data digits. The check digit is computed from the
 * eleven-digit expansion made by ExpandToUpcA and appended to the readable text. Together with the
 * number system digit, it picks a row of lineCollection, and that row shifts each of the six data
 * digits to one of two symbol codes. GetBarcodeSymbols drives the encoding by passing the data
 * without its first digit to GetDataToEncode.
 */
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents UPC-E barcode.
    /// </summary>
    public class PdfUpceBarcode : PdfEanBarcode
    {
        /// <summary>
        /// Twenty rows of six entries; rows 0-9 serve number system 0 and rows 10-19 serve number
        /// system 1, and within each half the row is chosen by the check digit.
        /// </summary>
        private byte[][] lineCollection;

        /// <summary>
        /// Creates new instance of UPC-E barcode.
        /// </summary>
        public PdfUpceBarcode() : base() { }

        /// <summary>
        /// Creates new instance of UPC-E barcode and sets barcode text.
        /// </summary>
        /// <param name="data"></param>
        public PdfUpceBarcode(string data) : base(data) { }

        /// <summary>
        /// Initializes a barcode.
        /// </summary>
        protected override void Initialize()
        {
            // Runs first so that the settings below replace the EAN defaults rather than being
            // overwritten by them.
            base.Initialize();
            separateCheckDigit = true;
            splitData = false;
            // Input must be exactly seven characters; GetDataToEncode relies on six remaining once
            // the first is dropped, because each row has six entries.
            requiredLength = new int[] { 7 };

            lineCollection = new byte[20][];
            lineCollection[0] = new byte[] { 16, 16, 16, 0, 0, 0 };
            lineCollection[1] = new byte[] { 16, 16, 0, 16, 0, 0 };
            lineCollection[2] = new byte[] { 16, 16, 0, 0, 16, 0 };
            lineCollection[3] = new byte[] { 16, 16, 0, 0, 0, 16 };
            lineCollection[4] = new byte[] { 16, 0, 16, 16, 0, 0 };
            lineCollection[5] = new byte[] { 16, 0, 0, 16, 16, 0 };
            lineCollection[6] = new byte[] { 16, 0, 0, 0, 16, 16 };
            lineCollection[7] = new byte[] { 16, 0, 16, 0, 16, 0 };
            lineCollection[8] = new byte[] { 16, 0, 16, 0, 0, 16 };
            lineCollection[9] = new byte[] { 16, 0, 0, 16, 0, 16 };
            lineCollection[10] = new byte[] { 0, 0, 0, 16, 16, 16 };
            lineCollection[11] = new byte[] { 0, 0, 16, 0, 16, 16 };
            lineCollection[12] = new byte[] { 0, 0, 16, 16, 0, 16 };
            lineCollection[13] = new byte[] { 0, 0, 16, 16, 16, 0 };
            lineCollection[14] = new byte[] { 0, 16, 0, 0, 16, 16 };
            lineCollection[15] = new byte[] { 0, 16, 16, 0, 0, 16 };
            lineCollection[16] = new byte[] { 0, 16, 16, 16, 0, 0 };
            lineCollection[17] = new byte[] { 0, 16, 0, 16, 0, 16 };
            lineCollection[18] = new byte[] { 0, 16, 0, 16, 16, 0 };
            lineCollection[19] = new byte[] { 0, 16, 16, 0, 16, 0 };

            filterEnabled[(char)255] = new PaneConverter((char)255, 0, new byte[] { 0, 1, 1, 1, 1, 1, 1 });
        }

        /// <summary>
        /// Retieves barcode text.
        /// </summary>
        /// <returns></returns>
        protected override string GetBarcodeText()
        {
            // The check digit comes from the expanded form but is appended to the unexpanded data:
            // for "0123456" the text is "0123456" plus the digit computed from "01234500006".
            string encodedData = ExpandToUpcA(data);
            string checkDigit = new string(GetCheckSumSymbols(encodedData));
            return data + checkDigit;
        }

        /// <summary>
        /// Retrieves symbols to render.
        /// </summary>
        /// <returns></returns>
        protected override string GetBarcodeSymbols()
        {
            string startChar = startSymbol != 0 && showStartStopCharacters ? new string(startSymbol, 1) : "";
            string stopChar = stopSymbol != 0 && showStartStopCharacters ? new string(stopSymbol, 1) : "";

            // Drops the number system digit, which is not encoded as a symbol of its own here and
            // shows only through the row chosen in GetDataToEncode.
            return startChar + GetDataToEncode(data.Substring(1)) + stopChar;
        }

        /// <summary>
        /// Encodes data.
        /// </summary>
        /// <param name="originalData"></param>
        /// <returns></returns>
        protected override string GetDataToEncode(string originalData)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            // Reads the data field rather than originalData, so the chosen row depends on all
            // seven digits even though only six are encoded.
            string encodedData = ExpandToUpcA(data);
            int checkDigit = GetCheckSumSymbols(encodedData)[0] - 48;
            // Subtracting 48 turns the check digit character into its value; number system 1 moves
            // to the second half of the table, so check digit 4 selects row 4 for system 0 and row
            // 14 for system 1.
            checkDigit = data[0] == '0' ? checkDigit : checkDigit + 10;

            byte[] barList = lineCollection[checkDigit];

            for (int i = 0; i < originalData.Length; i++)
            {
                int index = originalData[i] - 48;
                // Adds 0 or 16 to the digit value, not to its character code: with row 0, a first
                // digit '3' becomes char 19 and a fourth digit '5' stays char 5.
                result.Append((char)(index + barList[i]));
            }

            return result.ToString();
        }

        private string ExpandToUpcA(string upceData)
        {
            string line1 = "";
            // The last input digit chooses the expansion: "0123452" gives "12" + "2" + "0000" +
            // "345", and "0123456" gives "12345" + "0000" + "6", each then prefixed with the
            // number system digit.
            if (upceData[6] == '0' || upceData[6] == '1' || upceData[6] == '2')
            {
                line1 = upceData.Substring(1, 2) + upceData.Substring(6, 1) + "0000" + upceData.Substring(3, 3);
            }
            if (upceData[6] == '3')
            {
                line1 = upceData.Substring(1, 3) + "00000" + upceData.Substring(4, 2);
            }
            if (upceData[6] == '4')
            {
                line1 = upceData.Substring(1, 4) + "00000" + upceData.Substring(5, 1);
            }
            if (upceData[6] == '5' || upceData[6] == '6' || upceData[6] == '7' || upceData[6] == '8' || upceData[6] == '9')
            {
                line1 = upceData.Substring(1, 5) + "0000" + upceData.Substring(6, 1);
            }
            return upceData.Substring(0, 1) + line1;
        }

        /// <summary>
        /// Validates barcode data.
        /// </summary>
        /// <param name="rawData"></param>
        /// <returns></returns>
        protected internal override bool ValidateData(string rawData)
        {
            bool isDataValid = base.ValidateData(rawData);

            if (isDataValid)
            {
                // Only number systems 0 and 1 pass, matching the two halves of lineCollection.
                isDataValid = rawData[0] == '0' || rawData[0] == '1';
            }

            return isDataValid;
        }
    }
}
