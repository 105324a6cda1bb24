using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a PdfIdentcodeBarcode barcode type.
	/// </summary>
	public class PdfIdentcodeBarcode : PdfCode25InterleavedBarcode
	{
		/// <summary>
		/// Initialize a new instance of the PdfIdentcodeBarcode class.
		/// </summary>
		public PdfIdentcodeBarcode()
			: base()
		{
		}

		/// <summary>
		/// Initialize a new instance of the PdfIdentcodeBarcode class.
		/// </summary>
		/// <param name="data">String representing the barcode data.</param>
		public PdfIdentcodeBarcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Initialize barcode field.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			this.requiredLength = new int[] { 11 };
			this.showCheckSum = true;
		}

		/// <summary>
		/// Gets array of check sum symbols.
		/// </summary>
		/// <returns>Array of check sum symbols.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			char[] checkSum = new char[1];
			int checkIndex = 0;
			int[] weights = new int[] { 4, 9 };

			// Weights 4 and 9 alternate from the leftmost digit. Example: "12" gives 1*4 + 2*9 =
			// 22, so the check digit is (10 - 2) % 10 = 8.
			for (int i = 0; i < this.data.Length; i++)
			{
				checkIndex += (this.data[i] - 0x30) * weights[i % 2];
			}
			checkIndex %= 10;
			checkIndex = (10 - checkIndex) % 10;

			checkSum[0] = (char)(0x30 + checkIndex);
			return checkSum;
		}

		protected override string GetBarcodeText()
		{
			string barcodeText = base.GetBarcodeText();
			// Needs 12 characters: 11 data digits plus the check digit. The result looks like
			// "12.345 678.901 2".
			barcodeText = barcodeText.Substring(0, 2) + "." + barcodeText.Substring(2, 3) + " "
				+ barcodeText.Substring(5, 3) + "." + barcodeText.Substring(8, 3) + " " + barcodeText.Substring(11, 1);
			return barcodeText;
		}
	}
}
