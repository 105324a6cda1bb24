/*
 * Encodes data with a single Code 128 table. Initialize narrows the inherited list of allowed
 * characters and fills symbolBars with one entry per key; each entry holds a checksum value and a
 * bar-width array. GetDataToEncode returns the input unchanged, so the inherited
 * GetCheckSumSymbols sums the raw characters' values. Because isMixedBarcode is false, that sum is
 * turned back into a character through GetSymbolByValue rather than checkSumOffset. The mixed
 * encoder in PdfCode128Barcode also creates instances of this class and copies entries out of
 * StartSymbol, StopSymbol, AllowedSymbols and SymbolBars. It uses the three internal constants as
 * fixed keys for its set changes.
 */
namespace MivaFen.Graphics
{
	public class PdfCode128ABarcode : PdfCode128Barcode
	{
		/// <summary>
		/// Key of the value-98 entry. The mixed encoder appends it before exactly one character
		/// drawn from the other of the A and B tables, and its current set stays unchanged
		/// afterwards.
		/// </summary>
		internal const char shiftSymbol = 'ô';
		/// <summary>
		/// Key of the value-99 entry. The mixed encoder appends it when a run of four or more
		/// digits begins. It has bars here but is not in allowedSymbols, so it is never accepted as
		/// data.
		/// </summary>
		internal const char codeCSymbol = 'ü';
		/// <summary>
		/// Key of the value-100 entry. The mixed encoder appends it when two consecutive characters
		/// are both allowed in the B table.
		/// </summary>
		internal const char codeBSymbol = 'û';

		public PdfCode128ABarcode()
		{
			// The base constructor has already set isMixedBarcode to true. Resetting it makes
			// GetCheckSumSymbols look the check value up with GetSymbolByValue, because
			// GetDataToEncode here leaves checkSumOffset untouched.
			isMixedBarcode = false;
		}

		public PdfCode128ABarcode(string data)
			: base(data)
		{
			// base(data) runs the parameterless base constructor, which sets the flag to true, and
			// then assigns Data. The flag can only be reset after both of those have run.
			isMixedBarcode = false;
		}

