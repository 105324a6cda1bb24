/*
 * Fills the Code 25 base's rootNode table with one QueueType for each digit plus one entry shared
 * by start and stop. It sets digits as the only allowedSymbols and a wideToNarrowRatio of 2.
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    public class PdfMatrix25Barcode : PdfCode25Barcode
    {
        public PdfMatrix25Barcode()
        {
        }

        public PdfMatrix25Barcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            // Start and stop are both char 255, which is not in allowedSymbols, so a single
            // rootNode entry serves both. This method makes no base.Initialize call, so it assigns
            // each of these settings itself.
            startSymbol = stopSymbol = ((char)255);
            allowedSymbols = "0123456789";
            wideToNarrowRatio = 2.0;

            // Each digit's QueueType holds the character, its numeric value and a five-element
            // pattern. The start/stop entry has value 0 and also has five elements.
            rootNode['0'] = new QueueType('0', 0, new byte[] { 1, 1, 2, 2, 1 });
            rootNode['1'] = new QueueType('1', 1, new byte[] { 2, 1, 1, 1, 2 });
            rootNode['2'] = new QueueType('2', 2, new byte[] { 1, 2, 1, 1, 2 });
            rootNode['3'] = new QueueType('3', 3, new byte[] { 2, 2, 1, 1, 1 });
            rootNode['4'] = new QueueType('4', 4, new byte[] { 1, 1, 2, 1, 2 });
            rootNode['5'] = new QueueType('5', 5, new byte[] { 2, 1, 2, 1, 1 });
            rootNode['6'] = new QueueType('6', 6, new byte[] { 1, 2, 2, 1, 1 });
            rootNode['7'] = new QueueType('7', 7, new byte[] { 1, 1, 1, 2, 2 });
            rootNode['8'] = new QueueType('8', 8, new byte[] { 2, 1, 1, 2, 1 });
            rootNode['9'] = new QueueType('9', 9, new byte[] { 1, 2, 1, 2, 1 });
            rootNode[((char)255)] = new QueueType(((char)255), 0, new byte[] { 2, 1, 1, 1, 1 });
        }
    }
}
