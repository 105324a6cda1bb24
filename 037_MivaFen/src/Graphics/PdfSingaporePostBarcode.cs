using System;
using MivaFen.Wpf;
#if WPF
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides defines Singapore Post barcode implementation.
	/// </summary>
	public class PdfSingaporePostBarcode : PdfRm4sccBarcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfSingaporePostBarcode class.
		/// </summary>
		public PdfSingaporePostBarcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfSingaporePostBarcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfSingaporePostBarcode(string data) : base(data)
		{ }
		#endregion Constructors

	}
}
