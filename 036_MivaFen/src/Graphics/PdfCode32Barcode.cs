using System.Text;
#if !WinRT && !WIN8
using System.Drawing;
using System.Drawing.Drawing2D;
#endif
using MivaFen.Win;

namespace MivaFen.Graphics
{
	/// <summary>
	/// This class represents one dimensional Code32 type barcode.
	/// </summary>
	public class PdfCode32Barcode : PdfCode39Barcode
	{
		string userDataPosition = "0123456789BCDFGHJKLMNPQRSTUVWXYZ";

		/// <summary>
		/// Initializes a new instance of the PdfCode32Barcode class.
		/// </summary>
		public PdfCode32Barcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfCode32Barcode class and sets the Data property.
		/// </summary>
		/// <param name="data">The data of barcode.</param>
		public PdfCode32Barcode(string data)
		{
			this.Data = data;
		}

		/// <summary>
		/// Initializes a new instance of PdfCode32Barcode class.
		/// </summary>
		protected override void Initialize()
		{
			this.startSymbol = '*';
			this.stopSymbol = '*';
			this.wideToNarrowRatio = 3.0d;
			this.allowedSymbols = "0123456789";
			this.requiredLength = new int[] { 8 };
			this.showCheckSum = true;

			activeLock['0'] = new ComponentSet('0', 0, new byte[] { 1, 1, 1, 3, 3, 1, 3, 1, 1 });
			activeLock['1'] = new ComponentSet('1', 1, new byte[] { 3, 1, 1, 3, 1, 1, 1, 1, 3 });
			activeLock['2'] = new ComponentSet('2', 2, new byte[] { 1, 1, 3, 3, 1, 1, 1, 1, 3 });
			activeLock['3'] = new ComponentSet('3', 3, new byte[] { 3, 1, 3, 3, 1, 1, 1, 1, 1 });
			activeLock['4'] = new ComponentSet('4', 4, new byte[] { 1, 1, 1, 3, 3, 1, 1, 1, 3 });
			activeLock['5'] = new ComponentSet('5', 5, new byte[] { 3, 1, 1, 3, 3, 1, 1, 1, 1 });
			activeLock['6'] = new ComponentSet('6', 6, new byte[] { 1, 1, 3, 3, 3, 1, 1, 1, 1 });
			activeLock['7'] = new ComponentSet('7', 7, new byte[] { 1, 1, 1, 3, 1, 1, 3, 1, 3 });
			activeLock['8'] = new ComponentSet('8', 8, new byte[] { 3, 1, 1, 3, 1, 1, 3, 1, 1 });
			activeLock['9'] = new ComponentSet('9', 9, new byte[] { 1, 1, 3, 3, 1, 1, 3, 1, 1 });
			activeLock['B'] = new ComponentSet('B', 10, new byte[] { 1, 1, 3, 1, 1, 3, 1, 1, 3 });
			activeLock['C'] = new ComponentSet('C', 11, new byte[] { 3, 1, 3, 1, 1, 3, 1, 1, 1 });
			activeLock['D'] = new ComponentSet('D', 12, new byte[] { 1, 1, 1, 1, 3, 3, 1, 1, 3 });
			activeLock['F'] = new ComponentSet('F', 13, new byte[] { 1, 1, 3, 1, 3, 3, 1, 1, 1 });
			activeLock['G'] = new ComponentSet('G', 14, new byte[] { 1, 1, 1, 1, 1, 3, 3, 1, 3 });
			activeLock['H'] = new ComponentSet('H', 15, new byte[] { 3, 1, 1, 1, 1, 3, 3, 1, 1 });
			activeLock['J'] = new ComponentSet('J', 16, new byte[] { 1, 1, 1, 1, 3, 3, 3, 1, 1 });
			activeLock['K'] = new ComponentSet('K', 17, new byte[] { 3, 1, 1, 1, 1, 1, 1, 3, 3 });
			activeLock['L'] = new ComponentSet('L', 18, new byte[] { 1, 1, 3, 1, 1, 1, 1, 3, 3 });
			activeLock['M'] = new ComponentSet('M', 19, new byte[] { 3, 1, 3, 1, 1, 1, 1, 3, 1 });
			activeLock['N'] = new ComponentSet('N', 20, new byte[] { 1, 1, 1, 1, 3, 1, 1, 3, 3 });
			activeLock['P'] = new ComponentSet('P', 21, new byte[] { 1, 1, 3, 1, 3, 1, 1, 3, 1 });
			activeLock['Q'] = new ComponentSet('Q', 22, new byte[] { 1, 1, 1, 1, 1, 1, 3, 3, 3 });
			activeLock['R'] = new ComponentSet('R', 23, new byte[] { 3, 1, 1, 1, 1, 1, 3, 3, 1 });
			activeLock['S'] = new ComponentSet('S', 24, new byte[] { 1, 1, 3, 1, 1, 1, 3, 3, 1 });
			activeLock['T'] = new ComponentSet('T', 25, new byte[] { 1, 1, 1, 1, 3, 1, 3, 3, 1 });
			activeLock['U'] = new ComponentSet('U', 26, new byte[] { 3, 3, 1, 1, 1, 1, 1, 1, 3 });
			activeLock['V'] = new ComponentSet('V', 27, new byte[] { 1, 3, 3, 1, 1, 1, 1, 1, 3 });
			activeLock['W'] = new ComponentSet('W', 28, new byte[] { 3, 3, 3, 1, 1, 1, 1, 1, 1 });
			activeLock['X'] = new ComponentSet('X', 29, new byte[] { 1, 3, 1, 1, 3, 1, 1, 1, 3 });
			activeLock['Y'] = new ComponentSet('Y', 30, new byte[] { 3, 3, 1, 1, 3, 1, 1, 1, 1 });
			activeLock['Z'] = new ComponentSet('Z', 31, new byte[] { 1, 3, 3, 1, 3, 1, 1, 1, 1 });
			activeLock['*'] = new ComponentSet('*', 0, new byte[] { 1, 3, 1, 1, 3, 1, 3, 1, 1 });
		}

		/// <summary>
		/// Returns the check sum symbols that should be appended to barcode. Returns null or empty array of character if nothing should be appended.
		/// </summary>
		/// <returns>array of characters to append.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			int i = data[0] - 48;
			int j = 2 * (data[1] - 48);
			int k = data[2] - 48;
			int l = 2 * (data[3] - 48);
			int m = data[4] - 48;
			int n = 2 * (data[5] - 48);
			int i1 = data[6] - 48;
			int j1 = 2 * (data[7] - 48);

			int sum = j / 10 + l / 10 + n / 10 + j1 / 10 + j % 10 + l % 10 + n % 10 + j1 % 10;

			int check = i + k + m + i1;

			int symbol = (sum + check) % 10;
			return new char[] { (char)(symbol + 48) };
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

			int oData = int.Parse(originalData);

			for (int d = 0; d < 6; d++)
			{
				int mod = oData % 32;
				oData /= 32;
				barcodeData.Insert(0, this.userDataPosition[mod]);
			}

			return barcodeData.ToString();
		}

		/// <summary>
		/// Returns the barcode text.
		/// </summary>
		/// <returns>The barcode text.</returns>
		protected override string GetBarcodeText()
		{
			string stopChar = "A";

			return stopChar + base.GetBarcodeText();
		}
	}
}
