using System;
using MivaFen.Wpf;
#if WPF
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides defines Kix barcode implementation.
	/// </summary>
	public class PdfKixBarcode : PdfRm4sccBarcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfKixBarcode class.
		/// </summary>
		public PdfKixBarcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfKixBarcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfKixBarcode(string data) : base(data)
		{ }

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Method is used to initialize variables according to KIX specification.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			this.startSymbol = (char)0;
			this.stopSymbol = (char)0;
		}

		/// <summary>
		/// Gets checksum symbols.
		/// </summary>
		/// <returns>Always null, the barcode has no checksum.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			return null;
		}
		#endregion Overrides

	}
}
