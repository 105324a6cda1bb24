using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides method to generate MSI plessey barcodes.
	/// </summary>
	public class PdfMsiPlesseyBarcode : Pdf1DBarcode
	{
		public PdfMsiPlesseyBarcode ()
		{
		}

		public PdfMsiPlesseyBarcode (string data) : base (data)
		{
		}

		protected override void Initialize()
		{
			startSymbol = '\u00FE';
			stopSymbol = '\u00FF';
			enableCheckSum = true;
			allowedSymbols = "0123456789";
			intercharacterGapSize = 0;
			windowCache['0'] = new GroupStream('0', 0, new byte[] {1, 2, 1, 2, 1, 2, 1, 2});
			windowCache['1'] = new GroupStream('1', 1, new byte[] {1, 2, 1, 2, 1, 2, 2, 1});
			windowCache['2'] = new GroupStream('2', 2, new byte[] {1, 2, 1, 2, 2, 1, 1, 2});
			windowCache['3'] = new GroupStream('3', 3, new byte[] {1, 2, 1, 2, 2, 1, 2, 1});
			windowCache['4'] = new GroupStream('4', 4, new byte[] {1, 2, 2, 1, 1, 2, 1, 2});
			windowCache['5'] = new GroupStream('5', 5, new byte[] {1, 2, 2, 1, 1, 2, 2, 1});
			windowCache['6'] = new GroupStream('6', 6, new byte[] {1, 2, 2, 1, 2, 1, 1, 2});
			windowCache['7'] = new GroupStream('7', 7, new byte[] {1, 2, 2, 1, 2, 1, 2, 1});
			windowCache['8'] = new GroupStream('8', 8, new byte[] {2, 1, 1, 2, 1, 2, 1, 2});
			windowCache['9'] = new GroupStream('9', 9, new byte[] {2, 1, 1, 2, 1, 2, 2, 1});
			windowCache['\u00FE'] = new GroupStream('\u00FE', 0, new byte[] {2, 1});
			windowCache['\u00FF'] = new GroupStream('\u00FF', 0, new byte[] {1, 2, 1});
		}

		/// <summary>
		/// Returns null when enableCheckSum is false. Initialize sets it to true.
		/// </summary>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum == true)
			{
				char[] checkSumString = new char[1];
				int checkSumSum = 0;
				int currentWeight = 2;
				// Walks from the rightmost digit with weights 2 through 7, wrapping back to 2
				// after 7. For 1234 the sum is 4*2 + 3*3 + 2*4 + 1*5 = 30.
				for (int index = data.Length - 1; index >= 0; index--)
				{
					int currentDigit = data[index] - 48;
					checkSumSum += currentDigit * currentWeight;
					currentWeight++;
					if (currentWeight > 7)
					{
						currentWeight = 2;
					}
				}
				// With 30 % 11 = 8 the symbol is 11 - 8 = 3. A remainder of 1 yields the two
				// symbols '1' and '0', because 11 - 1 = 10 has no single digit.
				if (checkSumSum % 11 == 0)
				{
					checkSumString[0] = '0';
				}
				else if (checkSumSum % 11 == 1)
				{
					checkSumString = new char[] {'1', '0'};
				}
				else
				{
					checkSumString[0] = (char)(48 + (11 - (checkSumSum % 11)));
				}
				return checkSumString;
			}
			return null;
		}

	}

}
