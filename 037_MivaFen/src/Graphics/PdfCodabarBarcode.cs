using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Codabar barcode object.
    ///  The Codabar barcode is a 1D discrete barcode system that can encode 16 ASCII digits as well as 
    ///  start and stop codes. 
    /// </summary>
    public class PdfCodabarBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of the PdfCodabarBarcode class.
        /// </summary>
        public PdfCodabarBarcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfCodabarBarcode class.
        /// </summary>
        /// <param name="data">Barcode data.</param>
        public PdfCodabarBarcode(string data)
            : base()
        {
            Data = data;
        }

        /// <summary>
        /// Initializes the barcode symbol map.
        /// </summary>
        protected override void Initialize()
        {
            // A and B are both start/stop symbols and also allowed in the data. C and D are
            // allowed as well and have their own map entries.
            startSymbol = 'A';
            stopSymbol = 'B';
            allowedSymbols = "0123456789-$:/.+ABCD";

            // Each array is seven alternating bar/space widths, starting with a bar. All symbol
            // values are 0, since no checksum is computed.
            containerMap['0'] = new BarcodeSymbol('0', 0, new byte[] { 1, 1, 1, 1, 1, 2, 2 });
            containerMap['1'] = new BarcodeSymbol('1', 0, new byte[] { 1, 1, 1, 1, 2, 2, 1 });
            containerMap['2'] = new BarcodeSymbol('2', 0, new byte[] { 1, 1, 1, 2, 1, 1, 2 });
            containerMap['3'] = new BarcodeSymbol('3', 0, new byte[] { 2, 2, 1, 1, 1, 1, 1 });
            containerMap['4'] = new BarcodeSymbol('4', 0, new byte[] { 1, 1, 2, 1, 1, 2, 1 });
            containerMap['5'] = new BarcodeSymbol('5', 0, new byte[] { 2, 1, 1, 1, 1, 2, 1 });
            containerMap['6'] = new BarcodeSymbol('6', 0, new byte[] { 1, 2, 1, 1, 1, 1, 2 });
            containerMap['7'] = new BarcodeSymbol('7', 0, new byte[] { 1, 2, 1, 1, 2, 1, 1 });
            containerMap['8'] = new BarcodeSymbol('8', 0, new byte[] { 1, 2, 2, 1, 1, 1, 1 });
            containerMap['9'] = new BarcodeSymbol('9', 0, new byte[] { 2, 1, 1, 2, 1, 1, 1 });
            containerMap['-'] = new BarcodeSymbol('-', 0, new byte[] { 1, 1, 1, 2, 2, 1, 1 });
            containerMap['$'] = new BarcodeSymbol('$', 0, new byte[] { 1, 1, 2, 2, 1, 1, 1 });
            containerMap[':'] = new BarcodeSymbol(':', 0, new byte[] { 2, 1, 1, 1, 2, 1, 2 });
            containerMap['/'] = new BarcodeSymbol('/', 0, new byte[] { 2, 1, 2, 1, 1, 1, 2 });
            containerMap['.'] = new BarcodeSymbol('.', 0, new byte[] { 2, 1, 2, 1, 2, 1, 1 });
            containerMap['+'] = new BarcodeSymbol('+', 0, new byte[] { 1, 1, 2, 1, 2, 1, 2 });
            containerMap['A'] = new BarcodeSymbol('A', 0, new byte[] { 1, 1, 2, 2, 1, 2, 1 });
            containerMap['B'] = new BarcodeSymbol('B', 0, new byte[] { 1, 2, 1, 2, 1, 1, 2 });
            containerMap['C'] = new BarcodeSymbol('C', 0, new byte[] { 1, 1, 1, 2, 1, 2, 2 });
            containerMap['D'] = new BarcodeSymbol('D', 0, new byte[] { 1, 1, 1, 2, 2, 2, 1 });
        }
    }
}
