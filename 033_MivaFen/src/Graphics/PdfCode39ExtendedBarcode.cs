/*
 * Turns any 7-bit ASCII string into a string made only of Code 39 characters, so the inherited
 * Code 39 drawing can render it. Initialize runs the base setup, then widens allowedSymbols to all
 * 128 characters from 0x00 to 0x7F and fills extendedEncoding with one entry per character.
 * GetDataToEncode reads that table and replaces each input character with its one- or
 * two-character sequence. Initialize must run before GetDataToEncode, because the table is created
 * there and is null until then.
 */
using System.Text;
using System.Collections.Generic;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents base class to draw Code 39 1D barcode with extended ASCII.
	/// </summary>
	public class PdfCode39ExtendedBarcode : PdfCode39Barcode
	{
		/// <summary>
		/// Maps each character from 0x00 to 0x7F to the Code 39 characters that stand for it. A
		/// character either maps to itself, or to a '$', '%', '/' or '+' prefix followed by a
		/// letter. It is created in Initialize and only read in GetDataToEncode.
		/// </summary>
		Dictionary<char, char[]> extendedEncoding;

		/// <summary>
		/// Initializes a new instance of the PdfCode39ExtendedBarcode class.
		/// </summary>
		public PdfCode39ExtendedBarcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfCode39ExtendedBarcode class.
		/// </summary>
		/// <param name="data">The string to encode.</param>
		public PdfCode39ExtendedBarcode( string data )
			: base( data )
		{
		}

		/// <summary>
		/// Runs the base setup first, then assigns allowedSymbols and a new extendedEncoding.
		/// Because these assignments come after base.Initialize(), this 128-character set is the
		/// one in effect, whatever the base assigned. Each call builds the whole table again, so
		/// calling it twice leaves no stale entries.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			// Lists every code point from 0x00 through 0x7F once, in ascending order, which
			// matches the keys added to extendedEncoding below.
			allowedSymbols = "\0\x01\x02\x03\x04\x05\x06\x07\x08\x09\x0A\x0B\x0C\x0D\x0E\x0F\x10\x11\x12\x13\x14\x15\x16\x17\x18\x19\x1A\x1B\x1C\x1D\x1E\x1F !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\x7F";

			extendedEncoding = new Dictionary<char, char[]>();

			// NUL takes %U, outside the order of the other '%' pairs.
			extendedEncoding[ '\0' ] = new char[]{ '%', 'U' };
			// Control characters 0x01 to 0x1A take '$' followed by the letter at the same position
			// in A–Z, so 0x01 gives $A and 0x1A gives $Z.
			extendedEncoding[ '\x01' ] = new char[]{ '$', 'A' };
			extendedEncoding[ '\x02' ] = new char[]{ '$', 'B' };
			extendedEncoding[ '\x03' ] = new char[]{ '$', 'C' };
			extendedEncoding[ '\x04' ] = new char[]{ '$', 'D' };
			extendedEncoding[ '\x05' ] = new char[]{ '$', 'E' };
			extendedEncoding[ '\x06' ] = new char[]{ '$', 'F' };
			extendedEncoding[ '\x07' ] = new char[]{ '$', 'G' };
			extendedEncoding[ '\x08' ] = new char[]{ '$', 'H' };
			extendedEncoding[ '\x09' ] = new char[]{ '$', 'I' };
			extendedEncoding[ '\x0A' ] = new char[]{ '$', 'J' };
			extendedEncoding[ '\x0B' ] = new char[]{ '$', 'K' };
			extendedEncoding[ '\x0C' ] = new char[]{ '$', 'L' };
			extendedEncoding[ '\x0D' ] = new char[]{ '$', 'M' };
			extendedEncoding[ '\x0E' ] = new char[]{ '$', 'N' };
			extendedEncoding[ '\x0F' ] = new char[]{ '$', 'O' };
			extendedEncoding[ '\x10' ] = new char[]{ '$', 'P' };
			extendedEncoding[ '\x11' ] = new char[]{ '$', 'Q' };
			extendedEncoding[ '\x12' ] = new char[]{ '$', 'R' };
			extendedEncoding[ '\x13' ] = new char[]{ '$', 'S' };
			extendedEncoding[ '\x14' ] = new char[]{ '$', 'T' };
			extendedEncoding[ '\x15' ] = new char[]{ '$', 'U' };
			extendedEncoding[ '\x16' ] = new char[]{ '$', 'V' };
			extendedEncoding[ '\x17' ] = new char[]{ '$', 'W' };
			extendedEncoding[ '\x18' ] = new char[]{ '$', 'X' };
			extendedEncoding[ '\x19' ] = new char[]{ '$', 'Y' };
			extendedEncoding[ '\x1A' ] = new char[]{ '$', 'Z' };
			// 0x1B to 0x1F continue with '%' plus A to E.
			extendedEncoding[ '\x1B' ] = new char[]{ '%', 'A' };
			extendedEncoding[ '\x1C' ] = new char[]{ '%', 'B' };
			extendedEncoding[ '\x1D' ] = new char[]{ '%', 'C' };
			extendedEncoding[ '\x1E' ] = new char[]{ '%', 'D' };
			extendedEncoding[ '\x1F' ] = new char[]{ '%', 'E' };
			// Space stays a single character, as do the digits and uppercase letters further down.
			extendedEncoding[ ' ' ] = new char[]{ ' ' };
			// Punctuation from '!' through '/' takes '/' plus A to O in order. This range includes
			// '$', '%', '/', '-' and '.', so even the prefix characters become two-character
			// pairs, such as '%' becoming /E.
			extendedEncoding[ '!' ] = new char[]{ '/', 'A' };
			extendedEncoding[ '"' ] = new char[]{ '/', 'B' };
			extendedEncoding[ '#' ] = new char[]{ '/', 'C' };
			extendedEncoding[ '$' ] = new char[]{ '/', 'D' };
			extendedEncoding[ '%' ] = new char[]{ '/', 'E' };
			extendedEncoding[ '&' ] = new char[]{ '/', 'F' };
			extendedEncoding[ '\'' ] = new char[]{ '/', 'G' };
			extendedEncoding[ '(' ] = new char[]{ '/', 'H' };
			extendedEncoding[ ')' ] = new char[]{ '/', 'I' };
			extendedEncoding[ '*' ] = new char[]{ '/', 'J' };
			extendedEncoding[ '+' ] = new char[]{ '/', 'K' };
			extendedEncoding[ ',' ] = new char[]{ '/', 'L' };
			extendedEncoding[ '-' ] = new char[]{ '/', 'M' };
			extendedEncoding[ '.' ] = new char[]{ '/', 'N' };
			extendedEncoding[ '/' ] = new char[]{ '/', 'O' };
			extendedEncoding[ '0' ] = new char[]{ '0' };
			extendedEncoding[ '1' ] = new char[]{ '1' };
			extendedEncoding[ '2' ] = new char[]{ '2' };
			extendedEncoding[ '3' ] = new char[]{ '3' };
			extendedEncoding[ '4' ] = new char[]{ '4' };
			extendedEncoding[ '5' ] = new char[]{ '5' };
			extendedEncoding[ '6' ] = new char[]{ '6' };
			extendedEncoding[ '7' ] = new char[]{ '7' };
			extendedEncoding[ '8' ] = new char[]{ '8' };
			extendedEncoding[ '9' ] = new char[]{ '9' };
			// ':' takes /Z, and ';' through '?' then continue the '%' run with F to J.
			extendedEncoding[ ':' ] = new char[]{ '/', 'Z' };
			extendedEncoding[ ';' ] = new char[]{ '%', 'F' };
			extendedEncoding[ '<' ] = new char[]{ '%', 'G' };
			extendedEncoding[ '=' ] = new char[]{ '%', 'H' };
			extendedEncoding[ '>' ] = new char[]{ '%', 'I' };
			extendedEncoding[ '?' ] = new char[]{ '%', 'J' };
			// '@' and '`' sit apart from their neighbours, with %V and %W.
			extendedEncoding[ '@' ] = new char[]{ '%', 'V' };
			extendedEncoding[ 'A' ] = new char[]{ 'A' };
			extendedEncoding[ 'B' ] = new char[]{ 'B' };
			extendedEncoding[ 'C' ] = new char[]{ 'C' };
			extendedEncoding[ 'D' ] = new char[]{ 'D' };
			extendedEncoding[ 'E' ] = new char[]{ 'E' };
			extendedEncoding[ 'F' ] = new char[]{ 'F' };
			extendedEncoding[ 'G' ] = new char[]{ 'G' };
			extendedEncoding[ 'H' ] = new char[]{ 'H' };
			extendedEncoding[ 'I' ] = new char[]{ 'I' };
			extendedEncoding[ 'J' ] = new char[]{ 'J' };
			extendedEncoding[ 'K' ] = new char[]{ 'K' };
			extendedEncoding[ 'L' ] = new char[]{ 'L' };
			extendedEncoding[ 'M' ] = new char[]{ 'M' };
			extendedEncoding[ 'N' ] = new char[]{ 'N' };
			extendedEncoding[ 'O' ] = new char[]{ 'O' };
			extendedEncoding[ 'P' ] = new char[]{ 'P' };
			extendedEncoding[ 'Q' ] = new char[]{ 'Q' };
			extendedEncoding[ 'R' ] = new char[]{ 'R' };
			extendedEncoding[ 'S' ] = new char[]{ 'S' };
			extendedEncoding[ 'T' ] = new char[]{ 'T' };
			extendedEncoding[ 'U' ] = new char[]{ 'U' };
			extendedEncoding[ 'V' ] = new char[]{ 'V' };
			extendedEncoding[ 'W' ] = new char[]{ 'W' };
			extendedEncoding[ 'X' ] = new char[]{ 'X' };
			extendedEncoding[ 'Y' ] = new char[]{ 'Y' };
			extendedEncoding[ 'Z' ] = new char[]{ 'Z' };
			// '[' through '_' take %K to %O.
			extendedEncoding[ '[' ] = new char[]{ '%', 'K' };
			extendedEncoding[ '\\' ] = new char[]{ '%', 'L' };
			extendedEncoding[ ']' ] = new char[]{ '%', 'M' };
			extendedEncoding[ '^' ] = new char[]{ '%', 'N' };
			extendedEncoding[ '_' ] = new char[]{ '%', 'O' };
			extendedEncoding[ '`' ] = new char[]{ '%', 'W' };
			// Lowercase letters take '+' followed by the same letter in uppercase, so 'q' becomes
			// +Q.
			extendedEncoding[ 'a' ] = new char[]{ '+', 'A' };
			extendedEncoding[ 'b' ] = new char[]{ '+', 'B' };
			extendedEncoding[ 'c' ] = new char[]{ '+', 'C' };
			extendedEncoding[ 'd' ] = new char[]{ '+', 'D' };
			extendedEncoding[ 'e' ] = new char[]{ '+', 'E' };
			extendedEncoding[ 'f' ] = new char[]{ '+', 'F' };
			extendedEncoding[ 'g' ] = new char[]{ '+', 'G' };
			extendedEncoding[ 'h' ] = new char[]{ '+', 'H' };
			extendedEncoding[ 'i' ] = new char[]{ '+', 'I' };
			extendedEncoding[ 'j' ] = new char[]{ '+', 'J' };
			extendedEncoding[ 'k' ] = new char[]{ '+', 'K' };
			extendedEncoding[ 'l' ] = new char[]{ '+', 'L' };
			extendedEncoding[ 'm' ] = new char[]{ '+', 'M' };
			extendedEncoding[ 'n' ] = new char[]{ '+', 'N' };
			extendedEncoding[ 'o' ] = new char[]{ '+', 'O' };
			extendedEncoding[ 'p' ] = new char[]{ '+', 'P' };
			extendedEncoding[ 'q' ] = new char[]{ '+', 'Q' };
			extendedEncoding[ 'r' ] = new char[]{ '+', 'R' };
			extendedEncoding[ 's' ] = new char[]{ '+', 'S' };
			extendedEncoding[ 't' ] = new char[]{ '+', 'T' };
			extendedEncoding[ 'u' ] = new char[]{ '+', 'U' };
			extendedEncoding[ 'v' ] = new char[]{ '+', 'V' };
			extendedEncoding[ 'w' ] = new char[]{ '+', 'W' };
			extendedEncoding[ 'x' ] = new char[]{ '+', 'X' };
			extendedEncoding[ 'y' ] = new char[]{ '+', 'Y' };
			extendedEncoding[ 'z' ] = new char[]{ '+', 'Z' };
			// '{' through '~' and DEL 0x7F take %P to %T, which closes the '%' run.
			extendedEncoding[ '{' ] = new char[]{ '%', 'P' };
			extendedEncoding[ '|' ] = new char[]{ '%', 'Q' };
			extendedEncoding[ '}' ] = new char[]{ '%', 'R' };
			extendedEncoding[ '~' ] = new char[]{ '%', 'S' };
			extendedEncoding[ '\x7F' ] = new char[]{ '%', 'T' };
		}

		/// <summary>
		/// Builds the expanded string by appending, for each input character in order, every
		/// character of its table entry, so the result is one to two times the input length. For
		/// example, "a-1" yields +A, /M and 1, giving "+A/M1": five characters from three. An empty
		/// input returns an empty string. A character above 0x7F has no key, and the Dictionary
		/// indexer throws KeyNotFoundException for it, so input must stay within allowedSymbols.
		/// </summary>
		protected override string GetDataToEncode( string originalData )
		{
			StringBuilder result = new StringBuilder();

			int length = originalData.Length;

			for ( int i = 0; i < length; i++ )
			{
				char[] values = extendedEncoding[ originalData[ i ] ];

				if ( values != null )
				{
					int valuesLength = values.Length;

					for ( int j = 0; j < valuesLength; j++ )
					{
						result.Append( values[ j ] );
					}
				}
			}

			return result.ToString();
		}
	}
}
