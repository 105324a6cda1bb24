/*
 * Derives from PdfCode39Barcode but encodes an eight-digit number differently. It appends a
 * computed check digit, rewrites the resulting nine-digit value in base 32 over a private
 * 32-character alphabet, and draws those characters from its own width table. Initialize declares
 * a required length of eight decimal digits. It fills firstVariable with patterns keyed by the
 * same characters, in the same order, as that alphabet, so each character GetDataToEncode can emit
 * has an entry. GetBarcodeSymbols runs the steps in order: checksum, conversion, then '*' start
 * and stop. GetBarcodeText separately prefixes 'A' to the human-readable text.
 */
using System.Text;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    public class PdfCode32Barcode : PdfCode39Barcode
    {
        //variable cache for encoding
        private string variableCache = "0123456789BCDFGHJKLMNPQRSTUVWXYZ";

        public PdfCode32Barcode()
        {

        }

        /// <summary>
        /// Assigns through the Data property instead of chaining to base(data), so the base's
        /// parameterless constructor runs first.
        /// </summary>
        public PdfCode32Barcode(string data)
        {
            this.Data = data;
        }

        #region Overrides 

        protected override void Initialize()
        {
            // The same '*' character opens and closes the symbol, and it has its own table entry
            // at the end of Initialize.
            this.startSymbol = (char)'*';
            this.stopSymbol = (char)'*';

            this.wideToNarrowRatio = 3;

            //usally is 'italian pharmacode'

            this.allowedSymbols = "0123456789";

            //'italian pharmacode' is 8 digits long.

            this.requiredLength = new int[] { 8 };
            // GetBarcodeSymbols below computes and encodes the check digit regardless of this
            // flag, which only concerns its display.
            this.showCheckSum = true;

            //symbols

            this.firstVariable['0'] = new PathAttribute('0', 0, new byte[] { 1, 1, 1, 3, 3, 1, 3, 1, 1 });

            // Values 0 to 31 follow variableCache exactly, so the value given here equals the
            // index at which GetDataToEncode picks the same character. Each pattern has nine width
            // elements.
            this.firstVariable['1'] = new PathAttribute('1', 1, new byte[] { 3, 1, 1, 3, 1, 1, 1, 1, 3 });

            this.firstVariable['2'] = new PathAttribute('2', 2, new byte[] { 1, 1, 3, 3, 1, 1, 1, 1, 3 });

            this.firstVariable['3'] = new PathAttribute('3', 3, new byte[] { 3, 1, 3, 3, 1, 1, 1, 1, 1 });

            this.firstVariable['4'] = new PathAttribute('4', 4, new byte[] { 1, 1, 1, 3, 3, 1, 1, 1, 3 });

            this.firstVariable['5'] = new PathAttribute('5', 5, new byte[] { 3, 1, 1, 3, 3, 1, 1, 1, 1 });

            this.firstVariable['6'] = new PathAttribute('6', 6, new byte[] { 1, 1, 3, 3, 3, 1, 1, 1, 1 });

            this.firstVariable['7'] = new PathAttribute('7', 7, new byte[] { 1, 1, 1, 3, 1, 1, 3, 1, 3 });

            this.firstVariable['8'] = new PathAttribute('8', 8, new byte[] { 3, 1, 1, 3, 1, 1, 3, 1, 1 });

            this.firstVariable['9'] = new PathAttribute('9', 9, new byte[] { 1, 1, 3, 3, 1, 1, 3, 1, 1 });

            this.firstVariable['B'] = new PathAttribute('B', 10, new byte[] { 1, 1, 3, 1, 1, 3, 1, 1, 3 });

            this.firstVariable['C'] = new PathAttribute('C', 11, new byte[] { 3, 1, 3, 1, 1, 3, 1, 1, 1 });

            this.firstVariable['D'] = new PathAttribute('D', 12, new byte[] { 1, 1, 1, 1, 3, 3, 1, 1, 3 });

            this.firstVariable['F'] = new PathAttribute('F', 13, new byte[] { 1, 1, 3, 1, 3, 3, 1, 1, 1 });

            this.firstVariable['G'] = new PathAttribute('G', 14, new byte[] { 1, 1, 1, 1, 1, 3, 3, 1, 3 });

            this.firstVariable['H'] = new PathAttribute('H', 15, new byte[] { 3, 1, 1, 1, 1, 3, 3, 1, 1 });

            this.firstVariable['J'] = new PathAttribute('J', 16, new byte[] { 1, 1, 1, 1, 3, 3, 3, 1, 1 });

            this.firstVariable['K'] = new PathAttribute('K', 17, new byte[] { 3, 1, 1, 1, 1, 1, 1, 3, 3 });

            this.firstVariable['L'] = new PathAttribute('L', 18, new byte[] { 1, 1, 3, 1, 1, 1, 1, 3, 3 });

            this.firstVariable['M'] = new PathAttribute('M', 19, new byte[] { 3, 1, 3, 1, 1, 1, 1, 3, 1 });

            this.firstVariable['N'] = new PathAttribute('N', 20, new byte[] { 1, 1, 1, 1, 3, 1, 1, 3, 3 });

            this.firstVariable['P'] = new PathAttribute('P', 21, new byte[] { 1, 1, 3, 1, 3, 1, 1, 3, 1 });

            this.firstVariable['Q'] = new PathAttribute('Q', 22, new byte[] { 1, 1, 1, 1, 1, 1, 3, 3, 3 });

            this.firstVariable['R'] = new PathAttribute('R', 23, new byte[] { 3, 1, 1, 1, 1, 1, 3, 3, 1 });

            this.firstVariable['S'] = new PathAttribute('S', 24, new byte[] { 1, 1, 3, 1, 1, 1, 3, 3, 1 });

            this.firstVariable['T'] = new PathAttribute('T', 25, new byte[] { 1, 1, 1, 1, 3, 1, 3, 3, 1 });

            this.firstVariable['U'] = new PathAttribute('U', 26, new byte[] { 3, 3, 1, 1, 1, 1, 1, 1, 3 });

            this.firstVariable['V'] = new PathAttribute('V', 27, new byte[] { 1, 3, 3, 1, 1, 1, 1, 1, 3 });

            this.firstVariable['W'] = new PathAttribute('W', 28, new byte[] { 3, 3, 3, 1, 1, 1, 1, 1, 1 });

            this.firstVariable['X'] = new PathAttribute('X', 29, new byte[] { 1, 3, 1, 1, 3, 1, 1, 1, 3 });

            this.firstVariable['Y'] = new PathAttribute('Y', 30, new byte[] { 3, 3, 1, 1, 3, 1, 1, 1, 1 });

            this.firstVariable['Z'] = new PathAttribute('Z', 31, new byte[] { 1, 3, 3, 1, 3, 1, 1, 1, 1 });

            //* Code32 (also known as Italian Pharmaceutical) uses ASCII character 42 as start and stop character.

            this.firstVariable['*'] = new PathAttribute('*', 0, new byte[] { 1, 3, 1, 1, 3, 1, 3, 1, 1 });
        }

        /// <summary>
        /// Reads only the first eight characters of data and subtracts 48 to turn each '0' to '9'
        /// into its digit. It therefore needs at least eight characters, since fewer throws
        /// IndexOutOfRangeException, and it assumes they are digits.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            int units_9 = this.data[0] - 48;
            int tens_9 = this.data[1] - 48;
            int units_8 = this.data[2] - 48;
            int tens_8 = this.data[3] - 48;
            int units_7 = this.data[4] - 48;
            int tens_7 = this.data[5] - 48;
            int units_6 = this.data[6] - 48;
            int tens_6 = this.data[7] - 48;

            //multiply by 2
            int tensOdd_9 = (tens_9 * 2);
            // Together with the line above, these double the digits at positions 1, 3, 5 and 7 of
            // data; the numeric suffixes in the names do not follow the positions.
            int tensOdd_7 = (tens_7 * 2);
            int tensOdd_5 = (tens_6 * 2);
            int tensOdd_3 = (tens_8 * 2);

            //cumulate second multiplication
            int cumulativeSecondMultiplicationValue = (tensOdd_9 / 10) +
                (tensOdd_7 / 10) +
                (tensOdd_5 / 10) +
                (tensOdd_3 / 10) +
                (tensOdd_9 % 10) +
                (tensOdd_7 % 10) +
                (tensOdd_5 % 10) +
                (tensOdd_3 % 10);

            //cumulate first multiplication
            int cumulativeFirstMultiplicationValue = units_9 +
                        units_7 +
                        units_6 +
                        units_8;

            // Each doubled value adds its tens and units digits separately, so 16 counts as 7. For
            // "12345678" the undoubled 1, 3, 5 and 7 sum to 16, and the doubled 4, 8, 12 and 16
            // add 4 + 8 + 3 + 7 = 22. The total is 38, giving check digit 8.
            int cumulativeTotalValue = (cumulativeSecondMultiplicationValue + cumulativeFirstMultiplicationValue);
            int checkSum = cumulativeTotalValue % 10;

            // Adding 48 turns the remainder back into a character, so for digit input the result
            // is a single character from '0' to '9'.
            return new char[1] { (char)(checkSum + 48) };

        }

        /// <summary>
        /// The check digit is joined to the eight data digits before conversion, so the base-32
        /// text encodes a nine-digit number: "12345678" becomes "123456788", and with start and
        /// stop shown the result is "*3PRM8N*".
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            string startSymbolString = this.startSymbol != (char)0 && this.showStartStopCharacters ? new string(this.startSymbol, 1) : "";
            string stopSymbolString = this.stopSymbol != (char)0 && this.showStartStopCharacters ? new string(this.stopSymbol, 1) : "";

            char[] checkSumChars = null;
            string checkSumString = "";
            checkSumChars = GetCheckSumSymbols();
            if (checkSumChars != null)
            {
                for (int i = 0; i < checkSumChars.Length; i++)
                {
                    checkSumString += checkSumChars[i];
                }
            }

            string result = startSymbolString + GetDataToEncode(this.data + checkSumString) + stopSymbolString;

            return result;
        }

        /// <summary>
        /// Nine decimal digits fit in an int, since 999999999 is below int.MaxValue, and they stay
        /// below 32^6, so there are at most six base-32 digits, built most significant first.
        /// Example: 123456788 gives 3, 21, 23, 19, 8, 20, which is "3PRM8N", returned as "3PRM8N".
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            var builder = new StringBuilder();

            //convert from decimal to integer base from integer to requered base

            int integerData = int.Parse(originalData);

            while (integerData != 0)
            {
                // remainder
                int r = integerData % 32;

                // integer value
                integerData = integerData / 32;

                // Remainders come out lowest digit first, so inserting at position 0 instead of
                // appending puts the highest digit in front; each remainder from 0 to 31 indexes
                // variableCache directly.
                builder.Insert(0, this.variableCache[r]);
            }

            // The result is padded on the left with '0' to six digits. An input of zero skips the loop and returns "000000".
            string result = builder.ToString().PadLeft(6, '0');

            return result;
        }

        /// <summary>
        /// The 'A' goes only into the text from the base method; GetBarcodeSymbols does not include
        /// it, and the table has no 'A' entry.
        /// </summary>
        protected override string GetBarcodeText()
        {
            // italian pharmacode requires to add A before actual data
            string result = "A" + base.GetBarcodeText();

            return result;
        }


        #endregion Overrides 
    }
}
