using System.Text;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents EAN-8 barcode.
    /// </summary>
    public class PdfEan8Barcode : PdfEanBarcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfEan8Barcode"/> class.
        /// </summary>
        public PdfEan8Barcode()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfEan8Barcode"/> class.
        /// </summary>
        /// <param name="data">The data to encode as barcode.</param>
		public PdfEan8Barcode(string data)
            : base(data)
        {

        }

        /// <summary>
        /// Initializes barcode encoding of start stop and other rules.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            this.separateCheckDigit = false;
            this.splitData = true;
            // Exactly 7 input digits are accepted, and the check digit makes the eighth.
            this.requiredLength = new[] { 7 };
            this.groupEncodeCount = 4;
            this.groupDisplayCount = 4;            
        }

        /// <summary>
        /// Gets the first display digit of the barcode.
        /// </summary>
        /// <returns>An empty string, EAN-8 has no separate first digit.</returns>
        protected override string GetFirstDigit()
        {
            // Unlike EAN-13, all digits are drawn in the bars, so there is no leading digit
            // outside the symbol.
            return "";
        }

        /// <summary>
        /// Converts original data to data to encode (for example data with check digits).
        /// </summary>
        /// <param name="originalData">The original data.</param>
        /// <returns>The data to encode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            var sb = new StringBuilder();
            // Assumes at least four characters, otherwise the index throws. The left half is
            // turned into raw values 0 to 9, for example '7' becomes char 7, while the right half
            // stays as ASCII digits. This keeps the two halves apart.
            for (var i = 0; i < 4; i++)
            {
                var barcodeNumber = originalData[i] - 48;
                sb.Append((char)barcodeNumber);
            }

            // The middle guard goes between the left four digits and the rest.
            sb.Append(this.middleSymbol);
            sb.Append(originalData.Substring(4));
            return sb.ToString();
        }
    }
}
