/*
 * Builds a Code 39 style barcode whose eight input digits gain a computed check digit and are then
 * rewritten as six base-32 symbols before drawing. Initialize narrows the inherited settings to
 * exactly eight decimal digits and fills containerMap with the 32 symbols of propStoreLength plus
 * the '*' delimiter. GetBarcodeSymbols calls GetCheckSumSymbols, appends its digit to data,
 * converts the nine-digit result through GetDataToEncode and wraps it in start and stop symbols.
 * GetBarcodeText prefixes the inherited text with 'A'.
 */
using System;
using System.Text;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the Code 32 barcode.
    /// </summary>
    public class PdfCode32Barcode : PdfCode39Barcode
    {
        /// <summary>
        /// Base-32 alphabet in which a character's position is its digit value, so index 20 yields
        /// 'N'. The values given to the containerMap entries in Initialize follow this same order.
        /// </summary>
        private string propStoreLength = "0123456789BCDFGHJKLMNPQRSTUVWXYZ";

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode32Barcode"/> class.
        /// </summary>
        public PdfCode32Barcode()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode32Barcode"/> class.
        /// </summary>
        /// <param name="data">The data to encode.</param>
        public PdfCode32Barcode(string data)
            : this()
        {
            Data = data;
        }

        /// <summary>
        /// Performs initialization specific for barcode.
        /// </summary>
        protected override void Initialize()
        {
            startSymbol = '*';
            stopSymbol = '*';
            wideToNarrowRatio = 3;
            // Input may contain only digits, and requiredLength demands exactly eight of them. The
            // letters registered below appear only as output of the base-32 conversion.
            allowedSymbols = "0123456789";
            requiredLength = new int[] { 8 };
            showCheckSum = true;

            // Each entry pairs a symbol with its base-32 value and a nine-element width pattern.
            containerMap['0'] = new VectorHelper('0', 0, new byte[] { 1, 1, 1, 3, 3, 1, 3, 1, 1 });
            containerMap['1'] = new VectorHelper('1', 1, new byte[] { 3, 1, 1, 3, 1, 1, 1, 1, 3 });
            containerMap['2'] = new VectorHelper('2', 2, new byte[] { 1, 1, 3, 3, 1, 1, 1, 1, 3 });
            containerMap['3'] = new VectorHelper('3', 3, new byte[] { 3, 1, 3, 3, 1, 1, 1, 1, 1 });
            containerMap['4'] = new VectorHelper('4', 4, new byte[] { 1, 1, 1, 3, 3, 1, 1, 1, 3 });
            containerMap['5'] = new VectorHelper('5', 5, new byte[] { 3, 1, 1, 3, 3, 1, 1, 1, 1 });
            containerMap['6'] = new VectorHelper('6', 6, new byte[] { 1, 1, 3, 3, 3, 1, 1, 1, 1 });
            containerMap['7'] = new VectorHelper('7', 7, new byte[] { 1, 1, 1, 3, 1, 1, 3, 1, 3 });
            containerMap['8'] = new VectorHelper('8', 8, new byte[] { 3, 1, 1, 3, 1, 1, 3, 1, 1 });
            containerMap['9'] = new VectorHelper('9', 9, new byte[] { 1, 1, 3, 3, 1, 1, 3, 1, 1 });

            containerMap['B'] = new VectorHelper('B', 10, new byte[] { 1, 1, 3, 1, 1, 3, 1, 1, 3 });
            containerMap['C'] = new VectorHelper('C', 11, new byte[] { 3, 1, 3, 1, 1, 3, 1, 1, 1 });
            containerMap['D'] = new VectorHelper('D', 12, new byte[] { 1, 1, 1, 1, 3, 3, 1, 1, 3 });
            containerMap['F'] = new VectorHelper('F', 13, new byte[] { 1, 1, 3, 1, 3, 3, 1, 1, 1 });
            containerMap['G'] = new VectorHelper('G', 14, new byte[] { 1, 1, 1, 1, 1, 3, 3, 1, 3 });
            containerMap['H'] = new VectorHelper('H', 15, new byte[] { 3, 1, 1, 1, 1, 3, 3, 1, 1 });
            containerMap['J'] = new VectorHelper('J', 16, new byte[] { 1, 1, 1, 1, 3, 3, 3, 1, 1 });
            containerMap['K'] = new VectorHelper('K', 17, new byte[] { 3, 1, 1, 1, 1, 1, 1, 3, 3 });
            containerMap['L'] = new VectorHelper('L', 18, new byte[] { 1, 1, 3, 1, 1, 1, 1, 3, 3 });
            containerMap['M'] = new VectorHelper('M', 19, new byte[] { 3, 1, 3, 1, 1, 1, 1, 3, 1 });
            containerMap['N'] = new VectorHelper('N', 20, new byte[] { 1, 1, 1, 1, 3, 1, 1, 3, 3 });
            containerMap['P'] = new VectorHelper('P', 21, new byte[] { 1, 1, 3, 1, 3, 1, 1, 3, 1 });
            containerMap['Q'] = new VectorHelper('Q', 22, new byte[] { 1, 1, 1, 1, 1, 1, 3, 3, 3 });
            containerMap['R'] = new VectorHelper('R', 23, new byte[] { 3, 1, 1, 1, 1, 1, 3, 3, 1 });
            containerMap['S'] = new VectorHelper('S', 24, new byte[] { 1, 1, 3, 1, 1, 1, 3, 3, 1 });
            containerMap['T'] = new VectorHelper('T', 25, new byte[] { 1, 1, 1, 1, 3, 1, 3, 3, 1 });
            containerMap['U'] = new VectorHelper('U', 26, new byte[] { 3, 3, 1, 1, 1, 1, 1, 1, 3 });
            containerMap['V'] = new VectorHelper('V', 27, new byte[] { 1, 3, 3, 1, 1, 1, 1, 1, 3 });
            containerMap['W'] = new VectorHelper('W', 28, new byte[] { 3, 3, 3, 1, 1, 1, 1, 1, 1 });
            containerMap['X'] = new VectorHelper('X', 29, new byte[] { 1, 3, 1, 1, 3, 1, 1, 1, 3 });
            containerMap['Y'] = new VectorHelper('Y', 30, new byte[] { 3, 3, 1, 1, 3, 1, 1, 1, 1 });
            containerMap['Z'] = new VectorHelper('Z', 31, new byte[] { 1, 3, 3, 1, 3, 1, 1, 1, 1 });

            // The delimiter also gets value 0. It is not in propStoreLength and is emitted only as
            // the start or stop symbol.
            containerMap['*'] = new VectorHelper('*', 0, new byte[] { 1, 3, 1, 1, 3, 1, 3, 1, 1 });            
        }

        /// <summary>
        /// Calculates the check sum.
        /// </summary>
        /// <returns>The check sum symbols.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // Reads exactly the first eight characters as digits. Indices 0, 2, 4 and 6 are taken
            // as they are, and indices 1, 3, 5 and 7 are doubled. For "12345678" the doubled
            // values are 4, 8, 12 and 16.
            var d1 = data[0] - '0';
            var d3 = 2 * (data[1] - '0');

            var d5 = data[2] - '0';
            var d7 = 2 * (data[3] - '0');

            var d9 = data[4] - '0';
            var d11 = 2 * (data[5] - '0');

            var d13 = data[6] - '0';
            var d15 = 2 * (data[7] - '0');

            // A doubled digit is at most 18, so /10 and %10 split it into its two decimal digits.
            // For 4, 8, 12 and 16 this gives 0+0+1+1+4+8+2+6 = 22.
            var a = d3 / 10 + d7 / 10 + d11 / 10 + d15 / 10 + d3 % 10 + d7 % 10 + d11 % 10 + d15 % 10;
            var b = d1 + d5 + d9 + d13;

            // With b = 1+3+5+7 = 16 for "12345678", d = 38 % 10 = 8, so the check character is
            // '8'.
            var d = (a + b) % 10;
           
            return new char[] { (char)(d + '0') };
        }

        /// <summary>
        /// Gets the barcode symbols.
        /// </summary>
        /// <returns>The barcode symbols.</returns>
        protected override string GetBarcodeSymbols()
        {
            var startStr = startSymbol != 0 && showStartStopCharacters ? new string(startSymbol, 1) : "";
            var stopStr = stopSymbol != 0 && showStartStopCharacters ? new string(stopSymbol, 1) : "";

            char[] checkSum = null;
            var dataWithCheckSum = "";

            // The check digit is added here regardless of showCheckSum, and it becomes the ninth
            // digit of the number converted to base 32.
            checkSum = GetCheckSumSymbols();
            if (checkSum != null)
            {
                for (int i = 0; i < checkSum.Length; i++)
                {
                    dataWithCheckSum += checkSum[i];
                }
            }

            // Start and stop symbols wrap the converted base-32 symbols, not the decimal digits.
            // For example, "12345678" plus check digit '8' becomes "3PRM8N".
            return startStr + GetDataToEncode(data + dataWithCheckSum) + stopStr;
        }

        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder encodedData = new StringBuilder();
            // Eight digits plus one check digit give at most 999,999,999, which fits in an Int32.
            int num = Int32.Parse(originalData);
            // A value of zero skips the loop, and the result is padded with '0' to six symbols.
            // Since 32^6 exceeds 999,999,999, there are at most six symbols.
            while (num != 0)
            {
                // Remainders come out least significant first, so each one is inserted at the
                // front. 123456788 yields remainders 20, 8, 19, 23, 21 and 3, which read back as
                // "3PRM8N".
                int individualDigit = num % 32;
                num /= 32;
                encodedData.Insert(0, propStoreLength[individualDigit]);
            }
            return encodedData.ToString().PadLeft(6, '0');
        }

        /// <summary>
        /// Gets the barcode text.
        /// </summary>
        /// <returns>The barcode text.</returns>
        protected override string GetBarcodeText()
        {
            // The text shown with the barcode gets a leading 'A' in front of whatever the
            // inherited method produces.
            return "A" + base.GetBarcodeText();
        }
    }
}
