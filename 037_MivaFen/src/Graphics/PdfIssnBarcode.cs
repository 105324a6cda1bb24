using System;
using MivaFen.Wpf;
#if WPF
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides base EAN Serial or EAN-13 Serial barcode implementation.
	/// </summary>
	public class PdfIssnBarcode : PdfEanBarcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfIssnBarcode class.
		/// </summary>
		public PdfIssnBarcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfIssnBarcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfIssnBarcode(string data) : base(data)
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
			return "977";
		}

		#endregion Overrides
	}
}
