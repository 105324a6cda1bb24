using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Generates barcode with MSI Plessey symbology.
    /// </summary>
    public class PdfMsiPlesseyBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Creates a new instance of PdfMsiPlesseyBarcode class.
        /// </summary>
        public PdfMsiPlesseyBarcode() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of PdfMsiPlesseyBarcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfMsiPlesseyBarcode(string data) : base(data)
        {
        }

        /// <summary>
        /// Initializes barcode after construction.
        /// </summary>
        protected override void Initialize()
        {
            // Chars 254 and 255 hold the distinct start and stop patterns and lie outside the
            // allowed digits.
            startSymbol = (char)254;
            stopSymbol = (char)255;
            enableCheckSum = true;
            allowedSymbols = "0123456789";
            // There is no gap between characters, so the patterns join end to end.
            intercharacterGapSize = 0;

            // Each digit is four element pairs, 1-2 or 2-1, one pair per bit, most significant bit
            // first; for example, 1 is 0001, so only its last pair is 2-1.
            filterEnabled['0'] = new PaneConverter('0', 0, new byte[] { 1, 2, 1, 2, 1, 2, 1, 2 });
            filterEnabled['1'] = new PaneConverter('1', 1, new byte[] { 1, 2, 1, 2, 1, 2, 2, 1 });
            filterEnabled['2'] = new PaneConverter('2', 2, new byte[] { 1, 2, 1, 2, 2, 1, 1, 2 });
            filterEnabled['3'] = new PaneConverter('3', 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1 });
            filterEnabled['4'] = new PaneConverter('4', 4, new byte[] { 1, 2, 2, 1, 1, 2, 1, 2 });
            filterEnabled['5'] = new PaneConverter('5', 5, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1 });
            filterEnabled['6'] = new PaneConverter('6', 6, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2 });
            filterEnabled['7'] = new PaneConverter('7', 7, new byte[] { 1, 2, 2, 1, 2, 1, 2, 1 });
            filterEnabled['8'] = new PaneConverter('8', 8, new byte[] { 2, 1, 1, 2, 1, 2, 1, 2 });
            filterEnabled['9'] = new PaneConverter('9', 9, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1 });

            filterEnabled[(char)254] = new PaneConverter((char)254, 0, new byte[] { 2, 1 }); //wn
            filterEnabled[(char)255] = new PaneConverter((char)255, 0, new byte[] { 1, 2, 1 }); //nwn
        }

        /// <summary>
        /// Gets check sum symbols depending on input data. Base class method overwritten.
        /// </summary>
        /// <returns>Check sum symbols or null. For MSI Plessey barcode returns a modulo 11 check digit.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // When the checksum is disabled, null is returned and no check digit is added.
            if (enableCheckSum)
            {
                char[] result = new char[1];
                int sum = 0;
                // The weights run 2 to 7 from the rightmost digit and start over at 2. For
                // example, for "1234" the sum is 4*2 + 3*3 + 2*4 + 1*5 = 30.
                int weight = 2;

                for (int i = data.Length - 1; i >= 0; i--)//iterate from last char
                {
                    int currentChar = data[i] - '0';
                    sum = sum + (currentChar * weight);
                    weight = weight + 1;
                    if (weight > 7) weight = 2;
                }

                // A remainder of 1 gives 11 - 1 = 10, which is written as the two digits '1' and
                // '0'. For example, a sum of 30 gives 30 % 11 = 8, and the check digit is 3.
                if (sum % 11 == 0) result[0] = '0';
                else if (sum % 11 == 1) result = new char[] { '1', '0' };
                else result[0] = (char)('0' + (11 - sum % 11));

                return result;
            }
            else return null;
        }
    }
}
