namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents International Standard Music Number (ISMN) barcode. 
    /// </summary>
    public class PdfIsmnBarcode : PdfEanBarcode
    {
        /// <summary>
        /// Initializes a new instance of the PdfIsmnBarcode class.
        /// </summary>
        public PdfIsmnBarcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfIsmnBarcode class.
        /// </summary>
        /// <param name="data"></param>
        public PdfIsmnBarcode(string data)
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
            // Nine data digits, with the 979 prefix and the check digit, give 13 digits.
            requiredLength = new int[] { 9 };
            groupEncodeCount = 6;
            groupDisplayCount = 6;
        }

        /// <summary>
        /// Return data prefix.
        /// </summary>
        /// <returns></returns>
        protected override string GetDataPrefix()
        {
            // Included in the checksum, and its first digit picks the left-half parity.
            return "979";
        }

        #endregion
    }
}
