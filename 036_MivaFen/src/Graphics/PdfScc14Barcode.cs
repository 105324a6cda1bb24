/*
 * Uses PdfCode128CBarcode for 13 digits and computes a check digit with weights 3 and 1
 * alternating from the right. It puts "01" before the data in both the readable text and the
 * encoded symbols, but the check digit covers only the data and not that prefix.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;

namespace MivaFen.Graphics
{
    public class PdfScc14Barcode : PdfCode128CBarcode
    {
        protected override void Initialize()
        {
            base.Initialize();
            allowedSymbols = "0123456789";
            requiredLength = new int[] { 13 };
            showCheckSum = true;
            enableCheckSum = true;
        }

        public PdfScc14Barcode()
        {
        }

        public PdfScc14Barcode(string data)
            : base(data)
        {
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] retVal = new char[1];
                int sum = 0;
                // The rightmost digit gets weight 3, the one to its left weight 1, and so on; for
                // "12", 2*3 + 1*1 = 7, so the check is 10 - 7 = 3.
                bool multiplyBy3 = true;
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    int coefficient = multiplyBy3 ? 3 : 1;
                    int current = data[i] - '0';
                    sum += (current * coefficient);
                    multiplyBy3 = !multiplyBy3;
                }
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
                    // Only the first check character is used.
                    checkSumString = new string(checkSum[0], 1);
                }
            }
            return "01" + data + checkSumString;
        }

        protected override string GetBarcodeSymbols()
        {
            // A start or stop symbol equal to (char)0, or showStartStopCharacters set to false,
            // drops that symbol from the string.
            string startSymbolString = startSymbol == (char)0 || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            string stopSymbolString = stopSymbol == (char)0 || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
            string cSymbolString = new string((char)240, 1);
            // Indexes the result of GetCheckSumSymbols directly, so this needs enableCheckSum to
            // be true; when it is false that call returns null.
            string checkSumString = new string(GetCheckSumSymbols()[0], 1);
            // The order is: optional start, the fixed (char)240 symbol, "01", the data, the check
            // digit, then optional stop.
            return startSymbolString + cSymbolString + "01" + data + checkSumString + stopSymbolString;
        }
    }
}
