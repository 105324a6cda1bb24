/*
 * Sets up a Code 93 barcode and computes its two check characters. Initialize fills currentOptions
 * with a number and a byte pattern for each of the 43 data characters, the '*' start character,
 * the 'ÿ' stop character and four extra characters from 'û' to 'þ'. It also turns checksums on and
 * sets a zero gap between characters. GetCheckSumSymbols then makes two weighted sums, each
 * reduced modulo 47, over the data as GetDataToEncode returns it. The first uses weights 1 to 20,
 * and the second covers the data plus the first check character with weights 1 to 15. Initialize
 * must have filled currentOptions before any checksum is computed.
 */
using MivaFen.Mono;
using System.Drawing;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Code 93 barcode.
    /// </summary>
	public class PdfCode93Barcode : Pdf1DBarcode
	{
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode93Barcode"/> class.
        /// </summary>
        public PdfCode93Barcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode93Barcode"/> class with the specified <see cref="string"/>
        /// </summary>
        /// <param name="data">The string of data characters to be encoded by barcode.</param>
        public PdfCode93Barcode(string data)
            : this()
        {
            // Chains to this() instead of base(data), so Data is assigned only after the
            // parameterless construction path has finished.
            Data = data;
        }

        #endregion

		#region Methods

		/// <summary>
		/// Performs initialization specific to a given type of 1D barcode
		/// </summary>
		protected override void Initialize()
		{
			// The stop uses its own character 'ÿ' rather than '*', so it can carry a pattern
			// separate from the start pattern.
			startSymbol = '*';
			stopSymbol = 'ÿ';
			allowedSymbols = ClientSettings.CloneDirectory(30187);
			// Code 93 defines two check characters, so the flag starts on, and GetCheckSumSymbols
			// returns null whenever it is false.
			enableCheckSum = true;

			// Zero gap, because Code 93 characters follow one another directly.
			intercharacterGapSize = 0;

			// Each entry holds the character, its number and a width pattern. The numbers are 0 to
			// 9 for digits, 10 to 35 for 'A' to 'Z' and 36 to 42 for '-' through '%'.
			currentOptions['0'] = new EditorSettings('0', 0, new byte[] { 1, 3, 1, 1, 1, 2 });
			currentOptions['1'] = new EditorSettings('1', 1, new byte[] { 1, 1, 1, 2, 1, 3 });
			currentOptions['2'] = new EditorSettings('2', 2, new byte[] { 1, 1, 1, 3, 1, 2 });
			currentOptions['3'] = new EditorSettings('3', 3, new byte[] { 1, 1, 1, 4, 1, 1 });
			currentOptions['4'] = new EditorSettings('4', 4, new byte[] { 1, 2, 1, 1, 1, 2 });
			currentOptions['5'] = new EditorSettings('5', 5, new byte[] { 1, 2, 1, 2, 1, 2 });
			currentOptions['6'] = new EditorSettings('6', 6, new byte[] { 1, 2, 1, 3, 1, 1 });
			currentOptions['7'] = new EditorSettings('7', 7, new byte[] { 1, 1, 1, 1, 1, 4 });
			currentOptions['8'] = new EditorSettings('8', 8, new byte[] { 1, 3, 1, 2, 1, 1 });
			currentOptions['9'] = new EditorSettings('9', 9, new byte[] { 1, 4, 1, 1, 1, 1 });
			currentOptions['A'] = new EditorSettings('A', 10, new byte[] { 2, 1, 1, 1, 1, 3 });
			currentOptions['B'] = new EditorSettings('B', 11, new byte[] { 2, 1, 1, 2, 1, 2 });
			currentOptions['C'] = new EditorSettings('C', 12, new byte[] { 2, 1, 1, 3, 1, 1 });
			currentOptions['D'] = new EditorSettings('D', 13, new byte[] { 2, 2, 1, 1, 1, 2 });
			currentOptions['E'] = new EditorSettings('E', 14, new byte[] { 2, 2, 1, 2, 1, 1 });
			currentOptions['F'] = new EditorSettings('F', 15, new byte[] { 2, 3, 1, 1, 1, 1 });
			currentOptions['G'] = new EditorSettings('G', 16, new byte[] { 1, 1, 2, 1, 1, 3 });
			currentOptions['H'] = new EditorSettings('H', 17, new byte[] { 1, 1, 2, 2, 1, 2 });
			currentOptions['I'] = new EditorSettings('I', 18, new byte[] { 1, 1, 2, 3, 1, 1 });
			currentOptions['J'] = new EditorSettings('J', 19, new byte[] { 1, 2, 2, 1, 1, 2 });
			currentOptions['K'] = new EditorSettings('K', 20, new byte[] { 1, 3, 2, 1, 1, 1 });
			currentOptions['L'] = new EditorSettings('L', 21, new byte[] { 1, 1, 1, 1, 2, 3 });
			currentOptions['M'] = new EditorSettings('M', 22, new byte[] { 1, 1, 1, 2, 2, 2 });
			currentOptions['N'] = new EditorSettings('N', 23, new byte[] { 1, 1, 1, 3, 2, 1 });
			currentOptions['O'] = new EditorSettings('O', 24, new byte[] { 1, 2, 1, 1, 2, 2 });
			currentOptions['P'] = new EditorSettings('P', 25, new byte[] { 1, 3, 1, 1, 2, 1 });
			currentOptions['Q'] = new EditorSettings('Q', 26, new byte[] { 2, 1, 2, 1, 1, 2 });
			currentOptions['R'] = new EditorSettings('R', 27, new byte[] { 2, 1, 2, 2, 1, 1 });
			currentOptions['S'] = new EditorSettings('S', 28, new byte[] { 2, 1, 1, 1, 2, 2 });
			currentOptions['T'] = new EditorSettings('T', 29, new byte[] { 2, 1, 1, 2, 2, 1 });
			currentOptions['U'] = new EditorSettings('U', 30, new byte[] { 2, 2, 1, 1, 2, 1 });
			currentOptions['V'] = new EditorSettings('V', 31, new byte[] { 2, 2, 2, 1, 1, 1 });
			currentOptions['W'] = new EditorSettings('W', 32, new byte[] { 1, 1, 2, 1, 2, 2 });
			currentOptions['X'] = new EditorSettings('X', 33, new byte[] { 1, 1, 2, 2, 2, 1 });
			currentOptions['Y'] = new EditorSettings('Y', 34, new byte[] { 1, 2, 2, 1, 2, 1 });
			currentOptions['Z'] = new EditorSettings('Z', 35, new byte[] { 1, 2, 3, 1, 1, 1 });
			currentOptions['-'] = new EditorSettings('-', 36, new byte[] { 1, 2, 1, 1, 3, 1 });
			currentOptions['.'] = new EditorSettings('.', 37, new byte[] { 3, 1, 1, 1, 1, 2 });
			currentOptions[' '] = new EditorSettings(' ', 38, new byte[] { 3, 1, 1, 2, 1, 1 });
			currentOptions['$'] = new EditorSettings('$', 39, new byte[] { 3, 2, 1, 1, 1, 1 });
			currentOptions['/'] = new EditorSettings('/', 40, new byte[] { 1, 1, 2, 1, 3, 1 });
			currentOptions['+'] = new EditorSettings('+', 41, new byte[] { 1, 1, 3, 1, 2, 1 });
			currentOptions['%'] = new EditorSettings('%', 42, new byte[] { 2, 1, 1, 1, 3, 1 });
			// Start and stop both get number 0, the same as '0'. The stop pattern has a seventh
			// element after the six that the start pattern shares.
			currentOptions['*'] = new EditorSettings('*', 0, new byte[] { 1, 1, 1, 1, 4, 1 });
			currentOptions['ÿ'] = new EditorSettings('ÿ', 0, new byte[] { 1, 1, 1, 1, 4, 1, 1 });
			// 'û' to 'þ' take numbers 43 to 46, so together with 0 to 42 every remainder modulo 47
			// has a character.
			currentOptions['û'] = new EditorSettings('û', 43, new byte[] { 1, 2, 1, 2, 2, 1 });
			currentOptions['ü'] = new EditorSettings('ü', 44, new byte[] { 3, 1, 2, 1, 1, 1 });
			currentOptions['ý'] = new EditorSettings('ý', 45, new byte[] { 3, 1, 1, 1, 2, 1 });
			currentOptions['þ'] = new EditorSettings('þ', 46, new byte[] { 1, 2, 2, 2, 1, 1 });
		}

		/// <summary>
		/// Returns a two-element array of check characters, or null when checksums are off. Either
		/// slot stays '\0' if GetSymbolByValue returns '\x00' for its value.
		/// </summary>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				char[] checkSumSymbols = new char[2];
				int checkSumValue = 0;
				string _data = GetDataToEncode(data);
				int length = _data.Length;

				for (int i = 0; i < length; i++)
				{
					// The weight counts from the right end of the data and wraps after 20. For 22
					// characters the weights are 2, 1, 20, 19 and so on down to 1, so the last
					// character has weight 1.
					int k = (length - i) % 20;

					if (k == 0)
					{
						// A remainder of 0 marks the 20th, 40th and so on position from the end,
						// which takes the full weight of 20 rather than 0.
						k = 20;
					}

					EditorSettings setting = currentOptions[_data[i]];

					// When the lookup gives null, that character adds nothing to the sum.
					if (setting != null)
					{
						checkSumValue += setting.ListPage * k;
					}
				}

				// Brings the sum into 0 to 46, the range of numbers assigned in Initialize. For
				// example, a sum of 100 gives 100 − 94 = 6.
				checkSumValue = checkSumValue % 47;

				char symbol = GetSymbolByValue(checkSumValue);

				// The first check character is appended only when one was found, so that the
				// second sum includes it; otherwise slot 0 stays '\0'.
				if (symbol != '\x00')
				{
					checkSumSymbols[0] = symbol;
					_data = _data + symbol;
				}

				// The second pass runs over the string that now includes the first check
				// character, with weights wrapping after 15. That check character gets weight 1
				// and the last data character gets weight 2.
				checkSumValue = 0;
				length = _data.Length;

				for (int i = 0; i < length; i++)
				{
					int k = (length - i) % 15;

					if (k == 0)
					{
						k = 15;
					}

					EditorSettings setting = currentOptions[_data[i]];

					if (setting != null)
					{
						checkSumValue += setting.ListPage * k;
					}
				}

				// The second sum is also reduced modulo 47 before it is mapped back to a
				// character.
				checkSumValue = checkSumValue % 47;

				symbol = GetSymbolByValue(checkSumValue);

				if (symbol != '\x00')
				{
					checkSumSymbols[1] = symbol;
				}

				// Slot 1 stays '\0' when no symbol matched the second value.
				return checkSumSymbols;
			}
			else
			{
				return null;
			}
		}

		#endregion
	}
}
