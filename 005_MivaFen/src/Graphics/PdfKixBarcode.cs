/*
 * Keeps the RM4SCC symbol table and settings from its base, but clears the start and stop symbols
 * to '\0' and returns null from GetCheckSumSymbols even though the base sets enableCheckSum to
 * true.
 */
namespace MivaFen.Graphics
{
    public class PdfKixBarcode : PdfRm4sccBarcode
    {
        public PdfKixBarcode()
        {
        }

        public PdfKixBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            startSymbol = '\0';
            stopSymbol = '\0';
        }

        internal protected override char[] GetCheckSumSymbols()
        {
            return null;
        }
    }
}
