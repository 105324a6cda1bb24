/*
 * Keeps the PdfRm4sccBarcode setup but sets the start and stop symbols to '\0' and makes
 * GetCheckSumSymbols return null instead of computing the table-based check symbol.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;

namespace MivaFen.Graphics
{
    public class PdfKixBarcode : PdfRm4sccBarcode
    {
        protected override void Initialize()
        {
            // Must run first, because it sets start '(' and stop ')', which the two lines below
            // then replace.
            base.Initialize();
            startSymbol = '\0';
            stopSymbol = '\0';
        }

        public PdfKixBarcode()
        {
        }

        public PdfKixBarcode(string data)
            : base(data)
        {
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            return null;
        }
    }
}
