/*
 * Configures a PdfPostalBarcode for 12 or 14 digits, with '*' as both start and stop symbol,
 * five-element patterns for each digit and a checksum on by default. The check digit is the amount
 * that raises the plain digit sum to a multiple of 10.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    public class PdfPlanetBarcode : PdfPostalBarcode
    {
        protected override void Initialize()
        {
            base.Initialize();
            // 0x2A is '*', the key of the one-element entry that ends the table.
            startSymbol = stopSymbol = (char)0x2A;
            enableCheckSum = true;
            allowedSymbols = "0123456789";
            requiredLength = new int[] { 12, 14 };
            // The digit patterns differ from PdfPostNetBarcode's table, while the checksum method
            // is the same.
            activeLock['0'] = new OutlineType('0', 0, new byte[] { 1, 1, 2, 2, 2 });
            activeLock['1'] = new OutlineType('1', 1, new byte[] { 2, 2, 2, 1, 1 });
            activeLock['2'] = new OutlineType('2', 2, new byte[] { 2, 2, 1, 2, 1 });
            activeLock['3'] = new OutlineType('3', 3, new byte[] { 2, 2, 1, 1, 2 });
            activeLock['4'] = new OutlineType('4', 4, new byte[] { 2, 1, 2, 2, 1 });
            activeLock['5'] = new OutlineType('5', 5, new byte[] { 2, 1, 2, 1, 2 });
            activeLock['6'] = new OutlineType('6', 6, new byte[] { 2, 1, 1, 2, 2 });
            activeLock['7'] = new OutlineType('7', 7, new byte[] { 1, 2, 2, 2, 1 });
            activeLock['8'] = new OutlineType('8', 8, new byte[] { 1, 2, 2, 1, 2 });
            activeLock['9'] = new OutlineType('9', 9, new byte[] { 1, 2, 1, 2, 2 });
            activeLock['*'] = new OutlineType('*', 0, new byte[] { 2 });
        }

        public PdfPlanetBarcode()
        {
        }

        public PdfPlanetBarcode(string data)
            : base(data)
        {
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] retVal = new char[1];
                int sum = 0;
                // The direction of the loop makes no difference, because every digit has weight 1.
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    int current = data[i] - '0';
                    sum += current;
                }
                // For "123456789012" the sum is 48 and 48 % 10 = 8, so the check digit is 10 - 8 =
                // 2; a sum that is already a multiple of 10 gives '0'.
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
