/*
 * Turns a 21-digit number into a barcode built on the Code 128 C base. GetDataForChecksum appends
 * a mod-10 check digit computed over characters 7-20. GetBarcodeText inserts the fixed groups
 * "420", "96" and "0" into the printed text only, and GetBarcodeSymbols encodes the 22-digit
 * string after a 'ð' symbol, followed by the base check symbol.
 */
namespace MivaFen.Graphics
{
    public class PdfFedExGround96Barcode : PdfCode128CBarcode
    {
        public PdfFedExGround96Barcode()
        {
        }

        public PdfFedExGround96Barcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            this.allowedSymbols = "0123456789";
            this.requiredLength = new int[] { 21 };
            this.showCheckSum = true;
            this.enableCheckSum = true;
        }

        protected override string GetBarcodeText()
        {
            string checksumData = this.GetDataForChecksum();

            // 3 + 7 + 2 + 7 + 1 + 8 = 28 printed characters, the last being the check digit.
            return "420" + checksumData.Substring(0, 7) + "96" + checksumData.Substring(7, 7) + "0" + checksumData.Substring(14);
        }

        /// <summary>
        /// Weights checkData from the left, 1 at even indexes and 3 at odd ones, and returns the
        /// amount up to the next multiple of 10, or 0 when the sum is already one. Example:
        /// "10000000000000" sums to 1, so 9 is appended. Data shorter than 21 characters makes
        /// Substring throw.
        /// </summary>
        protected internal override string GetDataForChecksum()
        {
            string checkData = this.data.Substring(7, 14);
            int sumEven = 0, sumOdd = 0, result;

            for (int i = 0; i < checkData.Length; i++)
            {
                if (i % 2 == 0)
                    sumEven += checkData[i] - '0';
                else
                    sumOdd += 3 * (checkData[i] - '0');
            }

            result = (sumEven + sumOdd) % 10;
            result = (10 - result) % 10;

            return this.data + ((char)(result + '0')).ToString();
        }

        protected override string GetBarcodeSymbols()
        {
            string text1 = ((this.startSymbol == '\0') || !this.showStartStopCharacters) ? "" : new string(this.startSymbol, 1);
            string text2 = ((this.stopSymbol == '\0') || !this.showStartStopCharacters) ? "" : new string(this.stopSymbol, 1);
            string text3 = new string('ð', 1);
            char[] checksumSymbol = this.GetCheckSumSymbols();
            string barcodeSymbols = this.GetDataForChecksum();
            barcodeSymbols = text1 + text3 + this.GetDataToEncode(barcodeSymbols) + checksumSymbol[0] + text2;

            return barcodeSymbols;
        }
    }
}
