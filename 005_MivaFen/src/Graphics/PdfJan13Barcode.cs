/*
 * Shares the EAN group and split settings of the three-character-prefix subclasses but requires 10
 * data characters and returns the two-character prefix "49", so prefix and data still add up to 12
 * characters.
 */
namespace MivaFen.Graphics
{
    public class PdfJan13Barcode : PdfEanBarcode
    {
        public PdfJan13Barcode()
        {
        }

        public PdfJan13Barcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            separateCheckDigit = false;
            splitData = true;
            requiredLength = new int[] { 10 };
            groupEncodeCount = 6;
            groupDisplayCount = 6;
        }

        protected override string GetDataPrefix()
        {
            return "49";    // data length should be 10 (first 2 symbols are predefined)
        }
    }
}
