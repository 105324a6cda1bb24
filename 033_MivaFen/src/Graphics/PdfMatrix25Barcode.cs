using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Generates barcode with Matrix 2 of 5 symbology.
    /// </summary>
    public class PdfMatrix25Barcode : PdfCode25Barcode
    {
        /// <summary>
        /// Creates a new instance of PdfMatrix25Barcode class.
        /// </summary>
        public PdfMatrix25Barcode() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of PdfMatrix25Barcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfMatrix25Barcode(string data) : base(data)
        {
        }

        /// <summary>
        /// Initializes barcode after construction.
        /// </summary>
        protected override void Initialize()
        {
            // Matrix 2 of 5 uses a single start/stop pattern, stored under char 255 so it cannot
            // clash with a data digit.
            startSymbol = stopSymbol = (char)255;
            allowedSymbols = "0123456789";
            // Wide elements are twice the width of narrow ones.
            wideToNarrowRatio = 2;

            // Each digit is five elements of widths 1 (narrow) and 2 (wide); the letters in the
            // comment spell out the same pattern.
            filterEnabled['0'] = new PaneConverter('0', 0, new byte[] { 1, 1, 2, 2, 1 }); //NNWWN
            filterEnabled['1'] = new PaneConverter('1', 1, new byte[] { 2, 1, 1, 1, 2 }); //WNNNW
            filterEnabled['2'] = new PaneConverter('2', 2, new byte[] { 1, 2, 1, 1, 2 }); //NWNNW
            filterEnabled['3'] = new PaneConverter('3', 3, new byte[] { 2, 2, 1, 1, 1 }); //WWNNN
            filterEnabled['4'] = new PaneConverter('4', 4, new byte[] { 1, 1, 2, 1, 2 }); //NNWNW
            filterEnabled['5'] = new PaneConverter('5', 5, new byte[] { 2, 1, 2, 1, 1 }); //WNWNN
            filterEnabled['6'] = new PaneConverter('6', 6, new byte[] { 1, 2, 2, 1, 1 }); //NWWNN
            filterEnabled['7'] = new PaneConverter('7', 7, new byte[] { 1, 1, 1, 2, 2 }); //NNNWW
            filterEnabled['8'] = new PaneConverter('8', 8, new byte[] { 2, 1, 1, 2, 1 }); //WNNWN
            filterEnabled['9'] = new PaneConverter('9', 9, new byte[] { 1, 2, 1, 2, 1 }); //NWNWN

            // The start and stop pattern has value 0, so it adds nothing if a checksum sums symbol
            // values.
            filterEnabled[(char)255] = new PaneConverter((char)255, 0, new byte[] { 2, 1, 1, 1, 1 }); //START/STOP
        }
    }
}
