/*
 * Encodes a digit string as a Code 128 subset C barcode, in which each pair of digits becomes one
 * symbol. Initialize fills the symbolBars table inherited from the base class, keyed so that a
 * character's code equals its symbol value for 0 to 99. GetDataToEncode turns the input into one
 * such character per digit pair. GetCheckSumSymbols separately re-pairs the text from
 * GetDataForChecksum and weighs it against the same table. Both depend on Initialize having
 * populated symbolBars and startSymbol first.
 */
using MivaFen.NetCore;

namespace MivaFen.Graphics {

	/// <summary>
	/// Represents the PDF code 128-C barcode generator.
	/// </summary>

	public class PdfCode128CBarcode : PdfCode128Barcode {

		/// <summary>
		/// Key of the table entry that Initialize gives value 101.
		/// </summary>
		internal const char codeASymbol = 'ú';
		/// <summary>
		/// Key of the table entry that Initialize gives value 100.
		/// </summary>
		internal const char codeBSymbol = 'û';

		/// <summary>
		/// Initializes a new instance of the PdfCode128CBarcode class.
		/// </summary>

		public PdfCode128CBarcode() {
		}

		/// <summary>
		/// Initializes a new instance of the PdfCode128CBarcode class.
		/// </summary>
		/// <param name="data">The value to present as a barcode.</param>

		public PdfCode128CBarcode(string data) 
			: base(data) {
		}

