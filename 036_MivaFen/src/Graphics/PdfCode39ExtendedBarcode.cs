/*
 * Encodes 7-bit text as Code 39 by accepting every character from 0 to 127 and rewriting each one
 * into one or two plain Code 39 characters before the base class draws them. Initialize runs the
 * base setup, widens the accepted input, and fills a lookup table of replacements. GetDataToEncode
 * reads that table, so Initialize must have run before any data is encoded. Letters, digits and
 * space pass through as themselves. Control codes, punctuation and lowercase letters become a
 * shift character ('$', '%', '/' or '+') followed by an uppercase letter.
 */
namespace MivaFen.Graphics
{
	using System.Collections.Generic;
	using System.Text;

	/// <summary>
	/// Keeps the base Code 39 drawing and changes only which input characters are accepted and how
	/// each one expands into base symbols.
	/// </summary>
	public class PdfCode39ExtendedBarcode : PdfCode39Barcode
	{
		/// <summary>
		/// Maps each input character from 0 to 127 to the base Code 39 characters that stand for
		/// it; it is built in Initialize and read by GetDataToEncode.
		/// </summary>
		private Dictionary<char, char[]> queryList;

		public PdfCode39ExtendedBarcode()
		{
		}

		/// <summary>
		/// Passes the data straight to the base constructor; the lookup table is the only state
		/// this class adds.
		/// </summary>
		public PdfCode39ExtendedBarcode(string data) : base(data)
		{
		}

