using System;
using MivaFen.Wpf;
#if WPF
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides base EAN Bookland or EAN-13 Bookland barcode implementation.
	/// </summary>
	public class PdfIsbnBarcode : PdfEanBarcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfIsbnBarcode class.
		/// </summary>
		public PdfIsbnBarcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfIsbnBarcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfIsbnBarcode(string data) : base(data)
		{ }

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Method is used to initialize variables according to GS1 specification.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			this.separateCheckDigit = false;
			this.splitData = true;

			this.requiredLength = new int[] { 9 };

			this.groupEncodeCount = 6;
			this.groupDisplayCount = 6;
		}

		/// <summary>
		/// Gets prefix for data string.
		/// </summary>
		/// <returns>Prefix for data string.</returns>
		protected override string GetDataPrefix()
		{
			return "978";
		}

		#endregion Overrides
	}
}
