namespace MivaFen.Graphics
{
    /// <summary>
    /// Generates leitcode barcode.
    /// </summary>
    public class PdfLeitcodeBarcode : PdfCode25InterleavedBarcode
    {
        /// <summary>
        /// Creates a new instance of PdfLeitcodeBarcode class.
        /// </summary>
        public PdfLeitcodeBarcode() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of PdfLeitcodeBarcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfLeitcodeBarcode(string data) : base(data)
        {
        }

        /// <summary>
        /// Initializes barcode after construction.
        /// </summary>
        protected override void Initialize()
        {
            // The base settings are applied first so the fields set below override them.
            base.Initialize();

            // Exactly thirteen digits are accepted; the check digit makes the symbol fourteen
            // digits.
            requiredLength = new int[]{ 13 };
            showCheckSum = true;
        }

        /// <summary>
        /// Gets check sum symbols depending on input data. Base class method overwritten.
        /// </summary>
        /// <returns>Check sum symbols or null. In Leitcode barcode returns the check digit.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            char[] result = new char[1];
            int sum = 0;
            

            // Digits are weighted 4, 9, 4, 9 and so on, starting from the first digit.
            int[] weights = new int[] {4, 9};
            
            for (int i = 0; i < data.Length; ++i) 
                sum = sum + (data[i] - '0') * weights[i % 2]; 

            // A sum that is a multiple of ten becomes 10, so the result is 0 rather than ten. For
            // example, a sum of 137 gives 7, and the check digit is 3.
            sum = sum % 10;
            if (sum == 0) 
                sum = 10; // Change zero to ten. 
            sum = 10 - sum;
            result[0] = (char)('0' + sum); 

            return result;
        }

        /// <summary>
        /// Gets formatted text to display under barcode.
        /// </summary>
        /// <returns>Formatted text to display under barcode.</returns>
        protected override string GetBarcodeText()
        {
            string barcodeText = base.GetBarcodeText();

            // This needs at least fourteen characters, the thirteen data digits plus the check
            // digit, and groups them as 5.3 3.2 1. For example, "12345678901234" is shown as
            // "12345.678 901.23 4".
            barcodeText = barcodeText.Substring(0, 5) + "." + barcodeText.Substring(5, 3) + " " + barcodeText.Substring(8, 3) + "." + barcodeText.Substring(11, 2) + " " + barcodeText.Substring(13, 1);

            return barcodeText;
        }
    }
}
