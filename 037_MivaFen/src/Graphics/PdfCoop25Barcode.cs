/*
 * Configures a Code 25 variant by setting up its own symbols in Initialize without calling
 * base.Initialize. It accepts digits only and uses a wide-to-narrow ratio of 2. It adds a
 * containerMap entry for each digit plus a start and a stop symbol.
 */
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    public class PdfCoop25Barcode : PdfCode25Barcode
    {
        public PdfCoop25Barcode()
        {
        }

        public PdfCoop25Barcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            // 'þ' and 'ÿ' lie outside '0'–'9', so their containerMap keys never collide with a
            // digit's.
            startSymbol = 'þ';
            stopSymbol = 'ÿ';

            // Only digits are accepted as data; the start and stop symbols get containerMap
            // entries but are not in this set.
            allowedSymbols = "0123456789";

            // Each digit pattern below has five entries, and the start and stop patterns have
            // three. Start and stop both pass 0 as the second VectorHelper argument.
            wideToNarrowRatio = 2;

            //"0"
            containerMap['0'] = new VectorHelper('0', 0, new byte[] { 2, 2, 1, 1, 1 });
            //"1"
            containerMap['1'] = new VectorHelper('1', 1, new byte[] { 1, 1, 1, 2, 2 });
            //"2"
            containerMap['2'] = new VectorHelper('2', 2, new byte[] { 1, 1, 2, 1, 2 });
            //"3"
            containerMap['3'] = new VectorHelper('3', 3, new byte[] { 1, 1, 2, 2, 1 });
            //"4"
            containerMap['4'] = new VectorHelper('4', 4, new byte[] { 1, 2, 1, 1, 2 });
            //"5"
            containerMap['5'] = new VectorHelper('5', 5, new byte[] { 1, 2, 1, 2, 1 });
            //"6"
            containerMap['6'] = new VectorHelper('6', 6, new byte[] { 1, 2, 2, 1, 1 });
            //"7"
            containerMap['7'] = new VectorHelper('7', 7, new byte[] { 2, 1, 1, 1, 2 });
            //"8"
            containerMap['8'] = new VectorHelper('8', 8, new byte[] { 2, 1, 1, 2, 1 });
            //"9"
            containerMap['9'] = new VectorHelper('9', 9, new byte[] { 2, 1, 2, 1, 1 });

            //"Start" sign
            containerMap[startSymbol] = new VectorHelper(startSymbol, 0, new byte[] { 2, 1, 2 });
            //"Stop" sign
            containerMap[stopSymbol] = new VectorHelper(stopSymbol, 0, new byte[] { 1, 2, 2 });
        }
    }
}
