/*
 * Uses PdfCode128CBarcode for 17 digits and computes a check digit with weights 3 and 1
 * alternating from the right. Both the readable text and the encoded symbols put "00" before the
 * data, and the prefix is not included in the check digit.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;

namespace MivaFen.Graphics
{
    public class PdfSscc18Barcode : PdfCode128CBarcode
    {
        protected override void Initialize()
        {
            base.Initialize();
            allowedSymbols = "0123456789";
            requiredLength = new int[] { 17 };
            showCheckSum = true;
            enableCheckSum = true;
        }

        public PdfSscc18Barcode()
        {
        }

        public PdfSscc18Barcode(string data)
            : base(data)
        {
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] retVal = new char[1];
                int sum = 0;
                // The rightmost digit has weight 3 and the weights then alternate; for "123", 3*3
                // + 2*1 + 1*3 = 14 and 14 % 10 = 4, so the check is 10 - 4 = 6.
                bool multiplyBy3 = true;
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    int coefficient = multiplyBy3 ? 3 : 1;
                    int current = data[i] - '0';
                    sum += (current * coefficient);
                    multiplyBy3 = !multiplyBy3;
                }
                // A sum that is already a multiple of 10 gives '0' instead of 10.
                if (sum % 10 == 0)
                {
                    retVal[0] = '0';
                }
                else
                {
                    retVal[0] = (char)('0' + (10 - sum % 10));
                }
                return retVal;
            }
            return null;
        }

        protected override string GetBarcodeText()
        {
            string checkSumString = "";
            if (showCheckSum)
            {
                char[] checkSum = GetCheckSumSymbols();
                if (checkSum != null)
                {
                    // Only the first check character goes into the text.
                    checkSumString = new string(checkSum[0], 1);
                }
            }
            return "00" + data + checkSumString;
        }

        protected override string GetBarcodeSymbols()
        {
            // If the start or stop symbol is (char)0, or showStartStopCharacters is false, that
            // symbol becomes an empty string.
            string startSymbolString = startSymbol == (char)0 || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            string stopSymbolString = stopSymbol == (char)0 || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
            string cSymbolString = new string((char)240, 1);
            // Reads element 0 of the GetCheckSumSymbols result without a null check, so
            // enableCheckSum must be true; when it is false that call returns null.
            string checkSumString = new string(GetCheckSumSymbols()[0], 1);
            // The order is: optional start, the fixed (char)240 symbol, "00", the data, the check
            // digit, then optional stop.
            return startSymbolString + cSymbolString + "00" + data + checkSumString + stopSymbolString;
        }
    }
}
