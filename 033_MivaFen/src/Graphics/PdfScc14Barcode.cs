namespace MivaFen.Graphics
{
    /// <summary>
    /// Generates barcode with SCC-14 symbology.
    /// </summary>
    public class PdfScc14Barcode : PdfCode128CBarcode
    {
        /// <summary>
        /// Creates a new instance of PdfScc14Barcode class.
        /// </summary>
        public PdfScc14Barcode() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of PdfScc14Barcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfScc14Barcode(string data) : base(data)
        {
        }

        /// <summary>
        /// Initializes barcode after construction.
        /// </summary>
        protected override void Initialize()
        {
            // The Code 128C settings are applied first so these fields override them.
            base.Initialize();

            allowedSymbols = "0123456789";
            // Thirteen digits plus the check digit make the fourteen-digit SCC-14.
            requiredLength = new int[] { 13 };
            showCheckSum = true;
            enableCheckSum = true;
        }

        /// <summary>
        /// Gets check sum symbols depending on input data. Base class method overwritten.
        /// </summary>
        /// <returns>Check sum symbols or null. SCC-14 barcode returns checksum in modulo 10 values.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] result = new char[1];
                int sum = 0;
                // The weight of 3 applies to the rightmost digit, then weights alternate 3, 1, as
                // in GS1.
                bool weightEven = true;

                for (int i = data.Length - 1; i >= 0; i--)//iterate from last char
                {
                    int weight = weightEven ? 3 : 1;
                    int currentChar = data[i] - '0';
                    sum = sum + (currentChar * weight);
                    weightEven = !weightEven;
                }
                // The check digit brings the weighted sum to a multiple of ten. For example, a sum
                // of 87 gives 3.
                if (sum % 10 == 0) result[0] = '0';
                else result[0] = (char)('0' + (10 - (sum % 10)));

                return result;
            }
            else return null;
        }

        /// <summary>
        /// Gets formatted text to display under barcode.
        /// </summary>
        /// <returns>Formatted text to display under barcode.</returns>
        protected override string GetBarcodeText()
        {
            string checkSumSymbol = "";

            if (showCheckSum)
            {
                char[] checkSumSymbols = GetCheckSumSymbols();
                if (checkSumSymbols != null) checkSumSymbol = new string(checkSumSymbols[0], 1);
            }

            // "(01)" is the application identifier, shown in the text and encoded as "01" after
            // FNC1.
            return "(01)" + data + checkSumSymbol;
        }

        /// <summary>
        /// Gets data (with check sum symbols and start/stop symbols (*)) to encode.
        /// </summary>
        /// <returns>Data (with check sum symbols and start/stop symbols (*)) to encode.</returns>
        protected override string GetBarcodeSymbols()
        {
            string startSymbolString = (startSymbol != '\0' && showStartStopCharacters) ? new string(startSymbol, 1) : "";
            string stopSymbolString = (stopSymbol != '\0' && showStartStopCharacters) ? new string(stopSymbol, 1) : "";
            // '\xf0' stands for FNC1 in the Code 128C symbol set, and it marks the data as GS1.
            string fnc1Symbol = new string('\xf0', 1);
            // This expects GetCheckSumSymbols to return a value, which needs enableCheckSum to be
            // true; with it false, null is dereferenced.
            string checkSumSymbol = new string(GetCheckSumSymbols()[0], 1);

            return startSymbolString + fnc1Symbol + "01" + data + checkSumSymbol + stopSymbolString;
        }
    }
}
