using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents barcode KIX.
	/// </summary>
	public class PdfKixBarcode : PdfRm4sccBarcode
	{
		/// <summary>
		/// Initializes new instance of <see cref="PdfKixBarcode"/> class.
		/// </summary>
		public PdfKixBarcode()
		{
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfKixBarcode"/> class with data to encode.
		/// </summary>
		/// <param name="data">Data to encode.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="data"/> is not valid or contains invalid symbols.</exception>
		public PdfKixBarcode(string data)
			: base(data)
		{
		}

        /// <summary>
        /// Performs barcode initialization.
        /// </summary>
        protected override void Initialize()
		{
			// The Royal Mail table and checksum settings are inherited from the base; only the
			// start and stop bars are taken away afterwards.
			base.Initialize();
			// A zero symbol means no start or stop bar is drawn, which matches the way
			// GetBarcodeSymbols in the other types tests for zero.
			startSymbol = (char) 0;
			stopSymbol = (char) 0;
		}

        /// <summary>
        /// Returns string containing symbols related to checksum.
        /// </summary>
        /// <returns>String containing checksum symbols or null if checksum is disabled or not required.</returns>
        protected internal override char[] GetCheckSumSymbols()
		{
			// Returning null adds no check character, even though the base initialization turns
			// checksum on.
			return null;
		}
	}
}
