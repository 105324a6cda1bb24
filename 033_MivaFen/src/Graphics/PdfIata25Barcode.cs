using System;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a PdfIata25Barcode barcode type.
	/// </summary>
	public class PdfIata25Barcode : PdfCode25Barcode
	{
		/// <summary>
		/// Initialize a new instance of the PdfIata25Barcode class.
		/// </summary>
		public PdfIata25Barcode()
			: base()
		{
		}

		/// <summary>
		/// Initialize a new instance of the PdfIata25Barcode class.
		/// </summary>
		/// <param name="data">String representing the barcode data.</param>
		public PdfIata25Barcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Initialize barcode field.
		/// </summary>
		protected override void Initialize()
		{
			// Does not call base.Initialize, so every field this type needs must be set here.
			this.startSymbol = '\xFE';
			this.stopSymbol = '\xFF';
			this.allowedSymbols = "0123456789";
			// Pattern entries of 2 are wide elements at twice the narrow width.
			this.wideToNarrowRatio = 2;

			this.filterEnabled[(char)'0'] = new Code((char)'0', 0, new byte[] { 1, 1, 1, 1, 2, 1, 2, 1, 1 });
			this.filterEnabled[(char)'1'] = new Code((char)'1', 1, new byte[] { 2, 1, 1, 1, 1, 1, 1, 1, 2 });
			this.filterEnabled[(char)'2'] = new Code((char)'2', 2, new byte[] { 1, 1, 2, 1, 1, 1, 1, 1, 2 });
			this.filterEnabled[(char)'3'] = new Code((char)'3', 3, new byte[] { 2, 1, 2, 1, 1, 1, 1, 1, 1 });
			this.filterEnabled[(char)'4'] = new Code((char)'4', 4, new byte[] { 1, 1, 1, 1, 2, 1, 1, 1, 2 });
			this.filterEnabled[(char)'5'] = new Code((char)'5', 5, new byte[] { 2, 1, 1, 1, 2, 1, 1, 1, 1 });
			this.filterEnabled[(char)'6'] = new Code((char)'6', 6, new byte[] { 1, 1, 2, 1, 2, 1, 1, 1, 1 });
			this.filterEnabled[(char)'7'] = new Code((char)'7', 7, new byte[] { 1, 1, 1, 1, 1, 1, 2, 1, 2 });
			this.filterEnabled[(char)'8'] = new Code((char)'8', 8, new byte[] { 2, 1, 1, 1, 1, 1, 2, 1, 1 });
			this.filterEnabled[(char)'9'] = new Code((char)'9', 9, new byte[] { 1, 1, 2, 1, 1, 1, 2, 1, 1 });
			this.filterEnabled[(char)'þ'] = new Code((char)'þ', 0, new byte[] { 1, 1, 1 });
			this.filterEnabled[(char)'ÿ'] = new Code((char)'ÿ', 0, new byte[] { 2, 1, 1 });
		}
	}
}
