/*
 * Defines PLANET on the postal barcode base for 12 or 14 digits between '*' start and stop
 * symbols. Each digit maps to a five-element entry, and one check digit brings the digit sum to a
 * multiple of ten.
 */
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides method to generate PLANET barcode.
	/// </summary>
	public class PdfPlanetBarcode : PdfPostalBarcode
	{
		public PdfPlanetBarcode ()
		{
		}

		public PdfPlanetBarcode (string data) : base (data)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			// Start and stop share the single '*' entry registered last.
			startSymbol = (stopSymbol = '*');
			enableCheckSum = true;
			allowedSymbols = "0123456789";
			requiredLength = new int[] {12, 14};
			 // Entries are built as ClientDictionary and stored through a GroupStream cast.
			 windowCache['0'] = (GroupStream)new ClientDictionary('0', 0, new byte[] {1, 1, 2, 2, 2});
			windowCache['1'] = (GroupStream)new ClientDictionary('1', 1, new byte[] {2, 2, 2, 1, 1});
			windowCache['2'] = (GroupStream)new ClientDictionary('2', 2, new byte[] {2, 2, 1, 2, 1});
			windowCache['3'] = (GroupStream)new ClientDictionary('3', 3, new byte[] {2, 2, 1, 1, 2});
			windowCache['4'] = (GroupStream)new ClientDictionary('4', 4, new byte[] {2, 1, 2, 2, 1});
			windowCache['5'] = (GroupStream)new ClientDictionary('5', 5, new byte[] {2, 1, 2, 1, 2});
			windowCache['6'] = (GroupStream)new ClientDictionary('6', 6, new byte[] {2, 1, 1, 2, 2});
			windowCache['7'] = (GroupStream)new ClientDictionary('7', 7, new byte[] {1, 2, 2, 2, 1});
			windowCache['8'] = (GroupStream)new ClientDictionary('8', 8, new byte[] {1, 2, 2, 1, 2});
			windowCache['9'] = (GroupStream)new ClientDictionary('9', 9, new byte[] {1, 2, 1, 2, 2});
			windowCache['*'] = (GroupStream)new ClientDictionary('*', 0, new byte[] {2});

		}

		/// <summary>
		/// Returns null when enableCheckSum is false. Otherwise it sums the digit values, and loop
		/// order does not change the result. For 12345 the sum is 15, the remainder 5 and the check
		/// digit 10 - 5 = 5.
		/// </summary>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum == true)
			{
				char[] checkSumSymbols = new char[1];
				int checkSumSum = 0;
				for (int i = data.Length - 1; i >= 0; i--)
				{
					int value = data[i] - 48;
					checkSumSum += value;
				}
				// Without this branch a remainder of 0 would produce (char)58, the character after
				// '9'.
				if (checkSumSum % 10 == 0)
				{
					checkSumSymbols[0] = '0';
				}
				else
				{
					checkSumSymbols[0] = (char)(48 + (10 - (checkSumSum % 10)));
				}
				return checkSumSymbols;
			}
			return null;
		}
	}

}
