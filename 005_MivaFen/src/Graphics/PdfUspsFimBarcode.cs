/*
 * Sets up a Facing Identification Mark. The data is a single letter A–D, with no start or stop
 * symbol, no check digit, no text and no gap between characters. Each letter maps through rootNode
 * to its own sequence. Initialize does not call the base version, so every setting is made here.
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a US Facing Identification Mark barcode.
    /// </summary>
    public class PdfUspsFimBarcode : Pdf1DBarcode
    {
        #region - Constructors -
        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfUspsFimBarcode()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfUspsFimBarcode(string data) : base(data)
        {
        }
        #endregion

        #region - PdfBarcode overrides -

        protected override void Initialize()
        {
            startSymbol = '\0';
            stopSymbol = '\0';
            enableCheckSum = false;
            showCheckSum = false;
            allowedSymbols = "ABCD";
            intercharacterGapSize = 0;
            requiredLength = new int[] { 1 };
            barcodeTextPosition = PdfBarcodeTextPosition.None;

            // Each entry pairs a letter with an index from 0 to 3 and a sequence of 9, 11, 11 or
            // 13 values.
            rootNode['A'] = new QueueType('A', (byte)0, new byte[] { 0x01, 0x01, 0x01, 0x05, 0x01, 0x05, 0x01, 0x01, 0x01 });
            rootNode['B'] = new QueueType('B', (byte)1, new byte[] { 0x01, 0x03, 0x01, 0x01, 0x01, 0x03, 0x01, 0x01, 0x01, 0x03, 0x01 });
            rootNode['C'] = new QueueType('C', (byte)2, new byte[] { 0x01, 0x01, 0x01, 0x03, 0x01, 0x03, 0x01, 0x03, 0x01, 0x01, 0x01 });
            rootNode['D'] = new QueueType('D', (byte)3, new byte[] { 0x01, 0x01, 0x01, 0x01, 0x01, 0x03, 0x01, 0x03, 0x01, 0x01, 0x01, 0x01, 0x01 });
        }
        #endregion
    }
}
