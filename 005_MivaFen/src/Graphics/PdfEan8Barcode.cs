using System.Text;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an EAN 8 barcode.
    /// </summary>
    public class PdfEan8Barcode : PdfEanBarcode
    {
        #region consturctors

        /// <summary>
        /// Initializes a new instance of the PDFEAN8Barcode class.
        /// </summary>
        public PdfEan8Barcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PDFEAN8Barcode class with the specified data.
        /// </summary>
        /// <param name="data">The data to be encoded.</param>
        public PdfEan8Barcode(string data)
            : base(data)
        {
        }

        #endregion

        #region method

        /// <summary>
        /// EAN-8 takes 7 input digits, which are split into groups of 4 for encoding and for
        /// display.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            this.separateCheckDigit = false;
            this.splitData = true;
            this.requiredLength = new int[] { 7 };
            this.groupEncodeCount = 4;
            this.groupDisplayCount = 4;
        }

        /// <summary>
        /// EAN-8 has no leading digit outside the bars, so nothing is printed before the first
        /// group.
        /// </summary>
        protected override string GetFirstDigit()
        {
            return "";
        }

        /// <summary>
        /// The first four digits become control characters with values 0 to 9, so the left half is
        /// encoded differently from the right half, which stays as ASCII digits.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder builder = new StringBuilder();

            // The input must have at least four characters, or indexing throws. A non-digit gives
            // a value outside 0 to 9, for example 'A' gives 17.
            for (int i = 0; i < 4; i++)
            {
                int index = originalData[i] - '0';
                builder.Append((char)index);
            }

            builder.Append(this.middleSymbol);
            // Everything after the fourth character is appended unchanged after the middle symbol,
            // for example the last three data digits and the check digit.
            builder.Append(originalData.Substring(4));

            return builder.ToString();
        }

        #endregion
    }
}
