using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the EAN-13 barcode.
    /// </summary>
    public class PdfEan13Barcode : PdfEanBarcode
    {
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        public PdfEan13Barcode()
            : base()
        {
            
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="data">Barcode data</param>
        public PdfEan13Barcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Initializes barcode properties
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // The check digit is not set apart; it is treated as part of the data.
            this.separateCheckDigit = false;
            this.splitData = true;

            // Twelve digits are required. With groups of six for encoding and display, a
            // twelve-digit input splits into two halves of six.
            this.requiredLength = new int[] { 12 };
            this.groupEncodeCount = 6;
            this.groupDisplayCount = 6;
        }
    }
}
