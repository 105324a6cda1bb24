/*
 * Sets up the EAN base with a single requiredLength of 9, splitData on, separateCheckDigit off and
 * encode and display groups of 6, and supplies "977" as the fixed prefix; 3 prefix characters plus
 * 9 data characters make 12.
 */
namespace MivaFen.Graphics
{
    public class PdfIssnBarcode : PdfEanBarcode
    {
        public PdfIssnBarcode()
        {
        }

        public PdfIssnBarcode(string data)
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
            return "977";
        }
    }
}
