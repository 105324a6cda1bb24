using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a PdfFedExGround96Barcode barcode type.
	/// </summary>
	public class PdfFedExGround96Barcode : PdfCode128CBarcode
	{
		/// <summary>
		/// Initialize a new instance of the PdfFedExGround96Barcode class.
		/// </summary>
		public PdfFedExGround96Barcode()
			: base()
		{
		}

		/// <summary>
		/// Initialize a new instance of the PdfFedExGround96Barcode class.
		/// </summary>
		/// <param name="data">String representing the barcode data.</param>
		public PdfFedExGround96Barcode(string data)
			: base(data)
		{
		}


		/// <summary>
		/// Initialize barcode field.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			this.allowedSymbols = "0123456789";
			this.requiredLength = new int[] { 21 };
			this.showCheckSum = true;
			this.enableCheckSum = true;
		}

		/// <summary>
		/// Gets string representation of barcode data.
		/// </summary>
		/// <returns>String representation of barcode data.</returns>
		protected override string GetBarcodeText()
		{
			string checkSumSymbol = this.GetDataForChecksum();

			// Displays as "(7 digits) 7 digits rest". The last group holds 7 data digits plus the
			// check digit.
			return "(" + checkSumSymbol.Substring(0, 7) + ") " + checkSumSymbol.Substring(7, 7) + " " + checkSumSymbol.Substring(14);
		}

		/// <summary>
		/// Gets string to calculate checksum.
		/// </summary>
		/// <returns>String representing data for checksum calculation.</returns>
		protected internal override string GetDataForChecksum()
		{
			// data must be at least 21 characters (requiredLength is 21). Only characters 7..20
			// feed the checksum.
			string dataForChecksum = this.data.Substring(7, 14);

			int checksumValue = 0;
			int oddIndexValue = 0;
			for (int i = 0; i < dataForChecksum.Length; i++)
			{
				// Even indices are weighted 1 and odd indices 3. Example: "12" gives 1 + 6 = 7, so
				// the check digit is (10 - 7) % 10 = 3.
				if (i % 2 == 0)
				{
					checksumValue += (dataForChecksum[i] - 0x30);
				}
				else
				{
					oddIndexValue += 3 * (dataForChecksum[i] - 0x30);
				}
			}

			int checksumDigit = (checksumValue + oddIndexValue) % 10;
			checksumDigit = (10 - checksumDigit) % 10;

			return this.data + ((char)(0x30 + checksumDigit)).ToString();
		}

		/// <summary>
		/// Gets representation of barcode data in terms of barcode symbols.
		/// </summary>
		/// <returns>String containing barcode symbols.</returns>
		protected override string GetBarcodeSymbols()
		{
			string start = this.startSymbol != (char)0 && this.showStartStopCharacters ? new string(this.startSymbol, 1) : "";
			string stop = this.stopSymbol != (char)0 && this.showStartStopCharacters ? new string(this.stopSymbol, 1) : "";

			// \xF0 comes from the inherited filterEnabled table and is placed right after the
			// start symbol.
			string addon128C = new string('\xF0', 1);
			char[] checkSum = this.GetCheckSumSymbols();
			string dataForChecksum = this.GetDataForChecksum();

			dataForChecksum = start + addon128C + this.GetDataToEncode(dataForChecksum) + checkSum[0] + stop;

			return dataForChecksum;
		}
	}
}