		/// <summary>
		/// Keys for values 0 to 99 are the raw character codes, not digit characters, because
		/// GetDataToEncode emits a character whose code is the pair's number; for example "42"
		/// becomes '\x002A', which finds the entry with value 42.
		/// </summary>
		protected override void Initialize() {
			// Runs before the assignments below, so any start symbol, allowed set or table entry
			// that the base sets under the same keys is replaced here.
			base.Initialize();
			startSymbol = 'þ';
			// The accepted input characters are the ten digits plus 'ð'.
			allowedSymbols = "0123456789ð";

			// Each entry holds a key, a symbol value and six bar and space widths; this one's
			// widths 2, 1, 2, 2, 2, 2 add up to 11.
			symbolBars['\x0000'] = new BarcodeCharacter('\x0000', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
			symbolBars['\x0001'] = new BarcodeCharacter('\x0001', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
			symbolBars['\x0002'] = new BarcodeCharacter('\x0002', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
			symbolBars['\x0003'] = new BarcodeCharacter('\x0003', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
			symbolBars['\x0004'] = new BarcodeCharacter('\x0004', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
			symbolBars['\x0005'] = new BarcodeCharacter('\x0005', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
			symbolBars['\x0006'] = new BarcodeCharacter('\x0006', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
			symbolBars['\x0007'] = new BarcodeCharacter('\x0007', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
			symbolBars['\x0008'] = new BarcodeCharacter('\x0008', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
			symbolBars['\x0009'] = new BarcodeCharacter('\x0009', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
			symbolBars['\x000A'] = new BarcodeCharacter('\x000A', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
			symbolBars['\x000B'] = new BarcodeCharacter('\x000B', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
			symbolBars['\x000C'] = new BarcodeCharacter('\x000C', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
			symbolBars['\x000D'] = new BarcodeCharacter('\x000D', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
			symbolBars['\x000E'] = new BarcodeCharacter('\x000E', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
			symbolBars['\x000F'] = new BarcodeCharacter('\x000F', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
			symbolBars['\x0010'] = new BarcodeCharacter('\x0010', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
			symbolBars['\x0011'] = new BarcodeCharacter('\x0011', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
			symbolBars['\x0012'] = new BarcodeCharacter('\x0012', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
			symbolBars['\x0013'] = new BarcodeCharacter('\x0013', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
			symbolBars['\x0014'] = new BarcodeCharacter('\x0014', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
			symbolBars['\x0015'] = new BarcodeCharacter('\x0015', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
			symbolBars['\x0016'] = new BarcodeCharacter('\x0016', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
			symbolBars['\x0017'] = new BarcodeCharacter('\x0017', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
			symbolBars['\x0018'] = new BarcodeCharacter('\x0018', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
			symbolBars['\x0019'] = new BarcodeCharacter('\x0019', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
			symbolBars['\x001A'] = new BarcodeCharacter('\x001A', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
			symbolBars['\x001B'] = new BarcodeCharacter('\x001B', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
			symbolBars['\x001C'] = new BarcodeCharacter('\x001C', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
			symbolBars['\x001D'] = new BarcodeCharacter('\x001D', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
			symbolBars['\x001E'] = new BarcodeCharacter('\x001E', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
			symbolBars['\x001F'] = new BarcodeCharacter('\x001F', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
			// From code 0x20 onward the first argument is the printable character with that same
			// code; the key-equals-value pattern continues up to 99.
			symbolBars['\x0020'] = new BarcodeCharacter(' ', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
			symbolBars['\x0021'] = new BarcodeCharacter('!', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
			symbolBars['\x0022'] = new BarcodeCharacter('"', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
			symbolBars['\x0023'] = new BarcodeCharacter('#', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
			symbolBars['\x0024'] = new BarcodeCharacter('$', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
			symbolBars['\x0025'] = new BarcodeCharacter('%', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
			symbolBars['\x0026'] = new BarcodeCharacter('&', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
			symbolBars['\x0027'] = new BarcodeCharacter('\'', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
			symbolBars['\x0028'] = new BarcodeCharacter('(', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
			symbolBars['\x0029'] = new BarcodeCharacter(')', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
			symbolBars['\x002A'] = new BarcodeCharacter('*', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
			symbolBars['\x002B'] = new BarcodeCharacter('+', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
			symbolBars['\x002C'] = new BarcodeCharacter(',', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
			symbolBars['\x002D'] = new BarcodeCharacter('-', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
			symbolBars['\x002E'] = new BarcodeCharacter('.', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
			symbolBars['\x002F'] = new BarcodeCharacter('/', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
			symbolBars['\x0030'] = new BarcodeCharacter('0', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
			symbolBars['\x0031'] = new BarcodeCharacter('1', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
			symbolBars['\x0032'] = new BarcodeCharacter('2', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
			symbolBars['\x0033'] = new BarcodeCharacter('3', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
			symbolBars['\x0034'] = new BarcodeCharacter('4', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
			symbolBars['\x0035'] = new BarcodeCharacter('5', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
			symbolBars['\x0036'] = new BarcodeCharacter('6', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
			symbolBars['\x0037'] = new BarcodeCharacter('7', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
			symbolBars['\x0038'] = new BarcodeCharacter('8', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
			symbolBars['\x0039'] = new BarcodeCharacter('9', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
			symbolBars['\x003A'] = new BarcodeCharacter(':', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
			symbolBars['\x003B'] = new BarcodeCharacter(';', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
			symbolBars['\x003C'] = new BarcodeCharacter('<', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
			symbolBars['\x003D'] = new BarcodeCharacter('=', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
			symbolBars['\x003E'] = new BarcodeCharacter('>', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
			symbolBars['\x003F'] = new BarcodeCharacter('?', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
			symbolBars['\x0040'] = new BarcodeCharacter('@', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
			symbolBars['\x0041'] = new BarcodeCharacter('A', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
			symbolBars['\x0042'] = new BarcodeCharacter('B', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
			symbolBars['\x0043'] = new BarcodeCharacter('C', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
			symbolBars['\x0044'] = new BarcodeCharacter('D', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
			symbolBars['\x0045'] = new BarcodeCharacter('E', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
			symbolBars['\x0046'] = new BarcodeCharacter('F', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
			symbolBars['\x0047'] = new BarcodeCharacter('G', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
			symbolBars['\x0048'] = new BarcodeCharacter('H', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
			symbolBars['\x0049'] = new BarcodeCharacter('I', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
			symbolBars['\x004A'] = new BarcodeCharacter('J', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
			symbolBars['\x004B'] = new BarcodeCharacter('K', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
			symbolBars['\x004C'] = new BarcodeCharacter('L', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
			symbolBars['\x004D'] = new BarcodeCharacter('M', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
			symbolBars['\x004E'] = new BarcodeCharacter('N', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
			symbolBars['\x004F'] = new BarcodeCharacter('O', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
			symbolBars['\x0050'] = new BarcodeCharacter('P', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
			symbolBars['\x0051'] = new BarcodeCharacter('Q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
			symbolBars['\x0052'] = new BarcodeCharacter('R', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
			symbolBars['\x0053'] = new BarcodeCharacter('S', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
			symbolBars['\x0054'] = new BarcodeCharacter('T', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
			symbolBars['\x0055'] = new BarcodeCharacter('U', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
			symbolBars['\x0056'] = new BarcodeCharacter('V', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
			symbolBars['\x0057'] = new BarcodeCharacter('W', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
			symbolBars['\x0058'] = new BarcodeCharacter('X', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
			symbolBars['\x0059'] = new BarcodeCharacter('Y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
			symbolBars['\x005A'] = new BarcodeCharacter('Z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
			symbolBars['\x005B'] = new BarcodeCharacter('[', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
			symbolBars['\x005C'] = new BarcodeCharacter('\\', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
			symbolBars['\x005D'] = new BarcodeCharacter(']', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
			symbolBars['\x005E'] = new BarcodeCharacter('^', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
			symbolBars['\x005F'] = new BarcodeCharacter('_', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
			symbolBars['\x0060'] = new BarcodeCharacter('`', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
			symbolBars['\x0061'] = new BarcodeCharacter('a', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
			symbolBars['\x0062'] = new BarcodeCharacter('b', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
			symbolBars['\x0063'] = new BarcodeCharacter('c', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
			// Values 100 to 102 are keyed by these special characters instead of by their codes,
			// so a (char)value lookup does not reach them; GetSymbolByValue is what maps a value
			// back to its key.
			symbolBars['ð'] = new BarcodeCharacter('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
			symbolBars['ú'] = new BarcodeCharacter('ú', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
			symbolBars['û'] = new BarcodeCharacter('û', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
			// Value 105 is the starting sum for both check symbol calculations.
			symbolBars['þ'] = new BarcodeCharacter('þ', 105, new byte[] { 2, 1, 1, 2, 3, 2 }); // start symbol
			// Seven widths instead of six; value -1 never enters either checksum.
			symbolBars['ÿ'] = new BarcodeCharacter('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 }); // stop symbol
		}

		/// <summary>
		/// Returns null when enableCheckSum is off, otherwise a one-character array. For "1234" the
		/// pairs 12 and 34 give 105 + 12*1 + 34*2 = 185, and 185 % 103 = 82, so the result is the
		/// symbol whose value is 82.
		/// </summary>
		internal protected override char[] GetCheckSumSymbols() {

			if (enableCheckSum) {
				// start at the start symbol's value.
				BarcodeCharacter container = symbolBars[startSymbol];
				int sum = container.Value;

				// calculate the weighted checksum
				string checksumData = GetDataForChecksum();
				// Pads the same way GetDataToEncode does so the pairs line up with the encoded
				// symbols; "123" becomes "0123", giving pairs 01 and 23.
				if ((checksumData.Length % 2) == 1) {
					// odd # of numbers, so prepend with 0
					checksumData = "0" + checksumData;
				}

				int index = 0;
				for (; index < checksumData.Length; ) {
					// Each pair must be two digits; int.Parse throws a FormatException on anything
					// else.
					int symbolValue = int.Parse(checksumData.Substring(index, 2));
					// Relies on Initialize keying values 0 to 99 by character code, so the pair
					// number finds its own entry.
					container = symbolBars[(char)symbolValue];
					if (container != null) {
						// The first pair weighs 1, the second 2 and so on, because index advances
						// by two per pair.
						sum += container.Value * ((index / 2) + 1);
					}
					index += 2;
				}

				// modulus 103 of the sum = checksum symbol
				sum %= 103;
				// The remainder is 0 to 102 and is turned back into a key character by the base
				// lookup.
				char chVal = GetSymbolByValue(sum);
				return new char[1] { chVal }; // checksum symbol
			}
			// A null result means no check symbol is added.
			return null;

		}

		/// <summary>
		/// The check symbol of a GS1 symbol: start and FNC1 weigh 1, the digit pairs (as
		/// GetDataToEncode gives them) 2, 3 and so on, modulus 103.
		/// </summary>
		internal char GetFnc1CheckSymbol(string pairs) {
			// Start (105) and the 'ð' entry (102) each weigh 1, so the sum begins at 207.
			int sum = symbolBars[startSymbol].Value + symbolBars['ð'].Value;
			for (int i = 0; i < pairs.Length; i++) {
				// Uses each character's code directly as its value instead of a table lookup. For
				// pairs with codes 12 and 34 the sum is 207 + 12*2 + 34*3 = 333, and 333 % 103 =
				// 24.
				sum += pairs[i] * (i + 2);
			}
			return GetSymbolByValue(sum % 103);
		}

		/// <summary>
		/// Overriding this changes which text GetCheckSumSymbols weighs without changing what gets
		/// encoded.
		/// </summary>
		internal protected virtual string GetDataForChecksum() {
			return data;
		}

		/// <summary>
		/// Packs each pair of digits into one character with that number as its code; "12345"
		/// becomes "012345" and then the codes 1, 23 and 45. An empty input yields an empty string.
		/// </summary>
		protected override string GetDataToEncode(string originalData) {

			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			// This local shadows the data field, so the field stays unpadded.
			string data = originalData;
			if (((originalData.Length) % 2) == 1) {
				// odd # of items, so prepend with 0
				data = "0" + data;
			}

			int i = 0;
			for (; i < data.Length; ) {
				// The cast produces the exact key under which Initialize stored that pair's bars.
				char ch = (char)int.Parse(data.Substring(i, 2));
				sb.Append(ch);
				i += 2;
			}

			return sb.ToString();
		}
	}
}
