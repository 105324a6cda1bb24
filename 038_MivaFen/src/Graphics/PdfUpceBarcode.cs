/*
 * Builds a compact six-digit symbol from seven data characters, the first of which must be '0' or
 * '1'. ExpandData rebuilds a longer digit string from the data, and the check digit is computed
 * over that string. The check digit and the first character then pick one of twenty parity rows.
 * GetDataToEncode adds that row's offsets to each of the six encoded digits. Initialize must run
 * before encoding, because it fills parityPatterns and adds the (char)255 entry to windowCache.
 */
using System.Linq;
using System.Text;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents UPC-E barcode.
	/// </summary>
	public class PdfUpceBarcode : PdfEanBarcode
	{
		private byte[][] parityPatterns;

		/// <summary>
		/// Create an new instance of class <see cref="PdfUpceBarcode"/>.
		/// </summary>
		public PdfUpceBarcode()
		{
			
		}

		/// <summary>
		/// Create an new instance of class <see cref="PdfUpceBarcode"/>.
		/// </summary>
		/// <param name="data">Barcode data.</param>
		public PdfUpceBarcode(string data) : base(data)
		{

		}

		protected override void Initialize()
		{
			base.Initialize();

			separateCheckDigit = true;
			splitData = false;
			requiredLength = new int[] { 7 };

			// Rows 0–9 serve a leading '0' and rows 10–19 a leading '1', each indexed by check
			// digit. A 16 in position i moves digit i to the code range 16–25; a 0 leaves it at
			// 0–9.
			parityPatterns = new byte[20][];

			parityPatterns[0] = new byte[] { 16, 16, 16, 0, 0, 0 };
			parityPatterns[1] = new byte[] { 16, 16, 0, 16, 0, 0 };
			parityPatterns[2] = new byte[] { 16, 16, 0, 0, 16, 0 };
			parityPatterns[3] = new byte[] { 16, 16, 0, 0, 0, 16 };
			parityPatterns[4] = new byte[] { 16, 0, 16, 16, 0, 0 };
			parityPatterns[5] = new byte[] { 16, 0, 0, 16, 16, 0 };
			parityPatterns[6] = new byte[] { 16, 0, 0, 0, 16, 16 };
			parityPatterns[7] = new byte[] { 16, 0, 16, 0, 16, 0 };
			parityPatterns[8] = new byte[] { 16, 0, 16, 0, 0, 16 };
			parityPatterns[9] = new byte[] { 16, 0, 0, 16, 0, 16 };
			parityPatterns[10] = new byte[] { 0, 0, 0, 16, 16, 16 };
			parityPatterns[11] = new byte[] { 0, 0, 16, 0, 16, 16 };
			parityPatterns[12] = new byte[] { 0, 0, 16, 16, 0, 16 };
			parityPatterns[13] = new byte[] { 0, 0, 16, 16, 16, 0 };
			parityPatterns[14] = new byte[] { 0, 16, 0, 0, 16, 16 };
			parityPatterns[15] = new byte[] { 0, 16, 16, 0, 0, 16 };
			parityPatterns[16] = new byte[] { 0, 16, 16, 16, 0, 0 };
			parityPatterns[17] = new byte[] { 0, 16, 0, 16, 0, 16 };
			parityPatterns[18] = new byte[] { 0, 16, 0, 16, 16, 0 };
			parityPatterns[19] = new byte[] { 0, 16, 16, 0, 16, 0 };

			windowCache[(char)255] = new GroupStream((char)255, 0, new byte[] { 0, 1, 1, 1, 1, 1, 1 });
		}

		protected override string GetBarcodeText()
		{
			string key = ExpandData(data);

			string suplement = new string(GetCheckSumSymbols(key));

			return data + suplement;
		}

		protected override string GetBarcodeSymbols()
		{
			string start = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
			string stop = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);


			// Drops the first character, so only the six digits after it are encoded. The first
			// character and the check digit affect the symbol only through the parity row they
			// select.
			string barcodeString = start + GetDataToEncode(data.Substring(1)) + stop;

			return barcodeString;
		}

		protected override string GetDataToEncode(string originalData)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();

			string key = ExpandData(data);

			int patternIndex = GetCheckSumSymbols(key)[0] - 48;

			// Example: check digit 3 with a leading '1' selects row 13, {0,0,16,16,16,0}, so a '4'
			// in the third position becomes code 20.
			patternIndex = data[0] == '0' ? patternIndex : patternIndex + 10;

			byte[] pattern = parityPatterns[patternIndex];

			for (int i = 0; i < originalData.Length; i++)
			{
				int symbolNumeric = originalData[i] - 48;

				builder.Append((char)(symbolNumeric + pattern[i]));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Builds the data the check digit is computed from.
		/// </summary>
		/// <param name="upceData">Barcode data.</param>
		/// <returns>Expanded data.</returns>
		private string ExpandData(string upceData)
		{

			string expanded = "";

			// The seventh character picks the layout, for example "0123450" gives
			// "12"+"0"+fixed+"345", "0123453" gives "123"+fixed+"45", and "0123457" gives
			// "12345"+fixed+"7". A non-digit there leaves expanded empty.
			if (upceData[6] == '0' || upceData[6] == '1' || upceData[6] == '2')
			{
				expanded = upceData.Substring(1, 2) + upceData.Substring(6, 1) + FileCollection.DetachQueue(31144) + upceData.Substring(3, 3);
			}

			if (upceData[6] == '3')
			{
				expanded = upceData.Substring(1, 3) + FileCollection.DetachQueue(31153) + upceData.Substring(4, 2);
			}

			if (upceData[6] == '4')
			{
				expanded = upceData.Substring(1, 4) + FileCollection.DetachQueue(31153) + upceData.Substring(5, 1);
			}

			if (upceData[6] == '5' || upceData[6] == '6' || upceData[6] == '7' || upceData[6] == '8' || upceData[6] == '9')
			{
				expanded = upceData.Substring(1, 5) + FileCollection.DetachQueue(31144) + upceData.Substring(6, 1);
			}

			upceData = upceData.Substring(0, 1) + expanded;

			return upceData;
		}

		protected internal override bool ValidateData(string rawData)
		{
			bool valid = base.ValidateData(rawData);

			if (valid)
			{
				// Checked only after base validation passes. It limits the first character to the
				// two values that index the two halves of parityPatterns.
				if(rawData[0] != '0' && rawData[0] != '1')
				{
					valid = false;
				}
			}

			return valid;
		}
	}
}
