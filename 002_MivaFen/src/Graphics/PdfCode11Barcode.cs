/*
 * Configures a Code 11-style barcode: '*' starts and stops the symbol, data is limited to digits
 * and '-', and a checksum is on by default. GetCheckSumSymbols computes one or two check
 * characters from each symbol's Value, and GetBarcodeSymbols encodes them after the data.
 */
namespace MivaFen.Graphics
{
	public class PdfCode11Barcode : Pdf1DBarcode
	{
		public PdfCode11Barcode() { ; }

		public PdfCode11Barcode(string data) : base(data) { ; }

		protected override void Initialize()
		{
			startSymbol = '*';
			stopSymbol = '*';
			allowedSymbols = "0123456789-";
			// Set in Initialize, so it replaces the base default of false.
			enableCheckSum = true;
		
			// Values 0 to 10 feed the weighted checksum; '*' also has Value 0.
			symbolBars['0'] = new MivaFen.NetCore.BarcodeCharacter('0', 0, new byte[]{1, 1, 1, 1, 2});
			symbolBars['1'] = new MivaFen.NetCore.BarcodeCharacter('1', 1, new byte[]{2, 1, 1, 1, 2});
			symbolBars['2'] = new MivaFen.NetCore.BarcodeCharacter('2', 2, new byte[]{1, 2, 1, 1, 2});
			symbolBars['3'] = new MivaFen.NetCore.BarcodeCharacter('3', 3, new byte[]{2, 2, 1, 1, 1});
			symbolBars['4'] = new MivaFen.NetCore.BarcodeCharacter('4', 4, new byte[]{1, 1, 2, 1, 2});
			symbolBars['5'] = new MivaFen.NetCore.BarcodeCharacter('5', 5, new byte[]{2, 1, 2, 1, 1});
			symbolBars['6'] = new MivaFen.NetCore.BarcodeCharacter('6', 6, new byte[]{1, 2, 2, 1, 1});
			symbolBars['7'] = new MivaFen.NetCore.BarcodeCharacter('7', 7, new byte[]{1, 1, 1, 2, 2});
			symbolBars['8'] = new MivaFen.NetCore.BarcodeCharacter('8', 8, new byte[]{2, 1, 1, 2, 1});
			symbolBars['9'] = new MivaFen.NetCore.BarcodeCharacter('9', 9, new byte[]{2, 1, 1, 1, 1});
			symbolBars['-'] = new MivaFen.NetCore.BarcodeCharacter('-', 10, new byte[]{1, 1, 2, 1, 1});
			symbolBars['*'] = new MivaFen.NetCore.BarcodeCharacter('*', 0, new byte[]{1, 1, 2, 2, 1});
		}

		protected internal override char[] GetCheckSumSymbols()
		{
			// Returns null when disabled, so nothing is appended.
			if (enableCheckSum)
			{
				char checkSymbolC = (char) 0;
				char checkSymbolK = (char) 0;
				int checkValue = 0;
				string calcData = data;

				int dataLength = calcData.Length;
				int i;
				MivaFen.NetCore.BarcodeCharacter pattern;
				for (i = 0; i < dataLength; i++)
				{
					// Weights run 1 to 10 counting from the rightmost character, then repeat.
					// Example "123": 1×3 + 2×2 + 3×1 = 10, and 10 mod 11 = 10 maps to '-'.
					int weight = (dataLength - i) % 10;
					if (weight == 0)
					{
						weight = 10;
					}

					// Data has passed ValidateData, so each character has a pattern.
					pattern = symbolBars[calcData[i]];
					if (pattern != null)
					{
						checkValue += pattern.Value * weight;
					}
				}

				checkValue = checkValue % 11;
				checkSymbolC = GetSymbolByValue(checkValue);

				if (checkSymbolC != (char) 0)
				{
					calcData += checkSymbolC.ToString();
				}

				// The second check character (K) is computed only when the data plus C reaches 10
				// characters, with weights 1 to 9 over that string, C included.
				if (calcData.Length >= 10)
				{
					checkValue = 0;
					dataLength = calcData.Length;
					int j;
					MivaFen.NetCore.BarcodeCharacter pattern2;
					for (j = 0; j < dataLength; j++)
					{
						int weight2 = (dataLength - j) % 9;
						if (weight2 == 0)
						{
							weight2 = 9;
						}

						pattern2 = symbolBars[calcData[j]];
						if (pattern2 != null)
						{
							checkValue += pattern2.Value * weight2;
						}
					}

					checkValue = checkValue % 11;
					checkSymbolK = GetSymbolByValue(checkValue);
				}

				int size = 1;
				if (checkSymbolK != (char) 0)
				{
					size++;
				}

				// One or two symbols: C, then K when present.
				char[] symbols = new char[size];
				symbols[0] = checkSymbolC;
				if (checkSymbolK != (char) 0)
				{
					symbols[1] = checkSymbolK;
				}

				return symbols;
			}

			return null;
		}
	}
}
