namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an EAN 13 barcode.
    /// </summary>
    public class PdfEan13Barcode : PdfEanBarcode
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the PDFEAN13Barcode class.
        /// </summary>
        public PdfEan13Barcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PDFEAN13Barcode class wit the specified data.
        /// </summary>
        /// <param name="data">The data to be encoded.</param>
        public PdfEan13Barcode(string data)
            : base(data)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// EAN-13 takes 12 input digits, and the check digit is not kept separate. Each half has 6
        /// digits for both encoding and display.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            this.separateCheckDigit = false;
            this.splitData = true;
            // This is one length that input must have, so 12 digits are accepted and any other
            // count is not.
            this.requiredLength = new int[] { 12 };
            this.groupEncodeCount = 6;
            this.groupDisplayCount = 6;
        }

        #endregion
    }
}
