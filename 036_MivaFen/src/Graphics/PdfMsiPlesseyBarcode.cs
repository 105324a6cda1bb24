/*
 * Builds a Pdf1DBarcode over digits with separate start (0xFE) and stop (0xFF) entries, no
 * intercharacter gap and a checksum that is on by default. GetCheckSumSymbols computes a modulo-11
 * check from digits weighted 2 through 7 starting at the right, and it can return one or two check
 * characters.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    public class PdfMsiPlesseyBarcode : Pdf1DBarcode
    {
        protected override void Initialize()
        {
            startSymbol = (char)0xFE;
            stopSymbol = (char)0xFF;
            enableCheckSum = true;
            allowedSymbols = "0123456789";
            intercharacterGapSize = 0;
            activeLock['0'] = new ComponentSet('0', 0, new byte[] { 1, 2, 1, 2, 1, 2, 1, 2 });
            activeLock['1'] = new ComponentSet('1', 1, new byte[] { 1, 2, 1, 2, 1, 2, 2, 1 });
            activeLock['2'] = new ComponentSet('2', 2, new byte[] { 1, 2, 1, 2, 2, 1, 1, 2 });
            activeLock['3'] = new ComponentSet('3', 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1 });
            activeLock['4'] = new ComponentSet('4', 4, new byte[] { 1, 2, 2, 1, 1, 2, 1, 2 });
            activeLock['5'] = new ComponentSet('5', 5, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1 });
            activeLock['6'] = new ComponentSet('6', 6, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2 });
            activeLock['7'] = new ComponentSet('7', 7, new byte[] { 1, 2, 2, 1, 2, 1, 2, 1 });
            activeLock['8'] = new ComponentSet('8', 8, new byte[] { 2, 1, 1, 2, 1, 2, 1, 2 });
            activeLock['9'] = new ComponentSet('9', 9, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1 });

            // Start and stop are keyed by characters outside allowedSymbols, and their patterns
            // have two and three elements instead of the eight used for digits.
            activeLock['\xFE'] = new ComponentSet('\xFE', 0, new byte[] { 2, 1 });
            activeLock['\xFF'] = new ComponentSet('\xFF', 0, new byte[] { 1, 2, 1 });
        }

        public PdfMsiPlesseyBarcode()
        {
        }

        public PdfMsiPlesseyBarcode(string data)
            : base(data)
        {
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] retVal = new char[1];
                int sum = 0;
                // The rightmost digit gets weight 2, and the weight rises by one per digit to the
                // left, wrapping from 7 back to 2; each character must be a digit because it is
                // read as data[i] - '0'.
                int offset = 2;
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    int current = data[i] - '0';
                    sum += current * offset;
                    offset++;
                    if (offset > 7)
                    {
                        offset = 2;
                    }
                }
                // For "1234": 4*2 + 3*3 + 2*4 + 1*5 = 30 and 30 % 11 = 8, so the check is 11 - 8 =
                // 3.
                if (sum % 11 == 0)
                {
                    retVal[0] = '0';
                }
                else if (sum % 11 == 1)
                {
                    // A remainder of 1 would give 11 - 1 = 10, which is not a single digit, so the
                    // two characters "10" are returned.
                    retVal = new char[] { '1', '0' };
                }
                else
                {
                    retVal[0] = (char)('0' + (11 - sum % 11));
                }
                return retVal;
            }
            // When checksums are off, callers get null rather than an empty array.
            return null;
        }
    }
}
