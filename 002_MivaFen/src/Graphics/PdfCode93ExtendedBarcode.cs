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
		/// Lookup table from each input character to the one- or two-symbol sequence that replaces
		/// it; Initialize fills it with exactly 128 keys and, in this class, only GetDataToEncode
		/// reads it.
		/// </summary>
		private Dictionary<char, char[]> extendedSymbols;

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
			// The base setup runs before the assignments below, so the allowedSymbols value set on
			// the next line stays in effect rather than being replaced by whatever the base
			// writes.
			base.Initialize();
			allowedSymbols = "\0\u0001\u0002\u0003\u0004\u0005\u0006\u0007\b\t\n\v\f\r\u000e\u000f\u0010\u0011\u0012\u0013\u0014\u0015\u0016\u0017\u0018\u0019\u001A\u001B\u001C\u001D\u001E\u001F !\"#$%&\'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007F";
			// A new dictionary is made on each call, so running Initialize again starts from an
			// empty table instead of adding to the old one.
			extendedSymbols = new Dictionary<char, char[]>();
			extendedSymbols['\0'] = new char[2]
			{
				'ü',
				'U'
			};
			extendedSymbols['\x0001'] = new char[2]
			{
				'û',
				'A'
			};
			extendedSymbols['\x0002'] = new char[2]
			{
				'û',
				'B'
			};
			extendedSymbols['\x0003'] = new char[2]
			{
				'û',
				'C'
			};
			extendedSymbols['\x0004'] = new char[2]
			{
				'û',
				'D'
			};
			extendedSymbols['\x0005'] = new char[2]
			{
				'û',
				'E'
			};
			extendedSymbols['\x0006'] = new char[2]
			{
				'û',
				'F'
			};
			extendedSymbols['\a'] = new char[2]
			{
				'û',
				'G'
			};
			extendedSymbols['\b'] = new char[2]
			{
				'û',
				'H'
			};
			extendedSymbols['\t'] = new char[2]
			{
				'û',
				'I'
			};
			extendedSymbols['\n'] = new char[2]
			{
				'û',
				'J'
			};
			extendedSymbols['\v'] = new char[2]
			{
				'û',
				'K'
			};
			extendedSymbols['\f'] = new char[2]
			{
				'û',
				'L'
			};
			extendedSymbols['\r'] = new char[2]
			{
				'û',
				'M'
			};
			extendedSymbols['\x000e'] = new char[2]
			{
				'û',
				'N'
			};
			extendedSymbols['\x000f'] = new char[2]
			{
				'û',
				'O'
			};
			extendedSymbols['\x0010'] = new char[2]
			{
				'û',
				'P'
			};
			extendedSymbols['\x0011'] = new char[2]
			{
				'û',
				'Q'
			};
			extendedSymbols['\x0012'] = new char[2]
			{
				'û',
				'R'
			};
			extendedSymbols['\x0013'] = new char[2]
			{
				'û',
				'S'
			};
			extendedSymbols['\x0014'] = new char[2]
			{
				'û',
				'T'
			};
			extendedSymbols['\x0015'] = new char[2]
			{
				'û',
				'U'
			};
			extendedSymbols['\x0016'] = new char[2]
			{
				'û',
				'V'
			};
			extendedSymbols['\x0017'] = new char[2]
			{
				'û',
				'W'
			};
			extendedSymbols['\x0018'] = new char[2]
			{
				'û',
				'X'
			};
			extendedSymbols['\x0019'] = new char[2]
			{
				'û',
				'Y'
			};
			extendedSymbols['\x001a'] = new char[2]
			{
				'û',
				'Z'
			};
			extendedSymbols['\x001b'] = new char[2]
			{
				'ü',
				'A'
			};
			extendedSymbols['\x001c'] = new char[2]
			{
				'ü',
				'B'
			};
			extendedSymbols['\x001d'] = new char[2]
			{
				'ü',
				'C'
			};
			extendedSymbols['\x001e'] = new char[2]
			{
				'ü',
				'D'
			};
			extendedSymbols['\x001f'] = new char[2]
			{
				'ü',
				'E'
			};
			// Space, the digits and the capital letters map to themselves as single symbols, so
			// they add no length to the encoded data; a purely numeric input encodes to a string
			// of the same length.
			extendedSymbols[' '] = new char[1]
			{
				' '
			};
			// '!' through '/' map in order to 'ý' followed by 'A' through 'O'; ':' later takes
			// 'ý','Z', and no character here uses 'ý' with 'P' to 'Y'.
			extendedSymbols['!'] = new char[2]
			{
				'ý',
				'A'
			};
			extendedSymbols['"'] = new char[2]
			{
				'ý',
				'B'
			};
			extendedSymbols['#'] = new char[2]
			{
				'ý',
				'C'
			};
			extendedSymbols['$'] = new char[2]
			{
				'ý',
				'D'
			};
			extendedSymbols['%'] = new char[2]
			{
				'ý',
				'E'
			};
			extendedSymbols['&'] = new char[2]
			{
				'ý',
				'F'
			};
			extendedSymbols['\''] = new char[2]
			{
				'ý',
				'G'
			};
			extendedSymbols['('] = new char[2]
			{
				'ý',
				'H'
			};
			extendedSymbols[')'] = new char[2]
			{
				'ý',
				'I'
			};
			extendedSymbols['*'] = new char[2]
			{
				'ý',
				'J'
			};
			extendedSymbols['+'] = new char[2]
			{
				'ý',
				'K'
			};
			extendedSymbols[','] = new char[2]
			{
				'ý',
				'L'
			};
			extendedSymbols['-'] = new char[2]
			{
				'ý',
				'M'
			};
			extendedSymbols['.'] = new char[2]
			{
				'ý',
				'N'
			};
			extendedSymbols['/'] = new char[2]
			{
				'ý',
				'O'
			};
			extendedSymbols['0'] = new char[1]
			{
				'0'
			};
			extendedSymbols['1'] = new char[1]
			{
				'1'
			};
			extendedSymbols['2'] = new char[1]
			{
				'2'
			};
			extendedSymbols['3'] = new char[1]
			{
				'3'
			};
			extendedSymbols['4'] = new char[1]
			{
				'4'
			};
			extendedSymbols['5'] = new char[1]
			{
				'5'
			};
			extendedSymbols['6'] = new char[1]
			{
				'6'
			};
			extendedSymbols['7'] = new char[1]
			{
				'7'
			};
			extendedSymbols['8'] = new char[1]
			{
				'8'
			};
			extendedSymbols['9'] = new char[1]
			{
				'9'
			};
			extendedSymbols[':'] = new char[2]
			{
				'ý',
				'Z'
			};
			extendedSymbols[';'] = new char[2]
			{
				'ü',
				'F'
			};
			extendedSymbols['<'] = new char[2]
			{
				'ü',
				'G'
			};
			extendedSymbols['='] = new char[2]
			{
				'ü',
				'H'
			};
			extendedSymbols['>'] = new char[2]
			{
				'ü',
				'I'
			};
			extendedSymbols['?'] = new char[2]
			{
				'ü',
				'J'
			};
			// Across the whole table 'ü' is paired with each letter from 'A' to 'W' exactly once;
			// '@' takes 'V' and '`' takes 'W'.
			extendedSymbols['@'] = new char[2]
			{
				'ü',
				'V'
			};
			extendedSymbols['A'] = new char[1]
			{
				'A'
			};
			extendedSymbols['B'] = new char[1]
			{
				'B'
			};
			extendedSymbols['C'] = new char[1]
			{
				'C'
			};
			extendedSymbols['D'] = new char[1]
			{
				'D'
			};
			extendedSymbols['E'] = new char[1]
			{
				'E'
			};
			extendedSymbols['F'] = new char[1]
			{
				'F'
			};
			extendedSymbols['G'] = new char[1]
			{
				'G'
			};
			extendedSymbols['H'] = new char[1]
			{
				'H'
			};
			extendedSymbols['I'] = new char[1]
			{
				'I'
			};
			extendedSymbols['J'] = new char[1]
			{
				'J'
			};
			extendedSymbols['K'] = new char[1]
			{
				'K'
			};
			extendedSymbols['L'] = new char[1]
			{
				'L'
			};
			extendedSymbols['M'] = new char[1]
			{
				'M'
			};
			extendedSymbols['N'] = new char[1]
			{
				'N'
			};
			extendedSymbols['O'] = new char[1]
			{
				'O'
			};
			extendedSymbols['P'] = new char[1]
			{
				'P'
			};
			extendedSymbols['Q'] = new char[1]
			{
				'Q'
			};
			extendedSymbols['R'] = new char[1]
			{
				'R'
			};
			extendedSymbols['S'] = new char[1]
			{
				'S'
			};
			extendedSymbols['T'] = new char[1]
			{
				'T'
			};
			extendedSymbols['U'] = new char[1]
			{
				'U'
			};
			extendedSymbols['V'] = new char[1]
			{
				'V'
			};
			extendedSymbols['W'] = new char[1]
			{
				'W'
			};
			extendedSymbols['X'] = new char[1]
			{
				'X'
			};
			extendedSymbols['Y'] = new char[1]
			{
				'Y'
			};
			extendedSymbols['Z'] = new char[1]
			{
				'Z'
			};
			extendedSymbols['['] = new char[2]
			{
				'ü',
				'K'
			};
			extendedSymbols['\\'] = new char[2]
			{
				'ü',
				'L'
			};
			extendedSymbols[']'] = new char[2]
			{
				'ü',
				'M'
			};
			extendedSymbols['^'] = new char[2]
			{
				'ü',
				'N'
			};
			extendedSymbols['_'] = new char[2]
			{
				'ü',
				'O'
			};
			// '`' sits between '_' and 'a' in character order but takes 'ü','W', not the 'þ'
			// prefix used by the lowercase letters that follow.
			extendedSymbols['`'] = new char[2]
			{
				'ü',
				'W'
			};
			// Lowercase letters map to 'þ' followed by the matching capital, for example 'a' to
			// 'þ','A' and 'z' to 'þ','Z', so each lowercase letter doubles in length.
			extendedSymbols['a'] = new char[2]
			{
				'þ',
				'A'
			};
			extendedSymbols['b'] = new char[2]
			{
				'þ',
				'B'
			};
			extendedSymbols['c'] = new char[2]
			{
				'þ',
				'C'
			};
			extendedSymbols['d'] = new char[2]
			{
				'þ',
				'D'
			};
			extendedSymbols['e'] = new char[2]
			{
				'þ',
				'E'
			};
			extendedSymbols['f'] = new char[2]
			{
				'þ',
				'F'
			};
			extendedSymbols['g'] = new char[2]
			{
				'þ',
				'G'
			};
			extendedSymbols['h'] = new char[2]
			{
				'þ',
				'H'
			};
			extendedSymbols['i'] = new char[2]
			{
				'þ',
				'I'
			};
			extendedSymbols['j'] = new char[2]
			{
				'þ',
				'J'
			};
			extendedSymbols['k'] = new char[2]
			{
				'þ',
				'K'
			};
			extendedSymbols['l'] = new char[2]
			{
				'þ',
				'L'
			};
			extendedSymbols['m'] = new char[2]
			{
				'þ',
				'M'
			};
			extendedSymbols['n'] = new char[2]
			{
				'þ',
				'N'
			};
			extendedSymbols['o'] = new char[2]
			{
				'þ',
				'O'
			};
			extendedSymbols['p'] = new char[2]
			{
				'þ',
				'P'
			};
			extendedSymbols['q'] = new char[2]
			{
				'þ',
				'Q'
			};
			extendedSymbols['r'] = new char[2]
			{
				'þ',
				'R'
			};
			extendedSymbols['s'] = new char[2]
			{
				'þ',
				'S'
			};
			extendedSymbols['t'] = new char[2]
			{
				'þ',
				'T'
			};
			extendedSymbols['u'] = new char[2]
			{
				'þ',
				'U'
			};
			extendedSymbols['v'] = new char[2]
			{
				'þ',
				'V'
			};
			extendedSymbols['w'] = new char[2]
			{
				'þ',
				'W'
			};
			extendedSymbols['x'] = new char[2]
			{
				'þ',
				'X'
			};
			extendedSymbols['y'] = new char[2]
			{
				'þ',
				'Y'
			};
			extendedSymbols['z'] = new char[2]
			{
				'þ',
				'Z'
			};
			extendedSymbols['{'] = new char[2]
			{
				'ü',
				'P'
			};
			extendedSymbols['|'] = new char[2]
			{
				'ü',
				'Q'
			};
			extendedSymbols['}'] = new char[2]
			{
				'ü',
				'R'
			};
			extendedSymbols['~'] = new char[2]
			{
				'ü',
				'S'
			};
			extendedSymbols['\u007f'] = new char[2]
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
			// The result is built by appending each character's replacement in input order, so its
			// length is the input length plus one for every two-symbol entry; for example "Ab1"
			// becomes 'A','þ','B','1', four symbols from three characters.
			StringBuilder stringBuilder = new StringBuilder();
			int num = 0;
			// An empty input skips the loop and returns an empty string; a null input throws on
			// reading Length.
			while (num < originalData.Length)
			{
				// The indexer throws KeyNotFoundException for any character outside the 128 keys,
				// such as 'é', so such input stops the whole conversion here rather than being
				// skipped.
				char[] value = extendedSymbols[originalData[num]];
				if (value != null)
				{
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