		protected override void Initialize()
		{
			// The base call sets stopSymbol, the gap size and the checksum flags, and it assigns
			// the wider allowedSymbols. The assignments below must follow it so that the narrower
			// list replaces the inherited one rather than being overwritten by it.
			base.Initialize();

			// 'ù' is the entry with value 103. The mixed encoder starts its running checksum at
			// the same 103 whenever it opens in this set.
			startSymbol = 'ù';
			// Control characters 0–31, space through underscore, and the five characters ð to ô.
			// The backtick, lowercase letters, braces, tilde and DEL from the inherited list are
			// dropped, and ü, û, ù and ÿ have bars below but are not accepted as data.
			allowedSymbols = "\0\x1\x2\x3\x4\x5\x6\a" +
				"\b\t\n\v\f\r\x000E\x000F\x10\x11\x12\x13\x14\x15\x16\x17\x18\x19" +
				"\x1a\x1b\x1c\x1d\x1e\x1f !\"#$%&\'()*+,-./0123456789:;<=>?" +
				"@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_ðñòóô";

			// The values follow two rules. Control characters get their code plus 64, so '\x1f'
			// (code 31) gets 95. Space through underscore get their code minus 32, so 'A' (code
			// 65) gets 33. Together these cover 0–95 with no gaps.
			symbolBars['\0'] = new MivaFen.NetCore.BarcodeCharacter('\0', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
			symbolBars['\x1'] = new MivaFen.NetCore.BarcodeCharacter('\x1', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
			symbolBars['\x2'] = new MivaFen.NetCore.BarcodeCharacter('\x2', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
			symbolBars['\x3'] = new MivaFen.NetCore.BarcodeCharacter('\x3', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
			symbolBars['\x4'] = new MivaFen.NetCore.BarcodeCharacter('\x4', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
			symbolBars['\x5'] = new MivaFen.NetCore.BarcodeCharacter('\x5', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
			symbolBars['\x6'] = new MivaFen.NetCore.BarcodeCharacter('\x6', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
			symbolBars['\a'] = new MivaFen.NetCore.BarcodeCharacter('\a', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
			symbolBars['\b'] = new MivaFen.NetCore.BarcodeCharacter('\b', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
			symbolBars['\t'] = new MivaFen.NetCore.BarcodeCharacter('\t', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
			symbolBars['\n'] = new MivaFen.NetCore.BarcodeCharacter('\n', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
			symbolBars['\v'] = new MivaFen.NetCore.BarcodeCharacter('\v', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
			symbolBars['\f'] = new MivaFen.NetCore.BarcodeCharacter('\f', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
			symbolBars['\r'] = new MivaFen.NetCore.BarcodeCharacter('\r', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
			symbolBars['\x000E'] = new MivaFen.NetCore.BarcodeCharacter('\x000E', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
			symbolBars['\x000F'] = new MivaFen.NetCore.BarcodeCharacter('\x000F', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
			symbolBars['\x10'] = new MivaFen.NetCore.BarcodeCharacter('\x10', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
			symbolBars['\x11'] = new MivaFen.NetCore.BarcodeCharacter('\x11', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
			symbolBars['\x12'] = new MivaFen.NetCore.BarcodeCharacter('\x12', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
			symbolBars['\x13'] = new MivaFen.NetCore.BarcodeCharacter('\x13', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
			symbolBars['\x14'] = new MivaFen.NetCore.BarcodeCharacter('\x14', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
			symbolBars['\x15'] = new MivaFen.NetCore.BarcodeCharacter('\x15', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
			symbolBars['\x16'] = new MivaFen.NetCore.BarcodeCharacter('\x16', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
			symbolBars['\x17'] = new MivaFen.NetCore.BarcodeCharacter('\x17', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
			symbolBars['\x18'] = new MivaFen.NetCore.BarcodeCharacter('\x18', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
			symbolBars['\x19'] = new MivaFen.NetCore.BarcodeCharacter('\x19', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
			symbolBars['\x1a'] = new MivaFen.NetCore.BarcodeCharacter('\x1a', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
			symbolBars['\x1b'] = new MivaFen.NetCore.BarcodeCharacter('\x1b', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
			symbolBars['\x1c'] = new MivaFen.NetCore.BarcodeCharacter('\x1c', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
			symbolBars['\x1d'] = new MivaFen.NetCore.BarcodeCharacter('\x1d', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
			symbolBars['\x1e'] = new MivaFen.NetCore.BarcodeCharacter('\x1e', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
			symbolBars['\x1f'] = new MivaFen.NetCore.BarcodeCharacter('\x1f', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
			// Values restart at 0 with space, so '\0' appears first in this table but is worth 64
			// in any checksum.
			symbolBars[' '] = new MivaFen.NetCore.BarcodeCharacter(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
			symbolBars['!'] = new MivaFen.NetCore.BarcodeCharacter('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
			symbolBars['"'] = new MivaFen.NetCore.BarcodeCharacter('"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
			symbolBars['#'] = new MivaFen.NetCore.BarcodeCharacter('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
			symbolBars['$'] = new MivaFen.NetCore.BarcodeCharacter('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
			symbolBars['%'] = new MivaFen.NetCore.BarcodeCharacter('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
			symbolBars['&'] = new MivaFen.NetCore.BarcodeCharacter('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
			symbolBars['\''] = new MivaFen.NetCore.BarcodeCharacter('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
			symbolBars['('] = new MivaFen.NetCore.BarcodeCharacter('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
			symbolBars[')'] = new MivaFen.NetCore.BarcodeCharacter(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
			symbolBars['*'] = new MivaFen.NetCore.BarcodeCharacter('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
			symbolBars['+'] = new MivaFen.NetCore.BarcodeCharacter('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
			symbolBars[','] = new MivaFen.NetCore.BarcodeCharacter(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
			symbolBars['-'] = new MivaFen.NetCore.BarcodeCharacter('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
			symbolBars['.'] = new MivaFen.NetCore.BarcodeCharacter('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
			symbolBars['/'] = new MivaFen.NetCore.BarcodeCharacter('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
			symbolBars['0'] = new MivaFen.NetCore.BarcodeCharacter('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
			symbolBars['1'] = new MivaFen.NetCore.BarcodeCharacter('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
			symbolBars['2'] = new MivaFen.NetCore.BarcodeCharacter('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
			symbolBars['3'] = new MivaFen.NetCore.BarcodeCharacter('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
			symbolBars['4'] = new MivaFen.NetCore.BarcodeCharacter('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
			symbolBars['5'] = new MivaFen.NetCore.BarcodeCharacter('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
			symbolBars['6'] = new MivaFen.NetCore.BarcodeCharacter('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
			symbolBars['7'] = new MivaFen.NetCore.BarcodeCharacter('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
			symbolBars['8'] = new MivaFen.NetCore.BarcodeCharacter('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
			symbolBars['9'] = new MivaFen.NetCore.BarcodeCharacter('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
			symbolBars[':'] = new MivaFen.NetCore.BarcodeCharacter(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
			symbolBars[';'] = new MivaFen.NetCore.BarcodeCharacter(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
			symbolBars['<'] = new MivaFen.NetCore.BarcodeCharacter('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
			symbolBars['='] = new MivaFen.NetCore.BarcodeCharacter('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
			symbolBars['>'] = new MivaFen.NetCore.BarcodeCharacter('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
			symbolBars['?'] = new MivaFen.NetCore.BarcodeCharacter('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
			symbolBars['@'] = new MivaFen.NetCore.BarcodeCharacter('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
			symbolBars['A'] = new MivaFen.NetCore.BarcodeCharacter('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
			symbolBars['B'] = new MivaFen.NetCore.BarcodeCharacter('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
			symbolBars['C'] = new MivaFen.NetCore.BarcodeCharacter('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
			symbolBars['D'] = new MivaFen.NetCore.BarcodeCharacter('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
			symbolBars['E'] = new MivaFen.NetCore.BarcodeCharacter('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
			symbolBars['F'] = new MivaFen.NetCore.BarcodeCharacter('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
			symbolBars['G'] = new MivaFen.NetCore.BarcodeCharacter('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
			symbolBars['H'] = new MivaFen.NetCore.BarcodeCharacter('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
			symbolBars['I'] = new MivaFen.NetCore.BarcodeCharacter('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
			symbolBars['J'] = new MivaFen.NetCore.BarcodeCharacter('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
			symbolBars['K'] = new MivaFen.NetCore.BarcodeCharacter('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
			symbolBars['L'] = new MivaFen.NetCore.BarcodeCharacter('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
			symbolBars['M'] = new MivaFen.NetCore.BarcodeCharacter('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
			symbolBars['N'] = new MivaFen.NetCore.BarcodeCharacter('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
			symbolBars['O'] = new MivaFen.NetCore.BarcodeCharacter('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
			symbolBars['P'] = new MivaFen.NetCore.BarcodeCharacter('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
			symbolBars['Q'] = new MivaFen.NetCore.BarcodeCharacter('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
			symbolBars['R'] = new MivaFen.NetCore.BarcodeCharacter('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
			symbolBars['S'] = new MivaFen.NetCore.BarcodeCharacter('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
			symbolBars['T'] = new MivaFen.NetCore.BarcodeCharacter('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
			symbolBars['U'] = new MivaFen.NetCore.BarcodeCharacter('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
			symbolBars['V'] = new MivaFen.NetCore.BarcodeCharacter('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
			symbolBars['W'] = new MivaFen.NetCore.BarcodeCharacter('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
			symbolBars['X'] = new MivaFen.NetCore.BarcodeCharacter('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
			symbolBars['Y'] = new MivaFen.NetCore.BarcodeCharacter('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
			symbolBars['Z'] = new MivaFen.NetCore.BarcodeCharacter('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
			symbolBars['['] = new MivaFen.NetCore.BarcodeCharacter('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
			symbolBars['\\'] = new MivaFen.NetCore.BarcodeCharacter('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
			symbolBars[']'] = new MivaFen.NetCore.BarcodeCharacter(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
			symbolBars['^'] = new MivaFen.NetCore.BarcodeCharacter('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
			symbolBars['_'] = new MivaFen.NetCore.BarcodeCharacter('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
			// Together with ü and û below, these seven keys take each value from 96 to 102 exactly
			// once. Every checksum result from 0 to 102 therefore has one entry in this table.
			symbolBars['ð'] = new MivaFen.NetCore.BarcodeCharacter('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
			symbolBars['ñ'] = new MivaFen.NetCore.BarcodeCharacter('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
			symbolBars['ò'] = new MivaFen.NetCore.BarcodeCharacter('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
			symbolBars['ó'] = new MivaFen.NetCore.BarcodeCharacter('ó', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
			symbolBars['ô'] = new MivaFen.NetCore.BarcodeCharacter('ô', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
			symbolBars['ü'] = new MivaFen.NetCore.BarcodeCharacter('ü', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
			symbolBars['û'] = new MivaFen.NetCore.BarcodeCharacter('û', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
			// The start entry is worth 103, which a sum taken modulo 103 can never produce, so it
			// cannot be mistaken for a check value.
			symbolBars['ù'] = new MivaFen.NetCore.BarcodeCharacter('ù', 103, new byte[] { 2, 1, 1, 4, 1, 2 });
			// The stop entry's value of −1 matches no checksum result, and its width array has
			// seven entries where every other entry here has six.
			symbolBars['ÿ'] = new MivaFen.NetCore.BarcodeCharacter('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
		}

		/// <summary>
		/// This overrides the mixed rebuild in PdfCode128Barcode, which would clear symbolBars and
		/// replace its keys. Returning the input as is keeps the fixed table intact, so the
		/// inherited checksum sums each raw character's value; characters with no entry are skipped
		/// there rather than rejected.
		/// </summary>
		protected override string GetDataToEncode(string originalData)
		{
			return originalData;
		}
	}
}
