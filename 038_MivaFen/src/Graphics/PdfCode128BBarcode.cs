using MivaFen.Graphics.Text;
using MivaFen.Primitives;
using MivaFen.Resources;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a PDF Code128 B barcode.
	/// </summary>
	public class PdfCode128BBarcode : PdfCode128Barcode
	{
		/// <summary>
		/// Key under which Initialize stores the entry with value 98; code elsewhere in the
		/// assembly can refer to it by name instead of repeating the literal character.
		/// </summary>
		internal const char shiftSymbol = 'ô';
		/// <summary>
		/// Key for the entry with value 99, stored in windowCache during Initialize.
		/// </summary>
		internal const char codeCSymbol = 'ü';
		/// <summary>
		/// Key for the entry with value 101, stored in windowCache during Initialize.
		/// </summary>
		internal const char codeASymbol = 'ú';

		/// <summary>
		/// Initializes a new instance of PdfCode128BBarcode class.
		/// </summary>
		public PdfCode128BBarcode()
		{
			// Marks the instance as a single-subset barcode, not a mixed one.
			isMixedBarcode = false;
		}

		/// <summary>
		/// Initializes a new instance of PdfCode128BBarcode class with the specified data.
		/// </summary>
		/// <param name="data">
		/// The value that specifies the barcode data.
		/// </param>
		public PdfCode128BBarcode(string data) :
			base(data)
		{
			// Sets the same flag as the parameterless constructor, so an instance built with data
			// starts in the same non-mixed state.
			isMixedBarcode = false;
		}

		/// <summary>
		/// Builds the per-character table for this subset. Every entry pairs its key character with
		/// a numeric symbol value and a pattern array; the key and the first constructor argument
		/// are always the same character.
		/// </summary>
		protected override void Initialize()
		{
			// Runs first so that the start symbol, allowed symbols and table entries assigned
			// below take effect after any values the base class sets.
			base.Initialize();

			// Start symbol for this subset; its table entry is added near the end of this method
			// with value 104.
			startSymbol = 'ý';
			// Replaces the allowed-symbol set with the result of FileCollection.DetachQueue,
			// called with a fixed argument.
			allowedSymbols = FileCollection.DetachQueue(29999);
			// Characters from space through DEL get consecutive values equal to their character
			// code minus 32. For example, 'A' has code 65, so its value is 65 - 32 = 33, matching
			// the entry below. Each of these patterns has six entries.
			windowCache[' '] = new GroupStream(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
			windowCache['!'] = new GroupStream('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
			windowCache['"'] = new GroupStream('"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
			windowCache['#'] = new GroupStream('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
			windowCache['$'] = new GroupStream('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
			windowCache['%'] = new GroupStream('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
			windowCache['&'] = new GroupStream('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
			windowCache['\''] = new GroupStream('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
			windowCache['('] = new GroupStream('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
			windowCache[')'] = new GroupStream(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
			windowCache['*'] = new GroupStream('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
			windowCache['+'] = new GroupStream('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
			windowCache[','] = new GroupStream(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
			windowCache['-'] = new GroupStream('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
			windowCache['.'] = new GroupStream('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
			windowCache['/'] = new GroupStream('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
			windowCache['0'] = new GroupStream('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
			windowCache['1'] = new GroupStream('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
			windowCache['2'] = new GroupStream('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
			windowCache['3'] = new GroupStream('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
			windowCache['4'] = new GroupStream('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
			windowCache['5'] = new GroupStream('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
			windowCache['6'] = new GroupStream('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
			windowCache['7'] = new GroupStream('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
			windowCache['8'] = new GroupStream('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
			windowCache['9'] = new GroupStream('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
			windowCache[':'] = new GroupStream(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
			windowCache[';'] = new GroupStream(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
			windowCache['<'] = new GroupStream('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
			windowCache['='] = new GroupStream('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
			windowCache['>'] = new GroupStream('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
			windowCache['?'] = new GroupStream('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
			windowCache['@'] = new GroupStream('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
			// Uppercase letters continue the same offset: 'Z' has code 90, giving value 58.
			windowCache['A'] = new GroupStream('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
			windowCache['B'] = new GroupStream('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
			windowCache['C'] = new GroupStream('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
			windowCache['D'] = new GroupStream('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
			windowCache['E'] = new GroupStream('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
			windowCache['F'] = new GroupStream('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
			windowCache['G'] = new GroupStream('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
			windowCache['H'] = new GroupStream('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
			windowCache['I'] = new GroupStream('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
			windowCache['J'] = new GroupStream('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
			windowCache['K'] = new GroupStream('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
			windowCache['L'] = new GroupStream('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
			windowCache['M'] = new GroupStream('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
			windowCache['N'] = new GroupStream('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
			windowCache['O'] = new GroupStream('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
			windowCache['P'] = new GroupStream('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
			windowCache['Q'] = new GroupStream('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
			windowCache['R'] = new GroupStream('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
			windowCache['S'] = new GroupStream('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
			windowCache['T'] = new GroupStream('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
			windowCache['U'] = new GroupStream('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
			windowCache['V'] = new GroupStream('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
			windowCache['W'] = new GroupStream('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
			windowCache['X'] = new GroupStream('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
			windowCache['Y'] = new GroupStream('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
			windowCache['Z'] = new GroupStream('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
			windowCache['['] = new GroupStream('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
			windowCache['\\'] = new GroupStream('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
			windowCache[']'] = new GroupStream(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
			windowCache['^'] = new GroupStream('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
			windowCache['_'] = new GroupStream('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
			windowCache['`'] = new GroupStream('`', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
			windowCache['a'] = new GroupStream('a', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
			windowCache['b'] = new GroupStream('b', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
			windowCache['c'] = new GroupStream('c', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
			windowCache['d'] = new GroupStream('d', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
			windowCache['e'] = new GroupStream('e', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
			windowCache['f'] = new GroupStream('f', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
			windowCache['g'] = new GroupStream('g', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
			windowCache['h'] = new GroupStream('h', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
			windowCache['i'] = new GroupStream('i', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
			windowCache['j'] = new GroupStream('j', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
			windowCache['k'] = new GroupStream('k', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
			windowCache['l'] = new GroupStream('l', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
			windowCache['m'] = new GroupStream('m', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
			windowCache['n'] = new GroupStream('n', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
			windowCache['o'] = new GroupStream('o', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
			windowCache['p'] = new GroupStream('p', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
			windowCache['q'] = new GroupStream('q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
			windowCache['r'] = new GroupStream('r', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
			windowCache['s'] = new GroupStream('s', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
			windowCache['t'] = new GroupStream('t', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
			windowCache['u'] = new GroupStream('u', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
			windowCache['v'] = new GroupStream('v', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
			windowCache['w'] = new GroupStream('w', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
			windowCache['x'] = new GroupStream('x', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
			windowCache['y'] = new GroupStream('y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
			windowCache['z'] = new GroupStream('z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
			windowCache['{'] = new GroupStream('{', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
			windowCache['|'] = new GroupStream('|', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
			windowCache['}'] = new GroupStream('}', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
			windowCache['~'] = new GroupStream('~', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
			// DEL, code 127, closes the contiguous run at value 95, the highest value reachable by
			// the code-minus-32 rule.
			windowCache['\u007F' /* del*/] = new GroupStream('\u007F', 95, new byte[] { 1, 1, 4, 1, 1, 3 });

			// From here on, the keys fall outside the printable range, so their values are set
			// explicitly and do not follow the code-minus-32 rule. These four entries take values
			// 102, 97, 96 and 100, which are not in ascending key order.
			windowCache['ð'] = new GroupStream('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
			windowCache['ñ'] = new GroupStream('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
			windowCache['ò'] = new GroupStream('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
			windowCache['ó'] = new GroupStream('ó', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
			// The three named constants fill the remaining values 98, 99 and 101, so together with
			// the lines above every value from 96 to 102 has exactly one entry.
			windowCache[shiftSymbol] = new GroupStream(shiftSymbol, 98, new byte[] { 4, 1, 1, 3, 1, 1 });
			windowCache[codeCSymbol] = new GroupStream(codeCSymbol, 99, new byte[] { 1, 1, 3, 1, 4, 1 });
			windowCache[codeASymbol] = new GroupStream(codeASymbol, 101, new byte[] { 3, 1, 1, 1, 4, 1 });
			// Table entry for the start symbol assigned above, with value 104 and a six-entry
			// pattern like the data characters.
			windowCache['ý' /*start b*/] = new GroupStream('ý', 104, new byte[] { 2, 1, 1, 2, 1, 4 });

			// The stop entry is the only one with value -1 and the only one whose pattern has
			// seven entries instead of six.
			windowCache['\u00FF' /*stop*/] = new GroupStream('\u00FF', -1, new byte[] {2, 3, 3, 1, 1, 1, 2 });
		}

		/// <summary>
		/// Hook used by the base class to get the text to encode; this subset does no
		/// preprocessing.
		/// </summary>
		protected override string GetDataToEncode(string originalData)
		{
			// Returns the input unchanged. No characters are translated, escaped or inserted here,
			// so the string goes on exactly as the caller supplied it.
			return originalData;
		}
	}
}
