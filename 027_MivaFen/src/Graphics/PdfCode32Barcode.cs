/*
 * Builds a Code 32 barcode from eight decimal digits by computing a ninth check digit, reading the
 * nine digits as one number and rewriting it as six base-32 symbols. Initialize sets the
 * eight-character length requirement, turns on the check sum and maps each output symbol and '*'
 * to its pattern. GetBarcodeSymbols joins data with the check digit from GetCheckSumSymbols and
 * passes them to GetDataToEncode. GetDataToEncode does the base-32 conversion and adds a fixed
 * prefix, and '*' start and stop wrap the result. GetBarcodeText prepends another fixed string to
 * the base class's text.
 */
using System.Text;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Code 32 barcode.
    /// </summary>
    public class PdfCode32Barcode : PdfCode39Barcode
    {
        /// <summary>
        /// Field initializers run before any base constructor, so this alphabet is already set if a
        /// virtual member reads it during base construction. GetDataToEncode indexes it only with
        /// values from 0 to 31.
        /// </summary>
        private string base32Alphabet = ClientSettings.CloneDirectory(30122);

        /// <summary>
        /// Creates new instance of the PdfCode32Barcode object.
        /// </summary>
        public PdfCode32Barcode()
        {
        }

        /// <summary>
        /// Creates new instance of the PdfCode32Barcode object.
        /// </summary>
        /// <param name="data">The data to encode into barcode.</param>
        public PdfCode32Barcode(string data)
        {
            // The base constructor that takes data is not called here. Instead, data is assigned
            // through the Data property after the parameterless base constructor has run.
            Data = data;
        }

        /// <summary>
        /// Initializes overall barcode settings.
        /// </summary>
        protected override void Initialize()
        {
            startSymbol = '*';
            stopSymbol = '*';
            wideToNarrowRatio = 3;
            allowedSymbols = ClientSettings.CloneDirectory(30101);
            // Only inputs of exactly eight characters are listed as valid. GetCheckSumSymbols
            // reads indexes 0 to 7 and would throw IndexOutOfRangeException on a shorter string.
            requiredLength = new int[] { 8 };
            showCheckSum = true;

            // The 32 symbol entries carry values 0 to 31 and patterns of nine elements each. The
            // single '*' entry serves as both start and stop.
            currentOptions['0'] = new EditorSettings('0', 0, new byte[] { 1, 1, 1, 3, 3, 1, 3, 1, 1 });
            currentOptions['1'] = new EditorSettings('1', 1, new byte[] { 3, 1, 1, 3, 1, 1, 1, 1, 3 });
            currentOptions['2'] = new EditorSettings('2', 2, new byte[] { 1, 1, 3, 3, 1, 1, 1, 1, 3 });
            currentOptions['3'] = new EditorSettings('3', 3, new byte[] { 3, 1, 3, 3, 1, 1, 1, 1, 1 });
            currentOptions['4'] = new EditorSettings('4', 4, new byte[] { 1, 1, 1, 3, 3, 1, 1, 1, 3 });
            currentOptions['5'] = new EditorSettings('5', 5, new byte[] { 3, 1, 1, 3, 3, 1, 1, 1, 1 });
            currentOptions['6'] = new EditorSettings('6', 6, new byte[] { 1, 1, 3, 3, 3, 1, 1, 1, 1 });
            currentOptions['7'] = new EditorSettings('7', 7, new byte[] { 1, 1, 1, 3, 1, 1, 3, 1, 3 });
            currentOptions['8'] = new EditorSettings('8', 8, new byte[] { 3, 1, 1, 3, 1, 1, 3, 1, 1 });
            currentOptions['9'] = new EditorSettings('9', 9, new byte[] { 1, 1, 3, 3, 1, 1, 3, 1, 1 });
            currentOptions['B'] = new EditorSettings('B', 10, new byte[] { 1, 1, 3, 1, 1, 3, 1, 1, 3 });
            currentOptions['C'] = new EditorSettings('C', 11, new byte[] { 3, 1, 3, 1, 1, 3, 1, 1, 1 });
            currentOptions['D'] = new EditorSettings('D', 12, new byte[] { 1, 1, 1, 1, 3, 3, 1, 1, 3 });
            currentOptions['F'] = new EditorSettings('F', 13, new byte[] { 1, 1, 3, 1, 3, 3, 1, 1, 1 });
            currentOptions['G'] = new EditorSettings('G', 14, new byte[] { 1, 1, 1, 1, 1, 3, 3, 1, 3 });
            currentOptions['H'] = new EditorSettings('H', 15, new byte[] { 3, 1, 1, 1, 1, 3, 3, 1, 1 });
            currentOptions['J'] = new EditorSettings('J', 16, new byte[] { 1, 1, 1, 1, 3, 3, 3, 1, 1 });
            currentOptions['K'] = new EditorSettings('K', 17, new byte[] { 3, 1, 1, 1, 1, 1, 1, 3, 3 });
            currentOptions['L'] = new EditorSettings('L', 18, new byte[] { 1, 1, 3, 1, 1, 1, 1, 3, 3 });
            currentOptions['M'] = new EditorSettings('M', 19, new byte[] { 3, 1, 3, 1, 1, 1, 1, 3, 1 });
            currentOptions['N'] = new EditorSettings('N', 20, new byte[] { 1, 1, 1, 1, 3, 1, 1, 3, 3 });
            currentOptions['P'] = new EditorSettings('P', 21, new byte[] { 1, 1, 3, 1, 3, 1, 1, 3, 1 });
            currentOptions['Q'] = new EditorSettings('Q', 22, new byte[] { 1, 1, 1, 1, 1, 1, 3, 3, 3 });
            currentOptions['R'] = new EditorSettings('R', 23, new byte[] { 3, 1, 1, 1, 1, 1, 3, 3, 1 });
            currentOptions['S'] = new EditorSettings('S', 24, new byte[] { 1, 1, 3, 1, 1, 1, 3, 3, 1 });
            currentOptions['T'] = new EditorSettings('T', 25, new byte[] { 1, 1, 1, 1, 3, 1, 3, 3, 1 });
            currentOptions['U'] = new EditorSettings('U', 26, new byte[] { 3, 3, 1, 1, 1, 1, 1, 1, 3 });
            currentOptions['V'] = new EditorSettings('V', 27, new byte[] { 1, 3, 3, 1, 1, 1, 1, 1, 3 });
            currentOptions['W'] = new EditorSettings('W', 28, new byte[] { 3, 3, 3, 1, 1, 1, 1, 1, 1 });
            currentOptions['X'] = new EditorSettings('X', 29, new byte[] { 1, 3, 1, 1, 3, 1, 1, 1, 3 });
            currentOptions['Y'] = new EditorSettings('Y', 30, new byte[] { 3, 3, 1, 1, 3, 1, 1, 1, 1 });
            currentOptions['Z'] = new EditorSettings('Z', 31, new byte[] { 1, 3, 3, 1, 3, 1, 1, 1, 1 });
            currentOptions['*'] = new EditorSettings('*', 0, new byte[] { 1, 3, 1, 1, 3, 1, 3, 1, 1 });
        }

        /// <summary>
        /// Returns check sum symbols. 
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            // Each char becomes its digit value by subtracting '0' (0x30). Digits at indexes 1, 3,
            // 5 and 7 are doubled, and the tens and units of each doubled value are summed
            // separately. For "12345678", the doubled values 4, 8, 12 and 16 give rest 2 + 20 =
            // 22, the others give sum 1 + 3 + 5 + 7 = 16, and (22 + 16) % 10 = 8, so the check
            // symbol is '8'.
            int c1 = data[0] - 0x30;
            int c2 = 2 * (data[1] - 0x30);
            int c3 = data[2] - 0x30;
            int c4 = 2 * (data[3] - 0x30);
            int c5 = data[4] - 0x30;
            int c6 = 2 * (data[5] - 0x30);
            int c7 = data[6] - 0x30;
            int c8 = 2 * (data[7] - 0x30);

            int rest = c2 / 10 + c4 / 10 + c6 / 10 + c8 / 10 + c2 % 10 + c4 % 10 + c6 % 10 + c8 % 10;
            int sum = c1 + c3 + c5 + c7;
            int checkDigit = (rest + sum) % 10;

            return new char[] { (char)(checkDigit + 0x30) };
        }

        /// <summary>
        /// Returns symbols that should be encoded into a barcode.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            string start = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            string stop = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);

            char[] checkSumSymbols = null;
            string checkSum = "";

            // This override calls GetCheckSumSymbols regardless of showCheckSum, so the check
            // digit always reaches GetDataToEncode as the ninth digit.
            checkSumSymbols = GetCheckSumSymbols();
            if (checkSumSymbols != null)
            {
                for (int i = 0; i < checkSumSymbols.Length; i++)
                {
                    checkSum += checkSumSymbols[i];
                }
            }

            return start + GetDataToEncode(data + checkSum) + stop;
        }

        /// <summary>
        /// Returns data encoded for output.
        /// </summary>
        /// <param name="originalData">The original data.</param>
        /// <returns>The data to encode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder encodedBarcode = new StringBuilder();

            // Nine decimal digits are at most 999999999, which fits in an int. A value with
            // leading zeros parses to a smaller number, so the result is padded to six symbols.
            int number = int.Parse(originalData);

            // If the number is zero, the loop body never runs, and only padding symbols follow the prefix.
            while (number != 0)
            {
                // Remainders come out least significant first and are inserted at the front, so
                // the final string reads most significant first. For 1000, 1000 % 32 = 8 leaves
                // 31, and 31 % 32 = 31, giving alphabet indexes 31 then 8. Because 32^6 =
                // 1073741824 exceeds 999999999, nine digits never need more than six symbols.
                int rest = number % 32;
                number = number / 32;
                encodedBarcode.Insert(0, base32Alphabet[rest]);
            }

            // Leading zeros of the number are restored as index-0 symbols, so the output always
            // has exactly six symbols after the prefix.
            while (encodedBarcode.Length < 6)
            {
                encodedBarcode.Insert(0, base32Alphabet[0]);
            }

            // The result is a fixed prefix from ClientSettings followed by the six base-32
            // symbols.
            return ClientSettings.CloneDirectory(30098) + encodedBarcode.ToString();
        }

        /// <summary>
        /// Returns human readable text that is printed beneath of the barcode. 
        /// </summary>
        protected override string GetBarcodeText()
        {
            // The human-readable text gets a fixed prefix from ClientSettings in front of whatever
            // the base class returns.
            return ClientSettings.CloneDirectory(15614) + base.GetBarcodeText();
        }   
    }
}
