using MivaFen.Graphics.Text;
using MivaFen.Internal;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the EAN 13 (International Article Number) barcode implementation.
    /// </summary>
    public class PdfEan13Barcode : PdfEanBarcode
    {
        /// <summary>
        /// Initializes a new instance of EAN 13 barcode type.
        /// </summary>
        public PdfEan13Barcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of EAN 13 barcode type with a provided data.
        /// </summary>
        /// <param name="data">The data to encode into EAN 13 barcode.</param>
        public PdfEan13Barcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Initializes barcode type.
        /// </summary>
        protected override void Initialize()
        {
            // Base defaults are set first so the fields assigned below override them rather than
            // being reset.
            base.Initialize();

            separateCheckDigit = false;
            splitData = true;
            // Twelve digits are the data without the check digit, which completes the 13-digit
            // symbol.
            requiredLength = new int[] { 12 };
            // Twelve digits split into two groups of six around the middle guard.
            groupEncodeCount = 6;
            groupDisplayCount = 6;
        }
    }
}
