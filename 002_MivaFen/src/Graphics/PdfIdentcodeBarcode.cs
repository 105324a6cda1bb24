namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents IdentCode barcode standard.
    /// </summary>
    public class PdfIdentcodeBarcode : PdfCode25InterleavedBarcode
    {
        /// <summary>
        /// Initializes a new instance of the PdfIdentcodeBarcode class.
        /// </summary>
        public PdfIdentcodeBarcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfIdentcodeBarcode class.
        /// </summary>
        /// <param name="data"></param>
        public PdfIdentcodeBarcode(string data)
            : base(data)
        {
        }

        #region Protected Methods

        /// <summary>
        /// Initialize.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Eleven data digits plus one check digit give the 12 characters that GetBarcodeText
            // splits.
            requiredLength = new int[] { 11 };
            showCheckSum = true;
        }

        /// <summary>
        /// Returns checksum symbol.
        /// </summary>
        /// <returns></returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            char[] checkSumSymbols = new char[1];

            int sum = 0;

            // Weights alternate 4 and 9 from the first digit. The result is ten minus the sum mod
            // 10, and the last % 10 maps 10 to 0.
            int[] factor = { 4, 9 };

            int i = 0;

            while (i < data.Length)
            {
                sum += (data[i] - '0') * factor[i % 2];
                i++;
            }

            sum = sum % 10;

            sum = (10 - sum) % 10;

            checkSumSymbols[0] = (char)(sum + '0');

            return checkSumSymbols;
        }

        /// <summary>
        /// Returns barcode text.
        /// </summary>
        /// <returns></returns>
        protected override string GetBarcodeText()
        {
            string encode = base.GetBarcodeText();

            // Shown as "dd.ddd ddd.ddd d". This throws when the text has fewer than 12 characters.
            encode = encode.Substring(0, 2) + "." +
                encode.Substring(2, 3) + " " + encode.Substring(5, 3) + "." +
                    encode.Substring(8, 3) + " " + encode.Substring(11, 1);

            return encode;
        }

        #endregion
    }
}
