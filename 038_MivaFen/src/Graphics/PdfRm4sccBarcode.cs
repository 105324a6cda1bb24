/*
 * Defines RM4SCC for uppercase letters and digits, with '(' and ')' as start and stop and a check
 * symbol drawn from a 6 by 6 table. Each cache value packs a row in its high byte and a column in
 * its low byte. GetCheckSumSymbols sums rows and columns separately over the data, reduces each
 * modulo 6 and reads that table cell. PdfKixBarcode reuses this setup without start, stop or check
 * symbol.
 */
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides method to generate RM4SCC barcodes.
	/// </summary>
	public class PdfRm4sccBarcode : PdfPostalBarcode
	{
		/// <summary>
		/// Indexed [row][column]. Each cell holds the symbol whose cache value is row * 256 +
		/// column, so 'Z' (0) sits at [0][0] and '0' (257) at [1][1]. Changing one table without
		/// the other breaks the check symbol.
		/// </summary>
		private char[][] checkSumTable;

		public PdfRm4sccBarcode ()
		{
		}

		public PdfRm4sccBarcode (string data) : base (data)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			startSymbol = '(';
			stopSymbol = ')';
			enableCheckSum = true;
			allowedSymbols = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890";
			checkSumTable = new char[6][];
			checkSumTable[0] = new char[] {'Z', 'U', 'V', 'W', 'X', 'Y'};
			checkSumTable[1] = new char[] {'5', '0', '1', '2', '3', '4'};
			checkSumTable[2] = new char[] {'B', '6', '7', '8', '9', 'A'};
			checkSumTable[3] = new char[] {'H', 'C', 'D', 'E', 'F', 'G'};
			checkSumTable[4] = new char[] {'N', 'I', 'J', 'K', 'L', 'M'};
			checkSumTable[5] = new char[] {'T', 'O', 'P', 'Q', 'R', 'S'};
			// The second argument packs row and column: 517 for 'A' is 2 * 256 + 5, so row 2 and
			// column 5. The letters U to Z all fall in row 0.
			windowCache['0'] = (GroupStream)new ClientDictionary('0', 257, new byte[] {0, 0, 2, 2});
			windowCache['1'] = (GroupStream)new ClientDictionary('1', 258, new byte[] {0, 6, 3, 2});
			windowCache['2'] = (GroupStream)new ClientDictionary('2', 259, new byte[] {0, 6, 2, 3});
			windowCache['3'] = (GroupStream)new ClientDictionary('3', 260, new byte[] {6, 0, 3, 2});
			windowCache['4'] = (GroupStream)new ClientDictionary('4', 261, new byte[] {6, 0, 2, 3});
			windowCache['5'] = (GroupStream)new ClientDictionary('5', 256, new byte[] {6, 6, 3, 3});
			windowCache['6'] = (GroupStream)new ClientDictionary('6', 513, new byte[] {0, 3, 6, 2});
			windowCache['7'] = (GroupStream)new ClientDictionary('7', 514, new byte[] {0, 2, 0, 2});
			windowCache['8'] = (GroupStream)new ClientDictionary('8', 515, new byte[] {0, 2, 6, 3});
			windowCache['9'] = (GroupStream)new ClientDictionary('9', 516, new byte[] {6, 3, 0, 2});
			windowCache['A'] = (GroupStream)new ClientDictionary('A', 517, new byte[] {6, 3, 6, 3});
			windowCache['B'] = (GroupStream)new ClientDictionary('B', 512, new byte[] {6, 2, 0, 3});
			windowCache['C'] = (GroupStream)new ClientDictionary('C', 769, new byte[] {0, 3, 2, 6});
			windowCache['D'] = (GroupStream)new ClientDictionary('D', 770, new byte[] {0, 2, 3, 6});
			windowCache['E'] = (GroupStream)new ClientDictionary('E', 771, new byte[] {0, 2, 2, 0});
			windowCache['F'] = (GroupStream)new ClientDictionary('F', 772, new byte[] {6, 3, 3, 6});
			windowCache['G'] = (GroupStream)new ClientDictionary('G', 773, new byte[] {6, 3, 2, 0});
			windowCache['H'] = (GroupStream)new ClientDictionary('H', 768, new byte[] {6, 2, 3, 0});
			windowCache['I'] = (GroupStream)new ClientDictionary('I', 1025, new byte[] {3, 0, 6, 2});
			windowCache['J'] = (GroupStream)new ClientDictionary('J', 1026, new byte[] {3, 6, 0, 2});
			windowCache['K'] = (GroupStream)new ClientDictionary('K', 1027, new byte[] {3, 6, 6, 3});
			windowCache['L'] = (GroupStream)new ClientDictionary('L', 1028, new byte[] {2, 0, 0, 2});
			windowCache['M'] = (GroupStream)new ClientDictionary('M', 1029, new byte[] {2, 0, 6, 3});
			windowCache['N'] = (GroupStream)new ClientDictionary('N', 1024, new byte[] {2, 6, 0, 3});
			windowCache['O'] = (GroupStream)new ClientDictionary('O', 1281, new byte[] {3, 0, 2, 6});
			windowCache['P'] = (GroupStream)new ClientDictionary('P', 1282, new byte[] {3, 6, 3, 6});
			windowCache['Q'] = (GroupStream)new ClientDictionary('Q', 1283, new byte[] {3, 6, 2, 0});
			windowCache['R'] = (GroupStream)new ClientDictionary('R', 1284, new byte[] {2, 0, 3, 6});
			windowCache['S'] = (GroupStream)new ClientDictionary('S', 1285, new byte[] {2, 0, 2, 0});
			windowCache['T'] = (GroupStream)new ClientDictionary('T', 1280, new byte[] {2, 6, 3, 0});
			windowCache['U'] = (GroupStream)new ClientDictionary('U', 1, new byte[] {3, 3, 6, 6});
			windowCache['V'] = (GroupStream)new ClientDictionary('V', 2, new byte[] {3, 2, 0, 6});
			windowCache['W'] = (GroupStream)new ClientDictionary('W', 3, new byte[] {3, 2, 6, 0});
			windowCache['X'] = (GroupStream)new ClientDictionary('X', 4, new byte[] {2, 3, 0, 6});
			windowCache['Y'] = (GroupStream)new ClientDictionary('Y', 5, new byte[] {2, 3, 6, 0});
			windowCache['Z'] = (GroupStream)new ClientDictionary('Z', 0, new byte[] {2, 2, 0, 0});
			// Start and stop entries carry value 0 and are not in allowedSymbols.
			windowCache['('] = (GroupStream)new ClientDictionary('(', 0, new byte[] {3});
			windowCache[')'] = (GroupStream)new ClientDictionary(')', 0, new byte[] {2});
		}

		/// <summary>
		/// Returns null when enableCheckSum is false; Initialize sets it to true.
		/// </summary>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum == true)
			{
				char[] checkSumSymbols = new char[1];
				int checkSumRow = 0;
				int checkSumColumn = 0;
				// Every data character needs an entry in windowCache, and the cast to
				// ClientDictionary matches how Initialize stores the entries.
				for (int i = 0; i < data.Length; i++)
				{
					ClientDictionary charInfo = (ClientDictionary)windowCache[data[i]];
					checkSumRow = checkSumRow + (charInfo.ChangeNode >> 8);
					checkSumColumn = checkSumColumn + (charInfo.ChangeNode & 255);
				}
				// Only the sums modulo 6 matter. For AB the rows give 2 + 2 = 4 and the columns 5
				// + 0 = 5, selecting [4][5], which is 'M'.
				checkSumRow = checkSumRow % 6;
				checkSumColumn = checkSumColumn % 6;
				checkSumSymbols[0] = checkSumTable[checkSumRow][checkSumColumn];
				return checkSumSymbols;
			}
			return null;
		}

	}

}
