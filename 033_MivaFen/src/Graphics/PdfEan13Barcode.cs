/*
 * Sets up the shared EAN handling for input of length 12, split into groups of six for both
 * encoding and display, after the base defaults are applied.
 */
namespace MivaFen.Graphics
{
    public class PdfEan13Barcode : PdfEanBarcode
    {
        public PdfEan13Barcode()
        {
        }

        public PdfEan13Barcode(string data) : base(data)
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
