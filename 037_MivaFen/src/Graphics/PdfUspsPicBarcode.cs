namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents USPS PIC barcode.
	/// </summary>
	public class PdfUspsPicBarcode : PdfCode128CBarcode
	{
		#region Ctor

		/// <summary>
		/// Initializes a new instance of the PdfUspsPicBarcode class.
		/// </summary>
		public PdfUspsPicBarcode() { }

		/// <summary>
		/// Initializes a new instance of the PdfUspsPicBarcode class with specific data.
		/// </summary>
		/// <param name="data"></param>
		public PdfUspsPicBarcode(string data) : base(data) { }

		#endregion


		#region Overrides

		/// <summary>
		/// Initialize default properties values.
		/// <para>Called by Ctor after container map setup. Derived classes should be not abuse of execution time in this method.</para>
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			allowedSymbols = @"0123456789";
			requiredLength = new int[] { 21, 29 };
			showCheckSum = true;
			enableCheckSum = true;
		}

		protected override string GetBarcodeText()
		{
			string dataForChecksum = GetDataForChecksum();

			// Data with the "420" prefix (ZIP routing) is shown in groups of four; otherwise it is
			// shown as 3, 5 and then groups of four.
			if (dataForChecksum.StartsWith("420"))
			{
				return dataForChecksum.Substring(0, 4) + " " + dataForChecksum.Substring(4, 4) + " " + dataForChecksum.Substring(8, 4) + " " + dataForChecksum.Substring(12, 4) + " " + dataForChecksum.Substring(16, 4) + " " + dataForChecksum.Substring(20);
			}
			else
			{
				return dataForChecksum.Substring(0, 3) + " " + dataForChecksum.Substring(3, 5) + " " + dataForChecksum.Substring(8, 4) + " " + dataForChecksum.Substring(12, 4) + " " + dataForChecksum.Substring(16, 4) + " " + (dataForChecksum.Length > 24 ? dataForChecksum.Substring(20, 4) + " " + dataForChecksum.Substring(24, 4) + " " + dataForChecksum.Substring(28) : dataForChecksum.Substring(20));
			}
		}


		protected internal override string GetDataForChecksum()
		{
			string str = data;

			if (str.StartsWith("420"))
			{
				// Skips the first eight characters (420 and the ZIP code) so that only the package
				// number counts toward the check digit.
				str = str.Substring(8);
			}

			int oddSum = 0;
			int evenSum = 0;

			for (int i = 0; i < str.Length; i++)
			{
				// Even positions counted from the left get weight 3, odd positions weight 1; the
				// final % 10 turns a remainder of 10 into 0.
				if (i % 2 == 0)
				{
					evenSum += 3 * (int)(str[i] - '0');
				}
				else
				{
					oddSum += (int)(str[i] - '0');
				}
			}

			int totalSum = (oddSum + evenSum) % 10;
			totalSum = (10 - totalSum) % 10;

			// Returns the data with the check digit appended, and the display and the encoded
			// symbols both use this form.
			return data + ((char)(totalSum + '0')).ToString();
		}



		protected override string GetBarcodeSymbols()
		{
			string showStartSymbol = startSymbol != '\0' && showStartStopCharacters ? new string(startSymbol, 1) : "";
			string showEndSymbol = stopSymbol != '\0' && showStartStopCharacters ? new string(stopSymbol, 1) : "";

			string fnc1Symbol = new string('ð', 1); //fnc1
			char[] checkSumSymb = GetCheckSumSymbols();

			string dataForChecksum = GetDataForChecksum();

			// FNC1 comes first, and the Code 128 check symbol follows the data that already
			// includes the mod-10 digit.
			dataForChecksum = showStartSymbol + fnc1Symbol + GetDataToEncode(dataForChecksum) + checkSumSymb[0]  + showEndSymbol;

			return dataForChecksum;
		}
		#endregion
	}
}
