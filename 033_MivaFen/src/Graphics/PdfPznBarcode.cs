namespace MivaFen.Graphics
{
    /// <summary>
    /// Generates barcode with PZN (Pharmazentralnummer) symbology.
    /// </summary>
    public class PdfPznBarcode : PdfCode39Barcode
    {
        /// <summary>
        /// Creates a new instance of PdfPznBarcode class.
        /// </summary>
        public PdfPznBarcode() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of PdfPznBarcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfPznBarcode(string data)
        {
            // The data is set through the property after base initialization, so it is checked
            // against the PZN rules set in Initialize.
            Data = data;
        }

        /// <summary>
        /// Initializes barcode after construction.
        /// </summary>
        protected override void Initialize()
        {
            // The Code 39 settings are applied first, and then only digits are allowed.
            base.Initialize();

            allowedSymbols = "0123456789";
            requiredLength = new int[] { 6 };
            showCheckSum = true;
        }

        /// <summary>
        /// Gets check sum symbols depending on input data. Base class method overwritten.
        /// </summary>
        /// <returns>Check sum symbols or null.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            int sum = 0;
            int weight = 2;
            // Weights start at 2 for the first digit and go up by one. For example, "123456" gives
            // 1*2 + 2*3 + 3*4 + 4*5 + 5*6 + 6*7 = 112, and 112 % 11 = 2.
            string value = GetDataToEncode(data);

            for (int i = 0; i < value.Length; ++i)
            {
                PaneConverter currentSymbol = filterEnabled[value[i]];
                sum = sum + currentSymbol.RebuildActivity * weight;
                weight++;
            }

            sum = sum % 11;
            // A remainder of 10 has no valid check digit, so null is returned and no check symbol
            // is added.
            if (sum != 10)
            {
                char symbol = GetSymbolByValue(sum);
                // A '\0' from GetSymbolByValue means no symbol matched, and null is returned.
                if (symbol != '\0') return new char[] { symbol };
            }

            return null;
        }

        /// <summary>
        /// Gets data (with check sum symbols and start/stop symbols (*)) to encode.
        /// Overrides base to insert hyphen (-) after the start symbol.
        /// </summary>
        /// <returns>Data (with check sum symbols and start/stop symbols (*)) to encode.</returns>
        protected override string GetBarcodeSymbols()
        {
            // The hyphen goes at index 1, just after the start '*', so the encoded data reads "-"
            // followed by the digits.
            return base.GetBarcodeSymbols().Insert(1, "-");
        }

        /// <summary>
        /// Gets formatted text to display under barcode.
        /// </summary>
        /// <returns>Formatted text to display under barcode.</returns>
        protected override string GetBarcodeText()
        {
            // '\0' means no check digit, and nothing is added to the text.
            char checkSumSymbol = '\0';

            if (showCheckSum)
            {
                char[] checkSumSymbols = GetCheckSumSymbols();
                if (checkSumSymbols != null) checkSumSymbol = checkSumSymbols[0];
            }

            string barcodeText = "PZN-" + data;
            if (checkSumSymbol != '\0') barcodeText += checkSumSymbol;

            return barcodeText;
        }
    }
}
