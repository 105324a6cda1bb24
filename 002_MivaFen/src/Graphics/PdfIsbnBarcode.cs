namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents International Standard Book Number (ISBN) barcode. 
    /// </summary>
    public class PdfIsbnBarcode : PdfEanBarcode
    {
        /// <summary>
        /// Initializes a new instance of the PdfIsbnBarcode class.
        /// </summary>
        public PdfIsbnBarcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfIsbnBarcode class.
        /// </summary>
        /// <param name="data"></param>
        public PdfIsbnBarcode(string data)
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

            separateCheckDigit = false;
            splitData = true;
            // Nine data digits, with prefix 978 and the computed check digit, give the 13 digits
            // of the EAN symbol.
            requiredLength = new int[] { 9 };
            groupEncodeCount = 6;
            groupDisplayCount = 6;
        }

        /// <summary>
        /// Returns data prefix.
        /// </summary>
        /// <returns></returns>
        protected override string GetDataPrefix()
        {
            // Added in front for both the check digit and the encoding, so it sets the parity row
            // and the printed first digit.
            return "978";
        }

        #endregion
    }
}
