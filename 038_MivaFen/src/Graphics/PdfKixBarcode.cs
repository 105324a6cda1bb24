/*
 * Reuses the RM4SCC symbol entries and setup, but clears the start and stop symbols and supplies
 * no check symbol.
 */
namespace MivaFen.Graphics
{
	public class PdfKixBarcode : PdfRm4sccBarcode
	{
		public PdfKixBarcode ()
		{
		}

		public PdfKixBarcode (string data) : base (data)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			startSymbol = (char)0;
			stopSymbol = (char)0;
		}

		protected internal override char[] GetCheckSumSymbols()
		{
			return null;
		}
	}
}
