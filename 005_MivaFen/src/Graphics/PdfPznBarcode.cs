/*
 * Restricts the Code 39 base to six-digit data and turns showCheckSum on. It adds a modulo-11
 * check character, inserts '-' after the start symbol in the encoded symbols, and prints the text
 * as "PZN-" followed by the data and check character.
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    public class PdfPznBarcode : PdfCode39Barcode
    {
        public PdfPznBarcode()
        {
        }

        /// <summary>
        /// This constructor assigns the Data property instead of passing data to the base
        /// constructor.
        /// </summary>
        public PdfPznBarcode(string data)
        {
            Data = data;
        }

        protected override void Initialize()
        {
            base.Initialize();

            allowedSymbols = "0123456789";
            requiredLength = new int[] { 6 };
            showCheckSum = true;
        }

        internal protected override char[] GetCheckSumSymbols()
        {
            int csSum = 0;
            // Each character of the encoded data is looked up in rootNode, and its DeleteAddin
            // value is multiplied by a weight that starts at 2 and rises by one per character. For
            // example, values 1 to 6 would give 2+6+12+20+30+42 = 112, and 112 % 11 = 2.
            int ratio = 2;

            string dataToEncode = GetDataToEncode(data);

            for (int i = 0; i < dataToEncode.Length; i++)
            {
                QueueType nodeInfo = rootNode[dataToEncode[i]];
                csSum += nodeInfo.DeleteAddin * ratio;
                ratio++;
            }

            csSum %= 11;

            // A remainder of 10 has no check symbol and returns null. A remainder that
            // GetSymbolByValue maps to char 0 also returns null.
            if (csSum != 10)
            {
                char symbol = GetSymbolByValue(csSum);

                if (symbol != 0)
                {
                    return new char[] { symbol };
                }
            }

            return null;
        }

        protected override string GetBarcodeSymbols()
        {
            // A '-' is inserted right after the leading Code 39 start symbol.
            return base.GetBarcodeSymbols().Insert(1, "-");
        }

        protected override string GetBarcodeText()
        {
            char checkSumSymbol = '\0';

            // If there is no check character, the text ends with the data alone.
            if (showCheckSum)
            {
                char[] checkSumData = GetCheckSumSymbols();

                if (checkSumData != null)
                {
                    checkSumSymbol = checkSumData[0];
                }
            }

            string barcodeText = "PZN-" + this.data;

            if (checkSumSymbol != 0)
            {
                barcodeText += checkSumSymbol.ToString();
            }

            return barcodeText;
        }
    }
}
