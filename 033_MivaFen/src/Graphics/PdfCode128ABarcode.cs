/*
 * Builds the character table for a Code 128 barcode limited to code set A, on top of
 * PdfCode128Barcode. Initialize runs the base setup first. It then writes a start character, the
 * list of characters accepted in data, and one Code128Symbol per character that pairs it with a
 * numeric value and its pattern bytes. Both constructors clear isMixedBarcode, and GetDataToEncode
 * hands the caller's text to encoding unchanged. The three internal constants name characters that
 * have table entries here with values 98, 99 and 100.
 */
namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a Code 128 visual barcode. 
	/// </summary>
	public class PdfCode128ABarcode : PdfCode128Barcode
	{
		/// <summary>
		/// The 'ô' character, which Initialize registers with value 98. It is also the last
		/// character of allowedSymbols, so it may appear directly in input data.
		/// </summary>
		internal const char shiftSymbol = '\u00f4';

		/// <summary>
		/// The 'ü' character, which Initialize registers with value 99. Unlike shiftSymbol it is
		/// not in allowedSymbols, so it has a table entry but is not listed as accepted input.
		/// </summary>
		internal const char codeCSymbol = '\u00fc';

		/// <summary>
		/// The 'û' character, which Initialize registers with value 100. Like codeCSymbol, it is
		/// absent from allowedSymbols.
		/// </summary>
		internal const char codeBSymbol = '\u00fb';

		/// <summary>
		/// Initializes a new instance of the PdfCode128ABarcode class. 
		/// </summary>
		public PdfCode128ABarcode()
		{
			// Marks the barcode as using a single code set. The other constructor repeats this
			// assignment, so both ways of creating an instance leave the flag false.
			isMixedBarcode = false;
		}

		/// <summary>
		/// Initializes a new instance of the PdfCode128ABarcode class. 
		/// </summary>
		/// <param name="data">Data to encode.</param>
		public PdfCode128ABarcode(string data) : base(data)
		{
			// This runs after base(data) returns, so it overrides anything the base constructor
			// stored in the flag.
			isMixedBarcode = false;
		}

		/// <summary>
		/// Initializes resources that is required for proper work of the barcode generator.
		/// </summary>
		protected override void Initialize()
		{
			// The base setup runs first so that the start character, allowed list and table
			// entries written below replace any values the base assigned to the same fields and
			// keys. Moving this call to the end would let the base values win.
			base.Initialize();
			// 'ù' is the start character. Its table entry near the end of this method carries
			// value 103.
			startSymbol = '\u00f9';
			allowedSymbols = "\0\u0001\u0002\u0003\u0004\u0005\u0006\a\b\t\n\v\f\r\u000e\u000f\u0010\u0011\u0012\u0013\u0014\u0015\u0016\u0017\u0018\u0019\u001a\u001b\u001c\u001d\u001e\u001f !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_ðñòóô";
			symbols['\0'] = new MivaFen.Uwp.Code128Symbol('\0', 64, new byte[]
			{
			1,
			1,
			1,
			4,
			2,
			2
			});
			symbols['\u0001'] = new MivaFen.Uwp.Code128Symbol('\u0001', 65, new byte[]
			{
			1,
			2,
			1,
			1,
			2,
			4
			});
			symbols['\u0002'] = new MivaFen.Uwp.Code128Symbol('\u0002', 66, new byte[]
			{
			1,
			2,
			1,
			4,
			2,
			1
			});
			symbols['\u0003'] = new MivaFen.Uwp.Code128Symbol('\u0003', 67, new byte[]
			{
			1,
			4,
			1,
			1,
			2,
			2
			});
			symbols['\u0004'] = new MivaFen.Uwp.Code128Symbol('\u0004', 68, new byte[]
			{
			1,
			4,
			1,
			2,
			2,
			1
			});
			symbols['\u0005'] = new MivaFen.Uwp.Code128Symbol('\u0005', 69, new byte[]
			{
			1,
			1,
			2,
			2,
			1,
			4
			});
			symbols['\u0006'] = new MivaFen.Uwp.Code128Symbol('\u0006', 70, new byte[]
			{
			1,
			1,
			2,
			4,
			1,
			2
			});
			symbols['\a'] = new MivaFen.Uwp.Code128Symbol('\a', 71, new byte[]
			{
			1,
			2,
			2,
			1,
			1,
			4
			});
			symbols['\b'] = new MivaFen.Uwp.Code128Symbol('\b', 72, new byte[]
			{
			1,
			2,
			2,
			4,
			1,
			1
			});
			symbols['\t'] = new MivaFen.Uwp.Code128Symbol('\t', 73, new byte[]
			{
			1,
			4,
			2,
			1,
			1,
			2
			});
			symbols['\n'] = new MivaFen.Uwp.Code128Symbol('\n', 74, new byte[]
			{
			1,
			4,
			2,
			2,
			1,
			1
			});
			symbols['\v'] = new MivaFen.Uwp.Code128Symbol('\v', 75, new byte[]
			{
			2,
			4,
			1,
			2,
			1,
			1
			});
			symbols['\f'] = new MivaFen.Uwp.Code128Symbol('\f', 76, new byte[]
			{
			2,
			2,
			1,
			1,
			1,
			4
			});
			symbols['\r'] = new MivaFen.Uwp.Code128Symbol('\r', 77, new byte[]
			{
			4,
			1,
			3,
			1,
			1,
			1
			});
			symbols['\u000e'] = new MivaFen.Uwp.Code128Symbol('\u000e', 78, new byte[]
			{
			2,
			4,
			1,
			1,
			1,
			2
			});
			symbols['\u000f'] = new MivaFen.Uwp.Code128Symbol('\u000f', 79, new byte[]
			{
			1,
			3,
			4,
			1,
			1,
			1
			});
			symbols['\u0010'] = new MivaFen.Uwp.Code128Symbol('\u0010', 80, new byte[]
			{
			1,
			1,
			1,
			2,
			4,
			2
			});
			symbols['\u0011'] = new MivaFen.Uwp.Code128Symbol('\u0011', 81, new byte[]
			{
			1,
			2,
			1,
			1,
			4,
			2
			});
			symbols['\u0012'] = new MivaFen.Uwp.Code128Symbol('\u0012', 82, new byte[]
			{
			1,
			2,
			1,
			2,
			4,
			1
			});
			symbols['\u0013'] = new MivaFen.Uwp.Code128Symbol('\u0013', 83, new byte[]
			{
			1,
			1,
			4,
			2,
			1,
			2
			});
			symbols['\u0014'] = new MivaFen.Uwp.Code128Symbol('\u0014', 84, new byte[]
			{
			1,
			2,
			4,
			1,
			1,
			2
			});
			symbols['\u0015'] = new MivaFen.Uwp.Code128Symbol('\u0015', 85, new byte[]
			{
			1,
			2,
			4,
			2,
			1,
			1
			});
			symbols['\u0016'] = new MivaFen.Uwp.Code128Symbol('\u0016', 86, new byte[]
			{
			4,
			1,
			1,
			2,
			1,
			2
			});
			symbols['\u0017'] = new MivaFen.Uwp.Code128Symbol('\u0017', 87, new byte[]
			{
			4,
			2,
			1,
			1,
			1,
			2
			});
			symbols['\u0018'] = new MivaFen.Uwp.Code128Symbol('\u0018', 88, new byte[]
			{
			4,
			2,
			1,
			2,
			1,
			1
			});
			symbols['\u0019'] = new MivaFen.Uwp.Code128Symbol('\u0019', 89, new byte[]
			{
			2,
			1,
			2,
			1,
			4,
			1
			});
			symbols['\u001a'] = new MivaFen.Uwp.Code128Symbol('\u001a', 90, new byte[]
			{
			2,
			1,
			4,
			1,
			2,
			1
			});
			symbols['\u001b'] = new MivaFen.Uwp.Code128Symbol('\u001b', 91, new byte[]
			{
			4,
			1,
			2,
			1,
			2,
			1
			});
			symbols['\u001c'] = new MivaFen.Uwp.Code128Symbol('\u001c', 92, new byte[]
			{
			1,
			1,
			1,
			1,
			4,
			3
			});
			symbols['\u001d'] = new MivaFen.Uwp.Code128Symbol('\u001d', 93, new byte[]
			{
			1,
			1,
			1,
			3,
			4,
			1
			});
			symbols['\u001e'] = new MivaFen.Uwp.Code128Symbol('\u001e', 94, new byte[]
			{
			1,
			3,
			1,
			1,
			4,
			1
			});
			symbols['\u001f'] = new MivaFen.Uwp.Code128Symbol('\u001f', 95, new byte[]
			{
			1,
			1,
			4,
			1,
			1,
			3
			});
			// Printable characters start again at value 0. Space is 0 and each following character
			// adds one, up to '_' at 63. For example, 'A' (0x41) gets 0x41 - 0x20 = 33.
			symbols[' '] = new MivaFen.Uwp.Code128Symbol(' ', 0, new byte[]
			{
			2,
			1,
			2,
			2,
			2,
			2
			});
			symbols['!'] = new MivaFen.Uwp.Code128Symbol('!', 1, new byte[]
			{
			2,
			2,
			2,
			1,
			2,
			2
			});
			symbols['"'] = new MivaFen.Uwp.Code128Symbol('"', 2, new byte[]
			{
			2,
			2,
			2,
			2,
			2,
			1
			});
			symbols['#'] = new MivaFen.Uwp.Code128Symbol('#', 3, new byte[]
			{
			1,
			2,
			1,
			2,
			2,
			3
			});
			symbols['$'] = new MivaFen.Uwp.Code128Symbol('$', 4, new byte[]
			{
			1,
			2,
			1,
			3,
			2,
			2
			});
			symbols['%'] = new MivaFen.Uwp.Code128Symbol('%', 5, new byte[]
			{
			1,
			3,
			1,
			2,
			2,
			2
			});
			symbols['&'] = new MivaFen.Uwp.Code128Symbol('&', 6, new byte[]
			{
			1,
			2,
			2,
			2,
			1,
			3
			});
			symbols['\''] = new MivaFen.Uwp.Code128Symbol('\'', 7, new byte[]
			{
			1,
			2,
			2,
			3,
			1,
			2
			});
			symbols['('] = new MivaFen.Uwp.Code128Symbol('(', 8, new byte[]
			{
			1,
			3,
			2,
			2,
			1,
			2
			});
			symbols[')'] = new MivaFen.Uwp.Code128Symbol(')', 9, new byte[]
			{
			2,
			2,
			1,
			2,
			1,
			3
			});
			symbols['*'] = new MivaFen.Uwp.Code128Symbol('*', 10, new byte[]
			{
			2,
			2,
			1,
			3,
			1,
			2
			});
			symbols['+'] = new MivaFen.Uwp.Code128Symbol('+', 11, new byte[]
			{
			2,
			3,
			1,
			2,
			1,
			2
			});
			symbols[','] = new MivaFen.Uwp.Code128Symbol(',', 12, new byte[]
			{
			1,
			1,
			2,
			2,
			3,
			2
			});
			symbols['-'] = new MivaFen.Uwp.Code128Symbol('-', 13, new byte[]
			{
			1,
			2,
			2,
			1,
			3,
			2
			});
			symbols['.'] = new MivaFen.Uwp.Code128Symbol('.', 14, new byte[]
			{
			1,
			2,
			2,
			2,
			3,
			1
			});
			symbols['/'] = new MivaFen.Uwp.Code128Symbol('/', 15, new byte[]
			{
			1,
			1,
			3,
			2,
			2,
			2
			});
			symbols['0'] = new MivaFen.Uwp.Code128Symbol('0', 16, new byte[]
			{
			1,
			2,
			3,
			1,
			2,
			2
			});
			symbols['1'] = new MivaFen.Uwp.Code128Symbol('1', 17, new byte[]
			{
			1,
			2,
			3,
			2,
			2,
			1
			});
			symbols['2'] = new MivaFen.Uwp.Code128Symbol('2', 18, new byte[]
			{
			2,
			2,
			3,
			2,
			1,
			1
			});
			symbols['3'] = new MivaFen.Uwp.Code128Symbol('3', 19, new byte[]
			{
			2,
			2,
			1,
			1,
			3,
			2
			});
			symbols['4'] = new MivaFen.Uwp.Code128Symbol('4', 20, new byte[]
			{
			2,
			2,
			1,
			2,
			3,
			1
			});
			symbols['5'] = new MivaFen.Uwp.Code128Symbol('5', 21, new byte[]
			{
			2,
			1,
			3,
			2,
			1,
			2
			});
			symbols['6'] = new MivaFen.Uwp.Code128Symbol('6', 22, new byte[]
			{
			2,
			2,
			3,
			1,
			1,
			2
			});
			symbols['7'] = new MivaFen.Uwp.Code128Symbol('7', 23, new byte[]
			{
			3,
			1,
			2,
			1,
			3,
			1
			});
			symbols['8'] = new MivaFen.Uwp.Code128Symbol('8', 24, new byte[]
			{
			3,
			1,
			1,
			2,
			2,
			2
			});
			symbols['9'] = new MivaFen.Uwp.Code128Symbol('9', 25, new byte[]
			{
			3,
			2,
			1,
			1,
			2,
			2
			});
			symbols[':'] = new MivaFen.Uwp.Code128Symbol(':', 26, new byte[]
			{
			3,
			2,
			1,
			2,
			2,
			1
			});
			symbols[';'] = new MivaFen.Uwp.Code128Symbol(';', 27, new byte[]
			{
			3,
			1,
			2,
			2,
			1,
			2
			});
			symbols['<'] = new MivaFen.Uwp.Code128Symbol('<', 28, new byte[]
			{
			3,
			2,
			2,
			1,
			1,
			2
			});
			symbols['='] = new MivaFen.Uwp.Code128Symbol('=', 29, new byte[]
			{
			3,
			2,
			2,
			2,
			1,
			1
			});
			symbols['>'] = new MivaFen.Uwp.Code128Symbol('>', 30, new byte[]
			{
			2,
			1,
			2,
			1,
			2,
			3
			});
			symbols['?'] = new MivaFen.Uwp.Code128Symbol('?', 31, new byte[]
			{
			2,
			1,
			2,
			3,
			2,
			1
			});
			symbols['@'] = new MivaFen.Uwp.Code128Symbol('@', 32, new byte[]
			{
			2,
			3,
			2,
			1,
			2,
			1
			});
			symbols['A'] = new MivaFen.Uwp.Code128Symbol('A', 33, new byte[]
			{
			1,
			1,
			1,
			3,
			2,
			3
			});
			symbols['B'] = new MivaFen.Uwp.Code128Symbol('B', 34, new byte[]
			{
			1,
			3,
			1,
			1,
			2,
			3
			});
			symbols['C'] = new MivaFen.Uwp.Code128Symbol('C', 35, new byte[]
			{
			1,
			3,
			1,
			3,
			2,
			1
			});
			symbols['D'] = new MivaFen.Uwp.Code128Symbol('D', 36, new byte[]
			{
			1,
			1,
			2,
			3,
			1,
			3
			});
			symbols['E'] = new MivaFen.Uwp.Code128Symbol('E', 37, new byte[]
			{
			1,
			3,
			2,
			1,
			1,
			3
			});
			symbols['F'] = new MivaFen.Uwp.Code128Symbol('F', 38, new byte[]
			{
			1,
			3,
			2,
			3,
			1,
			1
			});
			symbols['G'] = new MivaFen.Uwp.Code128Symbol('G', 39, new byte[]
			{
			2,
			1,
			1,
			3,
			1,
			3
			});
			symbols['H'] = new MivaFen.Uwp.Code128Symbol('H', 40, new byte[]
			{
			2,
			3,
			1,
			1,
			1,
			3
			});
			symbols['I'] = new MivaFen.Uwp.Code128Symbol('I', 41, new byte[]
			{
			2,
			3,
			1,
			3,
			1,
			1
			});
			symbols['J'] = new MivaFen.Uwp.Code128Symbol('J', 42, new byte[]
			{
			1,
			1,
			2,
			1,
			3,
			3
			});
			symbols['K'] = new MivaFen.Uwp.Code128Symbol('K', 43, new byte[]
			{
			1,
			1,
			2,
			3,
			3,
			1
			});
			symbols['L'] = new MivaFen.Uwp.Code128Symbol('L', 44, new byte[]
			{
			1,
			3,
			2,
			1,
			3,
			1
			});
			symbols['M'] = new MivaFen.Uwp.Code128Symbol('M', 45, new byte[]
			{
			1,
			1,
			3,
			1,
			2,
			3
			});
			symbols['N'] = new MivaFen.Uwp.Code128Symbol('N', 46, new byte[]
			{
			1,
			1,
			3,
			3,
			2,
			1
			});
			symbols['O'] = new MivaFen.Uwp.Code128Symbol('O', 47, new byte[]
			{
			1,
			3,
			3,
			1,
			2,
			1
			});
			symbols['P'] = new MivaFen.Uwp.Code128Symbol('P', 48, new byte[]
			{
			3,
			1,
			3,
			1,
			2,
			1
			});
			symbols['Q'] = new MivaFen.Uwp.Code128Symbol('Q', 49, new byte[]
			{
			2,
			1,
			1,
			3,
			3,
			1
			});
			symbols['R'] = new MivaFen.Uwp.Code128Symbol('R', 50, new byte[]
			{
			2,
			3,
			1,
			1,
			3,
			1
			});
			symbols['S'] = new MivaFen.Uwp.Code128Symbol('S', 51, new byte[]
			{
			2,
			1,
			3,
			1,
			1,
			3
			});
			symbols['T'] = new MivaFen.Uwp.Code128Symbol('T', 52, new byte[]
			{
			2,
			1,
			3,
			3,
			1,
			1
			});
			symbols['U'] = new MivaFen.Uwp.Code128Symbol('U', 53, new byte[]
			{
			2,
			1,
			3,
			1,
			3,
			1
			});
			symbols['V'] = new MivaFen.Uwp.Code128Symbol('V', 54, new byte[]
			{
			3,
			1,
			1,
			1,
			2,
			3
			});
			symbols['W'] = new MivaFen.Uwp.Code128Symbol('W', 55, new byte[]
			{
			3,
			1,
			1,
			3,
			2,
			1
			});
			symbols['X'] = new MivaFen.Uwp.Code128Symbol('X', 56, new byte[]
			{
			3,
			3,
			1,
			1,
			2,
			1
			});
			symbols['Y'] = new MivaFen.Uwp.Code128Symbol('Y', 57, new byte[]
			{
			3,
			1,
			2,
			1,
			1,
			3
			});
			symbols['Z'] = new MivaFen.Uwp.Code128Symbol('Z', 58, new byte[]
			{
			3,
			1,
			2,
			3,
			1,
			1
			});
			symbols['['] = new MivaFen.Uwp.Code128Symbol('[', 59, new byte[]
			{
			3,
			3,
			2,
			1,
			1,
			1
			});
			symbols['\\'] = new MivaFen.Uwp.Code128Symbol('\\', 60, new byte[]
			{
			3,
			1,
			4,
			1,
			1,
			1
			});
			symbols[']'] = new MivaFen.Uwp.Code128Symbol(']', 61, new byte[]
			{
			2,
			2,
			1,
			4,
			1,
			1
			});
			symbols['^'] = new MivaFen.Uwp.Code128Symbol('^', 62, new byte[]
			{
			4,
			3,
			1,
			1,
			1,
			1
			});
			symbols['_'] = new MivaFen.Uwp.Code128Symbol('_', 63, new byte[]
			{
			1,
			1,
			1,
			2,
			2,
			4
			});
			// The five extra allowed characters are not numbered in character order: ð is 102, ñ
			// 97, ò 96, ó 101 and ô 98. Their values fill part of the range 96 to 102 that the
			// printable and control characters leave free.
			symbols['ð'] = new MivaFen.Uwp.Code128Symbol('ð', 102, new byte[]
			{
			4,
			1,
			1,
			1,
			3,
			1
			});
			symbols['ñ'] = new MivaFen.Uwp.Code128Symbol('ñ', 97, new byte[]
			{
			4,
			1,
			1,
			1,
			1,
			3
			});
			symbols['ò'] = new MivaFen.Uwp.Code128Symbol('ò', 96, new byte[]
			{
			1,
			1,
			4,
			3,
			1,
			1
			});
			symbols['ó'] = new MivaFen.Uwp.Code128Symbol('ó', 101, new byte[]
			{
			3,
			1,
			1,
			1,
			4,
			1
			});
			// This is the character named by shiftSymbol, and it is the only one of the three
			// constants that is also listed in allowedSymbols.
			symbols['ô'] = new MivaFen.Uwp.Code128Symbol('ô', 98, new byte[]
			{
			4,
			1,
			1,
			3,
			1,
			1
			});
			// ü (99) and û (100) fill the last two free values in 96 to 102. These are the
			// characters named by codeCSymbol and codeBSymbol.
			symbols['ü'] = new MivaFen.Uwp.Code128Symbol('ü', 99, new byte[]
			{
			1,
			1,
			3,
			1,
			4,
			1
			});
			symbols['û'] = new MivaFen.Uwp.Code128Symbol('û', 100, new byte[]
			{
			1,
			1,
			4,
			1,
			3,
			1
			});
			// With this start-character entry, each value from 0 through 103 is assigned to
			// exactly one character in the table: 0 to 63 printable, 64 to 95 control, 96 to 102
			// the seven extra characters, and 103 here.
			symbols['ù'] = new MivaFen.Uwp.Code128Symbol('ù', 103, new byte[]
			{
			2,
			1,
			1,
			4,
			1,
			2
			});
			symbols['\u00ff'] = new MivaFen.Uwp.Code128Symbol('\u00ff', -1, new byte[]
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
		/// Processes data before encoding.
		/// </summary>
		/// <param name="originalData">Data to encode.</param>
		protected override string GetDataToEncode(string originalData)
		{
			// Returns the input as is. Nothing here escapes characters, inserts shift or
			// code-switch characters, or checks the text against allowedSymbols. A null argument
			// is returned as null.
			return originalData;
		}
	}
}
