/*
 * Narrows PdfCode25InterleavedBarcode to requiredLength 13 with a shown checksum, computes one
 * check digit from alternating weights 4 and 9, and formats the text into digit groups.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;

namespace MivaFen.Graphics
{
    public class PdfLeitcodeBarcode : PdfCode25InterleavedBarcode
    {
        protected override void Initialize()
        {
            base.Initialize();
            requiredLength = new int[] { 13 };
            showCheckSum = true;
        }

        public PdfLeitcodeBarcode()
        {
        }

        public PdfLeitcodeBarcode(string data)
            : base(data)
        {
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            char[] retVal = new char[1];
            int sum = 0;
            // Counting from the left, even indexes get weight 4 and odd indexes weight 9; for
            // "12", 1*4 + 2*9 = 22, 22 % 10 = 2, and (10 - 2) % 10 = 8 gives '8'.
            int[] coeffs = new int[] { 4, 9 };
            for (int i = 0; i < data.Length; i++)
            {
                sum += (data[i] - '0') * coeffs[i % 2];
            }
            sum %= 10;
            // The outer % 10 turns a remainder of 0 into check digit 0 rather than 10.
            sum = (10 - sum) % 10;
            retVal[0] = (char)('0' + sum);
            return retVal;
        }

        protected override string GetBarcodeText()
        {
            string result = base.GetBarcodeText();
            // Needs at least 14 characters or Substring throws ArgumentOutOfRangeException; 14
            // characters are grouped 5-3.3-2.1, so "12345678901234" becomes "12345-678.901-23.4".
            result = result.Substring(0, 5) + "-" + result.Substring(5, 3) + "." + result.Substring(8, 3) + "-" + result.Substring(11, 2) + "." + result.Substring(13, 1);
            return result;
        }
    }
}
