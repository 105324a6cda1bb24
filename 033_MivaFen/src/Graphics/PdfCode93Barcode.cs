/*
 * Sets up the Code 93 symbology on the shared 1D barcode base and computes its two check
 * characters. Initialize sets the start and stop symbols, the 43 characters accepted as data and a
 * zero gap between symbols. It also fills filterEnabled with one PaneConverter per symbol, holding
 * the character, a numeric value and a width pattern. GetCheckSumSymbols later reads
 * RebuildActivity from those entries to form two weighted sums modulo 47, so filterEnabled must be
 * filled before checksums are requested.
 */
using MivaFen.Core;
using MivaFen.Resources;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents barcode class draws Code 93 barcode
	/// </summary>
	public class PdfCode93Barcode : Pdf1DBarcode
	{
		/// <summary>
		/// Initializes a new instance of the PdfCode93Barcode class.
		/// </summary>
		public PdfCode93Barcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfCode93Barcode class.
		/// </summary>
		/// <param name="data">The string to encode.</param>
		public PdfCode93Barcode( string data )
			: this()
		{
			// Runs the parameterless constructor first, then stores the text through the Data
			// property.
			Data = data;
		}

		protected override void Initialize()
		{
			startSymbol = '*';
			// The stop symbol 'ÿ' is not in allowedSymbols, so it cannot clash with data
			// characters. Its pattern below has seven widths, where every other entry has six.
			stopSymbol = 'ÿ';
			allowedSymbols = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
			enableCheckSum = true;
			// A zero gap means each symbol's pattern is drawn directly against the next.
			intercharacterGapSize = 0d;

			// Each entry gives the character, its value and its width pattern. Values run from 0
			// to 42 in exactly the order of allowedSymbols, from '0' through '%'.
			filterEnabled[ '0' ] = new PaneConverter( '0', 0, new byte[] { 1, 3, 1, 1, 1, 2 } );
			filterEnabled[ '1' ] = new PaneConverter( '1', 1, new byte[] { 1, 1, 1, 2, 1, 3 } );
			filterEnabled[ '2' ] = new PaneConverter( '2', 2, new byte[] { 1, 1, 1, 3, 1, 2 } );
			filterEnabled[ '3' ] = new PaneConverter( '3', 3, new byte[] { 1, 1, 1, 4, 1, 1 } );
			filterEnabled[ '4' ] = new PaneConverter( '4', 4, new byte[] { 1, 2, 1, 1, 1, 3 } );
			filterEnabled[ '5' ] = new PaneConverter( '5', 5, new byte[] { 1, 2, 1, 2, 1, 2 } );
			filterEnabled[ '6' ] = new PaneConverter( '6', 6, new byte[] { 1, 2, 1, 3, 1, 1 } );
			filterEnabled[ '7' ] = new PaneConverter( '7', 7, new byte[] { 1, 1, 1, 1, 1, 4 } );
			filterEnabled[ '8' ] = new PaneConverter( '8', 8, new byte[] { 1, 3, 1, 2, 1, 1 } );
			filterEnabled[ '9' ] = new PaneConverter( '9', 9, new byte[] { 1, 4, 1, 1, 1, 1 } );
			filterEnabled[ 'A' ] = new PaneConverter( 'A', 10, new byte[] { 2, 1, 1, 1, 1, 3 } );
			filterEnabled[ 'B' ] = new PaneConverter( 'B', 11, new byte[] { 2, 1, 1, 2, 1, 2 } );
			filterEnabled[ 'C' ] = new PaneConverter( 'C', 12, new byte[] { 2, 1, 1, 3, 1, 1 } );
			filterEnabled[ 'D' ] = new PaneConverter( 'D', 13, new byte[] { 2, 2, 1, 1, 1, 2 } );
			filterEnabled[ 'E' ] = new PaneConverter( 'E', 14, new byte[] { 2, 2, 1, 2, 1, 1 } );
			filterEnabled[ 'F' ] = new PaneConverter( 'F', 15, new byte[] { 2, 3, 1, 1, 1, 1 } );
			filterEnabled[ 'G' ] = new PaneConverter( 'G', 16, new byte[] { 1, 1, 2, 1, 1, 3 } );
			filterEnabled[ 'H' ] = new PaneConverter( 'H', 17, new byte[] { 1, 1, 2, 2, 1, 2 } );
			filterEnabled[ 'I' ] = new PaneConverter( 'I', 18, new byte[] { 1, 1, 2, 3, 1, 1 } );
			filterEnabled[ 'J' ] = new PaneConverter( 'J', 19, new byte[] { 1, 2, 2, 1, 1, 2 } );
			filterEnabled[ 'K' ] = new PaneConverter( 'K', 20, new byte[] { 1, 3, 2, 1, 1, 1 } );
			filterEnabled[ 'L' ] = new PaneConverter( 'L', 21, new byte[] { 1, 1, 1, 1, 2, 3 } );
			filterEnabled[ 'M' ] = new PaneConverter( 'M', 22, new byte[] { 1, 1, 1, 2, 2, 2 } );
			filterEnabled[ 'N' ] = new PaneConverter( 'N', 23, new byte[] { 1, 1, 1, 3, 2, 1 } );
			filterEnabled[ 'O' ] = new PaneConverter( 'O', 24, new byte[] { 1, 2, 1, 1, 2, 2 } );
			filterEnabled[ 'P' ] = new PaneConverter( 'P', 25, new byte[] { 1, 3, 1, 1, 2, 1 } );
			filterEnabled[ 'Q' ] = new PaneConverter( 'Q', 26, new byte[] { 2, 1, 2, 1, 1, 2 } );
			filterEnabled[ 'R' ] = new PaneConverter( 'R', 27, new byte[] { 2, 1, 2, 2, 1, 1 } );
			filterEnabled[ 'S' ] = new PaneConverter( 'S', 28, new byte[] { 2, 1, 1, 1, 2, 2 } );
			filterEnabled[ 'T' ] = new PaneConverter( 'T', 29, new byte[] { 2, 1, 1, 2, 2, 1 } );
			filterEnabled[ 'U' ] = new PaneConverter( 'U', 30, new byte[] { 2, 2, 1, 1, 2, 1 } );
			filterEnabled[ 'V' ] = new PaneConverter( 'V', 31, new byte[] { 2, 2, 2, 1, 1, 1 } );
			filterEnabled[ 'W' ] = new PaneConverter( 'W', 32, new byte[] { 1, 1, 2, 1, 2, 2 } );
			filterEnabled[ 'X' ] = new PaneConverter( 'X', 33, new byte[] { 1, 1, 2, 2, 2, 1 } );
			filterEnabled[ 'Y' ] = new PaneConverter( 'Y', 34, new byte[] { 1, 2, 2, 1, 2, 1 } );
			filterEnabled[ 'Z' ] = new PaneConverter( 'Z', 35, new byte[] { 1, 2, 3, 1, 1, 1 } );
			filterEnabled[ '-' ] = new PaneConverter( '-', 36, new byte[] { 1, 2, 1, 1, 3, 1 } );
			filterEnabled[ '.' ] = new PaneConverter( '.', 37, new byte[] { 3, 1, 1, 1, 1, 2 } );
			filterEnabled[ ' ' ] = new PaneConverter( ' ', 38, new byte[] { 3, 1, 1, 2, 1, 1 } );
			filterEnabled[ '$' ] = new PaneConverter( '$', 39, new byte[] { 3, 2, 1, 1, 1, 1 } );
			filterEnabled[ '/' ] = new PaneConverter( '/', 40, new byte[] { 1, 1, 2, 1, 3, 1 } );
			filterEnabled[ '+' ] = new PaneConverter( '+', 41, new byte[] { 1, 1, 3, 1, 2, 1 } );
			filterEnabled[ '%' ] = new PaneConverter( '%', 42, new byte[] { 2, 1, 1, 1, 3, 1 } );
			// Start '*' and stop 'ÿ' both carry value 0, the same as '0', and neither is in
			// allowedSymbols.
			filterEnabled[ '*' ] = new PaneConverter( '*', 0, new byte[] { 1, 1, 1, 1, 4, 1 } );
			filterEnabled[ 'ÿ' ] = new PaneConverter( 'ÿ', 0, new byte[] { 1, 1, 1, 1, 4, 1, 1 } );
			// These four characters carry values 43 to 46, so together with 0 to 42 every
			// remainder modulo 47 has an entry. None of them is in allowedSymbols.
			filterEnabled[ 'û' ] = new PaneConverter( 'û', 43, new byte[] { 1, 2, 1, 2, 2, 1 } );
			filterEnabled[ 'ü' ] = new PaneConverter( 'ü', 44, new byte[] { 3, 1, 2, 1, 1, 1 } );
			filterEnabled[ 'ý' ] = new PaneConverter( 'ý', 45, new byte[] { 3, 1, 1, 1, 2, 1 } );
			filterEnabled[ 'þ' ] = new PaneConverter( 'þ', 46, new byte[] { 1, 2, 2, 2, 1, 1 } );
		}

		/// <summary>
		/// Returns null when checksums are disabled; otherwise it returns a two-slot array holding
		/// C, then K. Both sums run over GetDataToEncode(data) rather than the raw text, so the
		/// checksums cover whatever that method produces.
		/// </summary>
		protected internal override char[] GetCheckSumSymbols()
		{
			if ( enableCheckSum )
			{
				char[] result = new char[ 2 ];
				int sum = 0;
				string originalData = GetDataToEncode( data );
				int stringLength;
				
				// 1. Проссумируем символы слова
				stringLength = originalData.Length;

				for ( int i = 0; i < stringLength; i++ )
				{
					// Weights count from the right and wrap after 20. The last character gets 1,
					// and for a 22-character string the weights from the left are 2, 1, 20, 19 and
					// so on, down to 1 at the end.
					int ponder = ( stringLength - i ) % 20;

					if ( ponder == 0 )
					{
						ponder = 20;
					}

					// The Dictionary indexer throws KeyNotFoundException for a character with no
					// entry, so the encoded data may only contain symbols set up in Initialize.
					PaneConverter childFilter = filterEnabled[ originalData[ i ] ];

					if ( childFilter != null )
					{
						sum += childFilter.RebuildActivity * ponder;
					}
				}

				// 2. Вычислим контрольный разряд C
				sum = sum % 47;

				// If GetSymbolByValue returns '\0', result[0] keeps its default '\0' and C is not
				// appended, so the K pass covers the data alone.
				char c = GetSymbolByValue( sum );

				if ( c != '\0' )
				{
					result[ 0 ] = c;

					// 3. Добавим полученный контрольный разряд C в конец слова
					originalData += c;
				}

				// 1. Проссумируем символы слова
				sum = 0;
				// The length is read again so the K pass includes C as its last character, with
				// weight 1. For data "ABC" plus C, the weights are 4, 3, 2, 1.
				stringLength = originalData.Length;

				for ( int i = 0; i < stringLength; i++ )
				{
					// K uses the same right-to-left weights but wraps after 15, so the 16th
					// character from the right gets weight 1 again.
					int ponder = ( stringLength - i ) % 15;

					if ( ponder == 0 )
					{
						ponder = 15;
					}

					PaneConverter childFilter = filterEnabled[ originalData[ i ] ];

					if ( childFilter != null )
					{
						sum += childFilter.RebuildActivity * ponder;
					}
				}

				// 2. Вычислим контрольный разряд K
				sum = sum % 47;

				char k = GetSymbolByValue( sum );

				if ( k != '\0' )
				{
					result[ 1 ] = k;
				}

				// A slot stays '\0' when GetSymbolByValue supplied no character for it.
				return result;
			}

			return null;
		}
	}
}
