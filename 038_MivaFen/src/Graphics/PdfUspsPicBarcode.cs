/*
 * Builds a Code 128 C style barcode from 21 or 29 digits. GetDataForChecksum computes a mod-10
 * digit and returns the data with that digit appended. GetBarcodeText splits this result into
 * separated groups for the caption. GetBarcodeSymbols encodes it after the 'ð' character from fnc1
 * and then appends the first symbol from GetCheckSumSymbols.
 */
using MivaFen.Core;
using MivaFen.Xamarin.Mac;
using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents USPS PIC barcode.
	/// </summary>
	public class PdfUspsPicBarcode : PdfCode128CBarcode
	{
		/// <summary>
		/// Create an new instance of class <see cref="PdfUspsPicBarcode"/>.
		/// </summary>
		public PdfUspsPicBarcode()
		{

		}

		/// <summary>
		/// Create an new instance of class <see cref="PdfUspsPicBarcode"/>.
		/// </summary>
		/// <param name="data">Barcode data.</param>
		public PdfUspsPicBarcode(string data) : base(data)
		{

		}

		protected override void Initialize()
		{
			base.Initialize();

            allowedSymbols = FileCollection.DetachQueue(30232);
			requiredLength = new int[] { 21, 29 };

			showCheckSum = true;
			enableCheckSum = true;
		}

		protected override string GetBarcodeText()
		{
			string unformatedData = GetDataForChecksum();
			string separator = FileCollection.DetachQueue(18973);

			if (unformatedData.StartsWith(FileCollection.DetachQueue(31173)))
			{
				// Groups of 4, 4, 4, 4 and 4, then the rest; a 22-character value leaves a final
				// group of 2.
				string formattedBarcode = unformatedData.Substring(0, 4) + separator +
						unformatedData.Substring(4, 4) + separator +
						unformatedData.Substring(8, 4) + separator +
						unformatedData.Substring(12, 4) + separator +
						unformatedData.Substring(16, 4) + separator +
						unformatedData.Substring(20);

				return formattedBarcode;
			}
			else
			{
				// Groups of 3, 5, 4, 4, 4, 4 and 4, then the rest. It reads up to index 28, so it
				// needs at least 28 characters.
				string formattedBarcode = unformatedData.Substring(0, 3) + separator +
						unformatedData.Substring(3, 5) + separator +
						unformatedData.Substring(8, 4) + separator +
						unformatedData.Substring(12, 4) + separator +
						unformatedData.Substring(16, 4) + separator +
						unformatedData.Substring(20, 4) + separator +
						unformatedData.Substring(24, 4) + separator +
						unformatedData.Substring(28);

				return formattedBarcode;
			}
		}

		protected internal override string GetDataForChecksum()
		{
			string unformatedData = data;

			// A matching prefix drops the first eight characters from the weighting only; the
			// returned string still starts with the full data.
			if (unformatedData.StartsWith(FileCollection.DetachQueue(31178)))
			{
				unformatedData = unformatedData.Substring(8);
			}
			int sum = 0;
			int sum3 = 0;
			int sum3Final;
			for (int i = 0; i < unformatedData.Length; i++)
			{
				if (i % 2 == 0)
					{
						sum3 += 3 * (unformatedData[i] - 48);
					}
				else
					{
						sum += (unformatedData[i] - 48);
					}
			}
			sum3Final = ((sum + sum3) % 10);
			// The outer % 10 turns a remainder of 0 into 0 instead of 10. Example: "12" gives 3×1
			// + 2 = 5, so the check digit is 5.
			sum3Final = (10 - sum3Final) % 10;

			return data + ((char)(sum3Final + 48)).ToString();

		}

		protected override string GetBarcodeSymbols()
		{
			string start = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
			string stop = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
			string fnc1 = new string('ð', 1);

			char[] checkSum = GetCheckSumSymbols();

			string inputdata = GetDataForChecksum();

			string barcodeString = start + fnc1 + GetDataToEncode(inputdata) + checkSum[0] + stop;

			return barcodeString;
		}
	}
}
