namespace MivaFen.Graphics
{
    using MivaFen.Xamarin.Mac;

    /// <summary>
    /// Represents Pharmaceutical Code barcode.
    /// </summary>
    public class PdfCode32Barcode : PdfCode39Barcode
    {
        /// <summary>
        /// This is the digit set for the base-32 conversion: the char at index i is written for
        /// remainder i. The GroupStream values in Initialize equal these indices, for example B is
        /// 10 and Z is 31.
        /// </summary>
        private string encodingAlphabet = "0123456789BCDFGHJKLMNPQRSTUVWXYZ";

        /// <summary>
        /// Initializes new instance of the PdfCode32Barcode type.
        /// </summary>
        public PdfCode32Barcode()
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfCode32Barcode type.
        /// </summary>
        public PdfCode32Barcode(string data)
        {
            // Assigns through the Data property; the implicit parameterless base constructor runs
            // first.
            this.Data = data;
        }

        /// <inheritdoc/>
        protected override void Initialize()
        {
            this.startSymbol = '*';
            this.stopSymbol = '*';

            this.wideToNarrowRatio = 3d;

            this.allowedSymbols = PdfTextBarcode.DefaultAllowedSymbols;
            // Eight is the only listed length, and GetCheckSumSymbols reads exactly data[0]
            // through data[7].
            this.requiredLength = new int[] { 8 };
            this.showCheckSum = true;

            this.windowCache['0'] = new GroupStream('0', 0, new byte[] { 1, 1, 1, 3, 3, 1, 3, 1, 1 });
            this.windowCache['1'] = new GroupStream('1', 1, new byte[] { 3, 1, 1, 3, 1, 1, 1, 1, 3 });
            this.windowCache['2'] = new GroupStream('2', 2, new byte[] { 1, 1, 3, 3, 1, 1, 1, 1, 3 });
            this.windowCache['3'] = new GroupStream('3', 3, new byte[] { 3, 1, 3, 3, 1, 1, 1, 1, 1 });
            this.windowCache['4'] = new GroupStream('4', 4, new byte[] { 1, 1, 1, 3, 3, 1, 1, 1, 3 });
            this.windowCache['5'] = new GroupStream('5', 5, new byte[] { 3, 1, 1, 3, 3, 1, 1, 1, 1 });
            this.windowCache['6'] = new GroupStream('6', 6, new byte[] { 1, 1, 3, 3, 3, 1, 1, 1, 1 });
            this.windowCache['7'] = new GroupStream('7', 7, new byte[] { 1, 1, 1, 3, 1, 1, 3, 1, 3 });
            this.windowCache['8'] = new GroupStream('8', 8, new byte[] { 3, 1, 1, 3, 1, 1, 3, 1, 1 });
            this.windowCache['9'] = new GroupStream('9', 9, new byte[] { 1, 1, 3, 3, 1, 1, 3, 1, 1 });
            this.windowCache['B'] = new GroupStream('B', 10, new byte[] { 1, 1, 3, 1, 1, 3, 1, 1, 3 });
            this.windowCache['C'] = new GroupStream('C', 11, new byte[] { 3, 1, 3, 1, 1, 3, 1, 1, 1 });
            this.windowCache['D'] = new GroupStream('D', 12, new byte[] { 1, 1, 1, 1, 3, 3, 1, 1, 3 });
            this.windowCache['F'] = new GroupStream('F', 13, new byte[] { 1, 1, 3, 1, 3, 3, 1, 1, 1 });
            this.windowCache['G'] = new GroupStream('G', 14, new byte[] { 1, 1, 1, 1, 1, 3, 3, 1, 3 });
            this.windowCache['H'] = new GroupStream('H', 15, new byte[] { 3, 1, 1, 1, 1, 3, 3, 1, 1 });
            this.windowCache['J'] = new GroupStream('J', 16, new byte[] { 1, 1, 1, 1, 3, 3, 3, 1, 1 });
            this.windowCache['K'] = new GroupStream('K', 17, new byte[] { 3, 1, 1, 1, 1, 1, 1, 3, 3 });
            this.windowCache['L'] = new GroupStream('L', 18, new byte[] { 1, 1, 3, 1, 1, 1, 1, 3, 3 });
            this.windowCache['M'] = new GroupStream('M', 19, new byte[] { 3, 1, 3, 1, 1, 1, 1, 3, 1 });
            this.windowCache['N'] = new GroupStream('N', 20, new byte[] { 1, 1, 1, 1, 3, 1, 1, 3, 3 });
            this.windowCache['P'] = new GroupStream('P', 21, new byte[] { 1, 1, 3, 1, 3, 1, 1, 3, 1 });
            this.windowCache['Q'] = new GroupStream('Q', 22, new byte[] { 1, 1, 1, 1, 1, 1, 3, 3, 3 });
            this.windowCache['R'] = new GroupStream('R', 23, new byte[] { 3, 1, 1, 1, 1, 1, 3, 3, 1 });
            this.windowCache['S'] = new GroupStream('S', 24, new byte[] { 1, 1, 3, 1, 1, 1, 3, 3, 1 });
            this.windowCache['T'] = new GroupStream('T', 25, new byte[] { 1, 1, 1, 1, 3, 1, 3, 3, 1 });
            this.windowCache['U'] = new GroupStream('U', 26, new byte[] { 3, 3, 1, 1, 1, 1, 1, 1, 3 });
            this.windowCache['V'] = new GroupStream('V', 27, new byte[] { 1, 3, 3, 1, 1, 1, 1, 1, 3 });
            this.windowCache['W'] = new GroupStream('W', 28, new byte[] { 3, 3, 3, 1, 1, 1, 1, 1, 1 });
            this.windowCache['X'] = new GroupStream('X', 29, new byte[] { 1, 3, 1, 1, 3, 1, 1, 1, 3 });
            this.windowCache['Y'] = new GroupStream('Y', 30, new byte[] { 3, 3, 1, 1, 3, 1, 1, 1, 1 });
            this.windowCache['Z'] = new GroupStream('Z', 31, new byte[] { 1, 3, 3, 1, 3, 1, 1, 1, 1 });
            this.windowCache['*'] = new GroupStream('*', 0, new byte[] { 1, 3, 1, 1, 3, 1, 3, 1, 1 });
        }

