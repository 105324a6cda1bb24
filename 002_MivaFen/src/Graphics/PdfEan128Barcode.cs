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
		/// Holds the application identifier; it is put both in the encoded data and, in
		/// parentheses, in the printed text.
		/// </summary>
		private string messageAvailable;

		#endregion

		/// <summary>
		/// Initializes a new instance of a EAN.128 barcode.
		/// </summary>
		public PdfEan128Barcode()
		{
			// Turning off mixed mode keeps the base from switching code sets on its own while the
			// data is encoded.
			isMixedBarcode = false;
		}

		/// <summary>
		/// Initializes a new instance of a EAN.128 barcode.
		/// </summary>
		/// <param name="data">The string to encode with bar code.</param>
		public PdfEan128Barcode(string data)
			: base(data)
		{
			// Set after the base constructor runs, so the base sees mixed mode on while it builds
			// with the data.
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
				return messageAvailable;
			}
			set
			{
				messageAvailable = value;
			}
		}

		/// <summary>
		/// Initializes the barcode instance
		/// </summary>
		protected override void Initialize()
		{
			// The base builds the Code 128 tables first; the entries below then overwrite them
			// with this symbology's values.
			base.Initialize();
			// ý has value 104, the start symbol for code set B, so the data is encoded as
			// printable ASCII.
			startSymbol = 'ý';
			// ð to ô are function and shift characters, so callers may put them in data; õ and ö
			// have table entries but are not allowed in input.
			allowedSymbols = " !\"#$%&\'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007fðñòóô";
			// Each entry holds six bar and space widths in modules that add up to 11; the number
			// is the symbol value used for the checksum.
			containerInitialized[' '] = new BarcodeCharacter(' ', 0, new byte[6]
			{
				2,
				1,
				2,
				2,
				2,
				2
			});
			containerInitialized['!'] = new BarcodeCharacter('!', 1, new byte[6]
			{
				2,
				2,
				2,
				1,
				2,
				2
			});
			containerInitialized['"'] = new BarcodeCharacter('"', 2, new byte[6]
			{
				2,
				2,
				2,
				2,
				2,
				1
			});
			containerInitialized['#'] = new BarcodeCharacter('#', 3, new byte[6]
			{
				1,
				2,
				1,
				2,
				2,
				3
			});
			containerInitialized['$'] = new BarcodeCharacter('$', 4, new byte[6]
			{
				1,
				2,
				1,
				3,
				2,
				2
			});
			containerInitialized['%'] = new BarcodeCharacter('%', 5, new byte[6]
			{
				1,
				3,
				1,
				2,
				2,
				2
			});
			containerInitialized['&'] = new BarcodeCharacter('&', 6, new byte[6]
			{
				1,
				2,
				2,
				2,
				1,
				3
			});
			containerInitialized['\''] = new BarcodeCharacter('\'', 7, new byte[6]
			{
				1,
				2,
				2,
				3,
				1,
				2
			});
			containerInitialized['('] = new BarcodeCharacter('(', 8, new byte[6]
			{
				1,
				3,
				2,
				2,
				1,
				2
			});
			containerInitialized[')'] = new BarcodeCharacter(')', 9, new byte[6]
			{
				2,
				2,
				1,
				2,
				1,
				3
			});
			containerInitialized['*'] = new BarcodeCharacter('*', 10, new byte[6]
			{
				2,
				2,
				1,
				3,
				1,
				2
			});
			containerInitialized['+'] = new BarcodeCharacter('+', 11, new byte[6]
			{
				2,
				3,
				1,
				2,
				1,
				2
			});
			containerInitialized[','] = new BarcodeCharacter(',', 12, new byte[6]
			{
				1,
				1,
				2,
				2,
				3,
				2
			});
			containerInitialized['-'] = new BarcodeCharacter('-', 13, new byte[6]
			{
				1,
				2,
				2,
				1,
				3,
				2
			});
			containerInitialized['.'] = new BarcodeCharacter('.', 14, new byte[6]
			{
				1,
				2,
				2,
				2,
				3,
				1
			});
			containerInitialized['/'] = new BarcodeCharacter('/', 15, new byte[6]
			{
				1,
				1,
				3,
				2,
				2,
				2
			});
			containerInitialized['0'] = new BarcodeCharacter('0', 16, new byte[6]
			{
				1,
				2,
				3,
				1,
				2,
				2
			});
			containerInitialized['1'] = new BarcodeCharacter('1', 17, new byte[6]
			{
				1,
				2,
				3,
				2,
				2,
				1
			});
			containerInitialized['2'] = new BarcodeCharacter('2', 18, new byte[6]
			{
				2,
				2,
				3,
				2,
				1,
				1
			});
			containerInitialized['3'] = new BarcodeCharacter('3', 19, new byte[6]
			{
				2,
				2,
				1,
				1,
				3,
				2
			});
			containerInitialized['4'] = new BarcodeCharacter('4', 20, new byte[6]
			{
				2,
				2,
				1,
				2,
				3,
				1
			});
			containerInitialized['5'] = new BarcodeCharacter('5', 21, new byte[6]
			{
				2,
				1,
				3,
				2,
				1,
				2
			});
			containerInitialized['6'] = new BarcodeCharacter('6', 22, new byte[6]
			{
				2,
				2,
				3,
				1,
				1,
				2
			});
			containerInitialized['7'] = new BarcodeCharacter('7', 23, new byte[6]
			{
				3,
				1,
				2,
				1,
				3,
				1
			});
			containerInitialized['8'] = new BarcodeCharacter('8', 24, new byte[6]
			{
				3,
				1,
				1,
				2,
				2,
				2
			});
			containerInitialized['9'] = new BarcodeCharacter('9', 25, new byte[6]
			{
				3,
				2,
				1,
				1,
				2,
				2
			});
			containerInitialized[':'] = new BarcodeCharacter(':', 26, new byte[6]
			{
				3,
				2,
				1,
				2,
				2,
				1
			});
			containerInitialized[';'] = new BarcodeCharacter(';', 27, new byte[6]
			{
				3,
				1,
				2,
				2,
				1,
				2
			});
			containerInitialized['<'] = new BarcodeCharacter('<', 28, new byte[6]
			{
				3,
				2,
				2,
				1,
				1,
				2
			});
			containerInitialized['='] = new BarcodeCharacter('=', 29, new byte[6]
			{
				3,
				2,
				2,
				2,
				1,
				1
			});
			containerInitialized['>'] = new BarcodeCharacter('>', 30, new byte[6]
			{
				2,
				1,
				2,
				1,
				2,
				3
			});
			containerInitialized['?'] = new BarcodeCharacter('?', 31, new byte[6]
			{
				2,
				1,
				2,
				3,
				2,
				1
			});
			containerInitialized['@'] = new BarcodeCharacter('@', 32, new byte[6]
			{
				2,
				3,
				2,
				1,
				2,
				1
			});
			containerInitialized['A'] = new BarcodeCharacter('A', 33, new byte[6]
			{
				1,
				1,
				1,
				3,
				2,
				3
			});
			containerInitialized['B'] = new BarcodeCharacter('B', 34, new byte[6]
			{
				1,
				3,
				1,
				1,
				2,
				3
			});
			containerInitialized['C'] = new BarcodeCharacter('C', 35, new byte[6]
			{
				1,
				3,
				1,
				3,
				2,
				1
			});
			containerInitialized['D'] = new BarcodeCharacter('D', 36, new byte[6]
			{
				1,
				1,
				2,
				3,
				1,
				3
			});
			containerInitialized['E'] = new BarcodeCharacter('E', 37, new byte[6]
			{
				1,
				3,
				2,
				1,
				1,
				3
			});
			containerInitialized['F'] = new BarcodeCharacter('F', 38, new byte[6]
			{
				1,
				3,
				2,
				3,
				1,
				1
			});
			containerInitialized['G'] = new BarcodeCharacter('G', 39, new byte[6]
			{
				2,
				1,
				1,
				3,
				1,
				3
			});
			containerInitialized['H'] = new BarcodeCharacter('H', 40, new byte[6]
			{
				2,
				3,
				1,
				1,
				1,
				3
			});
			containerInitialized['I'] = new BarcodeCharacter('I', 41, new byte[6]
			{
				2,
				3,
				1,
				3,
				1,
				1
			});
			containerInitialized['J'] = new BarcodeCharacter('J', 42, new byte[6]
			{
				1,
				1,
				2,
				1,
				3,
				3
			});
			containerInitialized['K'] = new BarcodeCharacter('K', 43, new byte[6]
			{
				1,
				1,
				2,
				3,
				3,
				1
			});
			containerInitialized['L'] = new BarcodeCharacter('L', 44, new byte[6]
			{
				1,
				3,
				2,
				1,
				3,
				1
			});
			containerInitialized['M'] = new BarcodeCharacter('M', 45, new byte[6]
			{
				1,
				1,
				3,
				1,
				2,
				3
			});
			containerInitialized['N'] = new BarcodeCharacter('N', 46, new byte[6]
			{
				1,
				1,
				3,
				3,
				2,
				1
			});
			containerInitialized['O'] = new BarcodeCharacter('O', 47, new byte[6]
			{
				1,
				3,
				3,
				1,
				2,
				1
			});
			containerInitialized['P'] = new BarcodeCharacter('P', 48, new byte[6]
			{
				3,
				1,
				3,
				1,
				2,
				1
			});
			containerInitialized['Q'] = new BarcodeCharacter('Q', 49, new byte[6]
			{
				2,
				1,
				1,
				3,
				3,
				1
			});
			containerInitialized['R'] = new BarcodeCharacter('R', 50, new byte[6]
			{
				2,
				3,
				1,
				1,
				3,
				1
			});
			containerInitialized['S'] = new BarcodeCharacter('S', 51, new byte[6]
			{
				2,
				1,
				3,
				1,
				1,
				3
			});
			containerInitialized['T'] = new BarcodeCharacter('T', 52, new byte[6]
			{
				2,
				1,
				3,
				3,
				1,
				1
			});
			containerInitialized['U'] = new BarcodeCharacter('U', 53, new byte[6]
			{
				2,
				1,
				3,
				1,
				3,
				1
			});
			containerInitialized['V'] = new BarcodeCharacter('V', 54, new byte[6]
			{
				3,
				1,
				1,
				1,
				2,
				3
			});
			containerInitialized['W'] = new BarcodeCharacter('W', 55, new byte[6]
			{
				3,
				1,
				1,
				3,
				2,
				1
			});
			containerInitialized['X'] = new BarcodeCharacter('X', 56, new byte[6]
			{
				3,
				3,
				1,
				1,
				2,
				1
			});
			containerInitialized['Y'] = new BarcodeCharacter('Y', 57, new byte[6]
			{
				3,
				1,
				2,
				1,
				1,
				3
			});
			containerInitialized['Z'] = new BarcodeCharacter('Z', 58, new byte[6]
			{
				3,
				1,
				2,
				3,
				1,
				1
			});
			containerInitialized['['] = new BarcodeCharacter('[', 59, new byte[6]
			{
				3,
				3,
				2,
				1,
				1,
				1
			});
			containerInitialized['\\'] = new BarcodeCharacter('\\', 60, new byte[6]
			{
				3,
				1,
				4,
				1,
				1,
				1
			});
			containerInitialized[']'] = new BarcodeCharacter(']', 61, new byte[6]
			{
				2,
				2,
				1,
				4,
				1,
				1
			});
			containerInitialized['^'] = new BarcodeCharacter('^', 62, new byte[6]
			{
				4,
				3,
				1,
				1,
				1,
				1
			});
			containerInitialized['_'] = new BarcodeCharacter('_', 63, new byte[6]
			{
				1,
				1,
				1,
				2,
				2,
				4
			});
			containerInitialized['`'] = new BarcodeCharacter('`', 64, new byte[6]
			{
				1,
				1,
				1,
				4,
				2,
				2
			});
			containerInitialized['a'] = new BarcodeCharacter('a', 65, new byte[6]
			{
				1,
				2,
				1,
				1,
				2,
				4
			});
			containerInitialized['b'] = new BarcodeCharacter('b', 66, new byte[6]
			{
				1,
				2,
				1,
				4,
				2,
				1
			});
			containerInitialized['c'] = new BarcodeCharacter('c', 67, new byte[6]
			{
				1,
				4,
				1,
				1,
				2,
				2
			});
			containerInitialized['d'] = new BarcodeCharacter('d', 68, new byte[6]
			{
				1,
				4,
				1,
				2,
				2,
				1
			});
			containerInitialized['e'] = new BarcodeCharacter('e', 69, new byte[6]
			{
				1,
				1,
				2,
				2,
				1,
				4
			});
			containerInitialized['f'] = new BarcodeCharacter('f', 70, new byte[6]
			{
				1,
				1,
				2,
				4,
				1,
				2
			});
			containerInitialized['g'] = new BarcodeCharacter('g', 71, new byte[6]
			{
				1,
				2,
				2,
				1,
				1,
				4
			});
			containerInitialized['h'] = new BarcodeCharacter('h', 72, new byte[6]
			{
				1,
				2,
				2,
				4,
				1,
				1
			});
			containerInitialized['i'] = new BarcodeCharacter('i', 73, new byte[6]
			{
				1,
				4,
				2,
				1,
				1,
				2
			});
			containerInitialized['j'] = new BarcodeCharacter('j', 74, new byte[6]
			{
				1,
				4,
				2,
				2,
				1,
				1
			});
			containerInitialized['k'] = new BarcodeCharacter('k', 75, new byte[6]
			{
				2,
				4,
				1,
				2,
				1,
				1
			});
			containerInitialized['l'] = new BarcodeCharacter('l', 76, new byte[6]
			{
				2,
				2,
				1,
				1,
				1,
				4
			});
			containerInitialized['m'] = new BarcodeCharacter('m', 77, new byte[6]
			{
				4,
				1,
				3,
				1,
				1,
				1
			});
			containerInitialized['n'] = new BarcodeCharacter('n', 78, new byte[6]
			{
				2,
				4,
				1,
				1,
				1,
				2
			});
			containerInitialized['o'] = new BarcodeCharacter('o', 79, new byte[6]
			{
				1,
				3,
				4,
				1,
				1,
				1
			});
			containerInitialized['p'] = new BarcodeCharacter('p', 80, new byte[6]
			{
				1,
				1,
				1,
				2,
				4,
				2
			});
			containerInitialized['q'] = new BarcodeCharacter('q', 81, new byte[6]
			{
				1,
				2,
				1,
				1,
				4,
				2
			});
			containerInitialized['r'] = new BarcodeCharacter('r', 82, new byte[6]
			{
				1,
				2,
				1,
				2,
				4,
				1
			});
			containerInitialized['s'] = new BarcodeCharacter('s', 83, new byte[6]
			{
				1,
				1,
				4,
				2,
				1,
				2
			});
			containerInitialized['t'] = new BarcodeCharacter('t', 84, new byte[6]
			{
				1,
				2,
				4,
				1,
				1,
				2
			});
			containerInitialized['u'] = new BarcodeCharacter('u', 85, new byte[6]
			{
				1,
				2,
				4,
				2,
				1,
				1
			});
			containerInitialized['v'] = new BarcodeCharacter('v', 86, new byte[6]
			{
				4,
				1,
				1,
				2,
				1,
				2
			});
			containerInitialized['w'] = new BarcodeCharacter('w', 87, new byte[6]
			{
				4,
				2,
				1,
				1,
				1,
				2
			});
			containerInitialized['x'] = new BarcodeCharacter('x', 88, new byte[6]
			{
				4,
				2,
				1,
				2,
				1,
				1
			});
			containerInitialized['y'] = new BarcodeCharacter('y', 89, new byte[6]
			{
				2,
				1,
				2,
				1,
				4,
				1
			});
			containerInitialized['z'] = new BarcodeCharacter('z', 90, new byte[6]
			{
				2,
				1,
				4,
				1,
				2,
				1
			});
			containerInitialized['{'] = new BarcodeCharacter('{', 91, new byte[6]
			{
				4,
				1,
				2,
				1,
				2,
				1
			});
			containerInitialized['|'] = new BarcodeCharacter('|', 92, new byte[6]
			{
				1,
				1,
				1,
				1,
				4,
				3
			});
			containerInitialized['}'] = new BarcodeCharacter('}', 93, new byte[6]
			{
				1,
				1,
				1,
				3,
				4,
				1
			});
			containerInitialized['~'] = new BarcodeCharacter('~', 94, new byte[6]
			{
				1,
				3,
				1,
				1,
				4,
				1
			});
			containerInitialized['\u007f'] = new BarcodeCharacter('\u007f', 95, new byte[6]
			{
				1,
				1,
				4,
				1,
				1,
				3
			});
			// ð has value 102, which is FNC1; GetDataToEncode puts it first so the symbol is read
			// as GS1 data.
			containerInitialized['ð'] = new BarcodeCharacter('ð', 102, new byte[6]
			{
				4,
				1,
				1,
				1,
				3,
				1
			});
			containerInitialized['ñ'] = new BarcodeCharacter('ñ', 97, new byte[6]
			{
				4,
				1,
				1,
				1,
				1,
				3
			});
			containerInitialized['ò'] = new BarcodeCharacter('ò', 96, new byte[6]
			{
				1,
				1,
				4,
				3,
				1,
				1
			});
			containerInitialized['ó'] = new BarcodeCharacter('ó', 100, new byte[6]
			{
				1,
				1,
				4,
				1,
				3,
				1
			});
			containerInitialized['ô'] = new BarcodeCharacter('ô', 98, new byte[6]
			{
				4,
				1,
				1,
				3,
				1,
				1
			});
			containerInitialized['õ'] = new BarcodeCharacter('õ', 99, new byte[6]
			{
				1,
				1,
				3,
				1,
				4,
				1
			});
			containerInitialized['ö'] = new BarcodeCharacter('ö', 101, new byte[6]
			{
				3,
				1,
				1,
				1,
				4,
				1
			});
			containerInitialized['ý'] = new BarcodeCharacter('ý', 104, new byte[6]
			{
				2,
				1,
				1,
				2,
				1,
				4
			});
			// The stop pattern has seven elements adding up to 13 modules, and value -1 so it
			// never takes part in a checksum.
			containerInitialized['ÿ'] = new BarcodeCharacter('ÿ', -1, new byte[7]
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
			// FNC1 comes first, then the identifier, then the data; a null identifier adds
			// nothing, as string concatenation treats null as empty.
			return "ð" + messageAvailable + originalData;
		}

		/// <summary>
		/// Returns the barcode symbols
		/// </summary>
		/// <returns>Returns the barcode symbols</returns>
		protected override string GetBarcodeText()
		{
			// Only the first checksum symbol is printed, and only when showCheckSum is set and a
			// checksum exists.
			string text = "";
			if (showCheckSum)
			{
				char[] array = GetCheckSumSymbols();
				if (array != null)
				{
					text = new string(array[0], 1);
				}
			}
			// For identifier "01" and data "123", the printed text is "(01)123" plus the checksum
			// symbol when it is shown.
			return "(" + messageAvailable + ")" + data + text;
		}

		/// <summary>
		/// Returns the barcode symbols
		/// </summary>
		/// <returns>Returns the barcode symbols</returns>
		protected override string GetBarcodeSymbols()
		{
			// Start and stop are added only when showStartStopCharacters is set, and never when
			// the symbol is zero.
			string startText = ((startSymbol != 0 && showStartStopCharacters) ? new string(startSymbol, 1) : "");
			string text = ((stopSymbol != 0 && showStartStopCharacters) ? new string(stopSymbol, 1) : "");
			// As in GetBarcodeText, a disabled checksum adds nothing.
			char[] array = GetCheckSumSymbols();
			string checkSumText = ((array != null) ? new string(array[0], 1) : "");
			// The checksum is added to the data before it is prefixed, so FNC1 and the identifier
			// are placed before the data and the checksum.
			return startText + GetDataToEncode(data + checkSumText) + text;
		}
	}
}
