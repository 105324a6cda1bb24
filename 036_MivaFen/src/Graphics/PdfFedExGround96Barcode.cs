namespace MivaFen.Graphics
{
	/// <summary>
	/// Tracking code built on Code 128C. Data must be exactly 21 digits; the check digit covers
	/// data characters 7..20 only.
	/// </summary>
	public class PdfFedExGround96Barcode : PdfCode128CBarcode
	{
		/// <summary>
		/// Initialiaze new PdfFedExGround96Barcode instance.
		/// </summary>
		public PdfFedExGround96Barcode() 
		{
		}
		
		/// <summary>
		/// Initialiaze new PdfFedExGround96Barcode instance.
		/// </summary>
		public PdfFedExGround96Barcode(string data) : base(data) {}

		/// <summary>
		/// Initialize content storage and tables.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			this.allowedSymbols = "0123456789";
			this.requiredLength = new int[1] {21}; // mandatory length
			this.showCheckSum = true; // mandatory
			this.enableCheckSum = true;	// mandatory
		}

		/// <summary>
		/// Get barcode text.
		/// </summary>
		/// <returns>Barcode text.</returns>
		protected override string GetBarcodeText()
		{
			string dataAux = this.GetDataForChecksum();
			// Expects the 22 digits from GetDataForChecksum. Fixed "96", "9" and "420" are
			// inserted into the text only and are not part of the encoded symbols.
			return "96" + dataAux.Substring(0,7) + "9" + dataAux.Substring(7,7) + "420" + dataAux.Substring(14);
		}

		/// <summary>
		/// Get data for check sum evaluation.
		/// </summary>
		/// <returns>Data for check sum evaluation.</returns>
		protected internal override string GetDataForChecksum()
		{
			string barcodeText = this.data.Substring(7, 14);			
			int totalOdd = 0;
			int totalEven = 0;
			int i;
			
			for (i = 0; i < barcodeText.Length; i++)
			{
				if (i % 2 == 0)
				{
					// Even indices have weight 1 and odd indices weight 3. The `(10 - sum) % 10`
					// below turns a sum of 0 into check digit 0 instead of 10.
					totalOdd += barcodeText[i] - 0x30;
				}
				else
				{
					totalEven += 3 * (barcodeText[i] - 0x30);
				}
			}

			int sum = (totalOdd + totalEven) % 10;
			sum = (10 - sum) % 10;

			return this.data + ((char) (sum + 0x30)).ToString();
		}

		/// <summary>
		/// Get barcode data to encode.
		/// </summary>
		/// <returns>Encoded data.</returns>
		protected override string GetBarcodeSymbols()
		{			
			string start = this.startSymbol != (char) 0 && this.showStartStopCharacters ? new string(this.startSymbol, 1) : "";
			string stop = this.stopSymbol != (char) 0 && this.showStartStopCharacters ? new string(this.stopSymbol, 1) : "";

			string function3 = new string('\xF0', 1);
			
			char[] checkSums = this.GetCheckSumSymbols();
			string dataAux = this.GetDataForChecksum();

			// '\xF0' goes right after start; the base checksum symbol is appended before stop.
			dataAux = start + function3 + this.GetDataToEncode(dataAux) + checkSums[0].ToString() + stop;
			
			return dataAux;
		}
	}
}
