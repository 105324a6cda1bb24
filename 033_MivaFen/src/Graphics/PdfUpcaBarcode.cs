namespace MivaFen.Graphics
{
    /// <summary>
    /// The UPC-A barcode.
    /// </summary>
    public class PdfUpcaBarcode : PdfEanBarcode
    {
        /// <summary>
        /// Creates a new instance of PdfUpcaBarcode class.
        /// </summary>
        public PdfUpcaBarcode() { }

        /// <summary>
        /// Creates a new instance of PdfUpcaBarcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfUpcaBarcode(string data) : base(data) { }

        /// <summary>
        /// Initializes barcode after construction.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // The check digit is drawn apart from the digit groups.
            separateCheckDigit = true;
            splitData = true;
            // Eleven digits plus the check digit make twelve; the leading "0" added when encoding
            // turns this into an EAN-13 form.
            requiredLength = new int[] { 11 };
            groupEncodeCount = 6;
            // Six digits are encoded per half, but five are shown in each group, since the first
            // and last digits are printed outside.
            groupDisplayCount = 5;
        }

        /// <summary>
        /// Gets formatted text to display under barcode.
        /// </summary>
        /// <returns>Formatted text to display under barcode.</returns>
        protected override string GetBarcodeText()
        {
            char[] checkSum = null;
            string checkSumSymbol = "";

            if (enableCheckSum)
            {
                checkSum = GetCheckSumSymbols();
                // This assumes a non-null result whenever the checksum is enabled.
                checkSumSymbol += checkSum[0];
            }

            return data + checkSumSymbol;
        }

        /// <summary>
        /// Gets data (including "0" as a first symbol and check sum) to encode.
        /// </summary>
        /// <returns>Data (including "0" as a first symbol and check sum) to encode.</returns>
        protected override string GetBarcodeSymbols()
        {
            string startSymbolString = (startSymbol != '\0' && showStartStopCharacters) ? new string(startSymbol, 1) : "";
            string stopSymbolString = (stopSymbol != '\0' && showStartStopCharacters) ? new string(stopSymbol, 1) : "";

            string barcodeWithoutStartStopSymbols = GetBarcodeText();

            // The leading "0" turns the twelve-digit UPC-A into the thirteen-digit EAN form that
            // the base encoder expects.
            return startSymbolString + GetDataToEncode("0" + barcodeWithoutStartStopSymbols) + stopSymbolString;
        }
    }
}
