namespace MivaFen.Graphics
{
    /// <summary>
    /// The JAN-13 (Japanese Article Numbering) barcode is preceded by the 49 (Japan) country code.
    /// </summary>
    public class PdfJan13Barcode : PdfEanBarcode
    {
        /// <summary>
        /// Creates a new instance of PdfJan13Barcode class.
        /// </summary>
        public PdfJan13Barcode() { }

        /// <summary>
        /// Creates a new instance of PdfJan13Barcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfJan13Barcode(string data) : base(data) { }

        /// <summary>
        /// Initializes barcode after construction.
        /// </summary>
        protected override void Initialize()
        {
            // The base settings are applied first so the fields set below override them.
            base.Initialize();

            separateCheckDigit = false;
            splitData = true;
            // Ten user digits plus the two-digit "49" prefix make the twelve data digits of an
            // EAN-13.
            requiredLength = new int[] { 10 };
            // Six digits are encoded and shown in each half of the symbol.
            groupEncodeCount = 6;
            groupDisplayCount = 6;
        }

        /// <summary>
        /// Gets construction data prefix.
        /// </summary>
        /// <returns>The prefix "49".</returns>
        protected override string GetDataPrefix()
        {
            // Prepended to the user data, so the user must not type it.
            return "49";
        }
    }
}
