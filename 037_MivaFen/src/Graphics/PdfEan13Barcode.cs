/*
 * Sets up EAN-13 on top of PdfEanBarcode: after the base setup it requires 12 input digits and
 * uses groups of six for both encoding and display.
 */
namespace MivaFen.Graphics
{
    public class PdfEan13Barcode : PdfEanBarcode
    {
        public PdfEan13Barcode()
        {
        }

        public PdfEan13Barcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            separateCheckDigit = false;
            splitData = true;

            requiredLength = new[] { 12 };

            groupEncodeCount = 6;
            groupDisplayCount = 6;
        }
    }
}
