namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents US Postal Service Facing Identification Mark (FIM) barcode.
    /// </summary>
    public class PdfUspsFimBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUspsFimBarcode"/> class.
        /// </summary>
        public PdfUspsFimBarcode()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUspsFimBarcode"/> class.
        /// </summary>
        /// <param name="data">The barcode data.</param>
        public PdfUspsFimBarcode(string data)
            : base(data)
        { }

        #region PdfBarcode methods...

        /// <summary>
        /// Performs additional barcode initializations.
        /// </summary>
        protected override void Initialize()
        {
            // No start or stop symbols and no checksum, since each mark is a single fixed pattern.
            startSymbol = '\0';
            stopSymbol = '\0';
            enableCheckSum = false;
            showCheckSum = false;
            allowedSymbols = "ABCD";
            intercharacterGapSize = 0;
            // Exactly one of A, B, C or D is accepted.
            requiredLength = new int[] { 1 };
            barcodeTextPosition = PdfBarcodeTextPosition.None;

            // Each array lists alternating element widths in X dimensions.
            currentOptions['A'] = new MivaFen.Mono.EditorSettings('A', 0, new byte[] { 1, 1, 1, 5, 1, 5, 1, 1, 1 });
            currentOptions['B'] = new MivaFen.Mono.EditorSettings('B', 1, new byte[] { 1, 3, 1, 1, 1, 3, 1, 1, 1, 3, 1 });
            currentOptions['C'] = new MivaFen.Mono.EditorSettings('C', 2, new byte[] { 1, 1, 1, 3, 1, 3, 1, 3, 1, 1, 1 });
            currentOptions['D'] = new MivaFen.Mono.EditorSettings('D', 3, new byte[] { 1, 1, 1, 1, 1, 3, 1, 3, 1, 1, 1, 1, 1 });
        }

        #endregion PdfBarcode methods...
    }
}
