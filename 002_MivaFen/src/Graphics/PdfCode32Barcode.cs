using System.Text;
using System.Linq;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Code32 barcode.
    /// </summary>
    public class PdfCode32Barcode : PdfCode39Barcode
    {
        private string base32Alphabet = "0123456789BCDFGHJKLMNPQRSTUVWXYZ";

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
        /// <param name="data">The data.</param>
        public PdfCode32Barcode(string data)
        {
            // The data is set through the property here instead of being passed to the base
            // constructor. Any checks in that setter therefore run after Initialize has set
            // requiredLength.
            Data = data;
        }

        #region methods

        #region override method/ utility method
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            startSymbol = '*';
            stopSymbol = '*';
            wideToNarrowRatio = 3;
            allowedSymbols = "0123456789";
            // Exactly eight digits are required. The check-digit routine reads data[0] to data[7]
            // directly and throws when the data is shorter.
            requiredLength = new int[] { 8 };
            showCheckSum = true;
            symbolBars['0'] = new BarcodeCharacter('0', 0, new byte[] { 1, 1, 1, 3, 3, 1, 3, 1, 1 });
            symbolBars['1'] = new BarcodeCharacter('1', 1, new byte[] { 3, 1, 1, 3, 1, 1, 1, 1, 3 });
            symbolBars['2'] = new BarcodeCharacter('2', 2, new byte[] { 1, 1, 3, 3, 1, 1, 1, 1, 3 });
            symbolBars['3'] = new BarcodeCharacter('3', 3, new byte[] { 3, 1, 3, 3, 1, 1, 1, 1, 1 });
            symbolBars['4'] = new BarcodeCharacter('4', 4, new byte[] { 1, 1, 1, 3, 3, 1, 1, 1, 3 });
            symbolBars['5'] = new BarcodeCharacter('5', 5, new byte[] { 3, 1, 1, 3, 3, 1, 1, 1, 1 });
            symbolBars['6'] = new BarcodeCharacter('6', 6, new byte[] { 1, 1, 3, 3, 3, 1, 1, 1, 1 });
            symbolBars['7'] = new BarcodeCharacter('7', 7, new byte[] { 1, 1, 1, 3, 1, 1, 3, 1, 3 });
            symbolBars['8'] = new BarcodeCharacter('8', 8, new byte[] { 3, 1, 1, 3, 1, 1, 3, 1, 1 });
            symbolBars['9'] = new BarcodeCharacter('9', 9, new byte[] { 1, 1, 3, 3, 1, 1, 3, 1, 1 });
            symbolBars['B'] = new BarcodeCharacter('B', 10, new byte[] { 1, 1, 3, 1, 1, 3, 1, 1, 3 });
            symbolBars['C'] = new BarcodeCharacter('C', 11, new byte[] { 3, 1, 3, 1, 1, 3, 1, 1, 1 });
            symbolBars['D'] = new BarcodeCharacter('D', 12, new byte[] { 1, 1, 1, 1, 3, 3, 1, 1, 3 });
            symbolBars['F'] = new BarcodeCharacter('F', 13, new byte[] { 1, 1, 3, 1, 3, 3, 1, 1, 1 });

            symbolBars['G'] = new BarcodeCharacter('G', 14, new byte[] { 1, 1, 1, 1, 1, 3, 3, 1, 3 });
            symbolBars['H'] = new BarcodeCharacter('H', 15, new byte[] { 3, 1, 1, 1, 1, 3, 3, 1, 1 });
            symbolBars['J'] = new BarcodeCharacter('J', 16, new byte[] { 1, 1, 1, 1, 3, 3, 3, 1, 1 });
            symbolBars['K'] = new BarcodeCharacter('K', 17, new byte[] { 3, 1, 1, 1, 1, 1, 1, 3, 3 });
            symbolBars['L'] = new BarcodeCharacter('L', 18, new byte[] { 1, 1, 3, 1, 1, 1, 1, 3, 3 });
            symbolBars['M'] = new BarcodeCharacter('M', 19, new byte[] { 3, 1, 3, 1, 1, 1, 1, 3, 1 });

            symbolBars['N'] = new BarcodeCharacter('N', 20, new byte[] { 1, 1, 1, 1, 3, 1, 1, 3, 3 });
            symbolBars['P'] = new BarcodeCharacter('P', 21, new byte[] { 1, 1, 3, 1, 3, 1, 1, 3, 1 });
            symbolBars['Q'] = new BarcodeCharacter('Q', 22, new byte[] { 1, 1, 1, 1, 1, 1, 3, 3, 3 });
            symbolBars['R'] = new BarcodeCharacter('R', 23, new byte[] { 3, 1, 1, 1, 1, 1, 3, 3, 1 });
            symbolBars['S'] = new BarcodeCharacter('S', 24, new byte[] { 1, 1, 3, 1, 1, 1, 3, 3, 1 });
            symbolBars['T'] = new BarcodeCharacter('T', 25, new byte[] { 1, 1, 1, 1, 3, 1, 3, 3, 1 });
            symbolBars['U'] = new BarcodeCharacter('U', 26, new byte[] { 3, 3, 1, 1, 1, 1, 1, 1, 3 });

            symbolBars['V'] = new BarcodeCharacter('V', 27, new byte[] { 1, 3, 3, 1, 1, 1, 1, 1, 3 });
            symbolBars['W'] = new BarcodeCharacter('W', 28, new byte[] { 3, 3, 3, 1, 1, 1, 1, 1, 1 });
            symbolBars['X'] = new BarcodeCharacter('X', 29, new byte[] { 1, 3, 1, 1, 3, 1, 1, 1, 3 });
            symbolBars['Y'] = new BarcodeCharacter('Y', 30, new byte[] { 3, 3, 1, 1, 3, 1, 1, 1, 1 });

            symbolBars['Z'] = new BarcodeCharacter('Z', 31, new byte[] { 1, 3, 3, 1, 3, 1, 1, 1, 1 });
            // The start and stop character '*' has value 0 and is never reached through the
            // base-32 conversion.
            symbolBars['*'] = new BarcodeCharacter('*', 0, new byte[] { 1, 3, 1, 1, 3, 1, 3, 1, 1 });
        }
        #endregion
        #region check sum data
        /// <summary>
        /// A check symbol can be used in addition to the required start and stop symbols
        /// to verify that the bar code has been scanned correctly.
        /// The check symbol is computed from the eight data digits: digits at odd positions are summed,
        /// digits at even positions are doubled and the digits of the products are summed, modulo 10.
        /// </summary>
        /// <returns>at position 0 we store the modulo 10 check digit</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // Subtracting 48, the code point of '0', turns each ASCII digit into its value.
            int ret1 = (data[0] - 48);
            int ret2 = 2 * (data[1] - 48);
            int ret3 = (data[2] - 48);
            int ret4 = 2 * (data[3] - 48);
            int ret5 = (data[4] - 48);
            int ret6 = 2 * (data[5] - 48);
            int ret7 = (data[6] - 48);
            int ret8 = 2 * (data[7] - 48);

            // Doubled digits can reach 18, so tens and units are added separately. For example, 2
            // × 7 = 14 adds 1 + 4.
            int ret9 = ret2 / 10 + ret4 / 10 + ret6 / 10 + ret8 / 10 + ret2 % 10 + ret4 % 10 + ret6 % 10 + ret8 % 10;
            int ret10 = ret1 + ret3 + ret5 + ret7;
            // Worked example with data "12345678": the odd positions give 1+3+5+7 = 16, and the
            // doubled digits 4, 8, 12 and 16 give 4+8+3+7 = 22. The total 38 mod 10 produces the
            // check digit 8.
            int checksum = (ret9 + ret10) % 10;

            return new char[] { (char)(checksum + 48) };
        }
        #endregion
        #region Code39 data


        /// <summary>
        /// Responds to the encode event, which composes the barcode symbols.
        /// </summary>
        /// <returns>The barcode symbols.</returns>
        /// <remarks>
        /// The symbols are not just the actual encoded messasge.
        /// Rather, they also include additional data such as start and end codes, and in some instances,
        /// the actual human-readable version of some of the bits. Some barcodes also include their own check digits.
        /// </remarks>
        protected override string GetBarcodeSymbols()
        {
            string codeBegin = (startSymbol == 0 || !showStartStopCharacters) ? "" : new string(this.startSymbol, 1);
            string codeStop = (stopSymbol == 0 || !showStartStopCharacters) ? "" : new string(this.stopSymbol, 1);
            var checkSums = GetCheckSumSymbols();

            string addtitionalSymbols = "";
            if (checkSums != null)
            {
                for (int i = 0; i < checkSums.Length; i++)
                {
                    addtitionalSymbols += checkSums[i];
                }
            }

            // The nine-digit string formed by the data plus the check digit is treated as one
            // number and converted to base 32.
            var code = GetDataToEncode(data + addtitionalSymbols);

            return codeBegin + code + codeStop;
        }

        /// <summary>
        /// the format of the symbol. used by the barcode reader
        /// </summary>
        /// <returns>Return the format of the symbol representing a barcode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder builder = new StringBuilder();
            // Nine digits stay below 10^9, which fits in an int. A value of zero leaves the loop
            // body unrun, so only the zero padding is returned.
            int val_ = int.Parse(originalData);
            while (val_ != 0)
            {
                // Digits are inserted at the front, so the most significant base-32 digit ends up
                // first. For example, 33 gives the remainder 1 and then 1, producing "11".
                int rem = val_ % 32;
                val_ = val_ / 32;
                builder.Insert(0, base32Alphabet[rem]);
            }

            // The base-32 digits are left-padded with "0" to six characters.
            return builder.ToString().PadLeft(6, '0');
        }
        #endregion

        #region PdfBarcodeInformation
        /// <summary>
        /// Gets the human-readable barcode text, prefixed with "A".
        /// </summary>
        protected override string GetBarcodeText()
        {
            // The readable text carries an "A" prefix that is not part of the encoded symbols.
            return "A" + base.GetBarcodeText();
        }
        #endregion
        #endregion

    }
}
