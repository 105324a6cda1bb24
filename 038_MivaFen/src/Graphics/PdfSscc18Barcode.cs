/*
 * Builds a Code 128 C style symbol from 17 digits plus a computed mod-10 check digit. Initialize
 * sets the allowed characters, the length and the check-digit flags. GetCheckSumSymbols derives
 * the digit from the data field, and both GetBarcodeText and GetBarcodeSymbols call it. The
 * caption adds a fixed prefix; the encoded string puts the 'ð' character from fnc1 and a second
 * fixed string before the data.
 */
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents SSCC-18 barcode.
	/// </summary>
	public class PdfSscc18Barcode : PdfCode128CBarcode
	{
		/// <summary>
		/// Create an new instance of class <see cref="PdfSscc18Barcode"/>.
		/// </summary>
		public PdfSscc18Barcode()
		{

		}

		/// <summary>
		/// Create an new instance of class <see cref="PdfSscc18Barcode"/>.
		/// </summary>
		/// <param name="data">Barcode data.</param>
		public PdfSscc18Barcode(string data) : base(data)
		{

		}

		protected override void Initialize()
		{
			base.Initialize();

			allowedSymbols = FileCollection.DetachQueue(30232);
			requiredLength = new int[] { 18 - 1 };

			showCheckSum = true;
			enableCheckSum = true;

		}

		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				char[] checkSum = new char[1];

				int sum = 0;

				bool oddOrder = true;
				// Weights alternate 3, 1, 3, … starting from the rightmost digit. For example, if
				// the last digit is 5 and all others are 0, the sum is 15, the remainder is 5 and
				// the check digit is '5'.
				for (int charIndex = data.Length - 1; charIndex >= 0; charIndex--)
				{
					int multiplier = oddOrder ? 3 : 1;

					int symbolNumeric = data[charIndex] - 48;
					sum += symbolNumeric * multiplier;
					oddOrder = !oddOrder;
				}

				// A sum that is already a multiple of ten gives '0' rather than the value 10.
				if (sum % 10 == 0)
				{
					checkSum[0] = '0';
				}
				else
				{
					checkSum[0] = (char)(48 + (10 - (sum % 10)));
				}

				return checkSum;
			}

			return null;
		}

		protected override string GetBarcodeText()
		{
			string checkSumText = "";

			if (showCheckSum)
			{
				char[] symbols = GetCheckSumSymbols();

				if (symbols != null)
				{
					checkSumText = new string(symbols[0], 1);
				}
			}

			return FileCollection.DetachQueue(31130) + data + checkSumText;
		}

		protected override string GetBarcodeSymbols()
		{
			string start = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
			string stop = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
			string fnc1 = new string('ð', 1);

			// Takes element 0 without a null check, so it relies on enableCheckSum being true, as
			// Initialize sets it.
			string checkSum = new string(GetCheckSumSymbols()[0], 1);


			string barcodeString = start + fnc1 + FileCollection.DetachQueue(31139) + data + checkSum + stop;

			return barcodeString;
		}
	}
}
