namespace MivaFen.Graphics
{
    using MivaFen.Xamarin.iOS;

    /// <summary>
    /// Encodes IATA 2 of 5 Barcode (the numeric only version).
    /// </summary>
    public class PdfIata25Barcode : PdfCode25Barcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfIata25Barcode"/> class.
        /// </summary>
        public PdfIata25Barcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfIata25Barcode"/> class.
        /// </summary>
        /// <param name="data">The text value to be represented by the barcode.</param>
        public PdfIata25Barcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
             startSymbol = (char)0xFE;
            stopSymbol = (char)0xFF;

            allowedSymbols = "0123456789";

            // Wide elements are twice the width of narrow ones; the tables use 2 to mark wide.
            wideToNarrowRatio = 2;

            // Nine elements per digit, with bars at even positions and narrow spaces between them.
            rootNode['0'] = new QueueType('0', 0, new byte[] { 1, 1, 1, 1, 2, 1, 2, 1, 1 });
            rootNode['1'] = new QueueType('1', 1, new byte[] { 2, 1, 1, 1, 1, 1, 1, 1, 2 });
            rootNode['2'] = new QueueType('2', 2, new byte[] { 1, 1, 2, 1, 1, 1, 1, 1, 2 });
            rootNode['3'] = new QueueType('3', 3, new byte[] { 2, 1, 2, 1, 1, 1, 1, 1, 1 });
            rootNode['4'] = new QueueType('4', 4, new byte[] { 1, 1, 1, 1, 2, 1, 1, 1, 2 });
            rootNode['5'] = new QueueType('5', 5, new byte[] { 2, 1, 1, 1, 2, 1, 1, 1, 1 });
            rootNode['6'] = new QueueType('6', 6, new byte[] { 1, 1, 2, 1, 2, 1, 1, 1, 1 });
            rootNode['7'] = new QueueType('7', 7, new byte[] { 1, 1, 1, 1, 1, 1, 2, 1, 2 });
            rootNode['8'] = new QueueType('8', 8, new byte[] { 2, 1, 1, 1, 1, 1, 2, 1, 1 });
            rootNode['9'] = new QueueType('9', 9, new byte[] { 1, 1, 2, 1, 1, 1, 2, 1, 1 });

            rootNode[(char)0xFE] = new QueueType((char)0xFE, 0, new byte[] { 1, 1, 1});
            rootNode[(char)0xFF] = new QueueType((char)0xFF, 0, new byte[] { 2, 1, 1 });
        }
    }
}
