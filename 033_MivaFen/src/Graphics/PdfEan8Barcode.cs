/*
 * Sets up the shared EAN handling for input of length 7 in groups of four. It returns no first
 * digit and converts only the first four characters to numeric codes before encoding.
 */
using System.Text;

namespace MivaFen.Graphics
{
    public class PdfEan8Barcode : PdfEanBarcode
    {
        public PdfEan8Barcode()
        {
        }

        public PdfEan8Barcode(string data) : base(data)
        {
        }
        
        protected override void Initialize()
        {
            base.Initialize();

            separateCheckDigit = false;
            splitData = true;
            requiredLength = new[] { 7 };
            groupEncodeCount = 4;
            groupDisplayCount = 4;
        }
        
        protected override string GetFirstDigit()
        {
            return "";
        }

        /// <summary>
        /// Converts each of the first four digit characters to its numeric code ('3' becomes
        /// (char)3), inserts middleSymbol, then appends the rest unchanged. For example, "1234567"
        /// becomes codes 1,2,3,4, then middleSymbol, then "567". Input shorter than four characters
        /// throws when it is indexed.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            var stringBuilder = new StringBuilder();
            for (var i = 0; i < 4; ++i)
            {
                var ch = originalData[i];
                var value = ch - 48;
                stringBuilder.Append((char) value);
            }
            stringBuilder.Append(middleSymbol);
            stringBuilder.Append(originalData.Substring(4));
            return stringBuilder.ToString();
        }
    }
}
