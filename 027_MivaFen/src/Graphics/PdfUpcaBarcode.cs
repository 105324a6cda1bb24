namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents universal product code (UPC) type A barcode.
    /// </summary>
    public class PdfUpcaBarcode : PdfEanBarcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUpcaBarcode"/> class.
        /// </summary>
        public PdfUpcaBarcode()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUpcaBarcode"/> class.
        /// </summary>
        /// <param name="data">The barcode data.</param>
        public PdfUpcaBarcode(string data)
            : base(data)
        { }

        #region PdfBarcode methods...

        /// <summary>
        /// Performs additional barcode initializations.
        /// </summary>
        protected override void Initialize()
        {
            // The base settings are applied first so the values below override them.
            base.Initialize();

            separateCheckDigit = true;
            splitData = true;
            // Eleven digits are required; the check digit is appended separately and not counted
            // here.
            requiredLength = new int[] { 11 };
            groupEncodeCount = 6;
            groupDisplayCount = 5;
        }

        /// <summary>
        /// Gets barcode text.
        /// </summary>
        /// <returns>barcode text</returns>
        protected override string GetBarcodeText()
        {
            char[] checkSumChars = null;
            string checkSumChar = "";
            if (enableCheckSum)
            {
                checkSumChars = GetCheckSumSymbols();
                // Only the first checksum symbol is used; the text stays data when checksums are
                // disabled.
                checkSumChar += checkSumChars[0];
            }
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

            string barcodeText = GetBarcodeText();
            // The prefix comes from a resource lookup and is prepended to the text before
            // encoding.
            string dataToEncode = GetDataToEncode(MivaFen.Mono.ClientSettings.CloneDirectory(30098) + barcodeText);
            return startText + dataToEncode + stopText;
        }

        #endregion PdfBarcode methods...
    }
}
