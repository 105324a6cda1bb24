/*
 * Draws an EAN128 form of the Code 128 barcode by reusing its base class and changing only the
 * symbol tables and the strings it encodes and prints. Initialize refills the pattern table and
 * sets the start symbol. GetBarcodeSymbols builds the symbol string: start, a character with code
 * 0, the ApplicationIdentifier, the data, one check symbol and stop. GetDataToEncode supplies the
 * middle of that string. GetBarcodeText builds the matching readable text from the same identifier
 * and data. Both strings read the identifier field, so it must be set before either is built.
 */
using System.Windows;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// EAN128(UCC128) barcode. 
    /// </summary>
	public class PdfEan128Barcode : PdfCode128Barcode
	{
		/// <summary>
		/// Application identifier placed before the data in both the encoded symbols and the text;
		/// if left null it adds nothing, since C# string concatenation treats null as empty.
		/// </summary>
		private string nodeHeader;


		public PdfEan128Barcode()
		{
			// Assigned after the base constructor has finished, so this value replaces any the
			// base set during construction.
			isMixedBarcode = false;
		}

		/// <summary>
		/// Passes the data to the base constructor; the flag is then reset exactly as in the
		/// parameterless constructor.
		/// </summary>
		public PdfEan128Barcode(string data)
			: base(data)
		{
			isMixedBarcode = false;
		}


		/// <summary>
		/// The setter stores the value as given, and every later call to GetBarcodeSymbols or
		/// GetBarcodeText picks up the change.
		/// </summary>
		public string ApplicationIdentifier
		{
			get { return nodeHeader; }
			set { nodeHeader = value; }
		}


		/// <summary>
		/// Runs the base setup first and then writes the start symbol, the allowed characters and
		/// the pattern table, so entries written here take the place of any the base wrote for the
		/// same keys.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			// 253 is '\xfd', the key whose table entry below carries value 104.
			startSymbol = (char)253;

			// Lists '!' through '\x7f' in code order, one character per entry.
			allowedSymbols = "!\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_" +
				"`abcdefghijklmnopqrstuvwxyz{|}~\x7f";

			// For the printable range, each entry's value is the character code minus 32: ' ' (32)
			// gets 0, 'A' (65) gets 33 and '\x7f' (127) gets 95. Each six-number width pattern
			// sums to 11, e.g. 2+1+2+2+2+2 for ' '.
			containerMap[' '] = new VectorHelper(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
			containerMap['!'] = new VectorHelper('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
			containerMap['\"'] = new VectorHelper('\"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
			containerMap['#'] = new VectorHelper('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
			containerMap['$'] = new VectorHelper('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
			containerMap['%'] = new VectorHelper('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
			containerMap['&'] = new VectorHelper('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
			containerMap['\''] = new VectorHelper('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
			containerMap['('] = new VectorHelper('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
			containerMap[')'] = new VectorHelper(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
			containerMap['*'] = new VectorHelper('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
			containerMap['+'] = new VectorHelper('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
			containerMap[','] = new VectorHelper(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
			containerMap['-'] = new VectorHelper('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
			containerMap['.'] = new VectorHelper('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
			containerMap['/'] = new VectorHelper('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
			containerMap['0'] = new VectorHelper('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
			containerMap['1'] = new VectorHelper('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
			containerMap['2'] = new VectorHelper('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
			containerMap['3'] = new VectorHelper('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
			containerMap['4'] = new VectorHelper('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
			containerMap['5'] = new VectorHelper('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
			containerMap['6'] = new VectorHelper('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
			containerMap['7'] = new VectorHelper('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
			containerMap['8'] = new VectorHelper('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
			containerMap['9'] = new VectorHelper('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
			containerMap[':'] = new VectorHelper(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
			containerMap[';'] = new VectorHelper(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
			containerMap['<'] = new VectorHelper('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
			containerMap['='] = new VectorHelper('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
			containerMap['>'] = new VectorHelper('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
			containerMap['?'] = new VectorHelper('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
			containerMap['@'] = new VectorHelper('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
			containerMap['A'] = new VectorHelper('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
			containerMap['B'] = new VectorHelper('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
			containerMap['C'] = new VectorHelper('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
			containerMap['D'] = new VectorHelper('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
			containerMap['E'] = new VectorHelper('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
			containerMap['F'] = new VectorHelper('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
			containerMap['G'] = new VectorHelper('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
			containerMap['H'] = new VectorHelper('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
			containerMap['I'] = new VectorHelper('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
			containerMap['J'] = new VectorHelper('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
			containerMap['K'] = new VectorHelper('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
			containerMap['L'] = new VectorHelper('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
			containerMap['M'] = new VectorHelper('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
			containerMap['N'] = new VectorHelper('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
			containerMap['O'] = new VectorHelper('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
			containerMap['P'] = new VectorHelper('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
			containerMap['Q'] = new VectorHelper('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
			containerMap['R'] = new VectorHelper('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
			containerMap['S'] = new VectorHelper('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
			containerMap['T'] = new VectorHelper('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
			containerMap['U'] = new VectorHelper('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
			containerMap['V'] = new VectorHelper('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
			containerMap['W'] = new VectorHelper('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
			containerMap['X'] = new VectorHelper('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
			containerMap['Y'] = new VectorHelper('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
			containerMap['Z'] = new VectorHelper('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
			containerMap['['] = new VectorHelper('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
			containerMap['\\'] = new VectorHelper('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
			containerMap[']'] = new VectorHelper(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
			containerMap['^'] = new VectorHelper('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
			containerMap['_'] = new VectorHelper('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
			containerMap['`'] = new VectorHelper('`', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
			containerMap['a'] = new VectorHelper('a', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
			containerMap['b'] = new VectorHelper('b', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
			containerMap['c'] = new VectorHelper('c', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
			containerMap['d'] = new VectorHelper('d', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
			containerMap['e'] = new VectorHelper('e', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
			containerMap['f'] = new VectorHelper('f', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
			containerMap['g'] = new VectorHelper('g', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
			containerMap['h'] = new VectorHelper('h', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
			containerMap['i'] = new VectorHelper('i', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
			containerMap['j'] = new VectorHelper('j', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
			containerMap['k'] = new VectorHelper('k', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
			containerMap['l'] = new VectorHelper('l', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
			containerMap['m'] = new VectorHelper('m', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
			containerMap['n'] = new VectorHelper('n', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
			containerMap['o'] = new VectorHelper('o', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
			containerMap['p'] = new VectorHelper('p', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
			containerMap['q'] = new VectorHelper('q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
			containerMap['r'] = new VectorHelper('r', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
			containerMap['s'] = new VectorHelper('s', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
			containerMap['t'] = new VectorHelper('t', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
			containerMap['u'] = new VectorHelper('u', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
			containerMap['v'] = new VectorHelper('v', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
			containerMap['w'] = new VectorHelper('w', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
			containerMap['x'] = new VectorHelper('x', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
			containerMap['y'] = new VectorHelper('y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
			containerMap['z'] = new VectorHelper('z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
			containerMap['{'] = new VectorHelper('{', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
			containerMap['|'] = new VectorHelper('|', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
			containerMap['}'] = new VectorHelper('}', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
			containerMap['~'] = new VectorHelper('~', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
			containerMap['\x7f'] = new VectorHelper('\x7f', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
			// Keys '\xf0' to '\xf6' hold values 96 to 102 but not in key order: '\xf2' is 96,
			// '\xf1' is 97 and '\xf0' is 102.
			containerMap['\xf0'] = new VectorHelper('\xf0', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
			containerMap['\xf1'] = new VectorHelper('\xf1', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
			containerMap['\xf2'] = new VectorHelper('\xf2', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
			containerMap['\xf3'] = new VectorHelper('\xf3', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
			containerMap['\xf4'] = new VectorHelper('\xf4', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
			containerMap['\xf5'] = new VectorHelper('\xf5', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
			containerMap['\xf6'] = new VectorHelper('\xf6', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
			// Table entry for the start symbol assigned above.
			containerMap['\xfd'] = new VectorHelper('\xfd', 104, new byte[] { 2, 1, 1, 2, 1, 4 });
			// The only entry with seven widths, summing to 13, and the only one whose value is -1
			// rather than an ordinal.
			containerMap['\xff'] = new VectorHelper('\xff', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
		}

		/// <summary>
		/// Builds the run of symbols drawn between start and stop: a character with code 0, then
		/// the identifier, then the given data. With identifier "01" and input "12345X" the result
		/// is '\0' + "01" + "12345X".
		/// </summary>
		protected override string GetDataToEncode(string originalData)
		{
			return '\x0' + nodeHeader + originalData;
		}

		protected override string GetBarcodeText()
		{
			// Starts empty, so the text ends with the data alone when the check symbol is hidden
			// or none is returned.
			string additionalData = "";

			if (showCheckSum)
			{
				char[] checkSumSymbols = GetCheckSumSymbols();

				// Only the first check symbol is shown, and a null array leaves the text without
				// one.
				if (checkSumSymbols != null)
					additionalData = new string(checkSumSymbols[0], 1);
			}

			// Puts one space before the identifier and two after it. With identifier "01", data
			// "12345" and check symbol 'X', the text is " 01  12345X".
			return " " + nodeHeader + "  " + data + additionalData;
		}

		protected override string GetBarcodeSymbols()
		{
			// An empty prefix results when the start symbol is zero or start/stop characters are
			// hidden. Initialize sets the start symbol to 253, so the flag alone decides unless
			// that value is changed later.
			string startCharacter = (startSymbol != 0 && showStartStopCharacters)
					? new string(startSymbol, 1) : "";

			string stopCharacter;

			// The stop symbol is not assigned in this class, so its value comes from the base; the
			// same zero-or-hidden rule gives an empty suffix.
			if (stopSymbol != 0 && showStartStopCharacters)
				stopCharacter = new string(stopSymbol, 1);
			else
				stopCharacter = "";

			// Takes the first check symbol and appends it to the data before GetDataToEncode runs.
			// This places it after the identifier and data but before the stop symbol.
			string checkSumChar = new string(GetCheckSumSymbols()[0], 1);

			// Symbols come out in this order: start, code-0 character, identifier, data, check
			// symbol, stop. For example, identifier "01", data "12345" and check 'X' give '\xfd' +
			// '\0' + "01" + "12345" + 'X' + stop.
			return startCharacter + GetDataToEncode(data + checkSumChar) + stopCharacter;			
		}
	}
}
