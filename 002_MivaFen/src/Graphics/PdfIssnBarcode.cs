namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents International Standard Serial Number (ISSN) barcode. 
    /// </summary>
    public class PdfIssnBarcode : PdfEanBarcode
    {
        #region Public Members

        /// <summary>
        /// Initializes a new instance of the PdfIssnBarcode class.
        /// </summary>
        public PdfIssnBarcode()
        {        
        }

        /// <summary>
        /// Initializes a new instance of the PdfIssnBarcode class.
        /// </summary>
        /// <param name="data"></param>
        public PdfIssnBarcode(string data)
            : base(data)
        { 
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Initialize.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            separateCheckDigit = false;
            splitData = true;
            // Nine data digits plus the 977 prefix and the check digit make up 13 digits.
            requiredLength = new int[] { 9 };
            groupEncodeCount = 6;
            groupDisplayCount = 6;
        }

        /// <summary>
        /// Returns the data prefix.
        /// </summary>
        /// <returns></returns>
        protected override string GetDataPrefix()
        {
            // Added before the data for the checksum and the encoding, so it is part of the
            // printed text.
            return "977";
        }

        #endregion
    }
}
