namespace MivaFen.Graphics
{
    /// <summary>
    /// The International Standard Serial Number (ISSN) barcode, preceded by the "977" prefix.
    /// </summary>
    public class PdfIssnBarcode : PdfEanBarcode
    {
        /// <summary>
        /// Creates a new instance of PdfIssnBarcode class.
        /// </summary>
        public PdfIssnBarcode() { }

        /// <summary>
        /// Creates a new instance of PdfIssnBarcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfIssnBarcode(string data) : base(data) { }

        /// <summary>
        /// Initializes barcode after construction.
        /// </summary>
        protected override void Initialize()
        {
            // The base settings are applied first so the fields set below override them.
            base.Initialize();

            // The nine ISSN digits follow the "977" prefix, so the encoded data is twelve digits
            // before the EAN check digit.
            separateCheckDigit = false;
            splitData = true;
            // Only nine digits are accepted, without the "977" prefix, which GetDataPrefix
            // supplies.
            requiredLength = new int[] { 9 };
            // With the three prefix digits added, six digits fall in each half of the symbol.
            groupEncodeCount = 6;
            groupDisplayCount = 6;
        }

        /// <summary>
        /// Gets construction data prefix.
        /// </summary>
        /// <returns>The prefix "977".</returns>
        protected override string GetDataPrefix()
        {
            // Prepended to the user data, so the user must not type it.
            return "977";
        }
    }
}
