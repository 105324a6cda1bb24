namespace MivaFen.Graphics
{
	/// <summary> Represents a FedEx Ground barcode using the FedEx GND96 barcode.
	/// </summary>
	public class PdfFedExGround96Barcode : PdfCode128CBarcode
	{
		/// <summary> Initializes a new instance of the <see cref="PdfFedExGround96Barcode"/> class.
		/// </summary>
		public PdfFedExGround96Barcode()
		{
		}

		/// <summary> Initializes a new instance of the <see cref="PdfFedExGround96Barcode"/> class with specified barcode data.
		/// </summary>
		/// <param name="data">The text to convert to barcode.</param>
		public PdfFedExGround96Barcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Input is exactly 21 digits; the base Code 128C setup runs first, then its allowed
		/// symbols and length are replaced.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			allowedSymbols = "0123456789";
			requiredLength = new int[] { 21 };
			showCheckSum = true;
			enableCheckSum = true;
		}

		protected override string GetBarcodeText()
		{
			string dataForChecksum = GetDataForChecksum();
			// Needs at least 14 characters from GetDataForChecksum; the fixed 420, 840 and 03
			// groups are inserted between 7-digit slices.
			return "420" + dataForChecksum.Substring(0, 7) + "840" + dataForChecksum.Substring(7, 7) + "03" + dataForChecksum.Substring(14);
		}

		/// <exclude />
		protected internal override string GetDataForChecksum()
		{
			// Only characters 7 to 20 are weighted, with weight 1 at even positions and 3 at odd
			// ones. A total of 47 gives the check digit 3.
			string padded21 = data.Substring(7, 14);

			int totalOdd = 0, totalEven = 0;
			for (int i = 0; i < padded21.Length; ++i)
			{
				if ((i % 2) == 0)
					totalOdd += padded21[i] - '0';
				else
					totalEven += 3 * (padded21[i] - '0');
			}

			int mod = (totalOdd + totalEven) % 10;
			mod = (10 - mod) % 10;

			string checksum = data + ((char)(mod + '0')).ToString();
			return checksum;
		}

		protected override string GetBarcodeSymbols()
		{
			string begin = startSymbol != 0x00 && showStartStopCharacters ? new string(startSymbol, 1) : "";
			string end = stopSymbol != 0x00 && showStartStopCharacters ? new string(stopSymbol, 1) : "";
			// 0xf0 is inserted right after the start symbol, ahead of the encoded data.
			string fix103 = new string((char)0xf0, 1);

			char[] checkSumSymbols = GetCheckSumSymbols();
			string data = GetDataForChecksum();
			data = begin + fix103 + GetDataToEncode(data) + checkSumSymbols[0] + end;

			return data;
		}
	}
}
