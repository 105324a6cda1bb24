using System.Text;
using System.Collections.Generic;
namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Code 93 Extended barcode.
	/// </summary>
	public class PdfCode93ExtendedBarcode : PdfCode93Barcode
	{
		#region Members

		/// <summary>
		/// Maps each of the 128 ASCII characters to the one or two base Code 93 symbols that spell
		/// it; filled in Initialize, so it is null until then.
		/// </summary>
		private Dictionary<char, char[]> idInitialized;

		#endregion

		/// <summary>
		/// Initializes a new instance of a Code 93 Extended barcode.
		/// </summary>
		public PdfCode93ExtendedBarcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of a Code 93 Extended barcode.
		/// </summary>
		/// <param name="data">The string to encode with bar code.</param>
		public PdfCode93ExtendedBarcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Initializes the barcode instance
		/// </summary>
		protected override void Initialize()
		{
			// The base tables must be built first, because the allowed set below replaces the base
			// one and the shift pairs rely on its symbols.
			base.Initialize();
			// Every character from 0 to 127 is allowed, so each one must have an entry in the map
			// below or GetDataToEncode throws on it.
			allowedSymbols = "\0\u0001\u0002\u0003\u0004\u0005\u0006\u0007\b\t\n\v\f\r\u000e\u000f\u0010\u0011\u0012\u0013\u0014\u0015\u0016\u0017\u0018\u0019\u001A\u001B\u001C\u001D\u001E\u001F !\"#$%&\'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007F";
			idInitialized = new Dictionary<char, char[]>();
			// A two-element entry is a shift symbol followed by a base letter; the shift symbols
			// are the extended characters ü, û, ý and þ, which must exist in the base symbol
			// table.
			idInitialized['\0'] = new char[2]
			{
				'ü',
				'U'
			};
			idInitialized['\x0001'] = new char[2]
			{
				'û',
				'A'
			};
			idInitialized['\x0002'] = new char[2]
			{
				'û',
				'B'
			};
			idInitialized['\x0003'] = new char[2]
			{
				'û',
				'C'
			};
			idInitialized['\x0004'] = new char[2]
			{
				'û',
				'D'
			};
			idInitialized['\x0005'] = new char[2]
			{
				'û',
				'E'
			};
			idInitialized['\x0006'] = new char[2]
			{
				'û',
				'F'
			};
			idInitialized['\a'] = new char[2]
			{
				'û',
				'G'
			};
			idInitialized['\b'] = new char[2]
			{
				'û',
				'H'
			};
			idInitialized['\t'] = new char[2]
			{
				'û',
				'I'
			};
			idInitialized['\n'] = new char[2]
			{
				'û',
				'J'
			};
			idInitialized['\v'] = new char[2]
			{
				'û',
				'K'
			};
			idInitialized['\f'] = new char[2]
			{
				'û',
				'L'
			};
			idInitialized['\r'] = new char[2]
			{
				'û',
				'M'
			};
			idInitialized['\x000e'] = new char[2]
			{
				'û',
				'N'
			};
			idInitialized['\x000f'] = new char[2]
			{
				'û',
				'O'
			};
			idInitialized['\x0010'] = new char[2]
			{
				'û',
				'P'
			};
			idInitialized['\x0011'] = new char[2]
			{
				'û',
				'Q'
			};
			idInitialized['\x0012'] = new char[2]
			{
				'û',
				'R'
			};
			idInitialized['\x0013'] = new char[2]
			{
				'û',
				'S'
			};
			idInitialized['\x0014'] = new char[2]
			{
				'û',
				'T'
			};
			idInitialized['\x0015'] = new char[2]
			{
				'û',
				'U'
			};
			idInitialized['\x0016'] = new char[2]
			{
				'û',
				'V'
			};
			idInitialized['\x0017'] = new char[2]
			{
				'û',
				'W'
			};
			idInitialized['\x0018'] = new char[2]
			{
				'û',
				'X'
			};
			idInitialized['\x0019'] = new char[2]
			{
				'û',
				'Y'
			};
			idInitialized['\x001a'] = new char[2]
			{
				'û',
				'Z'
			};
			idInitialized['\x001b'] = new char[2]
			{
				'ü',
				'A'
			};
			idInitialized['\x001c'] = new char[2]
			{
				'ü',
				'B'
			};
			idInitialized['\x001d'] = new char[2]
			{
				'ü',
				'C'
			};
			idInitialized['\x001e'] = new char[2]
			{
				'ü',
				'D'
			};
			idInitialized['\x001f'] = new char[2]
			{
				'ü',
				'E'
			};
			// Space, digits and capital letters are base Code 93 symbols, so they map to
			// themselves with no shift.
			idInitialized[' '] = new char[1]
			{
				' '
			};
			idInitialized['!'] = new char[2]
			{
				'ý',
				'A'
			};
			idInitialized['"'] = new char[2]
			{
				'ý',
				'B'
			};
			idInitialized['#'] = new char[2]
			{
				'ý',
				'C'
			};
			idInitialized['$'] = new char[2]
			{
				'ý',
				'D'
			};
			idInitialized['%'] = new char[2]
			{
				'ý',
				'E'
			};
			idInitialized['&'] = new char[2]
			{
				'ý',
				'F'
			};
			idInitialized['\''] = new char[2]
			{
				'ý',
				'G'
			};
			idInitialized['('] = new char[2]
			{
				'ý',
				'H'
			};
			idInitialized[')'] = new char[2]
			{
				'ý',
				'I'
			};
			idInitialized['*'] = new char[2]
			{
				'ý',
				'J'
			};
			idInitialized['+'] = new char[2]
			{
				'ý',
				'K'
			};
			idInitialized[','] = new char[2]
			{
				'ý',
				'L'
			};
			idInitialized['-'] = new char[2]
			{
				'ý',
				'M'
			};
			idInitialized['.'] = new char[2]
			{
				'ý',
				'N'
			};
			idInitialized['/'] = new char[2]
			{
				'ý',
				'O'
			};
			idInitialized['0'] = new char[1]
			{
				'0'
			};
			idInitialized['1'] = new char[1]
			{
				'1'
			};
			idInitialized['2'] = new char[1]
			{
				'2'
			};
			idInitialized['3'] = new char[1]
			{
				'3'
			};
			idInitialized['4'] = new char[1]
			{
				'4'
			};
			idInitialized['5'] = new char[1]
			{
				'5'
			};
			idInitialized['6'] = new char[1]
			{
				'6'
			};
			idInitialized['7'] = new char[1]
			{
				'7'
			};
			idInitialized['8'] = new char[1]
			{
				'8'
			};
			idInitialized['9'] = new char[1]
			{
				'9'
			};
			// Colon is the one punctuation mark after the digits that uses the ý shift; the others
			// up to '@' use ü.
			idInitialized[':'] = new char[2]
			{
				'ý',
				'Z'
			};
			idInitialized[';'] = new char[2]
			{
				'ü',
				'F'
			};
			idInitialized['<'] = new char[2]
			{
				'ü',
				'G'
			};
			idInitialized['='] = new char[2]
			{
				'ü',
				'H'
			};
			idInitialized['>'] = new char[2]
			{
				'ü',
				'I'
			};
			idInitialized['?'] = new char[2]
			{
				'ü',
				'J'
			};
			idInitialized['@'] = new char[2]
			{
				'ü',
				'V'
			};
			idInitialized['A'] = new char[1]
			{
				'A'
			};
			idInitialized['B'] = new char[1]
			{
				'B'
			};
			idInitialized['C'] = new char[1]
			{
				'C'
			};
			idInitialized['D'] = new char[1]
			{
				'D'
			};
			idInitialized['E'] = new char[1]
			{
				'E'
			};
			idInitialized['F'] = new char[1]
			{
				'F'
			};
			idInitialized['G'] = new char[1]
			{
				'G'
			};
			idInitialized['H'] = new char[1]
			{
				'H'
			};
			idInitialized['I'] = new char[1]
			{
				'I'
			};
			idInitialized['J'] = new char[1]
			{
				'J'
			};
			idInitialized['K'] = new char[1]
			{
				'K'
			};
			idInitialized['L'] = new char[1]
			{
				'L'
			};
			idInitialized['M'] = new char[1]
			{
				'M'
			};
			idInitialized['N'] = new char[1]
			{
				'N'
			};
			idInitialized['O'] = new char[1]
			{
				'O'
			};
			idInitialized['P'] = new char[1]
			{
				'P'
			};
			idInitialized['Q'] = new char[1]
			{
				'Q'
			};
			idInitialized['R'] = new char[1]
			{
				'R'
			};
			idInitialized['S'] = new char[1]
			{
				'S'
			};
			idInitialized['T'] = new char[1]
			{
				'T'
			};
			idInitialized['U'] = new char[1]
			{
				'U'
			};
			idInitialized['V'] = new char[1]
			{
				'V'
			};
			idInitialized['W'] = new char[1]
			{
				'W'
			};
			idInitialized['X'] = new char[1]
			{
				'X'
			};
			idInitialized['Y'] = new char[1]
			{
				'Y'
			};
			idInitialized['Z'] = new char[1]
			{
				'Z'
			};
			idInitialized['['] = new char[2]
			{
				'ü',
				'K'
			};
			idInitialized['\\'] = new char[2]
			{
				'ü',
				'L'
			};
			idInitialized[']'] = new char[2]
			{
				'ü',
				'M'
			};
			idInitialized['^'] = new char[2]
			{
				'ü',
				'N'
			};
			idInitialized['_'] = new char[2]
			{
				'ü',
				'O'
			};
			idInitialized['`'] = new char[2]
			{
				'ü',
				'W'
			};
			// Lower-case letters use the þ shift with the matching capital, so "ab" becomes four
			// symbols: þ, A, þ, B.
			idInitialized['a'] = new char[2]
			{
				'þ',
				'A'
			};
			idInitialized['b'] = new char[2]
			{
				'þ',
				'B'
			};
			idInitialized['c'] = new char[2]
			{
				'þ',
				'C'
			};
			idInitialized['d'] = new char[2]
			{
				'þ',
				'D'
			};
			idInitialized['e'] = new char[2]
			{
				'þ',
				'E'
			};
			idInitialized['f'] = new char[2]
			{
				'þ',
				'F'
			};
			idInitialized['g'] = new char[2]
			{
				'þ',
				'G'
			};
			idInitialized['h'] = new char[2]
			{
				'þ',
				'H'
			};
			idInitialized['i'] = new char[2]
			{
				'þ',
				'I'
			};
			idInitialized['j'] = new char[2]
			{
				'þ',
				'J'
			};
			idInitialized['k'] = new char[2]
			{
				'þ',
				'K'
			};
			idInitialized['l'] = new char[2]
			{
				'þ',
				'L'
			};
			idInitialized['m'] = new char[2]
			{
				'þ',
				'M'
			};
			idInitialized['n'] = new char[2]
			{
				'þ',
				'N'
			};
			idInitialized['o'] = new char[2]
			{
				'þ',
				'O'
			};
			idInitialized['p'] = new char[2]
			{
				'þ',
				'P'
			};
			idInitialized['q'] = new char[2]
			{
				'þ',
				'Q'
			};
			idInitialized['r'] = new char[2]
			{
				'þ',
				'R'
			};
			idInitialized['s'] = new char[2]
			{
				'þ',
				'S'
			};
			idInitialized['t'] = new char[2]
			{
				'þ',
				'T'
			};
			idInitialized['u'] = new char[2]
			{
				'þ',
				'U'
			};
			idInitialized['v'] = new char[2]
			{
				'þ',
				'V'
			};
			idInitialized['w'] = new char[2]
			{
				'þ',
				'W'
			};
			idInitialized['x'] = new char[2]
			{
				'þ',
				'X'
			};
			idInitialized['y'] = new char[2]
			{
				'þ',
				'Y'
			};
			idInitialized['z'] = new char[2]
			{
				'þ',
				'Z'
			};
			idInitialized['{'] = new char[2]
			{
				'ü',
				'P'
			};
			idInitialized['|'] = new char[2]
			{
				'ü',
				'Q'
			};
			idInitialized['}'] = new char[2]
			{
				'ü',
				'R'
			};
			idInitialized['~'] = new char[2]
			{
				'ü',
				'S'
			};
			idInitialized['\u007f'] = new char[2]
			{
				'ü',
				'T'
			};
		}

		/// <summary>
		/// Returns the processed data
		/// </summary>
		/// <param name="originalData">The data to process.</param>
		/// <returns>Returns the processed data</returns>
		protected override string GetDataToEncode(string originalData)
		{
			// Expands each input character into its shift sequence, so the result can be up to
			// twice as long as the input.
			StringBuilder stringBuilder = new StringBuilder();
			int num = 0;
			while (num < originalData.Length)
			{
				// The indexer throws KeyNotFoundException for any character above 127, so the null
				// check never stops an unknown character.
				char[] value = idInitialized[originalData[num]];
				if (value != null)
				{
					// Empty input yields an empty string; characters keep their order and only
					// grow to their mapped sequences.
					for (int i = 0; i < value.Length; i++)
					{
						StringBuilder stringBuilder2 = stringBuilder.Append(value[i]);
					}
				}
				num++;
			}
			return stringBuilder.ToString();
		}
	}
}
