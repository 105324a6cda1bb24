namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents USPS product identification code barcode.
    /// </summary>
    public class PdfUspsPicBarcode : PdfCode128CBarcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUspsPicBarcode"/> class.
        /// </summary>
        public PdfUspsPicBarcode()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUspsPicBarcode"/> class.
        /// </summary>
        /// <param name="data">The barcode data.</param>
        public PdfUspsPicBarcode(string data)
            : base(data)
        { }

        #region PdfBarcode methods...

        /// <summary>
        /// Performs additional barcode initializations.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            allowedSymbols = "0123456789";
            // Accepts 21 or 29 digits before the appended check digit.
            requiredLength = new int[] { 21, 29 };
            showCheckSum = true;
            enableCheckSum = true;
        }

        /// <summary>
        /// Gets barcode text.
        /// </summary>
        /// <returns>barcode text</returns>
        protected override string GetBarcodeText()
        {
            string barcodeData = GetDataForChecksum();
            // Without the "420" prefix the digits form groups of four; with it they form a group of
            // three, then five, then fours.
            if (!barcodeData.StartsWith("420"))
            {
                return barcodeData.Substring(0, 4) + " " + barcodeData.Substring(4, 4) + " " +
                       barcodeData.Substring(8, 4) + " " + barcodeData.Substring(12, 4) + " " +
                       barcodeData.Substring(16, 4) + " " + barcodeData.Substring(20);
            }
            return barcodeData.Substring(0, 3) + " " + barcodeData.Substring(3, 5) +
                   " " + barcodeData.Substring(8, 4) + " " + barcodeData.Substring(12, 4) +
                   " " +
                   barcodeData.Substring(16, 4) + " " + (barcodeData.Length > 24 ? barcodeData.Substring(20, 4) + " " +
                   barcodeData.Substring(24, 4) + " " + barcodeData.Substring(28) : barcodeData.Substring(20));
        }

        /// <summary>
        /// Gets barcode checksum symbols.
        /// </summary>
        /// <returns>barcode checksum symbols</returns>
        protected internal override string GetDataForChecksum()
        {
            string sourceData = data;
            // For data starting with "420", the first eight digits are left out of the checksum.
            if (sourceData.StartsWith("420"))
            {
                sourceData = sourceData.Substring(8);
            }

            int ic = 0;
            int iu = 0;
            for (int i = 0; i < sourceData.Length; ++i)
            {
                if (i % 2 == 0)
                {
                    // Even positions are weighted by three and odd positions by one.
                    ic += 3 * (sourceData[i] - '0');
                }
                else
                {
                    iu += sourceData[i] - '0';
                }
            }

            int check = (iu + ic) % 10;
            // Maps a total to the amount needed for the next multiple of ten; for example, 37
            // gives 3 and 40 gives 0.
            check = (10 - check) % 10;

            return data + ((char)(check + '0')).ToString();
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

            // This symbol is placed first, ahead of the encoded digits.
            string ftr = new string('ð', 1);
            char[] checkSum = GetCheckSumSymbols();

            string sourceData = GetDataForChecksum();
            // The check digit is already part of sourceData; checkSum[0] is the Code 128 symbol
            // checksum.
            sourceData = startText + ftr + GetDataToEncode(sourceData) + checkSum[0] + stopText;
            return sourceData;
        }

        #endregion PdfBarcode methods...
    }
}
