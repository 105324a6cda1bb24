namespace MivaFen.Graphics
{
    /// <summary>
    /// Generates barcode in KIX format (Royal Dutch TPG Post).
    /// </summary>
    public class PdfKixBarcode : PdfRm4sccBarcode
    {
        /// <summary>
        /// Creates a new instance of PdfKixBarcode class.
        /// </summary>
        public PdfKixBarcode() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of PdfKixBarcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfKixBarcode(string data) : base(data)
        {
        }

        /// <summary>
        /// Initializes barcode after construction.
        /// </summary>
        protected override void Initialize()
        {
            // The base settings are applied first; only the start and stop symbols are changed
            // afterwards.
            base.Initialize();

            // A '\0' start or stop symbol means none is drawn, unlike the '(' and ')' of the Royal
            // Mail base class.
            startSymbol = stopSymbol = '\0';
        }

        /// <summary>
        /// Gets check sum symbols.
        /// </summary>
        /// <returns>Check sum symbols or null. For KIX barcode returns null.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // Returning null means no check symbol is added, even though the base class enables
            // one.
            return null;
        }
    }
}
