/*
 * Adapts PdfEanBarcode to EAN-8 with 7 required input digits, groups of four, an empty
 * GetFirstDigit result and its own GetDataToEncode.
 */
namespace MivaFen.Graphics
{
    public class PdfEan8Barcode : PdfEanBarcode
    {
        public PdfEan8Barcode()
        {
        }

        public PdfEan8Barcode(string data)
            : base(data)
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
        /// Turns the first four characters from digits into char codes 0–9, so '5' minus '0' gives
        /// (char)5. It then inserts middleSymbol and appends everything from index 4 unchanged, so
        /// "1234567" becomes codes 1, 2, 3, 4, middleSymbol, "567". Input shorter than four
        /// characters throws IndexOutOfRangeException.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            var sb = new System.Text.StringBuilder();

            for (var i = 0; i < 4; i++)
            {
                var number = originalData[i] - ('0');
                sb.Append((char)number);
            }

            sb.Append(middleSymbol);

            sb.Append(originalData.Substring(4));

            return sb.ToString();
        }
    }
}
