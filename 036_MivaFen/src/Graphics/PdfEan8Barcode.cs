using System;
using System.Linq;
using System.Text;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the EAN-8 barcode.
    /// </summary>
    public class PdfEan8Barcode : PdfEanBarcode
    {
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        public PdfEan8Barcode()
            : base()
        {
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="data">Barcode data</param>
        public PdfEan8Barcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Initializes barcode properties
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            this.separateCheckDigit = false;
            this.splitData = true;

            // Seven digits are required, and groups of four are used for encoding and display.
            this.requiredLength = new int[] { 7 };
            this.groupEncodeCount = 4;
            this.groupDisplayCount = 4;
        }

        /// <summary>
        /// Gets the first digit
        /// </summary>
        /// <returns>First digit string</returns>
        protected override string GetFirstDigit()
        {
            // EAN-8 has no leading digit shown outside the bars, so this always returns an empty
            // string.
            return "";
        }

        /// <summary>
        /// Gets the data string encoded in barcodes
        /// </summary>
        /// <param name="originalData">String which is an arugument of Encode method</param>
        /// <returns>String encoded in barcodes</returns>
        protected override string GetDataToEncode(string originalData)
        {
            var result = new StringBuilder();
            // The first four characters are turned into their digit values, so '7' becomes
            // (char)7; fewer than four characters throws.
            for (int i = 0; i < 4; ++i)
            {
                var lchar = (char)(originalData[i] - '0');
                result.Append(lchar);
            }

            // The middle symbol goes between the left four digits and the rest, which are added
            // unchanged as digit characters.
            result.Append(this.middleSymbol);
            result.Append(originalData.Substring(4));

            return result.ToString();
        }
    }
}
