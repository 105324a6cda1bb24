/*
 * Builds a Code32 barcode on top of the Code39 base. The eight input digits receive one computed
 * check digit. The resulting nine-digit number is rewritten in base 32 using a 32-character
 * alphabet, and the six resulting symbols are looked up in a table keyed by that same alphabet
 * plus '*'. GetBarcodeSymbols drives this flow by calling GetCheckSumSymbols and then
 * GetDataToEncode, while GetBarcodeText changes only the displayed text.
 */
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Code32 barcode.
    /// </summary>
    public class PdfCode32Barcode : PdfCode39Barcode
    {
        #region Private fields

        /// <summary>
        /// The alphabet has 32 characters: ten digits followed by 22 letters. A character's index
        /// is its base-32 digit value, and Initialize registers the same characters in the same
        /// order with values 0 to 31, so every character GetDataToEncode emits has a table entry.
        /// </summary>
        private string colorCollection = "0123456789BCDFGHJKLMNPQRSTUVWXYZ";

        #endregion

        #region Public constructors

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
        /// <param name="data">The data converted to Code32 barcode.</param>
        public PdfCode32Barcode(string data)
            : this()
        {
            Data = data;
        }

        #endregion

        #region Protected methods

        /// <inheritdoc />
        protected override void Initialize()
        {
            startSymbol = '*';
            stopSymbol = '*';
            wideToNarrowRatio = 3;
            allowedSymbols = "0123456789";
            // The single required length is 8. GetCheckSumSymbols reads data[0] through data[7]
            // directly, so it depends on the data holding at least eight characters.
            requiredLength = new int[] { 8 };
            showCheckSum = true;
            // The entries follow colorCollection in order: the digits take values 0 to 9 and the
            // letters B through Z take values 10 to 31.
            filterEnabled['0'] = new PaneConverter('0', 0, new byte[] { 1, 1, 1, 3, 3, 1, 3, 1, 1 });
            filterEnabled['1'] = new PaneConverter('1', 1, new byte[] { 3, 1, 1, 3, 1, 1, 1, 1, 3 });
            filterEnabled['2'] = new PaneConverter('2', 2, new byte[] { 1, 1, 3, 3, 1, 1, 1, 1, 3 });
            filterEnabled['3'] = new PaneConverter('3', 3, new byte[] { 3, 1, 3, 3, 1, 1, 1, 1, 1 });
            filterEnabled['4'] = new PaneConverter('4', 4, new byte[] { 1, 1, 1, 3, 3, 1, 1, 1, 3 });
            filterEnabled['5'] = new PaneConverter('5', 5, new byte[] { 3, 1, 1, 3, 3, 1, 1, 1, 1 });
            filterEnabled['6'] = new PaneConverter('6', 6, new byte[] { 1, 1, 3, 3, 3, 1, 1, 1, 1 });
            filterEnabled['7'] = new PaneConverter('7', 7, new byte[] { 1, 1, 1, 3, 1, 1, 3, 1, 3 });
            filterEnabled['8'] = new PaneConverter('8', 8, new byte[] { 3, 1, 1, 3, 1, 1, 3, 1, 1 });
            filterEnabled['9'] = new PaneConverter('9', 9, new byte[] { 1, 1, 3, 3, 1, 1, 3, 1, 1 });
            filterEnabled['B'] = new PaneConverter('B', 10, new byte[] { 1, 1, 3, 1, 1, 3, 1, 1, 3 });
            filterEnabled['C'] = new PaneConverter('C', 11, new byte[] { 3, 1, 3, 1, 1, 3, 1, 1, 1 });
            filterEnabled['D'] = new PaneConverter('D', 12, new byte[] { 1, 1, 1, 1, 3, 3, 1, 1, 3 });
            filterEnabled['F'] = new PaneConverter('F', 13, new byte[] { 1, 1, 3, 1, 3, 3, 1, 1, 1 });
            filterEnabled['G'] = new PaneConverter('G', 14, new byte[] { 1, 1, 1, 1, 1, 3, 3, 1, 3 });
            filterEnabled['H'] = new PaneConverter('H', 15, new byte[] { 3, 1, 1, 1, 1, 3, 3, 1, 1 });
            filterEnabled['J'] = new PaneConverter('J', 16, new byte[] { 1, 1, 1, 1, 3, 3, 3, 1, 1 });
            filterEnabled['K'] = new PaneConverter('K', 17, new byte[] { 3, 1, 1, 1, 1, 1, 1, 3, 3 });
            filterEnabled['L'] = new PaneConverter('L', 18, new byte[] { 1, 1, 3, 1, 1, 1, 1, 3, 3 });
            filterEnabled['M'] = new PaneConverter('M', 19, new byte[] { 3, 1, 3, 1, 1, 1, 1, 3, 1 });
            filterEnabled['N'] = new PaneConverter('N', 20, new byte[] { 1, 1, 1, 1, 3, 1, 1, 3, 3 });
            filterEnabled['P'] = new PaneConverter('P', 21, new byte[] { 1, 1, 3, 1, 3, 1, 1, 3, 1 });
            filterEnabled['Q'] = new PaneConverter('Q', 22, new byte[] { 1, 1, 1, 1, 1, 1, 3, 3, 3 });
            filterEnabled['R'] = new PaneConverter('R', 23, new byte[] { 3, 1, 1, 1, 1, 1, 3, 3, 1 });
            filterEnabled['S'] = new PaneConverter('S', 24, new byte[] { 1, 1, 3, 1, 1, 1, 3, 3, 1 });
            filterEnabled['T'] = new PaneConverter('T', 25, new byte[] { 1, 1, 1, 1, 3, 1, 3, 3, 1 });
            filterEnabled['U'] = new PaneConverter('U', 26, new byte[] { 3, 3, 1, 1, 1, 1, 1, 1, 3 });
            filterEnabled['V'] = new PaneConverter('V', 27, new byte[] { 1, 3, 3, 1, 1, 1, 1, 1, 3 });
            filterEnabled['W'] = new PaneConverter('W', 28, new byte[] { 3, 3, 3, 1, 1, 1, 1, 1, 1 });
            filterEnabled['X'] = new PaneConverter('X', 29, new byte[] { 1, 3, 1, 1, 3, 1, 1, 1, 3 });
            filterEnabled['Y'] = new PaneConverter('Y', 30, new byte[] { 3, 3, 1, 1, 3, 1, 1, 1, 1 });
            filterEnabled['Z'] = new PaneConverter('Z', 31, new byte[] { 1, 3, 3, 1, 3, 1, 1, 1, 1 });
            // The single '*' entry serves as both the start and the stop symbol, matching
            // startSymbol and stopSymbol set above.
            filterEnabled['*'] = new PaneConverter('*', 0, new byte[] { 1, 3, 1, 1, 3, 1, 3, 1, 1 });
        }

        /// <inheritdoc />
        protected internal override char[] GetCheckSumSymbols()
        {
            // Digits at positions 0, 2, 4 and 6 contribute their own value. Digits at positions 1,
            // 3, 5 and 7 are doubled first.
            int indexA = data[0] - '0';
            int indexB = 2 * (data[1] - '0');
            int indexC = (data[2] - '0');
            int indexD = 2 * (data[3] - '0');
            int indexE = (data[4] - '0');
            int indexF = 2 * (data[5] - '0');
            int indexG = (data[6] - '0');
            int indexH = 2 * (data[7] - '0');

            // A doubled digit is at most 18, so its tens part plus its units part gives its digit
            // sum. For example, 16 contributes 1 + 6 = 7.
            int d = (indexB / 10) + (indexD / 10) + (indexF / 10) + (indexH / 10) + (indexB % 10) + (indexD % 10) + (indexF % 10) + (indexH % 10);
            int so = indexA + indexC + indexE + indexG;

            // Worked example for "12345678": the doubled digits are 4, 8, 12 and 16, whose digit
            // sums total 22. The undoubled digits 1 + 3 + 5 + 7 give 16. Then (22 + 16) % 10 = 8.
            int a5 = (d + so) % 10;

            // The result is always a single character from '0' to '9'.
            return new char[] { (char)(a5 + '0') };
        }

        /// <inheritdoc />
        protected override string GetBarcodeSymbols()
        {
            string start = (startSymbol == (char)0 || !showStartStopCharacters) ? "" : new string(startSymbol, 1);
            string end = (stopSymbol == (char)0 || !showStartStopCharacters) ? "" : new string(stopSymbol, 1);

            char[] checkSum = null;
            string checkSumSymbols = "";

            // Appending the check digit makes nine digits, and that whole string is then converted
            // to base 32.
            checkSum = GetCheckSumSymbols();

            if (checkSum != null)
            {
                for (int cs = 0; cs < checkSum.Length; cs++) checkSumSymbols += checkSum[cs];
            }

            // The six base-32 symbols are wrapped in '*' when start and stop characters are shown.
            // The check digit is contained inside the converted number rather than appearing as a
            // separate symbol.
            return start + GetDataToEncode(data + checkSumSymbols) + end;
        }

        /// <inheritdoc />
        protected override string GetDataToEncode(string originalData)
        {
            System.Text.StringBuilder data32 = new System.Text.StringBuilder();

            // Nine digits are at most 999,999,999, which fits in an int. Because 32^6 =
            // 1,073,741,824 exceeds that, the conversion never produces more than six symbols, so
            // PadLeft only ever adds characters.
            int num = int.Parse(originalData);

            while (num != 0)
            {
                // Remainders come out least significant first, so each one is inserted at the
                // front. For example, for 1000: 1000 % 32 = 8 gives "8", then num becomes 31,
                // giving 'Z' and "Z8", then num becomes 0 and the loop stops.
                int rem = num % 32;

                num /= 32;

                var s = data32.Insert(0, colorCollection[rem].ToString());
            }

            // The result is padded with leading "0" symbols to exactly six symbols. A value of
            // zero gives "000000", and "Z9" becomes "0000Z9".
            return data32.ToString().PadLeft(6, '0');
        }

        /// <inheritdoc />
        protected override string GetBarcodeText()
        {
            // The "A" is added only to the displayed text. GetBarcodeSymbols never uses this text,
            // so the prefix changes neither the bars nor the check digit.
            return "A" + base.GetBarcodeText();
        }

        #endregion
    }
}
