/*
 * Builds a Code 128C barcode from a 21-digit value plus a computed check digit. GetDataForChecksum
 * appends the check digit, GetBarcodeText formats the result for display, and GetBarcodeSymbols
 * encodes it between the start key and an 0xF0 key on one side and the base checksum and stop keys
 * on the other.
 */
namespace MivaFen.Graphics
{
    /// <summary>
    /// Encodes a Code 128C barcode with FedEx tracking ids.
    /// </summary>
    public class PdfFedExGround96Barcode : PdfCode128CBarcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFedExGround96Barcode"/> class.
        /// </summary>
        public PdfFedExGround96Barcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFedExGround96Barcode"/> class.
        /// </summary>
        /// <param name="data">The text value to be represented by the barcode.</param>
        public PdfFedExGround96Barcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            this.allowedSymbols = "0123456789";
            this.requiredLength = new int[] { 21 };
            this.showCheckSum = true;
            this.enableCheckSum = true;
        }

        protected override string GetBarcodeText()
        {
            string result = this.GetDataForChecksum();

            // For the 22 characters from GetDataForChecksum, this gives 7 characters, a space, 7,
            // a dash, then the last 8, including the check digit.
            return result.Substring(0, 7) + " " + result.Substring(7, 7) + "-" + result.Substring(14);
        }

        /// <summary>
        /// Weights the 14 digits at positions 7-20 by 1 and 3 alternately, starting with 1.
        /// Example: thirteen zeros then a 1 sum to 3, and (10 - 3) % 10 = 7, so '7' is appended.
        /// The final % 10 turns a zero remainder into 0 instead of 10.
        /// </summary>
        protected internal override string GetDataForChecksum()
        {
            string data = this.data.Substring(7, 14);

            int odds = 0;
            int evens = 0;

            for (int i = 0; i < data.Length; i++)
            {
                if (i % 2 == 0)
                {
                    odds += (data[i] - '0');
                }
                else
                {
                    evens += 3 * (data[i] - '0');
                }
            }

            int checksum = (odds + evens) % 10;

            checksum = (10 - checksum) % 10;


            return this.data + ((char)(checksum + '0')).ToString();
        }
        protected override string GetBarcodeSymbols()
        {
            string startSymbols = this.startSymbol == '\0' || this.showStartStopCharacters == false ? "" : new string(this.startSymbol, 1);

            string stopSymbols = this.stopSymbol == '\0' || this.showStartStopCharacters == false ? "" : new string(this.stopSymbol, 1);

            string ANSICode1 = new string((char)0xF0, 1);

            char[] checksum = GetCheckSumSymbols();

            string data = GetDataForChecksum();

            // The check digit from GetDataForChecksum is encoded together with the data, and
            // checksum[0] from GetCheckSumSymbols follows it.
            data = startSymbols + ANSICode1 + GetDataToEncode(data) + checksum[0].ToString() + stopSymbols;

            return data;
        }
    }
}
