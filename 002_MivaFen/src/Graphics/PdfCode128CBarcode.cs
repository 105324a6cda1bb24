using MivaFen.NetCore;

namespace MivaFen.Graphics {

	/// <summary>
	/// Represents the PDF code 128-C barcode generator.
	/// </summary>

	public class PdfCode128CBarcode : PdfCode128Barcode {

		/// <summary>
		/// These two constants match the keys of the value-101 and value-100 entries added in
		/// Initialize.
		/// </summary>
		internal const char codeASymbol = 'ú';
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
		/// The base setup runs first, so the assignments and table entries below override anything
		/// it set.
		/// </summary>
		protected override void Initialize() {
			base.Initialize();
			startSymbol = 'þ';
			allowedSymbols = "0123456789ð";

			// Each digit-pair entry is keyed by the char whose code equals its symbol value, so a
			// char produced by GetDataToEncode, such as (char)7 for "07", looks up its own entry
			// directly.
			containerInitialized['\x0000'] = new AspectProvider('\x0000', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
			containerInitialized['\x0001'] = new AspectProvider('\x0001', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
			containerInitialized['\x0002'] = new AspectProvider('\x0002', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
			containerInitialized['\x0003'] = new AspectProvider('\x0003', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
			containerInitialized['\x0004'] = new AspectProvider('\x0004', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
			containerInitialized['\x0005'] = new AspectProvider('\x0005', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
			containerInitialized['\x0006'] = new AspectProvider('\x0006', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
			containerInitialized['\x0007'] = new AspectProvider('\x0007', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
			containerInitialized['\x0008'] = new AspectProvider('\x0008', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
			containerInitialized['\x0009'] = new AspectProvider('\x0009', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
			containerInitialized['\x000A'] = new AspectProvider('\x000A', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
			containerInitialized['\x000B'] = new AspectProvider('\x000B', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
			containerInitialized['\x000C'] = new AspectProvider('\x000C', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
			containerInitialized['\x000D'] = new AspectProvider('\x000D', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
			containerInitialized['\x000E'] = new AspectProvider('\x000E', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
			containerInitialized['\x000F'] = new AspectProvider('\x000F', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
			containerInitialized['\x0010'] = new AspectProvider('\x0010', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
			containerInitialized['\x0011'] = new AspectProvider('\x0011', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
			containerInitialized['\x0012'] = new AspectProvider('\x0012', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
			containerInitialized['\x0013'] = new AspectProvider('\x0013', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
			containerInitialized['\x0014'] = new AspectProvider('\x0014', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
			containerInitialized['\x0015'] = new AspectProvider('\x0015', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
			containerInitialized['\x0016'] = new AspectProvider('\x0016', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
			containerInitialized['\x0017'] = new AspectProvider('\x0017', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
			containerInitialized['\x0018'] = new AspectProvider('\x0018', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
			containerInitialized['\x0019'] = new AspectProvider('\x0019', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
			containerInitialized['\x001A'] = new AspectProvider('\x001A', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
			containerInitialized['\x001B'] = new AspectProvider('\x001B', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
			containerInitialized['\x001C'] = new AspectProvider('\x001C', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
			containerInitialized['\x001D'] = new AspectProvider('\x001D', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
			containerInitialized['\x001E'] = new AspectProvider('\x001E', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
			containerInitialized['\x001F'] = new AspectProvider('\x001F', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
			containerInitialized['\x0020'] = new AspectProvider(' ', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
			containerInitialized['\x0021'] = new AspectProvider('!', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
			containerInitialized['\x0022'] = new AspectProvider('"', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
			containerInitialized['\x0023'] = new AspectProvider('#', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
			containerInitialized['\x0024'] = new AspectProvider('$', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
			containerInitialized['\x0025'] = new AspectProvider('%', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
			containerInitialized['\x0026'] = new AspectProvider('&', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
			containerInitialized['\x0027'] = new AspectProvider('\'', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
			containerInitialized['\x0028'] = new AspectProvider('(', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
			containerInitialized['\x0029'] = new AspectProvider(')', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
			containerInitialized['\x002A'] = new AspectProvider('*', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
			containerInitialized['\x002B'] = new AspectProvider('+', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
			containerInitialized['\x002C'] = new AspectProvider(',', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
			containerInitialized['\x002D'] = new AspectProvider('-', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
			containerInitialized['\x002E'] = new AspectProvider('.', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
			containerInitialized['\x002F'] = new AspectProvider('/', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
			containerInitialized['\x0030'] = new AspectProvider('0', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
			containerInitialized['\x0031'] = new AspectProvider('1', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
			containerInitialized['\x0032'] = new AspectProvider('2', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
			containerInitialized['\x0033'] = new AspectProvider('3', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
			containerInitialized['\x0034'] = new AspectProvider('4', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
			containerInitialized['\x0035'] = new AspectProvider('5', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
			containerInitialized['\x0036'] = new AspectProvider('6', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
			containerInitialized['\x0037'] = new AspectProvider('7', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
			containerInitialized['\x0038'] = new AspectProvider('8', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
			containerInitialized['\x0039'] = new AspectProvider('9', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
			containerInitialized['\x003A'] = new AspectProvider(':', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
			containerInitialized['\x003B'] = new AspectProvider(';', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
			containerInitialized['\x003C'] = new AspectProvider('<', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
			containerInitialized['\x003D'] = new AspectProvider('=', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
			containerInitialized['\x003E'] = new AspectProvider('>', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
			containerInitialized['\x003F'] = new AspectProvider('?', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
			containerInitialized['\x0040'] = new AspectProvider('@', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
			containerInitialized['\x0041'] = new AspectProvider('A', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
			containerInitialized['\x0042'] = new AspectProvider('B', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
			containerInitialized['\x0043'] = new AspectProvider('C', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
			containerInitialized['\x0044'] = new AspectProvider('D', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
			containerInitialized['\x0045'] = new AspectProvider('E', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
			containerInitialized['\x0046'] = new AspectProvider('F', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
			containerInitialized['\x0047'] = new AspectProvider('G', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
			containerInitialized['\x0048'] = new AspectProvider('H', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
			containerInitialized['\x0049'] = new AspectProvider('I', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
			containerInitialized['\x004A'] = new AspectProvider('J', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
			containerInitialized['\x004B'] = new AspectProvider('K', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
			containerInitialized['\x004C'] = new AspectProvider('L', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
			containerInitialized['\x004D'] = new AspectProvider('M', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
			containerInitialized['\x004E'] = new AspectProvider('N', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
			containerInitialized['\x004F'] = new AspectProvider('O', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
			containerInitialized['\x0050'] = new AspectProvider('P', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
			containerInitialized['\x0051'] = new AspectProvider('Q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
			containerInitialized['\x0052'] = new AspectProvider('R', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
			containerInitialized['\x0053'] = new AspectProvider('S', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
			containerInitialized['\x0054'] = new AspectProvider('T', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
			containerInitialized['\x0055'] = new AspectProvider('U', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
			containerInitialized['\x0056'] = new AspectProvider('V', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
			containerInitialized['\x0057'] = new AspectProvider('W', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
			containerInitialized['\x0058'] = new AspectProvider('X', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
			containerInitialized['\x0059'] = new AspectProvider('Y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
			containerInitialized['\x005A'] = new AspectProvider('Z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
			containerInitialized['\x005B'] = new AspectProvider('[', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
			containerInitialized['\x005C'] = new AspectProvider('\\', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
			containerInitialized['\x005D'] = new AspectProvider(']', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
			containerInitialized['\x005E'] = new AspectProvider('^', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
			containerInitialized['\x005F'] = new AspectProvider('_', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
			containerInitialized['\x0060'] = new AspectProvider('`', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
			containerInitialized['\x0061'] = new AspectProvider('a', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
			containerInitialized['\x0062'] = new AspectProvider('b', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
			containerInitialized['\x0063'] = new AspectProvider('c', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
			// Together with 0 to 99 above, these entries cover values 100, 101 and 102, so every
			// remainder of the modulo 103 below has a symbol.
			containerInitialized['ð'] = new AspectProvider('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
			containerInitialized['ú'] = new AspectProvider('ú', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
			containerInitialized['û'] = new AspectProvider('û', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
			containerInitialized['þ'] = new AspectProvider('þ', 105, new byte[] { 2, 1, 1, 2, 3, 2 }); // start symbol
			// The stop entry carries seven elements rather than six, and its value -1 is never
			// used as a checksum term here.
			containerInitialized['ÿ'] = new AspectProvider('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 }); // stop symbol
		}

		/// <summary>
		/// Returns the one weighted checksum symbol, or null when checksums are disabled. For an
		/// empty string only the start term remains, giving the start value mod 103.
		/// </summary>
		internal protected override char[] GetCheckSumSymbols() {

			if (enableCheckSum) {
				// start at the start symbol's value.
				AspectProvider container = containerInitialized[startSymbol];
				// The start symbol's value is added unweighted, ahead of the data pairs.
				int sum = container.CloseNode;

				// calculate the weighted checksum
				string checksumData = GetDataForChecksum();
				// This pads the checksum text exactly as GetDataToEncode pads the encoded text, so
				// the checksum weights the same pairs that are drawn.
				if ((checksumData.Length % 2) == 1) {
					// odd # of numbers, so prepend with 0
					checksumData = "0" + checksumData;
				}

				int index = 0;
				// The index advances by two per pair, so each pair's weight is its position plus
				// one. For "12345", padded to "012345", the pairs 01, 23 and 45 get weights 1, 2
				// and 3.
				for (; index < checksumData.Length; ) {
					// This throws FormatException if the two characters are not a decimal number.
					int symbolValue = int.Parse(checksumData.Substring(index, 2));
					container = containerInitialized[(char)symbolValue];
					if (container != null) {
						// Pairs with no entry in the table add nothing to the sum.
						sum += container.CloseNode * ((index / 2) + 1);
					}
					index += 2;
				}

				// modulus 103 of the sum = checksum symbol
				sum %= 103;
				// The remainder is converted back into its symbol char, so the caller receives a
				// symbol rather than a number.
				char chVal = GetSymbolByValue(sum);
				return new char[1] { chVal }; // checksum symbol
			}
			return null;

		}

		/// <summary>
		/// The check symbol of a GS1 symbol: start and FNC1 weigh 1, the digit pairs (as
		/// GetDataToEncode gives them) 2, 3 and so on, modulus 103.
		/// </summary>
		internal char GetFnc1CheckSymbol(string pairs) {
			int sum = containerInitialized[startSymbol].CloseNode + containerInitialized['ð'].CloseNode;
			for (int i = 0; i < pairs.Length; i++) {
				sum += pairs[i] * (i + 2);
			}
			return GetSymbolByValue(sum % 103);
		}

		/// <summary>
		/// Subclasses can override this to checksum different text than the raw data, for example
		/// text that contains extra symbols.
		/// </summary>
		internal protected virtual string GetDataForChecksum() {
			return data;
		}

		/// <summary>
		/// Turns a digit string into one char per digit pair, where each char's code is the pair's
		/// numeric value. "123" becomes "0123", which yields chars 1 and 23.
		/// </summary>
		protected override string GetDataToEncode(string originalData) {

			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			string data = originalData;
			// A leading zero does not change the number, but it makes the pairs line up from the
			// right.
			if (((originalData.Length) % 2) == 1) {
				// odd # of items, so prepend with 0
				data = "0" + data;
			}

			int i = 0;
			for (; i < data.Length; ) {
				// The result is at most 99, so it always maps to one of the pair entries.
				char ch = (char)int.Parse(data.Substring(i, 2));
				sb.Append(ch);
				i += 2;
			}

			return sb.ToString();
		}
	}
}
