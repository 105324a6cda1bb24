/*
 * Builds the character table for a Code 128 subset A barcode, turning each character into a symbol
 * value and a run of bar and space widths. Initialize runs the base setup first. It then sets the
 * start character and fills currentOptions with one entry per character: the 32 control
 * characters, the 64 printable characters from space to underscore, seven special characters for
 * the function, shift and code-change symbols, the start character and a closing entry.
 * GetDataToEncode hands the text back unchanged, so the table is looked up with the caller's
 * characters as given.
 */
using MivaFen.Mono;


namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Code 128, subset A barcode (Code 128A).
	/// </summary>
	public class PdfCode128ABarcode : PdfCode128Barcode
	{
		/// <summary>
		/// Same character as the table key given symbol value 98 in Initialize. This constant and
		/// the literal key there must stay equal, or lookups made through the constant will not
		/// find that entry.
		/// </summary>
		internal const char outputList = 'ô';

		/// <summary>
		/// Same character as the table key given symbol value 99 in Initialize. Keep this constant
		/// and that key in step.
		/// </summary>
		internal const char nodePosition = 'ü';

		/// <summary>
		/// Same character as the table key given symbol value 100 in Initialize. Keep this constant
		/// and that key in step.
		/// </summary>
		internal const char nodeAvailable = 'û';

		/// <summary>
		/// Initializes a new instance of the PdfCode128ABarcode class.
		/// </summary>
		public PdfCode128ABarcode()
		{
			// Both constructors set isMixedBarcode to false and do nothing else of their own.
			this.isMixedBarcode = false;
		}

		/// <summary>
		/// Initializes a new instance of the PdfCode128ABarcode class.
		/// </summary>
		/// <param name="data">The barcode data to encode.</param>
		public PdfCode128ABarcode(string data)
			: base(data)
		{
			// This runs after the base constructor has received the data string, so the flag is
			// set once base construction has finished.
			this.isMixedBarcode = false;
		}

		/// <summary>
		/// Setup all environment specific barcode information.
		/// </summary>
		protected override void Initialize()
		{
			// Base setup runs first, so every assignment below is made after it and the values set
			// here are the ones left in place.
			base.Initialize();

			// 'ù' is the key given value 103 near the end of the table, which is Start A in Code
			// 128. The start symbol and that entry must use the same character.
			this.startSymbol = 'ù';

			// Assigning allowedSymbols after the base call discards any value the base setup gave
			// it.
			this.allowedSymbols = ClientSettings.CloneDirectory(29393);

			// Each entry holds the character, its symbol value and its widths. For control
			// characters the value is the character code plus 64: '\0' (0) gives 64 and '\x001F'
			// (31) gives 95. Each pattern has six widths that add up to 11 modules, for example
			// 1+1+1+4+2+2 = 11.
			this.currentOptions['\0'] = new EditorSettings('\0', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
			this.currentOptions['\x0001'] = new EditorSettings('\x0001', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
			this.currentOptions['\x0002'] = new EditorSettings('\x0002', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
			this.currentOptions['\x0003'] = new EditorSettings('\x0003', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
			this.currentOptions['\x0004'] = new EditorSettings('\x0004', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
			this.currentOptions['\x0005'] = new EditorSettings('\x0005', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
			this.currentOptions['\x0006'] = new EditorSettings('\x0006', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
			this.currentOptions['\a'] = new EditorSettings('\a', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
			this.currentOptions['\b'] = new EditorSettings('\b', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
			this.currentOptions['\t'] = new EditorSettings('\t', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
			this.currentOptions['\n'] = new EditorSettings('\n', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
			this.currentOptions['\v'] = new EditorSettings('\v', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
			this.currentOptions['\f'] = new EditorSettings('\f', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
			this.currentOptions['\r'] = new EditorSettings('\r', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
			this.currentOptions['\x000E'] = new EditorSettings('\x000E', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
			this.currentOptions['\x000F'] = new EditorSettings('\x000F', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
			this.currentOptions['\x0010'] = new EditorSettings('\x0010', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
			this.currentOptions['\x0011'] = new EditorSettings('\x0011', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
			this.currentOptions['\x0012'] = new EditorSettings('\x0012', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
			this.currentOptions['\x0013'] = new EditorSettings('\x0013', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
			this.currentOptions['\x0014'] = new EditorSettings('\x0014', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
			this.currentOptions['\x0015'] = new EditorSettings('\x0015', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
			this.currentOptions['\x0016'] = new EditorSettings('\x0016', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
			this.currentOptions['\x0017'] = new EditorSettings('\x0017', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
			this.currentOptions['\x0018'] = new EditorSettings('\x0018', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
			this.currentOptions['\x0019'] = new EditorSettings('\x0019', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
			this.currentOptions['\x001A'] = new EditorSettings('\x001A', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
			this.currentOptions['\x001B'] = new EditorSettings('\x001B', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
			this.currentOptions['\x001C'] = new EditorSettings('\x001C', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
			this.currentOptions['\x001D'] = new EditorSettings('\x001D', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
			this.currentOptions['\x001E'] = new EditorSettings('\x001E', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
			this.currentOptions['\x001F'] = new EditorSettings('\x001F', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
			// For printable characters the value is the character code minus 32. For example, ' '
			// (32) gives 0, 'A' (65) gives 33 and '_' (95) gives 63. Lowercase letters get no
			// entry here. The pattern 2+1+2+2+2+2 again adds up to 11 modules.
			this.currentOptions[' '] = new EditorSettings(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
			this.currentOptions['!'] = new EditorSettings('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
			this.currentOptions['"'] = new EditorSettings('"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
			this.currentOptions['#'] = new EditorSettings('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
			this.currentOptions['$'] = new EditorSettings('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
			this.currentOptions['%'] = new EditorSettings('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
			this.currentOptions['&'] = new EditorSettings('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
			this.currentOptions['\''] = new EditorSettings('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
			this.currentOptions['('] = new EditorSettings('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
			this.currentOptions[')'] = new EditorSettings(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
			this.currentOptions['*'] = new EditorSettings('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
			this.currentOptions['+'] = new EditorSettings('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
			this.currentOptions[','] = new EditorSettings(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
			this.currentOptions['-'] = new EditorSettings('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
			this.currentOptions['.'] = new EditorSettings('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
			this.currentOptions['/'] = new EditorSettings('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
			this.currentOptions['0'] = new EditorSettings('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
			this.currentOptions['1'] = new EditorSettings('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
			this.currentOptions['2'] = new EditorSettings('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
			this.currentOptions['3'] = new EditorSettings('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
			this.currentOptions['4'] = new EditorSettings('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
			this.currentOptions['5'] = new EditorSettings('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
			this.currentOptions['6'] = new EditorSettings('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
			this.currentOptions['7'] = new EditorSettings('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
			this.currentOptions['8'] = new EditorSettings('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
			this.currentOptions['9'] = new EditorSettings('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
			this.currentOptions[':'] = new EditorSettings(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
			this.currentOptions[';'] = new EditorSettings(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
			this.currentOptions['<'] = new EditorSettings('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
			this.currentOptions['='] = new EditorSettings('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
			this.currentOptions['>'] = new EditorSettings('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
			this.currentOptions['?'] = new EditorSettings('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
			this.currentOptions['@'] = new EditorSettings('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
			this.currentOptions['A'] = new EditorSettings('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
			this.currentOptions['B'] = new EditorSettings('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
			this.currentOptions['C'] = new EditorSettings('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
			this.currentOptions['D'] = new EditorSettings('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
			this.currentOptions['E'] = new EditorSettings('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
			this.currentOptions['F'] = new EditorSettings('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
			this.currentOptions['G'] = new EditorSettings('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
			this.currentOptions['H'] = new EditorSettings('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
			this.currentOptions['I'] = new EditorSettings('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
			this.currentOptions['J'] = new EditorSettings('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
			this.currentOptions['K'] = new EditorSettings('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
			this.currentOptions['L'] = new EditorSettings('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
			this.currentOptions['M'] = new EditorSettings('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
			this.currentOptions['N'] = new EditorSettings('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
			this.currentOptions['O'] = new EditorSettings('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
			this.currentOptions['P'] = new EditorSettings('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
			this.currentOptions['Q'] = new EditorSettings('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
			this.currentOptions['R'] = new EditorSettings('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
			this.currentOptions['S'] = new EditorSettings('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
			this.currentOptions['T'] = new EditorSettings('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
			this.currentOptions['U'] = new EditorSettings('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
			this.currentOptions['V'] = new EditorSettings('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
			this.currentOptions['W'] = new EditorSettings('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
			this.currentOptions['X'] = new EditorSettings('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
			this.currentOptions['Y'] = new EditorSettings('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
			this.currentOptions['Z'] = new EditorSettings('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
			this.currentOptions['['] = new EditorSettings('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
			this.currentOptions['\\'] = new EditorSettings('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
			this.currentOptions[']'] = new EditorSettings(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
			this.currentOptions['^'] = new EditorSettings('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
			this.currentOptions['_'] = new EditorSettings('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
			// The seven special characters are listed out of value order. Sorted by value they are
			// 'ò' 96, 'ñ' 97, 'ô' 98, 'ü' 99, 'û' 100, 'ó' 101 and 'ð' 102. In Code 128 subset A
			// these values are FNC3, FNC2, Shift, Code C, Code B, FNC4 and FNC1.
			this.currentOptions['ð'] = new EditorSettings('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
			this.currentOptions['ñ'] = new EditorSettings('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
			this.currentOptions['ò'] = new EditorSettings('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
			this.currentOptions['ó'] = new EditorSettings('ó', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
			this.currentOptions['ô'] = new EditorSettings('ô', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
			this.currentOptions['ü'] = new EditorSettings('ü', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
			this.currentOptions['û'] = new EditorSettings('û', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
			// This is the key stored in startSymbol above. Its value 103 and the widths
			// 2,1,1,4,1,2 form the Start A symbol.
			this.currentOptions['ù'] = new EditorSettings('ù', 103, new byte[] { 2, 1, 1, 4, 1, 2 });
			// This is the only entry with seven widths and the only one with a value outside 0 to
			// 103. Its widths add up to 13 (2+3+3+1+1+1+2) and match the Code 128 stop pattern.
			// Code that adds values from this table should expect -1 here.
			this.currentOptions['ÿ'] = new EditorSettings('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
		}

		/// <summary>
		/// Returns a data to encode.
		/// </summary>
		/// <param name="originalData">Original data string.</param>
		/// <returns>Formatted string.</returns>
		protected override string GetDataToEncode(string originalData)
		{
			// Returns the input as is: no characters are added, removed or mapped, and a null
			// input comes back as null.
			return originalData;
		}
	}
}
