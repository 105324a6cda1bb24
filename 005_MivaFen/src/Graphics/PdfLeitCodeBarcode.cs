/*
 * Builds on the interleaved Code 25 base with 13 as the single requiredLength and showCheckSum on.
 * It computes one check digit with alternating weights and splits the displayed text into groups.
 */
namespace MivaFen.Graphics
{
    public class PdfLeitcodeBarcode : PdfCode25InterleavedBarcode
    {
        public PdfLeitcodeBarcode()
        {
        }

        public PdfLeitcodeBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            requiredLength = new int[] { 13 };
            showCheckSum = true;
        }

        internal protected override char[] GetCheckSumSymbols()
        {
            char[] checkSumSymbols = new char[1];
            int csSum = 0;

            // The weights alternate 4, 9 starting from the leftmost digit. For example, data
            // starting "11" followed by eleven zeros sums 4 + 9 = 13, and 13 % 10 = 3.
            int[] weights = new int[2] { 4, 9 };

            for (int i = 0; i < data.Length; i++)
            {
                csSum += (data[i] - '0') * weights[i % 2];
            }

            csSum %= 10;

            // Continuing the example, (10 - 3) % 10 = 7 gives '7'. The outer % 10 turns a zero
            // remainder into '0' instead of 10.
            csSum = (10 - csSum) % 10;
            checkSumSymbols[0] = (char)('0' + csSum);

            return checkSumSymbols;
        }

        protected override string GetBarcodeText()
        {
            string barcodeText = base.GetBarcodeText();

            // The base text must have at least 14 characters or Substring throws. For example,
            // "12345123123121" becomes "12345 123-123 12-1".
            barcodeText = barcodeText.Substring(0, 5) + " " + barcodeText.Substring(5, 3) + "-" + barcodeText.Substring(8, 3) + " " + barcodeText.Substring(11, 2) + "-" + barcodeText.Substring(13, 1);

            return barcodeText;
        }
    }
}
