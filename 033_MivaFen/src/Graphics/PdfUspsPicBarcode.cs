namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Postal Service Intelligent Mail barcode (PIC). OneCode solution
    /// </summary>
    public class PdfUspsPicBarcode : PdfCode128CBarcode
    {
        /// <summary>
        /// Creates new instance of PIC barcode.
        /// </summary>
        public PdfUspsPicBarcode() : base() { }

        /// <summary>
        /// Creates new instance of PIC barcode and sets barcode text.
        /// </summary>
        /// <param name="data"></param>
        public PdfUspsPicBarcode(string data) : base(data) { }

        /// <summary>
        /// Initializes barcode.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            allowedSymbols = "0123456789";
            // Only 21 or 29 digits are valid, and GetBarcodeText splits the text by these lengths.
            requiredLength = new int[] { 21, 29 };
            showCheckSum = true;
            enableCheckSum = true;
        }

        /// <summary>
        /// Retieves barcode text.
        /// </summary>
        /// <returns></returns>
        protected override string GetBarcodeText()
        {
            string barcodeText = GetDataForChecksum();

            // A leading "91" or a text too short for the long grouping uses the short layout grouped
            // in fours; any other value uses a grouping of 3-5-4-4-4-4-4 plus the rest.
            if (barcodeText.StartsWith("91") || barcodeText.Length < 28)
            {
                return barcodeText.Substring(0, 4) + " " + barcodeText.Substring(4, 4) + " " + barcodeText.Substring(8, 4) + " " + barcodeText.Substring(12, 4) + " " + barcodeText.Substring(16, 4) + " " + barcodeText.Substring(20);
            }
            else
            {
                return barcodeText.Substring(0, 3) + " " + barcodeText.Substring(3, 5) + " " + barcodeText.Substring(8, 4) + " " + barcodeText.Substring(12, 4) + " " + barcodeText.Substring(16, 4) + " " + barcodeText.Substring(20, 4) + " " + barcodeText.Substring(24, 4) + " " + barcodeText.Substring(28);
            }
        }

        /// <summary>
        /// Retrieves data for check sum calculation.
        /// </summary>
        /// <returns></returns>
        protected internal override string GetDataForChecksum()
        {
            string colorID = data;
            // A leading "420" routing prefix, eight characters in all, is left out of the checksum
            // while still being kept in the returned text.
            if (colorID.StartsWith("420"))
            {
                colorID = colorID.Substring(8);
            }

            int num = 0;
            int num2 = 0;

            // Mod-10 weighting: even positions from the start are multiplied by 3, odd ones by 1.
            // For "12" this gives 3 + 2 = 5, so the check digit is 5.
            for (int i = 0; i < colorID.Length; i++)
            {
                if (i % 2 == 0)
                {
                    num2 += 3 * (colorID[i] - 48);
                }
                else
                {
                    num += colorID[i] - 48;
                }
            }

            int num3 = (num + num2) % 10;
            // The second modulo maps a sum ending in 0 to 0 instead of 10.
            num3 = (10 - num3) % 10;

            return this.data + ((char)(num3 + 48)).ToString();
        }

        /// <summary>
        /// Retrieves symbols to render.
        /// </summary>
        /// <returns></returns>
        protected override string GetBarcodeSymbols()
        {
            string startChar = startSymbol != 0 && showStartStopCharacters ? new string(startSymbol, 1) : "";
            string stopChar = stopSymbol != 0 && showStartStopCharacters ? new string(stopSymbol, 1) : "";

            // Character 240 is placed before the data, ahead of the digits.
            string functionChar = new string((char)240, 1);
            char[] checkSum = GetCheckSumSymbols();
            string data = GetDataForChecksum();

            // The data already ends in the check digit, and the checksum symbols are added after
            // it.
            data = startChar + functionChar + GetDataToEncode(data) + checkSum[0] + stopChar;
            return data;
        }
    }
}
