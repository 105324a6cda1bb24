/*
 * Sets up a PdfEanBarcode variant with requiredLength 9, split data, no separate check digit and
 * groups of six, and supplies "977" as its data prefix.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;

namespace MivaFen.Graphics
{
    public class PdfIssnBarcode : PdfEanBarcode
    {
        protected override void Initialize()
        {
            // Called first so the assignments that follow override whatever it leaves in these
            // fields.
            base.Initialize();
            separateCheckDigit = false;
            splitData = true;
            requiredLength = new int[] { 9 };
            groupEncodeCount = 6;
            groupDisplayCount = 6;
        }

        public PdfIssnBarcode()
        {
        }

        public PdfIssnBarcode(string data)
            : base(data)
        {
        }

        protected override string GetDataPrefix()
        {
            return "977";
        }
    }
}
