using System.Text;
#if !WinRT && !WIN8
using System.Drawing;
using System.Drawing.Drawing2D;
#endif
using MivaFen.Win;

namespace MivaFen.Graphics
{
	/// <summary>
	/// This class represents one dimensional Interleaved 2 of 5 type barcode.
	/// </summary>
	public class PdfCode25InterleavedBarcode : PdfCode25Barcode
	{
		/// <summary>
		/// Initializes a new instance of the PdfCode25InterleavedBarcode class.
		/// </summary>
		public PdfCode25InterleavedBarcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfCode25InterleavedBarcode class and sets the Data property.
		/// </summary>
		/// <param name="data">The value of Data property.</param>
		public PdfCode25InterleavedBarcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Initializes a new instance of PdfCode25InterleavedBarcode class.
		/// </summary>
		protected override void Initialize()
		{
			startSymbol = 'þ';
			stopSymbol = 'ÿ';
			allowedSymbols = "0123456789";
			intercharacterGapSize = 0d;
			wideToNarrowRatio = 3d;

			activeLock['\x00'] = new ComponentSet('\x00', 0, new byte[] { 1, 1, 1, 1, 2, 2, 2, 2, 1, 1 });
			activeLock['\x01'] = new ComponentSet('\x01', 1, new byte[] { 1, 2, 1, 1, 2, 1, 2, 1, 1, 2 });
			activeLock['\x02'] = new ComponentSet('\x02', 2, new byte[] { 1, 1, 1, 2, 2, 1, 2, 1, 1, 2 });
			activeLock['\x03'] = new ComponentSet('\x03', 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1, 1, 1 });
			activeLock['\x04'] = new ComponentSet('\x04', 4, new byte[] { 1, 1, 1, 1, 2, 2, 2, 1, 1, 2 });
			activeLock['\x05'] = new ComponentSet('\x05', 5, new byte[] { 1, 2, 1, 1, 2, 2, 2, 1, 1, 1 });
			activeLock['\x06'] = new ComponentSet('\x06', 6, new byte[] { 1, 1, 1, 2, 2, 2, 2, 1, 1, 1 });
			activeLock['\x07'] = new ComponentSet('\x07', 7, new byte[] { 1, 1, 1, 1, 2, 1, 2, 2, 1, 2 });
			activeLock['\x08'] = new ComponentSet('\x08', 8, new byte[] { 1, 2, 1, 1, 2, 1, 2, 2, 1, 1 });
			activeLock['\x09'] = new ComponentSet('\x09', 9, new byte[] { 1, 1, 1, 2, 2, 1, 2, 2, 1, 1 });
			activeLock['\x0a'] = new ComponentSet('\x0a', 10, new byte[] { 2, 1, 1, 1, 1, 2, 1, 2, 2, 1 });
			activeLock['\x0b'] = new ComponentSet('\x0b', 11, new byte[] { 2, 2, 1, 1, 1, 1, 1, 1, 2, 2 });
			activeLock['\x0c'] = new ComponentSet('\x0c', 12, new byte[] { 2, 1, 1, 2, 1, 1, 1, 1, 2, 2 });
			activeLock['\x0d'] = new ComponentSet('\x0d', 13, new byte[] { 2, 2, 1, 2, 1, 1, 1, 1, 2, 1 });
			activeLock['\x0e'] = new ComponentSet('\x0e', 14, new byte[] { 2, 1, 1, 1, 1, 2, 1, 1, 2, 2 });
			activeLock['\x0f'] = new ComponentSet('\x0f', 15, new byte[] { 2, 2, 1, 1, 1, 2, 1, 1, 2, 1 });
			activeLock['\x10'] = new ComponentSet('\x10', 16, new byte[] { 2, 1, 1, 2, 1, 2, 1, 1, 2, 1 });
			activeLock['\x11'] = new ComponentSet('\x11', 17, new byte[] { 2, 1, 1, 1, 1, 1, 1, 2, 2, 2 });
			activeLock['\x12'] = new ComponentSet('\x12', 18, new byte[] { 2, 2, 1, 1, 1, 1, 1, 2, 2, 1 });
			activeLock['\x13'] = new ComponentSet('\x13', 19, new byte[] { 2, 1, 1, 2, 1, 1, 1, 2, 2, 1 });
			activeLock['\x14'] = new ComponentSet('\x14', 20, new byte[] { 1, 1, 2, 1, 1, 2, 1, 2, 2, 1 });
			activeLock['\x15'] = new ComponentSet('\x15', 21, new byte[] { 1, 2, 2, 1, 1, 1, 1, 1, 2, 2 });
			activeLock['\x16'] = new ComponentSet('\x16', 22, new byte[] { 1, 1, 2, 2, 1, 1, 1, 1, 2, 2 });
			activeLock['\x17'] = new ComponentSet('\x17', 23, new byte[] { 1, 2, 2, 2, 1, 1, 1, 1, 2, 1 });
			activeLock['\x18'] = new ComponentSet('\x18', 24, new byte[] { 1, 1, 2, 1, 1, 2, 1, 1, 2, 2 });
			activeLock['\x19'] = new ComponentSet('\x19', 25, new byte[] { 1, 2, 2, 1, 1, 2, 1, 1, 2, 1 });
			activeLock['\x1a'] = new ComponentSet('\x1a', 26, new byte[] { 1, 1, 2, 2, 1, 2, 1, 1, 2, 1 });
			activeLock['\x1b'] = new ComponentSet('\x1b', 27, new byte[] { 1, 1, 2, 1, 1, 1, 1, 2, 2, 2 });
			activeLock['\x1c'] = new ComponentSet('\x1c', 28, new byte[] { 1, 2, 2, 1, 1, 1, 1, 2, 2, 1 });
			activeLock['\x1d'] = new ComponentSet('\x1d', 29, new byte[] { 1, 1, 2, 2, 1, 1, 1, 2, 2, 1 });
			activeLock['\x1e'] = new ComponentSet('\x1e', 30, new byte[] { 2, 1, 2, 1, 1, 2, 1, 2, 1, 1 });
			activeLock['\x1f'] = new ComponentSet('\x1f', 31, new byte[] { 2, 2, 2, 1, 1, 1, 1, 1, 1, 2 });
			activeLock[' '] = new ComponentSet(' ', 32, new byte[] { 2, 1, 2, 2, 1, 1, 1, 1, 1, 2 });
			activeLock['!'] = new ComponentSet('!', 33, new byte[] { 2, 2, 2, 2, 1, 1, 1, 1, 1, 1 });
			activeLock['"'] = new ComponentSet('"', 34, new byte[] { 2, 1, 2, 1, 1, 2, 1, 1, 1, 2 });
			activeLock['#'] = new ComponentSet('#', 35, new byte[] { 2, 2, 2, 1, 1, 2, 1, 1, 1, 1 });
			activeLock['$'] = new ComponentSet('$', 36, new byte[] { 2, 1, 2, 2, 1, 2, 1, 1, 1, 1 });
			activeLock['%'] = new ComponentSet('%', 37, new byte[] { 2, 1, 2, 1, 1, 1, 1, 2, 1, 2 });
			activeLock['&'] = new ComponentSet('&', 38, new byte[] { 2, 2, 2, 1, 1, 1, 1, 2, 1, 1 });
			activeLock['\''] = new ComponentSet('\'', 39, new byte[] { 2, 1, 2, 2, 1, 1, 1, 2, 1, 1 });
			activeLock['('] = new ComponentSet('(', 40, new byte[] { 1, 1, 1, 1, 2, 2, 1, 2, 2, 1 });
			activeLock[')'] = new ComponentSet(')', 41, new byte[] { 1, 2, 1, 1, 2, 1, 1, 1, 2, 2 });
			activeLock['*'] = new ComponentSet('*', 42, new byte[] { 1, 1, 1, 2, 2, 1, 1, 1, 2, 2 });
			activeLock['+'] = new ComponentSet('+', 43, new byte[] { 1, 2, 1, 2, 2, 1, 1, 1, 2, 1 });
			activeLock[','] = new ComponentSet(',', 44, new byte[] { 1, 1, 1, 1, 2, 2, 1, 1, 2, 2 });
			activeLock['-'] = new ComponentSet('-', 45, new byte[] { 1, 2, 1, 1, 2, 2, 1, 1, 2, 1 });
			activeLock['.'] = new ComponentSet('.', 46, new byte[] { 1, 1, 1, 2, 2, 2, 1, 1, 2, 1 });
			activeLock['/'] = new ComponentSet('/', 47, new byte[] { 1, 1, 1, 1, 2, 1, 1, 2, 2, 2 });
			activeLock['0'] = new ComponentSet('0', 48, new byte[] { 1, 2, 1, 1, 2, 1, 1, 2, 2, 1 });
			activeLock['1'] = new ComponentSet('1', 49, new byte[] { 1, 1, 1, 2, 2, 1, 1, 2, 2, 1 });
			activeLock['2'] = new ComponentSet('2', 50, new byte[] { 2, 1, 1, 1, 2, 2, 1, 2, 1, 1 });
			activeLock['3'] = new ComponentSet('3', 51, new byte[] { 2, 2, 1, 1, 2, 1, 1, 1, 1, 2 });
			activeLock['4'] = new ComponentSet('4', 52, new byte[] { 2, 1, 1, 2, 2, 1, 1, 1, 1, 2 });
			activeLock['5'] = new ComponentSet('5', 53, new byte[] { 2, 2, 1, 2, 2, 1, 1, 1, 1, 1 });
			activeLock['6'] = new ComponentSet('6', 54, new byte[] { 2, 1, 1, 1, 2, 2, 1, 1, 1, 2 });
			activeLock['7'] = new ComponentSet('7', 55, new byte[] { 2, 2, 1, 1, 2, 2, 1, 1, 1, 1 });
			activeLock['8'] = new ComponentSet('8', 56, new byte[] { 2, 1, 1, 2, 2, 2, 1, 1, 1, 1 });
			activeLock['9'] = new ComponentSet('9', 57, new byte[] { 2, 1, 1, 1, 2, 1, 1, 2, 1, 2 });
			activeLock[':'] = new ComponentSet(':', 58, new byte[] { 2, 2, 1, 1, 2, 1, 1, 2, 1, 1 });
			activeLock[';'] = new ComponentSet(';', 59, new byte[] { 2, 1, 1, 2, 2, 1, 1, 2, 1, 1 });
			activeLock['<'] = new ComponentSet('<', 60, new byte[] { 1, 1, 2, 1, 2, 2, 1, 2, 1, 1 });
			activeLock['='] = new ComponentSet('=', 61, new byte[] { 1, 2, 2, 1, 2, 1, 1, 1, 1, 2 });
			activeLock['>'] = new ComponentSet('>', 62, new byte[] { 1, 1, 2, 2, 2, 1, 1, 1, 1, 2 });
			activeLock['?'] = new ComponentSet('?', 63, new byte[] { 1, 2, 2, 2, 2, 1, 1, 1, 1, 1 });
			activeLock['@'] = new ComponentSet('@', 64, new byte[] { 1, 1, 2, 1, 2, 2, 1, 1, 1, 2 });
			activeLock['A'] = new ComponentSet('A', 65, new byte[] { 1, 2, 2, 1, 2, 2, 1, 1, 1, 1 });
			activeLock['B'] = new ComponentSet('B', 66, new byte[] { 1, 1, 2, 2, 2, 2, 1, 1, 1, 1 });
			activeLock['C'] = new ComponentSet('C', 67, new byte[] { 1, 1, 2, 1, 2, 1, 1, 2, 1, 2 });
			activeLock['D'] = new ComponentSet('D', 68, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2, 1, 1 });
			activeLock['E'] = new ComponentSet('E', 69, new byte[] { 1, 1, 2, 2, 2, 1, 1, 2, 1, 1 });
			activeLock['F'] = new ComponentSet('F', 70, new byte[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 1 });
			activeLock['G'] = new ComponentSet('G', 71, new byte[] { 1, 2, 1, 1, 1, 1, 2, 1, 2, 2 });
			activeLock['H'] = new ComponentSet('H', 72, new byte[] { 1, 1, 1, 2, 1, 1, 2, 1, 2, 2 });
			activeLock['I'] = new ComponentSet('I', 73, new byte[] { 1, 2, 1, 2, 1, 1, 2, 1, 2, 1 });
			activeLock['J'] = new ComponentSet('J', 74, new byte[] { 1, 1, 1, 1, 1, 2, 2, 1, 2, 2 });
			activeLock['K'] = new ComponentSet('K', 75, new byte[] { 1, 2, 1, 1, 1, 2, 2, 1, 2, 1 });
			activeLock['L'] = new ComponentSet('L', 76, new byte[] { 1, 1, 1, 2, 1, 2, 2, 1, 2, 1 });
			activeLock['M'] = new ComponentSet('M', 77, new byte[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 });
			activeLock['N'] = new ComponentSet('N', 78, new byte[] { 1, 2, 1, 1, 1, 1, 2, 2, 2, 1 });
			activeLock['O'] = new ComponentSet('O', 79, new byte[] { 1, 1, 1, 2, 1, 1, 2, 2, 2, 1 });
			activeLock['P'] = new ComponentSet('P', 80, new byte[] { 2, 1, 1, 1, 1, 2, 2, 2, 1, 1 });
			activeLock['Q'] = new ComponentSet('Q', 81, new byte[] { 2, 2, 1, 1, 1, 1, 2, 1, 1, 2 });
			activeLock['R'] = new ComponentSet('R', 82, new byte[] { 2, 1, 1, 2, 1, 1, 2, 1, 1, 2 });
			activeLock['S'] = new ComponentSet('S', 83, new byte[] { 2, 2, 1, 2, 1, 1, 2, 1, 1, 1 });
			activeLock['T'] = new ComponentSet('T', 84, new byte[] { 2, 1, 1, 1, 1, 2, 2, 1, 1, 2 });
			activeLock['U'] = new ComponentSet('U', 85, new byte[] { 2, 2, 1, 1, 1, 2, 2, 1, 1, 1 });
			activeLock['V'] = new ComponentSet('V', 86, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1, 1, 1 });
			activeLock['W'] = new ComponentSet('W', 87, new byte[] { 2, 1, 1, 1, 1, 1, 2, 2, 1, 2 });
			activeLock['X'] = new ComponentSet('X', 88, new byte[] { 2, 2, 1, 1, 1, 1, 2, 2, 1, 1 });
			activeLock['Y'] = new ComponentSet('Y', 89, new byte[] { 2, 1, 1, 2, 1, 1, 2, 2, 1, 1 });
			activeLock['Z'] = new ComponentSet('Z', 90, new byte[] { 1, 1, 2, 1, 1, 2, 2, 2, 1, 1 });
			activeLock['['] = new ComponentSet('[', 91, new byte[] { 1, 2, 2, 1, 1, 1, 2, 1, 1, 2 });
			activeLock['\\'] = new ComponentSet('\\', 92, new byte[] { 1, 1, 2, 2, 1, 1, 2, 1, 1, 2 });
			activeLock[']'] = new ComponentSet(']', 93, new byte[] { 1, 2, 2, 2, 1, 1, 2, 1, 1, 1 });
			activeLock['^'] = new ComponentSet('^', 94, new byte[] { 1, 1, 2, 1, 1, 2, 2, 1, 1, 2 });
			activeLock['_'] = new ComponentSet('_', 95, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1, 1, 1 });
			activeLock['`'] = new ComponentSet('`', 96, new byte[] { 1, 1, 2, 2, 1, 2, 2, 1, 1, 1 });
			activeLock['a'] = new ComponentSet('a', 97, new byte[] { 1, 1, 2, 1, 1, 1, 2, 2, 1, 2 });
			activeLock['b'] = new ComponentSet('b', 98, new byte[] { 1, 2, 2, 1, 1, 1, 2, 2, 1, 1 });
			activeLock['c'] = new ComponentSet('c', 99, new byte[] { 1, 1, 2, 2, 1, 1, 2, 2, 1, 1 });

			activeLock[startSymbol] = new ComponentSet(startSymbol, 0, new byte[] { 1, 1, 1, 1 });
			activeLock[stopSymbol] = new ComponentSet(stopSymbol, 0, new byte[] { 2, 1, 1 });
		}

		/// <summary>
		/// Returns the string from which barcode will be constructed.
		/// </summary>
		/// <returns>the string from which barcode will be constructed.</returns>
		protected override string GetBarcodeSymbols()
		{
			string startSymbolString = startSymbol == char.MinValue || !showStartStopCharacters ? "" : new string(startSymbol, 1);
			string stopSymbolString = stopSymbol == char.MinValue || !showStartStopCharacters ? "" : new string(stopSymbol, 1);

			char[] checkSumSymbols = null;
			string checkSumSymbolsString = "";

			checkSumSymbols = this.GetCheckSumSymbols();

			if (checkSumSymbols != null)
			{
				for (int i = 0; i < checkSumSymbols.Length; i++)
				{
					checkSumSymbolsString += checkSumSymbols[i];
				}
			}

			return startSymbolString + this.GetDataToEncode(this.data + checkSumSymbolsString) + stopSymbolString;
		}

		/// <summary>
		/// Returns the data translated to a format that is suitable to encode into barcode.
		/// </summary>
		/// <param name="originalData">The original data to translate.</param>
		/// <returns>the data translated to a format that is suitable to encode into barcode.</returns>
		protected override string GetDataToEncode(string originalData)
		{
			StringBuilder barcodeData = new StringBuilder();
			string tempString = originalData;
			if (tempString.Length % 2 == 1)
			{
				tempString = "0" + tempString;
			}

			for (int i = 0; i < tempString.Length; )
			{
				char c = (char)int.Parse(tempString.Substring(i, 2));
				barcodeData.Append(c);
				i += 2;
			}
			return barcodeData.ToString();
		}
	}
}
