using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represets a PdfIsmnBarcode barcode type.
	/// </summary>
	public class PdfIsmnBarcode : PdfEanBarcode
	{
		/// <summary>
		/// Initialize a new instance of the PdfIsmnBarcode class.
		/// </summary>
		public PdfIsmnBarcode()
			: base()
		{
		}

		/// <summary>
		/// Initialize a new instance of the PdfIsmnBarcode class.
		/// </summary>
		/// <param name="data">String representing the barcode data.</param>
		public PdfIsmnBarcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Initialize barcode field.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			this.separateCheckDigit = false;
			this.splitData = true;
			// Nine data digits plus the prefix and the check digit give a 13-digit barcode text.
			this.requiredLength = new int[] { 9 };
			this.groupEncodeCount = 6;
			this.groupDisplayCount = 6;
		}

		/// <summary>
		/// Gets string representing data prefix for checksum calculation.
		/// </summary>
		/// <returns>String representing data prefix.</returns>
		protected override string GetDataPrefix()
		{
			// Used for the checksum and prepended to the displayed text, but never entered by the
			// caller.
			return "979";
		}
	}
}
