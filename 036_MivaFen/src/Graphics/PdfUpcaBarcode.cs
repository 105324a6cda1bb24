namespace MivaFen.Graphics
{
    #region PdfUpcABarcode
    
    /// <summary>
    /// Universal Product Code - symbology type A
    /// </summary>
    public class PdfUpcaBarcode : PdfEanBarcode
    {
        #region Constructors

        #region PdfUPCABarcode()
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUpcaBarcode"/> class.
        /// </summary>
        public PdfUpcaBarcode() : base() { }
        #endregion


        #region PdfUPCABarcode(string data)

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUpcaBarcode"/> class.
        /// </summary>		
        /// <param name="data">data for barcode (11 digits)</param> 
        public PdfUpcaBarcode(string data) : base(data) { }
        #endregion

        #endregion


        protected override void Initialize()
        {
            base.Initialize();

            // The check digit is drawn apart from the rest of the human-readable text.
            separateCheckDigit = true;  // there's a separator between (UCC digit + 5 digits) and (CheckDigit + 5 digits)
            splitData = true;           // to split the data into two parts

            // the required data length to generate the barcode
            requiredLength = new int[] { 11 };
            groupEncodeCount = 6;
            groupDisplayCount = 5;
        }


        #region PdfBarcode functions

        protected override string GetBarcodeText()
        {
            char[] checkSum = null;
            string result = "";

            if (enableCheckSum)
            {
                checkSum = GetCheckSumSymbols();
                // Only the first check symbol is used; GetCheckSumSymbols must return at least one
                // when enableCheckSum is set.
                result += checkSum[0];
            }

            // Without enableCheckSum the text holds only the 11 data digits, and GetBarcodeSymbols
            // then encodes no check digit.
            return data + result;
        }


        protected override string GetBarcodeSymbols()
        {
            string startSym = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            string stopSym = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
            string barcodeText = GetBarcodeText();
            // A leading "0" is prepended so the 11 or 12 digits are encoded as a 12- or 13-digit
            // EAN sequence through the base encoder.
            return startSym + GetDataToEncode("0" + barcodeText) + stopSym;
        }
        #endregion
    }

    #endregion



}
