/*
 * Adapts the Code 128 barcode to EAN-128 data: after the base setup, Initialize replaces the start
 * symbol, the allowed character set and the bar pattern entries with this class's own table, and
 * the data is always prefixed with 'ð' and the application identifier before encoding.
 * GetDataToEncode builds that prefixed string, GetBarcodeSymbols wraps it with optional start and
 * stop characters and the first checksum symbol, and GetBarcodeText builds the readable line with
 * the identifier in parentheses. All three read the identifier field on each call, so changing
 * ApplicationIdentifier affects every later result.
 */
using MivaFen.NetCore;
namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents EAN128 Barcode.
	/// </summary>
	public class PdfEan128Barcode : PdfCode128Barcode
	{
		#region Members

		/// <summary>
		/// Holds the identifier written ahead of the data; it stays null until set, and because C#
		/// string concatenation treats null as empty, an unset identifier adds nothing to the
		/// encoded data and leaves "()" in the text.
		/// </summary>
		private string applicationIdentifier;

		#endregion

		/// <summary>
		/// Initializes a new instance of a EAN.128 barcode.
		/// </summary>
		public PdfEan128Barcode()
		{
			// Both constructors clear the inherited isMixedBarcode flag after the base constructor
			// has run, so the flag ends up false whichever constructor is used.
			isMixedBarcode = false;
		}

		/// <summary>
		/// Initializes a new instance of a EAN.128 barcode.
		/// </summary>
		/// <param name="data">The string to encode with bar code.</param>
		public PdfEan128Barcode(string data)
			: base(data)
		{
			isMixedBarcode = false;
		}

		/// <summary>
		/// Gets or sets the application identifier.
		/// </summary>
		/// <value>The application identifier.</value>
		public string ApplicationIdentifier
		{
			get
			{
				return applicationIdentifier;
			}
			// The value is stored as given, with no check against allowedSymbols here, and
			// GetDataToEncode and GetBarcodeText use it verbatim.
			set
			{
				applicationIdentifier = value;
			}
		}

		/// <summary>
		/// Initializes the barcode instance
		/// </summary>
		protected override void Initialize()
		{
			// Base setup comes first so the start symbol, allowed set and pattern entries assigned
			// below take precedence over anything it set under the same names and keys.
			base.Initialize();
			// 'ý' is the start symbol; its pattern entry below carries value 104.
			startSymbol = 'ý';
			allowedSymbols = " !\"#$%&\'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007fðñòóô";
			symbolBars[' '] = new BarcodeCharacter(' ', 0, new byte[6]
			{
				2,
				1,
				2,
				2,
				2,
				2
			});
			symbolBars['!'] = new BarcodeCharacter('!', 1, new byte[6]
			{
				2,
				2,
				2,
				1,
				2,
				2
			});
			symbolBars['"'] = new BarcodeCharacter('"', 2, new byte[6]
			{
				2,
				2,
				2,
				2,
				2,
				1
			});
			symbolBars['#'] = new BarcodeCharacter('#', 3, new byte[6]
			{
				1,
				2,
				1,
				2,
				2,
				3
			});
			symbolBars['$'] = new BarcodeCharacter('$', 4, new byte[6]
			{
				1,
				2,
				1,
				3,
				2,
				2
			});
			symbolBars['%'] = new BarcodeCharacter('%', 5, new byte[6]
			{
				1,
				3,
				1,
				2,
				2,
				2
			});
			symbolBars['&'] = new BarcodeCharacter('&', 6, new byte[6]
			{
				1,
				2,
				2,
				2,
				1,
				3
			});
			symbolBars['\''] = new BarcodeCharacter('\'', 7, new byte[6]
			{
				1,
				2,
				2,
				3,
				1,
				2
			});
			symbolBars['('] = new BarcodeCharacter('(', 8, new byte[6]
			{
				1,
				3,
				2,
				2,
				1,
				2
			});
			symbolBars[')'] = new BarcodeCharacter(')', 9, new byte[6]
			{
				2,
				2,
				1,
				2,
				1,
				3
			});
			symbolBars['*'] = new BarcodeCharacter('*', 10, new byte[6]
			{
				2,
				2,
				1,
				3,
				1,
				2
			});
			symbolBars['+'] = new BarcodeCharacter('+', 11, new byte[6]
			{
				2,
				3,
				1,
				2,
				1,
				2
			});
			symbolBars[','] = new BarcodeCharacter(',', 12, new byte[6]
			{
				1,
				1,
				2,
				2,
				3,
				2
			});
			symbolBars['-'] = new BarcodeCharacter('-', 13, new byte[6]
			{
				1,
				2,
				2,
				1,
				3,
				2
			});
			symbolBars['.'] = new BarcodeCharacter('.', 14, new byte[6]
			{
				1,
				2,
				2,
				2,
				3,
				1
			});
			symbolBars['/'] = new BarcodeCharacter('/', 15, new byte[6]
			{
				1,
				1,
				3,
				2,
				2,
				2
			});
			symbolBars['0'] = new BarcodeCharacter('0', 16, new byte[6]
			{
				1,
				2,
				3,
				1,
				2,
				2
			});
			symbolBars['1'] = new BarcodeCharacter('1', 17, new byte[6]
			{
				1,
				2,
				3,
				2,
				2,
				1
			});
			symbolBars['2'] = new BarcodeCharacter('2', 18, new byte[6]
			{
				2,
				2,
				3,
				2,
				1,
				1
			});
			symbolBars['3'] = new BarcodeCharacter('3', 19, new byte[6]
			{
				2,
				2,
				1,
				1,
				3,
				2
			});
			symbolBars['4'] = new BarcodeCharacter('4', 20, new byte[6]
			{
				2,
				2,
				1,
				2,
				3,
				1
			});
			symbolBars['5'] = new BarcodeCharacter('5', 21, new byte[6]
			{
				2,
				1,
				3,
				2,
				1,
				2
			});
			symbolBars['6'] = new BarcodeCharacter('6', 22, new byte[6]
			{
				2,
				2,
				3,
				1,
				1,
				2
			});
			symbolBars['7'] = new BarcodeCharacter('7', 23, new byte[6]
			{
				3,
				1,
				2,
				1,
				3,
				1
			});
			symbolBars['8'] = new BarcodeCharacter('8', 24, new byte[6]
			{
				3,
				1,
				1,
				2,
				2,
				2
			});
			symbolBars['9'] = new BarcodeCharacter('9', 25, new byte[6]
			{
				3,
				2,
				1,
				1,
				2,
				2
			});
			symbolBars[':'] = new BarcodeCharacter(':', 26, new byte[6]
			{
				3,
				2,
				1,
				2,
				2,
				1
			});
			symbolBars[';'] = new BarcodeCharacter(';', 27, new byte[6]
			{
				3,
				1,
				2,
				2,
				1,
				2
			});
			symbolBars['<'] = new BarcodeCharacter('<', 28, new byte[6]
			{
				3,
				2,
				2,
				1,
				1,
				2
			});
			symbolBars['='] = new BarcodeCharacter('=', 29, new byte[6]
			{
				3,
				2,
				2,
				2,
				1,
				1
			});
			symbolBars['>'] = new BarcodeCharacter('>', 30, new byte[6]
			{
				2,
				1,
				2,
				1,
				2,
				3
			});
			symbolBars['?'] = new BarcodeCharacter('?', 31, new byte[6]
			{
				2,
				1,
				2,
				3,
				2,
				1
			});
			symbolBars['@'] = new BarcodeCharacter('@', 32, new byte[6]
			{
				2,
				3,
				2,
				1,
				2,
				1
			});
			symbolBars['A'] = new BarcodeCharacter('A', 33, new byte[6]
			{
				1,
				1,
				1,
				3,
				2,
				3
			});
			symbolBars['B'] = new BarcodeCharacter('B', 34, new byte[6]
			{
				1,
				3,
				1,
				1,
				2,
				3
			});
			symbolBars['C'] = new BarcodeCharacter('C', 35, new byte[6]
			{
				1,
				3,
				1,
				3,
				2,
				1
			});
			symbolBars['D'] = new BarcodeCharacter('D', 36, new byte[6]
			{
				1,
				1,
				2,
				3,
				1,
				3
			});
			symbolBars['E'] = new BarcodeCharacter('E', 37, new byte[6]
			{
				1,
				3,
				2,
				1,
				1,
				3
			});
			symbolBars['F'] = new BarcodeCharacter('F', 38, new byte[6]
			{
				1,
				3,
				2,
				3,
				1,
				1
			});
			symbolBars['G'] = new BarcodeCharacter('G', 39, new byte[6]
			{
				2,
				1,
				1,
				3,
				1,
				3
			});
			symbolBars['H'] = new BarcodeCharacter('H', 40, new byte[6]
			{
				2,
				3,
				1,
				1,
				1,
				3
			});
			symbolBars['I'] = new BarcodeCharacter('I', 41, new byte[6]
			{
				2,
				3,
				1,
				3,
				1,
				1
			});
			symbolBars['J'] = new BarcodeCharacter('J', 42, new byte[6]
			{
				1,
				1,
				2,
				1,
				3,
				3
			});
			symbolBars['K'] = new BarcodeCharacter('K', 43, new byte[6]
			{
				1,
				1,
				2,
				3,
				3,
				1
			});
			symbolBars['L'] = new BarcodeCharacter('L', 44, new byte[6]
			{
				1,
				3,
				2,
				1,
				3,
				1
			});
			symbolBars['M'] = new BarcodeCharacter('M', 45, new byte[6]
			{
				1,
				1,
				3,
				1,
				2,
				3
			});
			symbolBars['N'] = new BarcodeCharacter('N', 46, new byte[6]
			{
				1,
				1,
				3,
				3,
				2,
				1
			});
			symbolBars['O'] = new BarcodeCharacter('O', 47, new byte[6]
			{
				1,
				3,
				3,
				1,
				2,
				1
			});
			symbolBars['P'] = new BarcodeCharacter('P', 48, new byte[6]
			{
				3,
				1,
				3,
				1,
				2,
				1
			});
			symbolBars['Q'] = new BarcodeCharacter('Q', 49, new byte[6]
			{
				2,
				1,
				1,
				3,
				3,
				1
			});
			symbolBars['R'] = new BarcodeCharacter('R', 50, new byte[6]
			{
				2,
				3,
				1,
				1,
				3,
				1
			});
			symbolBars['S'] = new BarcodeCharacter('S', 51, new byte[6]
			{
				2,
				1,
				3,
				1,
				1,
				3
			});
			symbolBars['T'] = new BarcodeCharacter('T', 52, new byte[6]
			{
				2,
				1,
				3,
				3,
				1,
				1
			});
			symbolBars['U'] = new BarcodeCharacter('U', 53, new byte[6]
			{
				2,
				1,
				3,
				1,
				3,
				1
			});
			symbolBars['V'] = new BarcodeCharacter('V', 54, new byte[6]
			{
				3,
				1,
				1,
				1,
				2,
				3
			});
			symbolBars['W'] = new BarcodeCharacter('W', 55, new byte[6]
			{
				3,
				1,
				1,
				3,
				2,
				1
			});
			symbolBars['X'] = new BarcodeCharacter('X', 56, new byte[6]
			{
				3,
				3,
				1,
				1,
				2,
				1
			});
			symbolBars['Y'] = new BarcodeCharacter('Y', 57, new byte[6]
			{
				3,
				1,
				2,
				1,
				1,
				3
			});
			symbolBars['Z'] = new BarcodeCharacter('Z', 58, new byte[6]
			{
				3,
				1,
				2,
				3,
				1,
				1
			});
			symbolBars['['] = new BarcodeCharacter('[', 59, new byte[6]
			{
				3,
				3,
				2,
				1,
				1,
				1
			});
			symbolBars['\\'] = new BarcodeCharacter('\\', 60, new byte[6]
			{
				3,
				1,
				4,
				1,
				1,
				1
			});
			symbolBars[']'] = new BarcodeCharacter(']', 61, new byte[6]
			{
				2,
				2,
				1,
				4,
				1,
				1
			});
			symbolBars['^'] = new BarcodeCharacter('^', 62, new byte[6]
			{
				4,
				3,
				1,
				1,
				1,
				1
			});
			symbolBars['_'] = new BarcodeCharacter('_', 63, new byte[6]
			{
				1,
				1,
				1,
				2,
				2,
				4
			});
			symbolBars['`'] = new BarcodeCharacter('`', 64, new byte[6]
			{
				1,
				1,
				1,
				4,
				2,
				2
			});
			symbolBars['a'] = new BarcodeCharacter('a', 65, new byte[6]
			{
				1,
				2,
				1,
				1,
				2,
				4
			});
			symbolBars['b'] = new BarcodeCharacter('b', 66, new byte[6]
			{
				1,
				2,
				1,
				4,
				2,
				1
			});
			symbolBars['c'] = new BarcodeCharacter('c', 67, new byte[6]
			{
				1,
				4,
				1,
				1,
				2,
				2
			});
			symbolBars['d'] = new BarcodeCharacter('d', 68, new byte[6]
			{
				1,
				4,
				1,
				2,
				2,
				1
			});
			symbolBars['e'] = new BarcodeCharacter('e', 69, new byte[6]
			{
				1,
				1,
				2,
				2,
				1,
				4
			});
			symbolBars['f'] = new BarcodeCharacter('f', 70, new byte[6]
			{
				1,
				1,
				2,
				4,
				1,
				2
			});
			symbolBars['g'] = new BarcodeCharacter('g', 71, new byte[6]
			{
				1,
				2,
				2,
				1,
				1,
				4
			});
			symbolBars['h'] = new BarcodeCharacter('h', 72, new byte[6]
			{
				1,
				2,
				2,
				4,
				1,
				1
			});
			symbolBars['i'] = new BarcodeCharacter('i', 73, new byte[6]
			{
				1,
				4,
				2,
				1,
				1,
				2
			});
			symbolBars['j'] = new BarcodeCharacter('j', 74, new byte[6]
			{
				1,
				4,
				2,
				2,
				1,
				1
			});
			symbolBars['k'] = new BarcodeCharacter('k', 75, new byte[6]
			{
				2,
				4,
				1,
				2,
				1,
				1
			});
			symbolBars['l'] = new BarcodeCharacter('l', 76, new byte[6]
			{
				2,
				2,
				1,
				1,
				1,
				4
			});
			symbolBars['m'] = new BarcodeCharacter('m', 77, new byte[6]
			{
				4,
				1,
				3,
				1,
				1,
				1
			});
			symbolBars['n'] = new BarcodeCharacter('n', 78, new byte[6]
			{
				2,
				4,
				1,
				1,
				1,
				2
			});
			symbolBars['o'] = new BarcodeCharacter('o', 79, new byte[6]
			{
				1,
				3,
				4,
				1,
				1,
				1
			});
			symbolBars['p'] = new BarcodeCharacter('p', 80, new byte[6]
			{
				1,
				1,
				1,
				2,
				4,
				2
			});
			symbolBars['q'] = new BarcodeCharacter('q', 81, new byte[6]
			{
				1,
				2,
				1,
				1,
				4,
				2
			});
			symbolBars['r'] = new BarcodeCharacter('r', 82, new byte[6]
			{
				1,
				2,
				1,
				2,
				4,
				1
			});
			symbolBars['s'] = new BarcodeCharacter('s', 83, new byte[6]
			{
				1,
				1,
				4,
				2,
				1,
				2
			});
			symbolBars['t'] = new BarcodeCharacter('t', 84, new byte[6]
			{
				1,
				2,
				4,
				1,
				1,
				2
			});
			symbolBars['u'] = new BarcodeCharacter('u', 85, new byte[6]
			{
				1,
				2,
				4,
				2,
				1,
				1
			});
			symbolBars['v'] = new BarcodeCharacter('v', 86, new byte[6]
			{
				4,
				1,
				1,
				2,
				1,
				2
			});
			symbolBars['w'] = new BarcodeCharacter('w', 87, new byte[6]
			{
				4,
				2,
				1,
				1,
				1,
				2
			});
			symbolBars['x'] = new BarcodeCharacter('x', 88, new byte[6]
			{
				4,
				2,
				1,
				2,
				1,
				1
			});
			symbolBars['y'] = new BarcodeCharacter('y', 89, new byte[6]
			{
				2,
				1,
				2,
				1,
				4,
				1
			});
			symbolBars['z'] = new BarcodeCharacter('z', 90, new byte[6]
			{
				2,
				1,
				4,
				1,
				2,
				1
			});
			symbolBars['{'] = new BarcodeCharacter('{', 91, new byte[6]
			{
				4,
				1,
				2,
				1,
				2,
				1
			});
			symbolBars['|'] = new BarcodeCharacter('|', 92, new byte[6]
			{
				1,
				1,
				1,
				1,
				4,
				3
			});
			symbolBars['}'] = new BarcodeCharacter('}', 93, new byte[6]
			{
				1,
				1,
				1,
				3,
				4,
				1
			});
			symbolBars['~'] = new BarcodeCharacter('~', 94, new byte[6]
			{
				1,
				3,
				1,
				1,
				4,
				1
			});
			symbolBars['\u007f'] = new BarcodeCharacter('\u007f', 95, new byte[6]
			{
				1,
				1,
				4,
				1,
				1,
				3
			});
			// 'ð' through 'ö' take values from 96 to 102 but not in character order: 'ð' is 102,
			// 'ñ' 97, 'ò' 96, 'ó' 100, 'ô' 98, 'õ' 99, 'ö' 101. 'ð' is the character
			// GetDataToEncode puts first in every encoded string.
			symbolBars['ð'] = new BarcodeCharacter('ð', 102, new byte[6]
			{
				4,
				1,
				1,
				1,
				3,
				1
			});
			symbolBars['ñ'] = new BarcodeCharacter('ñ', 97, new byte[6]
			{
				4,
				1,
				1,
				1,
				1,
				3
			});
			symbolBars['ò'] = new BarcodeCharacter('ò', 96, new byte[6]
			{
				1,
				1,
				4,
				3,
				1,
				1
			});
			symbolBars['ó'] = new BarcodeCharacter('ó', 100, new byte[6]
			{
				1,
				1,
				4,
				1,
				3,
				1
			});
			symbolBars['ô'] = new BarcodeCharacter('ô', 98, new byte[6]
			{
				4,
				1,
				1,
				3,
				1,
				1
			});
			symbolBars['õ'] = new BarcodeCharacter('õ', 99, new byte[6]
			{
				1,
				1,
				3,
				1,
				4,
				1
			});
			symbolBars['ö'] = new BarcodeCharacter('ö', 101, new byte[6]
			{
				3,
				1,
				1,
				1,
				4,
				1
			});
			// Entry for the start symbol set in Initialize.
			symbolBars['ý'] = new BarcodeCharacter('ý', 104, new byte[6]
			{
				2,
				1,
				1,
				2,
				1,
				4
			});
			// 'ÿ' is the only entry with value -1 and the only one with a seven-entry pattern;
			// every other entry has six.
			symbolBars['ÿ'] = new BarcodeCharacter('ÿ', -1, new byte[7]
			{
				2,
				3,
				3,
				1,
				1,
				1,
				2
			});
		}

		/// <summary>
		/// Returns the processed data
		/// </summary>
		/// <param name="originalData">The data to process.</param>
		/// <returns>Returns the processed data</returns>
		protected override string GetDataToEncode(string originalData)
		{
			// The encoded data is 'ð', then the identifier, then the data, with nothing between
			// them; for identifier "01" and data "123" the result is "ð01123". A checksum symbol
			// passed in by GetBarcodeSymbols is part of originalData, so it lands after the data.
			return "ð" + applicationIdentifier + originalData;
		}

		/// <summary>
		/// Returns the barcode symbols
		/// </summary>
		/// <returns>Returns the barcode symbols</returns>
		protected override string GetBarcodeText()
		{
			// Starts empty so that, when showCheckSum is off or no checksum array comes back,
			// nothing follows the data.
			string text = "";
			if (showCheckSum)
			{
				char[] array = GetCheckSumSymbols();
				if (array != null)
				{
					// Only the first element of the checksum array is shown, as a one-character
					// string.
					text = new string(array[0], 1);
				}
			}
			// The readable text wraps the identifier in parentheses and leaves out 'ð'; identifier
			// "10", data "ABC" and checksum 'K' give "(10)ABCK".
			return "(" + applicationIdentifier + ")" + data + text;
		}

		/// <summary>
		/// Returns the barcode symbols
		/// </summary>
		/// <returns>Returns the barcode symbols</returns>
		protected override string GetBarcodeSymbols()
		{
			// The start character is included only when startSymbol is not '\0' and
			// showStartStopCharacters is on; otherwise the result begins directly with 'ð'.
			string startText = ((startSymbol != 0 && showStartStopCharacters) ? new string(startSymbol, 1) : "");
			// The stop character follows the same two conditions as the start character.
			string text = ((stopSymbol != 0 && showStartStopCharacters) ? new string(stopSymbol, 1) : "");
			// As in GetBarcodeText, a disabled checksum adds nothing.
			char[] array = GetCheckSumSymbols();
			// Only the first checksum symbol is used, and it is appended to the data before
			// GetDataToEncode runs, which places it after the identifier and data inside the
			// encoded part.
			string checkSumText = ((array != null) ? new string(array[0], 1) : "");
			// With start 'ý' shown, stop '\0', identifier "01", data "123" and checksum 'K', this
			// returns "ýð01123K": the start character, 'ð', the identifier, the data, then the
			// checksum, with no stop character.
			return startText + GetDataToEncode(data + checkSumText) + text;
		}
	}
}
