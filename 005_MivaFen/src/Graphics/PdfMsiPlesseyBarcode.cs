/*
 * Encodes digit strings between start char 254 and stop char 255 and appends a check value that
 * GetCheckSumSymbols computes while enableCheckSum is on. Initialize switches the check on, sets
 * no intercharacter gap, and fills rootNode with eight-element digit patterns plus shorter start
 * and stop entries.
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// MSI Plessey with a modulo-11 check value over digits weighted 2 to 7 from the right.
    /// </summary>
    public class PdfMsiPlesseyBarcode : Pdf1DBarcode
    {
        public PdfMsiPlesseyBarcode()
        {
        }

        public PdfMsiPlesseyBarcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Returns one character, two characters for a check of 10, or null when enableCheckSum is
        /// false. Data must hold only digits for data[i] - '0' to yield digit values.
        /// </summary>
        internal protected override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] checkSumSymbols = new char[1];
                int csSum = 0;
                // After 7 the weight goes back to 2, so the seventh digit from the right is
                // weighted 2 again. For example, "1234" sums 4*2 + 3*3 + 2*4 + 1*5 = 30, and 30 %
                // 11 = 8, so the check is 11 - 8 = 3.
                int ratio = 2;

                for (int i = data.Length - 1; i >= 0; i--)
                {
                    int d = data[i] - '0';

                    csSum += d * ratio;
                    ratio++;

                    if (ratio > 7)
                    {
                        ratio = 2;
                    }
                }

                // A remainder of 0 gives '0' rather than 11.
                if (csSum % 11 == 0)
                {
                    checkSumSymbols[0] = '0';
                }
                else if (csSum % 11 == 1)
                {
                    // A remainder of 1 gives 10, which is written as the two digits '1' and '0'.
                    checkSumSymbols = new char[] { '1', '0' };
                }
                else
                {
                    // 11 - 7 = 4.
                    checkSumSymbols[0] = (char)('0' + (11 - (csSum % 11)));
                }

                return checkSumSymbols;
            }
            else
            {
                return null;
            }
        }

        protected override void Initialize()
        {
            // Chars 254 and 255 are not in allowedSymbols, which keeps their rootNode entries
            // apart from the digit entries.
            startSymbol = ((char)254);
            stopSymbol = ((char)255);
            enableCheckSum = true;
            allowedSymbols = "0123456789";
            intercharacterGapSize = 0.0;

            rootNode['0'] = new QueueType('0', 0, new byte[] { 1, 2, 1, 2, 1, 2, 1, 2 });
            rootNode['1'] = new QueueType('1', 1, new byte[] { 1, 2, 1, 2, 1, 2, 2, 1 });
            rootNode['2'] = new QueueType('2', 2, new byte[] { 1, 2, 1, 2, 2, 1, 1, 2 });
            rootNode['3'] = new QueueType('3', 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1 });
            rootNode['4'] = new QueueType('4', 4, new byte[] { 1, 2, 2, 1, 1, 2, 1, 2 });
            rootNode['5'] = new QueueType('5', 5, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1 });
            rootNode['6'] = new QueueType('6', 6, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2 });
            rootNode['7'] = new QueueType('7', 7, new byte[] { 1, 2, 2, 1, 2, 1, 2, 1 });
            rootNode['8'] = new QueueType('8', 8, new byte[] { 2, 1, 1, 2, 1, 2, 1, 2 });
            rootNode['9'] = new QueueType('9', 9, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1 });

            rootNode[((char)254)] = new QueueType(((char)254), 0, new byte[] { 2, 1 });
            rootNode[((char)255)] = new QueueType(((char)255), 0, new byte[] { 1, 2, 1 });
        }
    }
}
