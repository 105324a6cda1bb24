namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents SSCC-18 barcode.
	/// </summary>
	public class PdfSscc18Barcode : PdfCode128CBarcode
	{
		#region Ctor

		/// <summary>
		/// Initializes a new instance of the PdfSscc18Barcode class.
		/// </summary>
		public PdfSscc18Barcode() { }


		/// <summary>
		/// Initializes a new instance of the PdfSscc18Barcode class with specific data.
		/// </summary>
		/// <param name="data"></param>
		public PdfSscc18Barcode(string data) : base(data) { }

		#endregion


		#region Overrides

		/// <summary>
		/// Initialize default properties values.
		/// <para>Called by Ctor after container map setup. Derived classes should be not abuse of execution time in this method.</para>
		/// </summary>
		protected override void Initialize()
		{
			// Runs first so the digit-only alphabet and the 17-digit length below replace whatever
			// the Code 128C base sets.
			base.Initialize();

			allowedSymbols = @"0123456789";
			requiredLength = new int[] { 17 };
			showCheckSum = true;
			enableCheckSum = true;
		}

		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				char[] checkSum = new char[1];
				int totalSum = 0;
				bool bEvenDigit = true;

				// Weights run from the rightmost digit leftward as 3,1,3,... so the digit next to
				// the check digit gets weight 3.
				for (int index = data.Length - 1; index >= 0; index--)
				{
					int multiplier = bEvenDigit ? 3 : 1;
					int value = (int)(data[index] - '0');

					totalSum += value * multiplier;

					bEvenDigit = !bEvenDigit;
				}

				// A sum that is already a multiple of ten gives '0'; otherwise the digit tops the
				// sum up to the next ten, e.g. 47 gives '3'.
				if (totalSum % 10 == 0)
				{
					checkSum[0] = '0';
				}
				else
				{
					checkSum[0] = (char)('0' + (10 - (totalSum % 10)));
				}

				return checkSum;
			}

			// With checksums disabled callers get null, so every caller must test for it before
			// indexing.
			return null;
		}
		
		protected override string GetBarcodeText()
		{
			string checkSum = "";

			if (showCheckSum)
			{
				char[] checkSumSymbols = GetCheckSumSymbols();

				if (checkSumSymbols != null)
				{
					checkSum = new string(checkSumSymbols[0], 1);
				}
			}

			// The shown text always carries the "00" prefix, even though it is not part of the
			// data.
			return "00" + data + checkSum;
		}

		protected override string GetBarcodeSymbols()
		{
			string startSymbolString = startSymbol != '\0' && showStartStopCharacters ? new string(startSymbol, 1) : "";
			string stopSymbolString = stopSymbol != '\0' && showStartStopCharacters ? new string(stopSymbol, 1) : "";

			string fnc1Symbol = new string('ð', 1); //fnc1 

			// Indexes the result with no null check, so this path relies on enableCheckSum being
			// true, which Initialize sets.
			string checkSumSymbols = new string(GetCheckSumSymbols()[0], 1);

			 // FNC1 and "00" come before the data and the check digit comes after it, so the order
			 // of this concatenation is the symbol order.
			 return startSymbolString + fnc1Symbol + "00" + data + checkSumSymbols + stopSymbolString; 
		}

		#endregion
	}
}
