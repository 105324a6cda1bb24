using MivaFen.Core;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Singapore Post barcode.
	/// </summary>
	public class PdfSingaporePostBarcode : PdfRm4sccBarcode
	{
		/// <summary>
		/// Create an new instance of class <see cref="PdfSingaporePostBarcode"/>.
		/// </summary>
		public PdfSingaporePostBarcode()
		{

		}

		/// <summary>
		/// Create an new instance of class <see cref="PdfSingaporePostBarcode"/>.
		/// </summary>
		/// <param name="data">Barcode data.</param>
		public PdfSingaporePostBarcode(string data) : base(data)
		{

		}
	}
}
