using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a FIM barcode. FIM is a format of USPS barcode marking for mail sorting.
    /// </summary>
    public class PdfUspsFimBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Creates new instance of FIM barcode.
        /// </summary>
        public PdfUspsFimBarcode() : base() { }

        /// <summary>
        /// Creates new instance of FIM barcode and sets barcode text.
        /// </summary>
        /// <param name="data"></param>
        public PdfUspsFimBarcode(string data) : base(data) { }

        /// <summary>
        /// Initializes barcode.
        /// </summary>
        protected override void Initialize()
        {
            startSymbol = '\0';
            stopSymbol = '\0';
            // A FIM mark is a fixed pattern with no check digit and no text.
            enableCheckSum = false;
            showCheckSum = false;
            allowedSymbols = "ABCD";
            intercharacterGapSize = 0;
            // Exactly one letter, A to D, is encoded.
            requiredLength = new int[] { 1 };
            barcodeTextPosition = PdfBarcodeTextPosition.None;

            // Patterns alternate bar and space widths in units; A, B, C and D each get their own
            // pattern and index.
            filterEnabled['A'] = new PaneConverter('A', 0, new byte[] { 1, 1, 1, 5, 1, 5, 1, 1, 1 });
            filterEnabled['B'] = new PaneConverter('B', 1, new byte[] { 1, 3, 1, 1, 1, 3, 1, 1, 1, 3, 1 });
            filterEnabled['C'] = new PaneConverter('C', 2, new byte[] { 1, 1, 1, 3, 1, 3, 1, 3, 1, 1, 1 });
            filterEnabled['D'] = new PaneConverter('D', 3, new byte[] { 1, 1, 1, 1, 1, 3, 1, 3, 1, 1, 1, 1, 1 });
        }
    }
}
