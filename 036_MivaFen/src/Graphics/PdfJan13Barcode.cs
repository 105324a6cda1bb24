/*
 * Sets up a PdfEanBarcode variant with requiredLength 10 instead of 9, otherwise the same grouping
 * and split-data settings, and a two-character data prefix "49".
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;

namespace MivaFen.Graphics
{
    public class PdfJan13Barcode : PdfEanBarcode
    {
        protected override void Initialize()
        {
            // Runs before the overrides below so their values stay in effect.
            base.Initialize();
            separateCheckDigit = false;
            splitData = true;
            requiredLength = new int[] { 10 };
            groupEncodeCount = 6;
            groupDisplayCount = 6;
        }

        public PdfJan13Barcode()
        {
        }

        public PdfJan13Barcode(string data)
            : base(data)
        {
        }

        protected override string GetDataPrefix()
        {
            return "49";
        }
    }
}
