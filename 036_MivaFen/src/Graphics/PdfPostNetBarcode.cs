/*
 * Configures a PdfPostalBarcode for 5, 9 or 11 digits, using '*' for both start and stop and its
 * own five-element digit patterns, with a checksum on by default. The check digit completes the
 * digit sum to the next multiple of 10.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    public class PdfPostNetBarcode : PdfPostalBarcode
    {
        protected override void Initialize()
        {
            base.Initialize();
            // 0x2A is the '*' character, which matches the single-element entry at the end of the
            // table.
            startSymbol = stopSymbol = (char)0x2A;
            enableCheckSum = true;
            allowedSymbols = "0123456789";
            requiredLength = new int[] { 5, 9, 11 };
            // These patterns are different from PdfPlanetBarcode's for the same digits, but the
            // two classes compute the check digit the same way.
            activeLock['0'] = new OutlineType('0', 0, new byte[] { 2, 2, 1, 1, 1 });
            activeLock['1'] = new OutlineType('1', 1, new byte[] { 1, 1, 1, 2, 2 });
            activeLock['2'] = new OutlineType('2', 2, new byte[] { 1, 1, 2, 1, 2 });
            activeLock['3'] = new OutlineType('3', 3, new byte[] { 1, 1, 2, 2, 1 });
            activeLock['4'] = new OutlineType('4', 4, new byte[] { 1, 2, 1, 1, 2 });
            activeLock['5'] = new OutlineType('5', 5, new byte[] { 1, 2, 1, 2, 1 });
            activeLock['6'] = new OutlineType('6', 6, new byte[] { 1, 2, 2, 1, 1 });
            activeLock['7'] = new OutlineType('7', 7, new byte[] { 2, 1, 1, 1, 2 });
            activeLock['8'] = new OutlineType('8', 8, new byte[] { 2, 1, 1, 2, 1 });
            activeLock['9'] = new OutlineType('9', 9, new byte[] { 2, 1, 2, 1, 1 });
            activeLock['*'] = new OutlineType('*', 0, new byte[] { 2 });
        }

        public PdfPostNetBarcode()
        {
        }

        public PdfPostNetBarcode(string data)
            : base(data)
        {
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] retVal = new char[1];
                int sum = 0;
                // Each digit counts once with weight 1, so walking from the right gives the same
                // sum as walking from the left.
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    int current = data[i] - '0';
                    sum += current;
                }
                // For "12345" the sum is 15 and 15 % 10 = 5, so the check digit is 10 - 5 = 5; a
                // remainder of 0 gives '0' instead of 10.
                if (sum % 10 == 0)
                {
                    retVal[0] = '0';
                }
                else
                {
                    retVal[0] = (char)('0' + (10 - sum % 10));
                }
                return retVal;
            }
            return null;
        }
    }
}
