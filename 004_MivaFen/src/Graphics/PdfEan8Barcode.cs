using MivaFen.Graphics;
using System.Linq;
using System.Text;
using MivaFen.Graphics.Text;
using MivaFen.Internal;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the EAN 8 (short International Article Number) barcode implementation.
    /// </summary>
    public class PdfEan8Barcode : PdfEanBarcode
    {
        /// <summary>
        /// Initializes a new instance of EAN 8 barcode type.
        /// </summary>
        public PdfEan8Barcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of EAN 8 barcode type with a provided data.
        /// </summary>
        /// <param name="data">The data to encode into EAN 8 barcode.</param>
        public PdfEan8Barcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Initializes barcode type.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            separateCheckDigit = false;
            splitData = true;
            // Seven data digits plus the check digit make the eight-digit symbol, split as four
            // and four.
            requiredLength = new int[] { 7 };
            groupEncodeCount = 4;
            groupDisplayCount = 4;
        }

        /// <summary>
        /// Gets the first digit for barcode symbol.
        /// </summary>
        /// <returns>Empty string, EAN 8 barcode type does not have first digit.</returns>
        protected override string GetFirstDigit()
        {
            // With no leading digit the symbol starts straight with its digit groups.
            return string.Empty;
        }

        /// <summary>
        /// Gets the data to encode from the original data.
        /// </summary>
        /// <param name="originalData">Original data.</param>
        protected override string GetDataToEncode(string originalData)
        {
            var encodedData = new StringBuilder();

            for (int i = 0; i < 4; i++)
            {
                // Subtracting 48 turns an ASCII digit into its numeric value, so '7' becomes the
                // character with code 7; this needs at least four characters or the index throws.
                var c = (int)originalData[i] - 48;
                encodedData.Append((char)c);
            }

            // The middle guard separates the first four digits from the rest.
            encodedData.Append(middleSymbol);
            
            // The remaining digits are appended unconverted, so only the left half is mapped to
            // numeric codes.
            encodedData.Append(originalData.Substring(4));

            return encodedData.ToString();
        }
    }
}
