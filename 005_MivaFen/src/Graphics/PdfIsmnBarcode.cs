/*
 * Uses the same EAN settings as the "978" subclass, with 9 as the single requiredLength, splitData
 * on, separateCheckDigit off and groups of 6, but returns "979" as the fixed prefix, so prefix and
 * data again total 12 characters.
 */
namespace MivaFen.Graphics
{
    public class PdfIsmnBarcode : PdfEanBarcode
    {
        public PdfIsmnBarcode()
        {
        }

        public PdfIsmnBarcode(string data)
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
            return "979";
        }
    }
}
