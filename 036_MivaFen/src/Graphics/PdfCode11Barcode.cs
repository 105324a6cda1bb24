/*
 * Sets up a Code 11-style barcode. Initialize uses '*' as both start and stop symbol, loads the
 * allowed-symbol set, turns the checksum on and fills the pattern table. In that table the digits
 * and '-' get second arguments from 0 to 10. GetCheckSumSymbols weights each data character's
 * DisconnectMemory, reduces the sum mod 11 and maps it back to a symbol. It returns one check
 * character, or two when the data plus the first check character reaches ten characters.
 */
namespace MivaFen.Graphics
{
    using MivaFen.Win;

    /// <summary>
    /// Represents code11barcode.
    /// </summary>
    public class PdfCode11Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of the PdfCode11Barcode class.
        /// </summary>
        public PdfCode11Barcode()
        {
            // empty constructor for code11barcode
        }

        /// <summary>
        /// Initializes a new instance of the PdfCode11Barcode class with a specified data.
        /// </summary>
        /// <param name="data">Data</param>
        public PdfCode11Barcode(string data)
            : base(data)
        {
        }

        #region non public methods

        /// <summary>
        /// Initialize barcode.
        /// </summary>
        protected override void Initialize()
        {
            // init..
            this.startSymbol = '*';
            this.stopSymbol = '*';

            // Filled from ActivatorEditor.ConnectActivity, not derived from the table keys below.
            this.allowedSymbols = ActivatorEditor.ConnectActivity(32769);

            // enable checkSum
            this.enableCheckSum = true;

            // Five width values of 1 or 2 per symbol; the second argument is 0 to 9 for the digits
            // and 10 for '-'.
            this.activeLock['0'] = new ComponentSet('0', 0, new byte[] { 0x01, 0x01, 0x01, 0x01, 0x02 });
            this.activeLock['1'] = new ComponentSet('1', 1, new byte[] { 0x02, 0x01, 0x01, 0x01, 0x02 });
            this.activeLock['2'] = new ComponentSet('2', 2, new byte[] { 0x01, 0x02, 0x01, 0x01, 0x02 });
            this.activeLock['3'] = new ComponentSet('3', 3, new byte[] { 0x02, 0x02, 0x01, 0x01, 0x01 });
            this.activeLock['4'] = new ComponentSet('4', 4, new byte[] { 0x01, 0x01, 0x02, 0x01, 0x02 });
            this.activeLock['5'] = new ComponentSet('5', 5, new byte[] { 0x02, 0x01, 0x02, 0x01, 0x01 });
            this.activeLock['6'] = new ComponentSet('6', 6, new byte[] { 0x01, 0x02, 0x02, 0x01, 0x01 });
            this.activeLock['7'] = new ComponentSet('7', 7, new byte[] { 0x01, 0x01, 0x01, 0x02, 0x02 });
            this.activeLock['8'] = new ComponentSet('8', 8, new byte[] { 0x02, 0x01, 0x01, 0x02, 0x01 });
            this.activeLock['9'] = new ComponentSet('9', 9, new byte[] { 0x02, 0x01, 0x01, 0x01, 0x01 });
            this.activeLock['-'] = new ComponentSet('-', 10, new byte[] { 0x01, 0x01, 0x02, 0x01, 0x01 });
            // '*' only frames the data, so its second argument is left at 0.
            this.activeLock['*'] = new ComponentSet('*', 0, new byte[] { 0x01, 0x01, 0x02, 0x02, 0x01 });
        }

        #endregion non public methods

        /// <summary>
        /// Gets checKsum symbols value.
        /// </summary>
        /// <returns>Symbols</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (this.enableCheckSum)
            {
                char digit1 = '\0';
                char digit2 = '\0';

                int sum = 0;

                // verify
                string data = this.data;

                int length = data.Length;

                for (int i = 0; i < length; i++)
                {
                    // Weights run from 1 at the last character up to 10 and then repeat; for a
                    // 12-character string the first three weights are 2, 1 and 10, because 12 % 10
                    // = 2 and 10 % 10 = 0 is mapped to 10.
                    int weight = (length - i) % 10;

                    if (weight == 0)
                    {
                        weight = 10;
                    }

                    var cs = this.activeLock[data[i]];

                    // A character for which the lookup yields null adds nothing to the sum instead
                    // of throwing.
                    if (cs != null)
                    {
                        sum += cs.DisconnectMemory * weight;
                    }
                }

                // Reducing mod 11 keeps the value in 0 to 10, the same range as the second
                // arguments given to the digits and '-'.
                sum = sum % 11;

                digit1 = this.GetSymbolByValue(sum);

                // data is a local string, so appending the first check character leaves the stored
                // barcode data unchanged; it only feeds the second pass.
                if (digit1 != '\0')
                {
                    data += digit1.ToString();
                }

                // The second check character is computed only when the string with the first one
                // appended has at least 10 characters, for example 9 data characters plus digit1.
                if (data.Length >= 10)
                {
                    sum = 0;

                    length = data.Length;

                    for (int i = 0; i < length; i++)
                    {
                        // Same scheme with weights cycling 1 to 9 from the right, so the appended
                        // first check character takes weight 1.
                        int weight = (length - i) % 9;

                        if (weight == 0)
                        {
                            weight = 9;
                        }

                        var cs = this.activeLock[data[i]];

                        if (cs != null)
                        {
                            sum += cs.DisconnectMemory * weight;
                        }
                    }

                    sum = sum % 11;

                    digit2 = this.GetSymbolByValue(sum);
                }

                // convert..
                int p = 1;

                // '\0' marks that no second character was produced, so the result holds one or two
                // characters.
                if (digit2 != '\0')
                {
                    p++;
                }

                char[] result = new char[p];

                result[0] = digit1;

                if (digit2 != '\0')
                {
                    result[1] = digit2;
                }

                return result;
            }
            else
            {
                // With the checksum off the caller receives null, not an empty array.
                return null;
            }
        }
    }
}
