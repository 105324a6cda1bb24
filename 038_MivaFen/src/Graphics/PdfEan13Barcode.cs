namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents EAN-13 barcode.
    /// </summary>
    public class PdfEan13Barcode : PdfEanBarcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfEan13Barcode"/> class.
        /// </summary>
        public PdfEan13Barcode()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfEan13Barcode"/> class.
        /// </summary>
        /// <param name="data">The data to encode as barcode.</param>
		public PdfEan13Barcode(string data)
            : base(data)
        {

        }

        /// <summary>
        /// Initializes barcode encoding of start stop and other rules.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // The check digit is drawn inside the symbol and not set apart.
            this.separateCheckDigit = false;
            this.splitData = true;
            // Exactly 12 input digits are accepted, and the check digit makes the thirteenth.
            this.requiredLength = new[] { 12 };
            // Two halves of six digits each, split by the middle guard.
            this.groupEncodeCount = 6;
            this.groupDisplayCount = 6;
        }
    } // end of class PdfEan13Barcode
}
