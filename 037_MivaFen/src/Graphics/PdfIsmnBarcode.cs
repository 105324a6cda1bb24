using System;
using MivaFen.Wpf;
#if WPF
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides base EAN Music or EAN-13 Music barcode implementation.
	/// </summary>
	public class PdfIsmnBarcode : PdfEanBarcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfIsmnBarcode class.
		/// </summary>
		public PdfIsmnBarcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfIsmnBarcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfIsmnBarcode(string data) : base(data)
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
			return "979";
		}

		#endregion Overrides
	}
}