		protected override void Initialize()
		{
			// The base setup runs first, so allowedSymbols, assigned a few lines below, ends up
			// holding the full 0 to 127 set whatever the base wrote there.
			base.Initialize();
			// Every 7-bit character is in the allowed set so input validation accepts it;
			// GetDataToEncode rewrites it through the table below (a lowercase letter as a '+'
			// pair) before it reaches the base symbol patterns.
			StringBuilder allowed = new StringBuilder();
			// The loop stops after '\x007f' because c++ then yields 0x80, which fails the test, so
			// exactly 128 characters are appended.
			for (char c = '\0'; c <= '\x007f'; c++)
			{
				allowed.Append(c);
			}
			allowedSymbols = allowed.ToString();
			// A fresh table is built on every call, so a repeated Initialize replaces the old
			// table rather than adding to it.
			queryList = new Dictionary<char, char[]>();
			queryList['\0'] = new char[] { '%', 'U' };
			queryList['\x0001'] = new char[] { '$', 'A' };
			queryList['\x0002'] = new char[] { '$', 'B' };
			queryList['\x0003'] = new char[] { '$', 'C' };
			queryList['\x0004'] = new char[] { '$', 'D' };
			queryList['\x0005'] = new char[] { '$', 'E' };
			queryList['\x0006'] = new char[] { '$', 'F' };
			queryList['\a'] = new char[] { '$', 'G' };
			queryList['\b'] = new char[] { '$', 'H' };
			queryList['\t'] = new char[] { '$', 'I' };
			queryList['\n'] = new char[] { '$', 'J' };
			queryList['\v'] = new char[] { '$', 'K' };
			queryList['\f'] = new char[] { '$', 'L' };
			queryList['\r'] = new char[] { '$', 'M' };
			queryList['\x000e'] = new char[] { '$', 'N' };
			queryList['\x000f'] = new char[] { '$', 'O' };
			queryList['\x0010'] = new char[] { '$', 'P' };
			queryList['\x0011'] = new char[] { '$', 'Q' };
			queryList['\x0012'] = new char[] { '$', 'R' };
			queryList['\x0013'] = new char[] { '$', 'S' };
			queryList['\x0014'] = new char[] { '$', 'T' };
			queryList['\x0015'] = new char[] { '$', 'U' };
			queryList['\x0016'] = new char[] { '$', 'V' };
			queryList['\x0017'] = new char[] { '$', 'W' };
			queryList['\x0018'] = new char[] { '$', 'X' };
			queryList['\x0019'] = new char[] { '$', 'Y' };
			queryList['\x001a'] = new char[] { '$', 'Z' };
			queryList['\x001b'] = new char[] { '%', 'A' };
			queryList['\x001c'] = new char[] { '%', 'B' };
			queryList['\x001d'] = new char[] { '%', 'C' };
			queryList['\x001e'] = new char[] { '%', 'D' };
			queryList['\x001f'] = new char[] { '%', 'E' };
			// Space, the digits and the uppercase letters map to one-element arrays holding
			// themselves, because plain Code 39 already has symbols for them.
			queryList[' '] = new char[] { ' ' };
			queryList['!'] = new char[] { '/', 'A' };
			queryList['"'] = new char[] { '/', 'B' };
			queryList['#'] = new char[] { '/', 'C' };
			queryList['$'] = new char[] { '/', 'D' };
			queryList['%'] = new char[] { '/', 'E' };
			queryList['&'] = new char[] { '/', 'F' };
			queryList['\''] = new char[] { '/', 'G' };
			queryList['('] = new char[] { '/', 'H' };
			queryList[')'] = new char[] { '/', 'I' };
			queryList['*'] = new char[] { '/', 'J' };
			queryList['+'] = new char[] { '/', 'K' };
			queryList[','] = new char[] { '/', 'L' };
			queryList['-'] = new char[] { '/', 'M' };
			queryList['.'] = new char[] { '/', 'N' };
			queryList['/'] = new char[] { '/', 'O' };
			queryList['0'] = new char[] { '0' };
			queryList['1'] = new char[] { '1' };
			queryList['2'] = new char[] { '2' };
			queryList['3'] = new char[] { '3' };
			queryList['4'] = new char[] { '4' };
			queryList['5'] = new char[] { '5' };
			queryList['6'] = new char[] { '6' };
			queryList['7'] = new char[] { '7' };
			queryList['8'] = new char[] { '8' };
			queryList['9'] = new char[] { '9' };
			queryList[':'] = new char[] { '/', 'Z' };
			queryList[';'] = new char[] { '%', 'F' };
			queryList['<'] = new char[] { '%', 'G' };
			queryList['='] = new char[] { '%', 'H' };
			queryList['>'] = new char[] { '%', 'I' };
			queryList['?'] = new char[] { '%', 'J' };
			queryList['@'] = new char[] { '%', 'V' };
			queryList['A'] = new char[] { 'A' };
			queryList['B'] = new char[] { 'B' };
			queryList['C'] = new char[] { 'C' };
			queryList['D'] = new char[] { 'D' };
			queryList['E'] = new char[] { 'E' };
			queryList['F'] = new char[] { 'F' };
			queryList['G'] = new char[] { 'G' };
			queryList['H'] = new char[] { 'H' };
			queryList['I'] = new char[] { 'I' };
			queryList['J'] = new char[] { 'J' };
			queryList['K'] = new char[] { 'K' };
			queryList['L'] = new char[] { 'L' };
			queryList['M'] = new char[] { 'M' };
			queryList['N'] = new char[] { 'N' };
			queryList['O'] = new char[] { 'O' };
			queryList['P'] = new char[] { 'P' };
			queryList['Q'] = new char[] { 'Q' };
			queryList['R'] = new char[] { 'R' };
			queryList['S'] = new char[] { 'S' };
			queryList['T'] = new char[] { 'T' };
			queryList['U'] = new char[] { 'U' };
			queryList['V'] = new char[] { 'V' };
			queryList['W'] = new char[] { 'W' };
			queryList['X'] = new char[] { 'X' };
			queryList['Y'] = new char[] { 'Y' };
			queryList['Z'] = new char[] { 'Z' };
			queryList['['] = new char[] { '%', 'K' };
			queryList['\\'] = new char[] { '%', 'L' };
			queryList[']'] = new char[] { '%', 'M' };
			queryList['^'] = new char[] { '%', 'N' };
			queryList['_'] = new char[] { '%', 'O' };
			queryList['`'] = new char[] { '%', 'W' };
			// Lowercase letters take the '+' shift and the matching uppercase letter, so 'a'
			// becomes "+A" and 'z' becomes "+Z".
			queryList['a'] = new char[] { '+', 'A' };
			queryList['b'] = new char[] { '+', 'B' };
			queryList['c'] = new char[] { '+', 'C' };
			queryList['d'] = new char[] { '+', 'D' };
			queryList['e'] = new char[] { '+', 'E' };
			queryList['f'] = new char[] { '+', 'F' };
			queryList['g'] = new char[] { '+', 'G' };
			queryList['h'] = new char[] { '+', 'H' };
			queryList['i'] = new char[] { '+', 'I' };
			queryList['j'] = new char[] { '+', 'J' };
			queryList['k'] = new char[] { '+', 'K' };
			queryList['l'] = new char[] { '+', 'L' };
			queryList['m'] = new char[] { '+', 'M' };
			queryList['n'] = new char[] { '+', 'N' };
			queryList['o'] = new char[] { '+', 'O' };
			queryList['p'] = new char[] { '+', 'P' };
			queryList['q'] = new char[] { '+', 'Q' };
			queryList['r'] = new char[] { '+', 'R' };
			queryList['s'] = new char[] { '+', 'S' };
			queryList['t'] = new char[] { '+', 'T' };
			queryList['u'] = new char[] { '+', 'U' };
			queryList['v'] = new char[] { '+', 'V' };
			queryList['w'] = new char[] { '+', 'W' };
			queryList['x'] = new char[] { '+', 'X' };
			queryList['y'] = new char[] { '+', 'Y' };
			queryList['z'] = new char[] { '+', 'Z' };
			queryList['{'] = new char[] { '%', 'P' };
			queryList['|'] = new char[] { '%', 'Q' };
			queryList['}'] = new char[] { '%', 'R' };
			queryList['~'] = new char[] { '%', 'S' };
			queryList['\x007f'] = new char[] { '%', 'T' };
		}

		protected override string GetDataToEncode(string originalData)
		{
			// Each input character is looked up and its replacement is appended in order, so "ab1"
			// becomes "+A+B1" and "50%" becomes "50/E"; the output can be up to twice as long as
			// the input.
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < originalData.Length; i++)
			{
				// The Dictionary indexer throws KeyNotFoundException for a character above
				// '\x007f', since the table only has keys 0 to 127.
				char[] chArray = queryList[originalData[i]];
				if (chArray != null)
				{
					for (int j = 0; j < chArray.Length; j++)
					{
						builder.Append(chArray[j]);
					}
				}
			}
			// An empty input gives an empty string.
			return builder.ToString();
		}
	}
}
