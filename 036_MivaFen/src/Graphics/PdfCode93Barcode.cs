/*
 * Draws Code 93 barcodes. Initialize sets the start and stop characters, the accepted input, a
 * zero gap between symbols, and a table that gives each character a value and its widths.
 * GetCheckSumSymbols computes two check characters from the string GetDataToEncode returns, using
 * the values in that table, and feeds the first check character into the second sum. When
 * enableCheckSum is false, it returns null.
 */
namespace MivaFen.Graphics
{
	using MivaFen.Win;

	public class PdfCode93Barcode : Pdf1DBarcode
	{
		public PdfCode93Barcode()
		{
		}

		/// <summary>
		/// Runs the parameterless constructor first, so Data is assigned only after the default
		/// construction path has run.
		/// </summary>
		public PdfCode93Barcode(string data) : this()
		{
			base.Data = data;
		}

		protected override void Initialize()
		{
			startSymbol = '*';
			// 'ÿ' stands for the stop pattern, which has seven widths (1,1,1,1,4,1,1), while every
			// other entry has six.
			stopSymbol = 'ÿ';
			// 'û' to 'þ' are the four Code 93 shift characters, with values 43 to 46, and they are
			// accepted as input alongside '*' and 'ÿ'.
			allowedSymbols = "*0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%ûüýþÿ";
			enableCheckSum = true;
			intercharacterGapSize = 0f;
			// Each entry holds the character, its check-sum value and six widths; for '0' the
			// widths 1+3+1+1+1+2 total 9 modules.
			activeLock['0'] = new ComponentSet('0', 0, new byte[] { 1, 3, 1, 1, 1, 2 });
			activeLock['1'] = new ComponentSet('1', 1, new byte[] { 1, 1, 1, 2, 1, 3 });
			activeLock['2'] = new ComponentSet('2', 2, new byte[] { 1, 1, 1, 3, 1, 2 });
			activeLock['3'] = new ComponentSet('3', 3, new byte[] { 1, 1, 1, 4, 1, 1 });
			activeLock['4'] = new ComponentSet('4', 4, new byte[] { 1, 2, 1, 1, 1, 3 });
			activeLock['5'] = new ComponentSet('5', 5, new byte[] { 1, 2, 1, 2, 1, 2 });
			activeLock['6'] = new ComponentSet('6', 6, new byte[] { 1, 2, 1, 3, 1, 1 });
			activeLock['7'] = new ComponentSet('7', 7, new byte[] { 1, 1, 1, 1, 1, 4 });
			activeLock['8'] = new ComponentSet('8', 8, new byte[] { 1, 3, 1, 2, 1, 1 });
			activeLock['9'] = new ComponentSet('9', 9, new byte[] { 1, 4, 1, 1, 1, 1 });
			activeLock['A'] = new ComponentSet('A', 10, new byte[] { 2, 1, 1, 1, 1, 3 });
			activeLock['B'] = new ComponentSet('B', 11, new byte[] { 2, 1, 1, 2, 1, 2 });
			activeLock['C'] = new ComponentSet('C', 12, new byte[] { 2, 1, 1, 3, 1, 1 });
			activeLock['D'] = new ComponentSet('D', 13, new byte[] { 2, 2, 1, 1, 1, 2 });
			activeLock['E'] = new ComponentSet('E', 14, new byte[] { 2, 2, 1, 2, 1, 1 });
			activeLock['F'] = new ComponentSet('F', 15, new byte[] { 2, 3, 1, 1, 1, 1 });
			activeLock['G'] = new ComponentSet('G', 0x10, new byte[] { 1, 1, 2, 1, 1, 3 });
			activeLock['H'] = new ComponentSet('H', 0x11, new byte[] { 1, 1, 2, 2, 1, 2 });
			activeLock['I'] = new ComponentSet('I', 0x12, new byte[] { 1, 1, 2, 3, 1, 1 });
			activeLock['J'] = new ComponentSet('J', 0x13, new byte[] { 1, 2, 2, 1, 1, 2 });
			activeLock['K'] = new ComponentSet('K', 20, new byte[] { 1, 3, 2, 1, 1, 1 });
			activeLock['L'] = new ComponentSet('L', 0x15, new byte[] { 1, 1, 1, 1, 2, 3 });
			activeLock['M'] = new ComponentSet('M', 0x16, new byte[] { 1, 1, 1, 2, 2, 2 });
			activeLock['N'] = new ComponentSet('N', 0x17, new byte[] { 1, 1, 1, 3, 2, 1 });
			activeLock['O'] = new ComponentSet('O', 0x18, new byte[] { 1, 2, 1, 1, 2, 2 });
			activeLock['P'] = new ComponentSet('P', 0x19, new byte[] { 1, 3, 1, 1, 2, 1 });
			activeLock['Q'] = new ComponentSet('Q', 0x1a, new byte[] { 2, 1, 2, 1, 1, 2 });
			activeLock['R'] = new ComponentSet('R', 0x1b, new byte[] { 2, 1, 2, 2, 1, 1 });
			activeLock['S'] = new ComponentSet('S', 0x1c, new byte[] { 2, 1, 1, 1, 2, 2 });
			activeLock['T'] = new ComponentSet('T', 0x1d, new byte[] { 2, 1, 1, 2, 2, 1 });
			activeLock['U'] = new ComponentSet('U', 30, new byte[] { 2, 2, 1, 1, 2, 1 });
			activeLock['V'] = new ComponentSet('V', 0x1f, new byte[] { 2, 2, 2, 1, 1, 1 });
			activeLock['W'] = new ComponentSet('W', 32, new byte[] { 1, 1, 2, 1, 2, 2 });
			activeLock['X'] = new ComponentSet('X', 33, new byte[] { 1, 1, 2, 2, 2, 1 });
			activeLock['Y'] = new ComponentSet('Y', 34, new byte[] { 1, 2, 2, 1, 2, 1 });
			activeLock['Z'] = new ComponentSet('Z', 35, new byte[] { 1, 2, 3, 1, 1, 1 });
			activeLock['-'] = new ComponentSet('-', 36, new byte[] { 1, 2, 1, 1, 3, 1 });
			activeLock['.'] = new ComponentSet('.', 37, new byte[] { 3, 1, 1, 1, 1, 2 });
			activeLock[' '] = new ComponentSet(' ', 38, new byte[] { 3, 1, 1, 2, 1, 1 });
			activeLock['$'] = new ComponentSet('$', 39, new byte[] { 3, 2, 1, 1, 1, 1 });
			activeLock['/'] = new ComponentSet('/', 40, new byte[] { 1, 1, 2, 1, 3, 1 });
			activeLock['+'] = new ComponentSet('+', 41, new byte[] { 1, 1, 3, 1, 2, 1 });
			activeLock['%'] = new ComponentSet('%', 42, new byte[] { 2, 1, 1, 1, 3, 1 });
			// Start and stop both take value 0; the stop pattern is the start pattern with one
			// more 1 on the end.
			this.activeLock['*'] = new ComponentSet('*', 0, new byte[] { 1, 1, 1, 1, 4, 1 });
			this.activeLock['ÿ'] = new ComponentSet('ÿ', 0, new byte[] { 1, 1, 1, 1, 4, 1, 1 });
			this.activeLock['û'] = new ComponentSet('û', 43, new byte[] { 1, 2, 1, 2, 2, 1 });
			this.activeLock['ü'] = new ComponentSet('ü', 44, new byte[] { 3, 1, 2, 1, 1, 1 });
			this.activeLock['ý'] = new ComponentSet('ý', 45, new byte[] { 3, 1, 1, 1, 2, 1 });
			this.activeLock['þ'] = new ComponentSet('þ', 46, new byte[] { 1, 2, 2, 2, 1, 1 });
		}

		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				char[] result = new char[2];
				char symbolByValue;
				int num4;
				int num5;
				ComponentSet set;
				int num = 0;
				// The sum runs over the expanded string from GetDataToEncode, not over the raw
				// data field.
				string str = GetDataToEncode(data);
				int length = str.Length;				
				for (num4 = 0; num4 < length; num4++)
				{
					// Weights count from the right and wrap at 20; in a 22-character string the
					// first characters get 2, 1, then 20, 19 and so on down to 1 on the last.
					num5 = (length - num4) % 20;
					if (num5 == 0)
					{
						num5 = 20;
					}
					set = activeLock[str[num4]];
					// When the lookup yields null, that character adds nothing to the sum.
					if (set != null)
					{
						num += set.DisconnectMemory * num5;
					}
				}
				// Reducing mod 47 gives a value from 0 to 46, which GetSymbolByValue turns back
				// into a character; a '\0' from that call leaves result[0] as '\0'.
				num %= 47;
				symbolByValue = GetSymbolByValue(num);
				if (symbolByValue != '\0')
				{
					result[0] = symbolByValue;
					// The first check character is appended so the second sum covers it as the
					// rightmost character, with weight 1.
					str = str + symbolByValue;
				}
				num = 0;
				length = str.Length;
				for (num4 = 0; num4 < length; num4++)
				{
					// Same scheme with weights wrapping at 15, so a 16-character string weighs its
					// first two characters 1 and 15.
					num5 = (length - num4) % 15;
					if (num5 == 0)
					{
						num5 = 15;
					}
					set = activeLock[str[num4]];
					if (set != null)
					{
						num += set.DisconnectMemory * num5;
					}
				}
				num %= 47;
				symbolByValue = GetSymbolByValue(num);
				if (symbolByValue != '\0')
				{
					result[1] = symbolByValue;
				}
				// The array always has two slots, and a slot left as '\0' means no symbol was
				// found for that value.
				return result;
			}
			return null;
		}
    }
}
