namespace MivaFen.Graphics
{
    /// <summary>
    /// Encodes an Identcode barcode which is a 12-digit Code 2/5 Interleaved barcode, used by the German Post Office, Deutsche Post AG.
    /// </summary>
    public class PdfIdentcodeBarcode : PdfCode25InterleavedBarcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfIdentcodeBarcode"/> class.
        /// </summary>
        public PdfIdentcodeBarcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfIdentcodeBarcode"/> class.
        /// </summary>
        /// <param name="data">The text value of the barcode.</param>
        public PdfIdentcodeBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // 11 data digits plus the check digit give the 12 digits that the GetBarcodeText
            // layout expects.
            requiredLength = new int[] { 11 };

            showCheckSum = true;
        }

        /// <summary>
        /// Calculates the checksum symbols that are required to encode the text value of the barcode.
        /// </summary>
        /// <returns>An array consisting of checksum symbols.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            char[] checkSumSymbols = new char[1];

            int checkSum = 0;

            int[] multipliers = { 4, 9 };

            for (int i = 0; i < data.Length; i++)
            {
                // Weights alternate 4,9 starting from the left. Example: 12 gives 4 + 18 = 22, so
                // the check digit is 8.
                checkSum += (data[i] - '0') * multipliers[i % 2];
            }

            checkSum = checkSum % 10;

            checkSum = (10 - checkSum) % 10;

            checkSumSymbols[0] = (char)((int)(checkSum + '0'));

            return checkSumSymbols;
        }

        protected override string GetBarcodeText()
        {
            string barcodeText = base.GetBarcodeText();

            // Example: 563102430313 is shown as 56.310 243.031 3.
            barcodeText = barcodeText.Substring(0, 2) + "." + barcodeText.Substring(2, 3) + " " + barcodeText.Substring(5, 3) + "." + barcodeText.Substring(8, 3) + " " + barcodeText.Substring(11, 1);

            return barcodeText;
        }
    }
}
