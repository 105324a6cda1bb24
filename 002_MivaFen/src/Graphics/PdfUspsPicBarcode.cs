namespace MivaFen.Graphics
{
	public class PdfUspsPicBarcode : PdfCode128CBarcode
	{
		public PdfUspsPicBarcode()
		{

		}

		public PdfUspsPicBarcode(string data)
			: base(data)
		{

		}

		protected override void Initialize()
		{
			base.Initialize();

			allowedSymbols = "0123456789";
			// Both lengths apply to the data before the check digit, so the text is 22 or 30
			// characters long, which the fixed Substring offsets in GetBarcodeText rely on.
			requiredLength = new[] { 21, 29 };

			showCheckSum = true;
			enableCheckSum = true;
		}

		protected override string GetBarcodeText()
		{
			string barcodeText = GetDataForChecksum();

			// "91" numbers are grouped in fours; others in a 3, 5, then fours layout. Both use
			// fixed offsets; the 3, 5 layout ends after its fifth group for the shorter length.
			if (barcodeText.StartsWith("91"))
			{
				return barcodeText.Substring(0, 4) + " " + barcodeText.Substring(4, 4) + " " + barcodeText.Substring(8, 4) + " " + barcodeText.Substring(12, 4) + " " + barcodeText.Substring(16, 4) + " " + barcodeText.Substring(20);
			}
			else
			{
				return barcodeText.Substring(0, 3) + " " + barcodeText.Substring(3, 5) + " " + barcodeText.Substring(8, 4) + " " + barcodeText.Substring(12, 4) + " " + barcodeText.Substring(16, 4) + " " + (barcodeText.Length > 24 ? barcodeText.Substring(20, 4) + " " + barcodeText.Substring(24, 4) + " " + barcodeText.Substring(28) : barcodeText.Substring(20));
			}
		}

		internal protected override string GetDataForChecksum()
		{
			string iupuPicNum = data;

			if (iupuPicNum.StartsWith("420"))
			{
				// Removes the first eight characters, "420" and the five that follow, so only the
				// rest is weighted.
				iupuPicNum = iupuPicNum.Substring(8);
			}

			int num = 0;
			int num2 = 0;
			int num3 = 0;
			while (num3 < iupuPicNum.Length)
			{
				// Even positions are weighted by 3 and odd positions by 1. For "12", the sum is
				// 3*1 + 2 = 5, which gives a check digit of (10 - 5) % 10 = 5.
				if (num3 % 2 == 0)
				{
					num2 += 3 * (iupuPicNum[num3] - 48);
				}
				else
				{
					num += iupuPicNum[num3] - 48;
				}
				num3++;
			}

			int checksum = (num + num2) % 10;
			// The outer % 10 turns a sum that is already a multiple of ten into check digit 0
			// rather than 10.
			checksum = (10 - checksum) % 10;

			return this.data + ((char)(checksum + 48)).ToString();
		}

		protected override string GetBarcodeSymbols()
		{
			string text = this.startSymbol == '\0' || !this.showStartStopCharacters ? "" : new string(this.startSymbol, 1);
			string text2 = this.stopSymbol == '\0' || !this.showStartStopCharacters ? "" : new string(this.stopSymbol, 1);
			string text3 = new string('\u00F0', 1);
			string dataForChecksum = GetDataToEncode(this.GetDataForChecksum());
			// The base check symbol is computed from the encoded string, which already includes
			// the appended check digit, and is placed after the encoded digits but before the stop
			// symbol.
			dataForChecksum = text + text3 + dataForChecksum + GetFnc1CheckSymbol(dataForChecksum) + text2;
			return dataForChecksum;
		}
	}
}