        /// <inheritdoc/>
        protected internal override char[] GetCheckSumSymbols()
        {
            // Subtracting 48 maps '0' to '9' onto 0 to 9. Digits at even indices count once and
            // those at odd indices are doubled. Data shorter than eight chars throws
            // IndexOutOfRangeException.
            int digit1 = this.data[0] - 48;
            int digit2 = 2 * (this.data[1] - 48);
            int digit3 = this.data[2] - 48;
            int digit4 = 2 * (this.data[3] - 48);
            int digit5 = this.data[4] - 48;
            int digit6 = 2 * (this.data[5] - 48);
            int digit7 = this.data[6] - 48;
            int digit8 = 2 * (this.data[7] - 48);

            // A doubled digit can reach 18, so its tens and units are added separately.
            int clusterResult = (digit2 / 10) + (digit4 / 10) + (digit6 / 10) + (digit8 / 10) + (digit2 % 10) + (digit4 % 10) + (digit6 % 10) + (digit8 % 10);

            int simpleResult = digit1 + digit3 + digit5 + digit7;

            // Example: "12345678" gives doubled values 4, 8, 12 and 16, whose digits sum to 22.
            // The plain digits give 1+3+5+7 = 16, so the total is 38 and the check char is '8'.
            int checkSum = (clusterResult + simpleResult) % 10;

            return new char[] { (char)(checkSum + 48) };
        }

        /// <inheritdoc/>
        protected override string GetBarcodeSymbols()
        {
            string startCharToAdd = this.startSymbol == '\0' || !showStartStopCharacters ? string.Empty : new string(this.startSymbol, 1);
            string stopCharToAdd = this.stopSymbol == '\0' || !showStartStopCharacters ? string.Empty : new string(this.stopSymbol, 1);

            char[] checkSum = null;
            string extendedCheckSum = string.Empty;

            // The check digit is appended before conversion, so it becomes the lowest decimal
            // digit of the number that is converted to base 32.
            checkSum = this.GetCheckSumSymbols();
            if (checkSum != null)
            {
                for (int i = 0; i < checkSum.Length; i++)
                {
                    extendedCheckSum = extendedCheckSum + checkSum[i];
                }
            }

            // Only the base-32 form of data plus check digit is framed; the digits themselves are
            // not encoded.
            return startCharToAdd + GetDataToEncode(this.data + extendedCheckSum) + stopCharToAdd;
        }

        /// <inheritdoc/>
        protected override string GetDataToEncode(string originalData)
        {
            var dataToEncode = new System.Text.StringBuilder();

            // Eight data digits plus one check digit give at most 999999999, which fits in int and
            // needs at most six base-32 digits, since 32^6 is 1073741824.
            var tempData = int.Parse(originalData);
            while (tempData != 0)
            {
                int remainder = tempData % 32;
                tempData = tempData / 32;

                // Remainders come out least significant first, so each is inserted at the front.
                dataToEncode.Insert(0, this.encodingAlphabet[remainder]);
            }

            // Example: 123456788 yields remainders 20, 8, 19, 23, 21 and 3, which read back as
            // "3PRM8N" and are returned as "03PRM8N". An input of zero skips the loop and returns
            // just "0".
            return "0" + dataToEncode.ToString();
        }

        /// <inheritdoc/>
        protected override string GetBarcodeText()
        {
            // Only the text gets the "A"; GetBarcodeSymbols here does not add it to the symbols.
            return "A" + base.GetBarcodeText();
        }
    }
}
