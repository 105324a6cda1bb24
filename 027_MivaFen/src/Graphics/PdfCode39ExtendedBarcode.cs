/*
 * Encodes full 7-bit ASCII text using only the ordinary Code 39 character set. Initialize builds a
 * per-instance table that maps each character from 0x00 to 0x7F to one or two Code 39 characters.
 * GetDataToEncode then expands the input string through that table, and the inherited Code 39
 * logic works on the result. Initialize must run before GetDataToEncode, because the table field
 * is filled only there. Digits, capital letters and space pass through unchanged, and every other
 * character becomes a pair led by '$', '%', '/' or '+'.
 */
using MivaFen.Mono;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Code 39 Extended barcode.
    /// </summary>
	public class PdfCode39ExtendedBarcode : PdfCode39Barcode
	{
		#region Members

		/// <summary>
		/// Lookup from an input character to the Code 39 characters that stand for it. Initialize
		/// fills it with 128 keys, one for each character from 0x00 through 0x7F, and each value
		/// holds one or two characters.
		/// </summary>
		private Dictionary<char, char[]> generatorHeader;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode39ExtendedBarcode"/> class.
        /// </summary>
        public PdfCode39ExtendedBarcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode39ExtendedBarcode"/> class with the specified <see cref="string"/>
        /// </summary>
        /// <param name="data">The string of data characters to be encoded by barcode.</param>
        public PdfCode39ExtendedBarcode(string data)
            : base(data)
        {
        }

        #endregion

		#region Methods

		/// <summary>
		/// Performs initialization specific to a given type of 1D barcode
		/// </summary>
		protected override void Initialize()
		{
			// Runs first so the assignments below come after the base setup, and whatever the base
			// puts in allowedSymbols is replaced by this class's own set.
			base.Initialize();

			allowedSymbols = ClientSettings.CloneDirectory(30274);
			// A new dictionary on every call, so running Initialize again rebuilds the table
			// instead of making Dictionary.Add throw on keys that already exist.
			generatorHeader = new Dictionary<char, char[]>();
			// NUL uses a '%' pair. Control characters 0x01 to 0x1A use '$' followed by the letter
			// at the same place in the alphabet, for example 0x01 gives "$A" and 0x0D gives "$M".
			generatorHeader.Add('\x00', new char[] { '%', 'U' });
			generatorHeader.Add('\x01', new char[] { '$', 'A' });
			generatorHeader.Add('\x02', new char[] { '$', 'B' });
			generatorHeader.Add('\x03', new char[] { '$', 'C' });
			generatorHeader.Add('\x04', new char[] { '$', 'D' });
			generatorHeader.Add('\x05', new char[] { '$', 'E' });
			generatorHeader.Add('\x06', new char[] { '$', 'F' });
			generatorHeader.Add('\x07', new char[] { '$', 'G' });
			generatorHeader.Add('\x08', new char[] { '$', 'H' });
			generatorHeader.Add('\x09', new char[] { '$', 'I' });
			generatorHeader.Add('\x0a', new char[] { '$', 'J' });
			generatorHeader.Add('\x0b', new char[] { '$', 'K' });
			generatorHeader.Add('\x0c', new char[] { '$', 'L' });
			generatorHeader.Add('\x0d', new char[] { '$', 'M' });
			generatorHeader.Add('\x0e', new char[] { '$', 'N' });
			generatorHeader.Add('\x0f', new char[] { '$', 'O' });
			generatorHeader.Add('\x10', new char[] { '$', 'P' });
			generatorHeader.Add('\x11', new char[] { '$', 'Q' });
			generatorHeader.Add('\x12', new char[] { '$', 'R' });
			generatorHeader.Add('\x13', new char[] { '$', 'S' });
			generatorHeader.Add('\x14', new char[] { '$', 'T' });
			generatorHeader.Add('\x15', new char[] { '$', 'U' });
			generatorHeader.Add('\x16', new char[] { '$', 'V' });
			generatorHeader.Add('\x17', new char[] { '$', 'W' });
			generatorHeader.Add('\x18', new char[] { '$', 'X' });
			generatorHeader.Add('\x19', new char[] { '$', 'Y' });
			generatorHeader.Add('\x1a', new char[] { '$', 'Z' });
			// From 0x1B onward the control characters switch to '%' pairs, running '%A' to '%E' up
			// to 0x1F.
			generatorHeader.Add('\x1b', new char[] { '%', 'A' });
			generatorHeader.Add('\x1c', new char[] { '%', 'B' });
			generatorHeader.Add('\x1d', new char[] { '%', 'C' });
			generatorHeader.Add('\x1e', new char[] { '%', 'D' });
			generatorHeader.Add('\x1f', new char[] { '%', 'E' });
			// Space is itself a Code 39 character, so its entry holds just that one character.
			generatorHeader.Add(' ', new char[] { ' ' });
			// Punctuation from '!' to '/' takes '/' followed by 'A' to 'O' in order. Because '$',
			// '%', '/', '+' and '*' also become pairs here, every prefix character in the output
			// is followed by a letter, and '*' never appears in it.
			generatorHeader.Add('!', new char[] { '/', 'A' });
			generatorHeader.Add('"', new char[] { '/', 'B' });
			generatorHeader.Add('#', new char[] { '/', 'C' });
			generatorHeader.Add('$', new char[] { '/', 'D' });
			generatorHeader.Add('%', new char[] { '/', 'E' });
			generatorHeader.Add('&', new char[] { '/', 'F' });
			generatorHeader.Add('\'', new char[] { '/', 'G' });
			generatorHeader.Add('(', new char[] { '/', 'H' });
			generatorHeader.Add(')', new char[] { '/', 'I' });
			generatorHeader.Add('*', new char[] { '/', 'J' });
			generatorHeader.Add('+', new char[] { '/', 'K' });
			generatorHeader.Add(',', new char[] { '/', 'L' });
			generatorHeader.Add('-', new char[] { '/', 'M' });
			generatorHeader.Add('.', new char[] { '/', 'N' });
			generatorHeader.Add('/', new char[] { '/', 'O' });
			// Digits map to themselves, so they cost one output character each.
			generatorHeader.Add('0', new char[] { '0' });
			generatorHeader.Add('1', new char[] { '1' });
			generatorHeader.Add('2', new char[] { '2' });
			generatorHeader.Add('3', new char[] { '3' });
			generatorHeader.Add('4', new char[] { '4' });
			generatorHeader.Add('5', new char[] { '5' });
			generatorHeader.Add('6', new char[] { '6' });
			generatorHeader.Add('7', new char[] { '7' });
			generatorHeader.Add('8', new char[] { '8' });
			generatorHeader.Add('9', new char[] { '9' });
			// ':' continues the '/' series at 'Z', while ';' to '?' and '@' start the later '%'
			// letters.
			generatorHeader.Add(':', new char[] { '/', 'Z' });
			generatorHeader.Add(';', new char[] { '%', 'F' });
			generatorHeader.Add('<', new char[] { '%', 'G' });
			generatorHeader.Add('=', new char[] { '%', 'H' });
			generatorHeader.Add('>', new char[] { '%', 'I' });
			generatorHeader.Add('?', new char[] { '%', 'J' });
			generatorHeader.Add('@', new char[] { '%', 'V' });
			// Capital letters map to themselves, so text of only capitals, digits and spaces
			// expands to an identical string.
			generatorHeader.Add('A', new char[] { 'A' });
			generatorHeader.Add('B', new char[] { 'B' });
			generatorHeader.Add('C', new char[] { 'C' });
			generatorHeader.Add('D', new char[] { 'D' });
			generatorHeader.Add('E', new char[] { 'E' });
			generatorHeader.Add('F', new char[] { 'F' });
			generatorHeader.Add('G', new char[] { 'G' });
			generatorHeader.Add('H', new char[] { 'H' });
			generatorHeader.Add('I', new char[] { 'I' });
			generatorHeader.Add('J', new char[] { 'J' });
			generatorHeader.Add('K', new char[] { 'K' });
			generatorHeader.Add('L', new char[] { 'L' });
			generatorHeader.Add('M', new char[] { 'M' });
			generatorHeader.Add('N', new char[] { 'N' });
			generatorHeader.Add('O', new char[] { 'O' });
			generatorHeader.Add('P', new char[] { 'P' });
			generatorHeader.Add('Q', new char[] { 'Q' });
			generatorHeader.Add('R', new char[] { 'R' });
			generatorHeader.Add('S', new char[] { 'S' });
			generatorHeader.Add('T', new char[] { 'T' });
			generatorHeader.Add('U', new char[] { 'U' });
			generatorHeader.Add('V', new char[] { 'V' });
			generatorHeader.Add('W', new char[] { 'W' });
			generatorHeader.Add('X', new char[] { 'X' });
			generatorHeader.Add('Y', new char[] { 'Y' });
			generatorHeader.Add('Z', new char[] { 'Z' });
			// The brackets, backslash, caret, underscore and backtick take further '%' pairs, '%K'
			// to '%O' and then '%W'.
			generatorHeader.Add('[', new char[] { '%', 'K' });
			generatorHeader.Add('\\', new char[] { '%', 'L' });
			generatorHeader.Add(']', new char[] { '%', 'M' });
			generatorHeader.Add('^', new char[] { '%', 'N' });
			generatorHeader.Add('_', new char[] { '%', 'O' });
			generatorHeader.Add('`', new char[] { '%', 'W' });
			// Lower-case letters use '+' with the matching capital, for example 'a' gives "+A" and
			// 'z' gives "+Z".
			generatorHeader.Add('a', new char[] { '+', 'A' });
			generatorHeader.Add('b', new char[] { '+', 'B' });
			generatorHeader.Add('c', new char[] { '+', 'C' });
			generatorHeader.Add('d', new char[] { '+', 'D' });
			generatorHeader.Add('e', new char[] { '+', 'E' });
			generatorHeader.Add('f', new char[] { '+', 'F' });
			generatorHeader.Add('g', new char[] { '+', 'G' });
			generatorHeader.Add('h', new char[] { '+', 'H' });
			generatorHeader.Add('i', new char[] { '+', 'I' });
			generatorHeader.Add('j', new char[] { '+', 'J' });
			generatorHeader.Add('k', new char[] { '+', 'K' });
			generatorHeader.Add('l', new char[] { '+', 'L' });
			generatorHeader.Add('m', new char[] { '+', 'M' });
			generatorHeader.Add('n', new char[] { '+', 'N' });
			generatorHeader.Add('o', new char[] { '+', 'O' });
			generatorHeader.Add('p', new char[] { '+', 'P' });
			generatorHeader.Add('q', new char[] { '+', 'Q' });
			generatorHeader.Add('r', new char[] { '+', 'R' });
			generatorHeader.Add('s', new char[] { '+', 'S' });
			generatorHeader.Add('t', new char[] { '+', 'T' });
			generatorHeader.Add('u', new char[] { '+', 'U' });
			generatorHeader.Add('v', new char[] { '+', 'V' });
			generatorHeader.Add('w', new char[] { '+', 'W' });
			generatorHeader.Add('x', new char[] { '+', 'X' });
			generatorHeader.Add('y', new char[] { '+', 'Y' });
			generatorHeader.Add('z', new char[] { '+', 'Z' });
			// The last four printable characters and DEL (0x7F) take '%P' to '%T', which completes
			// the table at 0x7F.
			generatorHeader.Add('{', new char[] { '%', 'P' });
			generatorHeader.Add('|', new char[] { '%', 'Q' });
			generatorHeader.Add('}', new char[] { '%', 'R' });
			generatorHeader.Add('~', new char[] { '%', 'S' });
			generatorHeader.Add('\x7f', new char[] { '%', 'T' });
		}

		/// <summary>
		/// Gets actually encoded data (i.e. original data + predefined barcode symbols)
		/// </summary>
		/// <param name="originalData">Original data</param>
		/// <returns>Encoded data</returns>
		protected override string GetDataToEncode(string originalData)
		{
			// Builds the expansion one input character at a time, so the result is at least as
			// long as the input and at most twice as long. For example, "Ab1" gives "A", then
			// "+B", then "1", producing "A+B1".
			StringBuilder builder = new StringBuilder();

			// An empty string skips the loop and yields an empty result, while a null originalData
			// throws when .Length is read.
			for (int i = 0; i < originalData.Length; i++)
			{
				// The dictionary indexer throws KeyNotFoundException for any character outside
				// 0x00 to 0x7F, such as 'é', so only 7-bit ASCII input gets through. It also needs
				// Initialize to have filled the table first.
				char[] symbols = generatorHeader[originalData[i]];

				if (symbols != null)
				{
					// Copies the one or two characters in order, keeping a pair's prefix ahead of
					// its letter.
					for (int k = 0; k < symbols.Length; k++)
					{
						builder.Append(symbols[k]);
					}
				}
			}

			return builder.ToString();
		}

		#endregion
	}
}
