using System;
using MivaFen.Wpf;
#if WPF
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides defines base Jan13 barcode implementation.
	/// </summary>
	public class PdfJan13Barcode : PdfEanBarcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfJan13Barcode class.
		/// </summary>
		public PdfJan13Barcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfJan13Barcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfJan13Barcode(string data) : base(data)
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

			this.requiredLength = new int[] { 10 };

			this.groupEncodeCount = 6;
			this.groupDisplayCount = 6;
		}

		/// <summary>
		/// Gets prefix for data string.
		/// </summary>
		/// <returns>Prefix for data string.</returns>
		protected override string GetDataPrefix()
		{
			return "49";
		}

		#endregion Overrides
	}
}
