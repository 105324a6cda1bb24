/*
 * Sets up the EAN base with 9 as the single requiredLength, splitData on, separateCheckDigit off
 * and groups of 6 for encoding and display, and returns "978" as the fixed prefix, so prefix and
 * data make 3 + 9 = 12 characters.
 */
namespace MivaFen.Graphics
{
    public class PdfIsbnBarcode : PdfEanBarcode
    {
        public PdfIsbnBarcode()
        {
        }

        public PdfIsbnBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            separateCheckDigit = false;
            splitData = true;
            requiredLength = new int[] { 9 };
            groupEncodeCount = 6;
            groupDisplayCount = 6;
        }

        protected override string GetDataPrefix()
        {
            return "978";
        }
    }
}
