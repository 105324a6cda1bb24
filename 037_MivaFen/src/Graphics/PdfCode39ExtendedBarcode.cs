/*
 * Turns text made of ASCII characters into the plain Code 39 symbol string that the base barcode
 * class draws. Initialize builds a table that maps each of the 128 ASCII codes to one or two base
 * symbols. GetDataToEncode then swaps each input character for its table entry. The table is
 * filled only in Initialize, so Initialize must run before GetDataToEncode is called.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a Code 39 Extended barcode that encodes the full ASCII character set using pairs of Code 39 symbols.
	/// </summary>
	public class PdfCode39ExtendedBarcode : PdfCode39Barcode
	{
		/// <summary>
		/// Lookup from an input character to the base Code 39 symbols that stand for it. It stays
		/// null until Initialize runs. After that it holds exactly one entry for each character
		/// code from 0 to 127.
		/// </summary>
		Dictionary<char, char[]> parentKeywords;
		/// <summary>
		/// Creates new instance of PdfCode39ExtendedBarcode.
		/// </summary>
		public PdfCode39ExtendedBarcode()
			: base()
		{
		}

		/// <summary>
		/// Creates new instance of PdfCode39ExtendedBarcode.
		/// </summary>
		/// <param name="data">Value that barcode represents.</param>
		public PdfCode39ExtendedBarcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Method for initialize barcode.
		/// </summary>
		protected override void Initialize()
		{
			// Base setup runs first, so the assignments below are applied after it and are not
			// overwritten by it.
			base.Initialize();

            // Accepted input is widened to all 128 ASCII characters, from control code 0 through
            // 127. This includes lowercase letters and punctuation that need a shift pair.
            allowedSymbols = "\0\u0001\u0002\u0003\u0004\u0005\u0006\u0007\b\t\n\u000b\f\r\u000e\u000f\u0010\u0011\u0012\u0013\u0014\u0015\u0016\u0017\u0018\u0019\u001a\u001b\u001c\u001d\u001e\u001f !\"#$%&\'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007f";
            
			// The dictionary is rebuilt on every call to Initialize, so entries never pile up. The
			// indexer assignments would replace any duplicate key rather than throw.
			parentKeywords = new Dictionary<char, char[]>();
			// Control codes use a shift symbol plus a letter. Code 0 takes the percent prefix,
			// codes 1 to 26 take dollar with A to Z in order, and codes 27 to 31 take percent with
			// A to E.
			parentKeywords['\u0000'] = new char[] {'%', 'U'};
			parentKeywords['\u0001'] = new char[] {'$', 'A'};
			parentKeywords['\u0002'] = new char[] {'$', 'B'};
			parentKeywords['\u0003'] = new char[] {'$', 'C'};
			parentKeywords['\u0004'] = new char[] {'$', 'D'};
			parentKeywords['\u0005'] = new char[] {'$', 'E'};
			parentKeywords['\u0006'] = new char[] {'$', 'F'};
			parentKeywords['\u0007'] = new char[] {'$', 'G'};
			parentKeywords['\u0008'] = new char[] {'$', 'H'};
			parentKeywords['\u0009'] = new char[] {'$', 'I'};
			parentKeywords['\u000A'] = new char[] {'$', 'J'};
			parentKeywords['\u000B'] = new char[] {'$', 'K'};
			parentKeywords['\u000C'] = new char[] {'$', 'L'};
			parentKeywords['\u000D'] = new char[] {'$', 'M'};
			parentKeywords['\u000E'] = new char[] {'$', 'N'};
			parentKeywords['\u000F'] = new char[] {'$', 'O'};
			parentKeywords['\u0010'] = new char[] {'$', 'P'};
			parentKeywords['\u0011'] = new char[] {'$', 'Q'};
			parentKeywords['\u0012'] = new char[] {'$', 'R'};
			parentKeywords['\u0013'] = new char[] {'$', 'S'};
			parentKeywords['\u0014'] = new char[] {'$', 'T'};
			parentKeywords['\u0015'] = new char[] {'$', 'U'};
			parentKeywords['\u0016'] = new char[] {'$', 'V'};
			parentKeywords['\u0017'] = new char[] {'$', 'W'};
			parentKeywords['\u0018'] = new char[] {'$', 'X'};
			parentKeywords['\u0019'] = new char[] {'$', 'Y'};
			parentKeywords['\u001A'] = new char[] {'$', 'Z'};
			parentKeywords['\u001B'] = new char[] {'%', 'A'};
			parentKeywords['\u001C'] = new char[] {'%', 'B'};
			parentKeywords['\u001D'] = new char[] {'%', 'C'};
			parentKeywords['\u001E'] = new char[] {'%', 'D'};
			parentKeywords['\u001F'] = new char[] {'%', 'E'};
			// Space, digits and uppercase letters are already base symbols, so they map to
			// themselves as a single character and add no length.
			parentKeywords[' '] = new char[] {' '};
			// Most punctuation from '!' to '/' uses the slash prefix with A to O in order. The '%'
			// and '/' characters are encoded this way too, so a literal shift symbol in the data
			// is never written bare.
			parentKeywords['!'] = new char[] {'/', 'A'};
			parentKeywords['\"'] = new char[] {'/', 'B'};
			parentKeywords['#'] = new char[] {'/', 'C'};
			parentKeywords['$'] = new char[] {'/', 'D'};
			parentKeywords['%'] = new char[] {'/', 'E'};
			parentKeywords['&'] = new char[] {'/', 'F'};
			parentKeywords['\''] = new char[] {'/', 'G'};
			parentKeywords['('] = new char[] {'/', 'H'};
			parentKeywords[')'] = new char[] {'/', 'I'};
			parentKeywords['*'] = new char[] {'/', 'J'};
			parentKeywords['+'] = new char[] {'/', 'K'};
			parentKeywords[','] = new char[] {'/', 'L'};
			parentKeywords['-'] = new char[] {'/', 'M'};
			parentKeywords['.'] = new char[] {'/', 'N'};
			parentKeywords['/'] = new char[] {'/', 'O'};
			parentKeywords['0'] = new char[] {'0'};
			parentKeywords['1'] = new char[] {'1'};
			parentKeywords['2'] = new char[] {'2'};
			parentKeywords['3'] = new char[] {'3'};
			parentKeywords['4'] = new char[] {'4'};
			parentKeywords['5'] = new char[] {'5'};
			parentKeywords['6'] = new char[] {'6'};
			parentKeywords['7'] = new char[] {'7'};
			parentKeywords['8'] = new char[] {'8'};
			parentKeywords['9'] = new char[] {'9'};


			// The colon continues the slash series with Z. The rest of the range up to '@' uses
			// the percent prefix with F to J, then V.
			parentKeywords[':'] = new char[] {'/', 'Z'};
			parentKeywords[';'] = new char[] {'%', 'F'};
			parentKeywords['<'] = new char[] {'%', 'G'};
			parentKeywords['='] = new char[] {'%', 'H'};
			parentKeywords['>'] = new char[] {'%', 'I'};
			parentKeywords['?'] = new char[] {'%', 'J'};
			parentKeywords['@'] = new char[] {'%', 'V'};

			parentKeywords['A'] = new char[] {'A'};
			parentKeywords['B'] = new char[] {'B'};
			parentKeywords['C'] = new char[] {'C'};
			parentKeywords['D'] = new char[] {'D'};
			parentKeywords['E'] = new char[] {'E'};
			parentKeywords['F'] = new char[] {'F'};
			parentKeywords['G'] = new char[] {'G'};
			parentKeywords['H'] = new char[] {'H'};
			parentKeywords['I'] = new char[] {'I'};
			parentKeywords['J'] = new char[] {'J'};
			parentKeywords['K'] = new char[] {'K'};
			parentKeywords['L'] = new char[] {'L'};
			parentKeywords['M'] = new char[] {'M'};
			parentKeywords['N'] = new char[] {'N'};
			parentKeywords['O'] = new char[] {'O'};
			parentKeywords['P'] = new char[] {'P'};
			parentKeywords['Q'] = new char[] {'Q'};
			parentKeywords['R'] = new char[] {'R'};
			parentKeywords['S'] = new char[] {'S'};
			parentKeywords['T'] = new char[] {'T'};
			parentKeywords['U'] = new char[] {'U'};
			parentKeywords['V'] = new char[] {'V'};
			parentKeywords['W'] = new char[] {'W'};
			parentKeywords['X'] = new char[] {'X'};
			parentKeywords['Y'] = new char[] {'Y'};
			parentKeywords['Z'] = new char[] {'Z'};

			parentKeywords['['] = new char[] {'%', 'K'};
			parentKeywords['\\'] = new char[] {'%', 'L'};
			parentKeywords[']'] = new char[] {'%', 'M'};
			parentKeywords['^'] = new char[] {'%', 'N'};
			parentKeywords['_'] = new char[] {'%', 'O'};
			parentKeywords['`'] = new char[] {'%', 'W'};

			// Lowercase letters are encoded as plus followed by the matching uppercase letter. For
			// example, 'a' becomes "+A".
			parentKeywords['a'] = new char[] {'+', 'A'};
			parentKeywords['b'] = new char[] {'+', 'B'};
			parentKeywords['c'] = new char[] {'+', 'C'};
			parentKeywords['d'] = new char[] {'+', 'D'};
			parentKeywords['e'] = new char[] {'+', 'E'};
			parentKeywords['f'] = new char[] {'+', 'F'};
			parentKeywords['g'] = new char[] {'+', 'G'};
			parentKeywords['h'] = new char[] {'+', 'H'};
			parentKeywords['i'] = new char[] {'+', 'I'};
			parentKeywords['j'] = new char[] {'+', 'J'};
			parentKeywords['k'] = new char[] {'+', 'K'};
			parentKeywords['l'] = new char[] {'+', 'L'};
			parentKeywords['m'] = new char[] {'+', 'M'};
			parentKeywords['n'] = new char[] {'+', 'N'};
			parentKeywords['o'] = new char[] {'+', 'O'};
			parentKeywords['p'] = new char[] {'+', 'P'};
			parentKeywords['q'] = new char[] {'+', 'Q'};
			parentKeywords['r'] = new char[] {'+', 'R'};
			parentKeywords['s'] = new char[] {'+', 'S'};
			parentKeywords['t'] = new char[] {'+', 'T'};
			parentKeywords['u'] = new char[] {'+', 'U'};
			parentKeywords['v'] = new char[] {'+', 'V'};
			parentKeywords['w'] = new char[] {'+', 'W'};
			parentKeywords['x'] = new char[] {'+', 'X'};
			parentKeywords['y'] = new char[] {'+', 'Y'};
			parentKeywords['z'] = new char[] {'+', 'Z'};

			// The last five codes, including code 127, continue the percent series from P to T.
			parentKeywords['{'] = new char[] {'%', 'P'};
			parentKeywords['|'] = new char[] {'%', 'Q'};
			parentKeywords['}'] = new char[] {'%', 'R'};
			parentKeywords['~'] = new char[] {'%', 'S'};
			parentKeywords['\u007F'] = new char[] {'%', 'T'};
		}
		
		/// <summary>
		/// Converts the data into the sequence of Code 39 symbols.
		/// </summary>
		/// <param name="originalData">Data that should encoded.</param>
		/// <returns>
		/// Returns the data to encode.
		/// </returns>
		protected override string GetDataToEncode(string originalData)
		{
			// The result can be up to twice the input length, because each character adds one or
			// two symbols.
			StringBuilder sb = new StringBuilder();

			// Input is processed strictly left to right, so the symbol order matches the character
			// order. An empty input returns an empty string.
			for (int i = 0; i < originalData.Length; i++)
			{
				// The dictionary indexer throws KeyNotFoundException for any character that has no
				// entry, meaning any code above 127. It does not return null for such characters.
				char[] tmpKeywords = parentKeywords[originalData[i]];
				if (tmpKeywords != null)
				{
					// Each symbol of the entry is appended in order, shift symbol first. For
					// example, "Hi!" becomes 'H', then '+','I', then '/','A', giving "H+I/A",
					// which is five symbols from three characters.
					for (int j = 0; j < tmpKeywords.Length; j++)
					{
						sb.Append(tmpKeywords[j]);
					}
				}
			}
			
			// The returned string holds only base Code 39 symbols, so the parent class can draw it
			// with its ordinary character patterns.
			return sb.ToString();
		}

	}
}
