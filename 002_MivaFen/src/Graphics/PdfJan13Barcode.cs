using System;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents barcode type JAN-13 (EAN-13).
	/// </summary>
	public class PdfJan13Barcode : PdfEanBarcode
	{
		/// <summary>
		/// Initializes new instance of <see cref="PdfJan13Barcode"/> class.
		/// </summary>
		public PdfJan13Barcode()
		{
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfJan13Barcode"/> class with data to encode.
		/// </summary>
		/// <param name="data">Data to encode.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="data"/> is not valid or contains invalid symbols.</exception>
		public PdfJan13Barcode(string data)
			: base(data)
		{
		}

        /// <summary>
        /// Performs barcode initialization.
        /// </summary>
        protected override void Initialize()
		{
			// Base defaults are applied first so the EAN settings assigned below replace them
			// rather than being replaced by them.
			base.Initialize();
			separateCheckDigit = false;
			splitData = true;
			// Only the ten digits after the prefix are entered; with the two-digit prefix they
			// make the twelve data digits that precede the check digit.
			requiredLength = new int[]
			{
				10,
			};
			groupEncodeCount = 6;
			groupDisplayCount = 6;
		}

		/// <summary>
		/// Returns data prefix.
		/// </summary>
		/// <returns>String containing prefix.</returns>
		protected override string GetDataPrefix()
		{
			// This prefix is put ahead of the entered data, so callers must not include it
			// themselves.
			return "49";
		}
	}
}
