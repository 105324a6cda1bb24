namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents UPC-A barcode.
	/// </summary>
	public class PdfUpcaBarcode : PdfEanBarcode
	{
		#region Ctor

		/// <summary>
		/// Initializes a new instance of the PdfUpcaBarcode class.
		/// </summary>
		public PdfUpcaBarcode() { }

		/// <summary>
		/// Initializes a new instance of the PdfUpcaBarcode class with specific data.
		/// </summary>
		/// <param name="data"></param>
		public PdfUpcaBarcode(string data) : base(data) { }

		#endregion


		#region Overrides

		/// <summary>
		/// Initialize default properties values.
		/// <para>Called by Ctor after container map setup. Derived classes should be not abuse of execution time in this method.</para>
		/// </summary>
		protected override void Initialize()
		{
			// Runs first so the 11-digit length and the grouping values replace the base EAN
			// defaults.
			base.Initialize();

			separateCheckDigit = true;
			splitData = true;
			requiredLength = new int[] { 11 };
			groupEncodeCount = 6;
			groupDisplayCount = 5;
		}

		protected override string GetBarcodeText()
		{
			char[] checkSumSymb = null;

			string checkSum = "";

			if (enableCheckSum)
			{
				checkSumSymb = GetCheckSumSymbols();
				// Only the first check symbol is used, and the code assumes GetCheckSumSymbols
				// does not return null while checksums are enabled.
				checkSum += checkSumSymb[0];
			}

			return data + checkSum;
		}

		protected override string GetBarcodeSymbols()
		{
			string showStartSymbol = startSymbol != '\0' && showStartStopCharacters ? new string(startSymbol, 1) : "";
			string showEndSymbol = stopSymbol != '\0' && showStartStopCharacters ? new string(stopSymbol, 1) : "";

			string barcodeText = GetBarcodeText();

			// The leading "0" pads the 12 UPC-A digits to 13 for the EAN encoder, which is why
			// encoding also uses GetBarcodeText.
			string encodedData = GetDataToEncode("0" + barcodeText);

			return showStartSymbol + encodedData + showEndSymbol; 
		}


		#endregion
	}
}
