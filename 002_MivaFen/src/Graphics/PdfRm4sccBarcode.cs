/*
 * Describes the Royal Mail 4-State Customer Code on top of the postal barcode base. Initialize
 * fills the inherited symbol table with four-entry patterns for the digits and capital letters,
 * adds '(' and ')' as start and stop, and builds a six-by-six check table. Each character's value
 * packs a row in its high byte and a column in its low byte. GetCheckSumSymbols adds up rows and
 * columns over the data, reduces both mod 6 and reads the check character from the table, so it
 * relies on Initialize having run.
 */
using System;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents barcode Royal-Mail 4-State Customer Code.
	/// </summary>
	public class PdfRm4sccBarcode : PdfPostalBarcode
	{
		/// <summary>
		/// Six rows of six check characters indexed [row][col]; it stays null until Initialize
		/// builds it.
		/// </summary>
		private char[][] checkSumTable;
		

		/// <summary>
		/// Initializes new instance of <see cref="PdfRm4sccBarcode"/> class.
		/// </summary>
		public PdfRm4sccBarcode()
		{
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfRm4sccBarcode"/> class.
		/// </summary>
		/// <param name="data">Data to encode.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="data"/> is not valid or contains invalid symbols.</exception>
		public PdfRm4sccBarcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Performs barcode initialization.
		/// </summary>
		protected override void Initialize()
		{
			// Runs first so the start, stop, checksum and symbol settings below replace whatever
			// the postal base sets.
			base.Initialize();
			startSymbol = '(';
			stopSymbol = ')';
			enableCheckSum = true;
			allowedSymbols = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

			// Entry [r][c] is the character whose value below is r × 256 + c, so the table inverts
			// the packing. For example, '0' has 257 = 1 × 256 + 1 and sits at [1][1], and 'Z' has
			// 0 and sits at [0][0].
			checkSumTable = new char[6][]
			{
					new char[]
					{
						'Z',
						'U',
						'V',
						'W',
						'X',
						'Y'
					},
					new char[]
					{
						'5',
						'0',
						'1',
						'2',
						'3',
						'4'
					},
					new char[]
					{
						'B',
						'6',
						'7',
						'8',
						'9',
						'A'
					},
					new char[]
					{
						'H',
						'C',
						'D',
						'E',
						'F',
						'G'
					},
					new char[]
					{
						'N',
						'I',
						'J',
						'K',
						'L',
						'M'
					},
					new char[]
					{
						'T',
						'O',
						'P',
						'Q',
						'R',
						'S'
					}
			};

			// Characters come in runs of six that share one row, and '0' to '5' take row 1. Within
			// each run the columns go 1 to 5 and the sixth character takes column 0, as '5' does
			// with 256.
			symbolBars['0'] = new FixedWidthBarcodeCharacter('0', 257, new byte[]
			{
			    0, 0, 2, 2
			});
            symbolBars['1'] = new FixedWidthBarcodeCharacter('1', 258, new byte[]
            {
                0, 6, 3, 2
            });
            symbolBars['2'] = new FixedWidthBarcodeCharacter('2', 259, new byte[]
            {
                0, 6, 2, 3
            });
            symbolBars['3'] = new FixedWidthBarcodeCharacter('3', 260, new byte[]
            {
                6, 0, 3, 2
            });
            symbolBars['4'] = new FixedWidthBarcodeCharacter('4', 261, new byte[]
            {
                6, 0, 2, 3
            });
            symbolBars['5'] = new FixedWidthBarcodeCharacter('5', 256, new byte[]
            {
                6, 6, 3, 3
            });
            // '6' to 'B' take row 2, with values 513 to 517 and then 512.
            symbolBars['6'] = new FixedWidthBarcodeCharacter('6', 513, new byte[]
            {
                0, 3, 6, 2
            });
            symbolBars['7'] = new FixedWidthBarcodeCharacter('7', 514, new byte[]
            {
                0, 2, 0, 2
            });
            symbolBars['8'] = new FixedWidthBarcodeCharacter('8', 515, new byte[]
            {
                0, 2, 6, 3
            });
            symbolBars['9'] = new FixedWidthBarcodeCharacter('9', 516, new byte[]
            {
                6, 3, 0, 2
            });
            symbolBars['A'] = new FixedWidthBarcodeCharacter('A', 517, new byte[]
            {
                6, 3, 6, 3
            });
            symbolBars['B'] = new FixedWidthBarcodeCharacter('B', 512, new byte[]
            {
                6, 2, 0, 3
            });
            // 'C' to 'H' take row 3.
            symbolBars['C'] = new FixedWidthBarcodeCharacter('C', 769, new byte[]
            {
                0, 3, 2, 6
            });
            symbolBars['D'] = new FixedWidthBarcodeCharacter('D', 770, new byte[]
            {
                0, 2, 3, 6
            });
            symbolBars['E'] = new FixedWidthBarcodeCharacter('E', 771, new byte[]
            {
                0, 2, 2, 0
            });
            symbolBars['F'] = new FixedWidthBarcodeCharacter('F', 772, new byte[]
            {
                6, 3, 3, 6
            });
            symbolBars['G'] = new FixedWidthBarcodeCharacter('G', 773, new byte[]
            {
                6, 3, 2, 0
            });
            symbolBars['H'] = new FixedWidthBarcodeCharacter('H', 768, new byte[]
            {
                6, 2, 3, 0
            });
            // 'I' to 'N' take row 4.
            symbolBars['I'] = new FixedWidthBarcodeCharacter('I', 1025, new byte[]
            {
                3, 0, 6, 2
            });
            symbolBars['J'] = new FixedWidthBarcodeCharacter('J', 1026, new byte[]
            {
                3, 6, 0, 2
            });
            symbolBars['K'] = new FixedWidthBarcodeCharacter('K', 1027, new byte[]
            {
                3, 6, 6, 3
            });
            symbolBars['L'] = new FixedWidthBarcodeCharacter('L', 1028, new byte[]
            {
                2, 0, 0, 2
            });
            symbolBars['M'] = new FixedWidthBarcodeCharacter('M', 1029, new byte[]
            {
                2, 0, 6, 3
            });
            symbolBars['N'] = new FixedWidthBarcodeCharacter('N', 1024, new byte[]
            {
                2, 6, 0, 3
            });
            // 'O' to 'T' take row 5.
            symbolBars['O'] = new FixedWidthBarcodeCharacter('O', 1281, new byte[]
            {
                3, 0, 2, 6
            });
            symbolBars['P'] = new FixedWidthBarcodeCharacter('P', 1282, new byte[]
            {
                3, 6, 3, 6
            });
            symbolBars['Q'] = new FixedWidthBarcodeCharacter('Q', 1283, new byte[]
            {
                3, 6, 2, 0
            });
            symbolBars['R'] = new FixedWidthBarcodeCharacter('R', 1284, new byte[]
            {
                2, 0, 3, 6
            });
            symbolBars['S'] = new FixedWidthBarcodeCharacter('S', 1285, new byte[]
            {
                2, 0, 2, 0
            });
            symbolBars['T'] = new FixedWidthBarcodeCharacter('T', 1280, new byte[]
            {
                2, 6, 3, 0
            });
            // 'U' to 'Z' take row 0, so their values are just the column, 1 to 5 and then 0.
            symbolBars['U'] = new FixedWidthBarcodeCharacter('U', 1, new byte[]
            {
                3, 3, 6, 6
            });
            symbolBars['V'] = new FixedWidthBarcodeCharacter('V', 2, new byte[]
            {
                3, 2, 0, 6
            });
            symbolBars['W'] = new FixedWidthBarcodeCharacter('W', 3, new byte[]
            {
                3, 2, 6, 0
            });
            symbolBars['X'] = new FixedWidthBarcodeCharacter('X', 4, new byte[]
            {
                2, 3, 0, 6
            });
            symbolBars['Y'] = new FixedWidthBarcodeCharacter('Y', 5, new byte[]
            {
                2, 3, 6, 0
            });
            symbolBars['Z'] = new FixedWidthBarcodeCharacter('Z', 0, new byte[]
            {
                2, 2, 0, 0
            });
            // The start and stop entries have one-entry patterns and value 0, which would add
            // nothing to either sum.
            symbolBars['('] = new FixedWidthBarcodeCharacter('(', 0, new byte[]
            {
                3
            });
            symbolBars[')'] = new FixedWidthBarcodeCharacter(')', 0, new byte[]
            {
                2
            });
        }

        /// <summary>
        /// Returns string containing symbols related to checksum.
        /// </summary>
        /// <returns>String containing checksum symbols or null if checksum is disabled or not required.</returns>
        protected internal override char[] GetCheckSumSymbols()
		{
			// With the checksum disabled the method returns null.
			if (enableCheckSum)
			{
				var result = new char[1];
				var row = 0;
				var col = 0;
				for (var i = 0; i < data.Length; i++)
				{
					// Every allowed symbol was given a FixedWidthBarcodeCharacter in Initialize,
					// so the cast holds as long as data contains only those symbols.
					FixedWidthBarcodeCharacter box = (FixedWidthBarcodeCharacter) symbolBars[data[i]];
					// The high byte is the row and the low byte is the column. For data "1A", '1'
					// is 258 (row 1, col 2) and 'A' is 517 (row 2, col 5), which gives row 3 and
					// col 7.
					row += box.Value >> 8;
					col += box.Value & 0xFF;
				}
				// Mod 6 brings both sums into 0 to 5, the bounds of the table, so the "1A" example
				// becomes row 3, col 1, and checkSumTable[3][1] is 'C'. Both sums start at zero
				// and only grow, so they are never negative.
				row = row % 6;
				col = col % 6;
				result[0] = checkSumTable[row][col];
				return result;
			}
			return null;
		}
	}
}
