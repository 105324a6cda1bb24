using MivaFen.NetCore;
namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents COOP 2 of 5 barcode.
	/// </summary>
	public class PdfCoop25Barcode : PdfCode25Barcode
	{
		/// <summary>
		/// Initializes a new instance of a COOP 2 of 5 barcode.
		/// </summary>
		public PdfCoop25Barcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of a COOP 2 of 5 barcode.
		/// </summary>
		/// <param name="data">The string to encode with bar code.</param>
		public PdfCoop25Barcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Initializes the barcode instance
		/// </summary>
		protected override void Initialize()
		{
			// The start and stop symbols are table keys outside the digit range, so they can never
			// collide with data.
			startSymbol = 'þ';
			stopSymbol = 'ÿ';
			allowedSymbols = "0123456789";
			// The patterns below use 1 for narrow and 2 for wide, and a wide element is drawn
			// twice the narrow width.
			wideToNarrowRatio = 2.0;
			// Each digit has five elements with exactly two wide ones, so ten digits use all ten
			// two-of-five combinations.
			symbolBars['0'] = new BarcodeCharacter('0', 0, new byte[5]
			{
				2,
				2,
				1,
				1,
				1
			});
			symbolBars['1'] = new BarcodeCharacter('1', 1, new byte[5]
			{
				1,
				1,
				1,
				2,
				2
			});
			symbolBars['2'] = new BarcodeCharacter('2', 2, new byte[5]
			{
				1,
				1,
				2,
				1,
				2
			});
			symbolBars['3'] = new BarcodeCharacter('3', 3, new byte[5]
			{
				1,
				1,
				2,
				2,
				1
			});
			symbolBars['4'] = new BarcodeCharacter('4', 4, new byte[5]
			{
				1,
				2,
				1,
				1,
				2
			});
			symbolBars['5'] = new BarcodeCharacter('5', 5, new byte[5]
			{
				1,
				2,
				1,
				2,
				1
			});
			symbolBars['6'] = new BarcodeCharacter('6', 6, new byte[5]
			{
				1,
				2,
				2,
				1,
				1
			});
			symbolBars['7'] = new BarcodeCharacter('7', 7, new byte[5]
			{
				2,
				1,
				1,
				1,
				2
			});
			symbolBars['8'] = new BarcodeCharacter('8', 8, new byte[5]
			{
				2,
				1,
				1,
				2,
				1
			});
			symbolBars['9'] = new BarcodeCharacter('9', 9, new byte[5]
			{
				2,
				1,
				2,
				1,
				1
			});
			// Start and stop have three elements and a value of zero, so they do not add to any
			// checksum weighting.
			symbolBars['þ'] = new BarcodeCharacter('þ', 0, new byte[3]
			{
				2,
				1,
				2
			});
			symbolBars['ÿ'] = new BarcodeCharacter('ÿ', 0, new byte[3]
			{
				1,
				2,
				2
			});
		}
	}
}
