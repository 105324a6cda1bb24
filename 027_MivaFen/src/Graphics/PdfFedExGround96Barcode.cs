using MivaFen.Mono;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Class for FedEx Ground 96 barcode
	/// </summary>
	public class PdfFedExGround96Barcode : PdfCode128CBarcode
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFedExGround96Barcode"/> class.
		/// </summary>
		public PdfFedExGround96Barcode() : base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFedExGround96Barcode"/> class.
		/// </summary>
		/// <param name="data">The data.</param>
		public PdfFedExGround96Barcode(string data) : base(data) { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			this.allowedSymbols = ClientSettings.CloneDirectory(30101);
			this.requiredLength = new int[] { 21 };
			this.showCheckSum = true;
			this.enableCheckSum = true;
		}

		/// <summary>
		/// Gets the barcode text.
		/// </summary>
		/// <returns></returns>
		protected override string GetBarcodeText()
		{
			// The text shows the data with its check digit in groups of 7, 7 and the rest, with
			// fixed separator strings between them.
			string dataHr = this.GetDataForChecksum();

			return ClientSettings.CloneDirectory(30532) + dataHr.Substring(0, 7) + ClientSettings.CloneDirectory(30869) + dataHr.Substring(7, 7) + ClientSettings.CloneDirectory(18831) + dataHr.Substring(14);
		}

		/// <summary>
		/// Gets the data for checksum.
		/// </summary>
		/// <returns></returns>
		protected internal override string GetDataForChecksum()
		{
			// Only data characters 7 to 20 count toward the check digit, so data must be at least
			// 21 characters or Substring throws.
			string inp = this.data.Substring(7, 14);

			int odd = 0;
			int even = 0;
			for (int i = 0; i < inp.Length; i++)
			{
				if (i % 2 == 0)
				{
					odd = odd + (inp[i] - 48);
				}
				else
				{
					even = even + (3 * (inp[i] - 48));
				}
			}
			int sum = (odd + even) % 10;
			// The outer % 10 turns a result of 10 into 0, so the check stays a single digit.
			sum = (10 - sum) % 10;
			return this.data + ((char)(sum + 48)).ToString();
		}

		/// <summary>
		/// Gets the barcode symbols.
		/// </summary>
		/// <returns></returns>
		protected override string GetBarcodeSymbols()
		{
			string startS = this.startSymbol == 0 || this.showStartStopCharacters == false ? "" : new string(this.startSymbol, 1);
			string stopS = this.stopSymbol == 0 || this.showStartStopCharacters == false ? "" : new string(this.stopSymbol, 1);
			// Code set C is started before the digits so they are packed in pairs.
			string startTableC = new string('\u00F0', 1);

			char[] sum = this.GetCheckSumSymbols();
			string codeList = this.GetDataForChecksum();
			// The Code 128 checksum from GetCheckSumSymbols comes after the data and its own check
			// digit, before stop.
			codeList = startS + startTableC + this.GetDataToEncode(codeList) + sum[0].ToString() + stopS;
			return codeList;
		}
	}

}
