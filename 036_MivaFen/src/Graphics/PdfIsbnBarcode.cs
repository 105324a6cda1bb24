/*
 * Sets up a PdfEanBarcode variant with no separate check digit, split data, requiredLength 9,
 * groups of six for encoding and display, and "978" as its data prefix.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;

namespace MivaFen.Graphics
{
    public class PdfIsbnBarcode : PdfEanBarcode
    {
        protected override void Initialize()
        {
            // Runs before the assignments below, so the values set here are the ones left in
            // place.
            base.Initialize();
            separateCheckDigit = false;
            splitData = true;
            requiredLength = new int[] { 9 };
            groupEncodeCount = 6;
            groupDisplayCount = 6;
        }

        public PdfIsbnBarcode()
        {
        }

        public PdfIsbnBarcode(string data)
            : base(data)
        {
        }

        protected override string GetDataPrefix()
        {
            return "978";
        }
    }
}
