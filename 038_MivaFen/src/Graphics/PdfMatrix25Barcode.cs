/*
 * Defines matrix 2 of 5 with a wide-to-narrow ratio of 2. The symbol cache gets five-element
 * entries for the ten digits and one entry that serves as both start and stop.
 */
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides method to generate matrix 2 of 5 barcode.
	/// </summary>
	public class PdfMatrix25Barcode : PdfCode25Barcode
	{
		public PdfMatrix25Barcode () : base ()
		{
		}

		public PdfMatrix25Barcode (string data) : base (data)
		{
		}

		/// <summary>
		/// Does not call base.Initialize, so every setting this barcode needs must be assigned
		/// here.
		/// </summary>
		protected override void Initialize()
		{
			startSymbol = (stopSymbol = (char)(255));
			allowedSymbols = "0123456789";
			wideToNarrowRatio = 2;
			windowCache['0'] = new GroupStream('0', 0, new byte[] {1, 1, 2, 2, 1});
			windowCache['1'] = new GroupStream('1', 1, new byte[] {2, 1, 1, 1, 2});
			windowCache['2'] = new GroupStream('2', 2, new byte[] {1, 2, 1, 1, 2});
			windowCache['3'] = new GroupStream('3', 3, new byte[] {2, 2, 1, 1, 1});
			windowCache['4'] = new GroupStream('4', 4, new byte[] {1, 1, 2, 1, 2});
			windowCache['5'] = new GroupStream('5', 5, new byte[] {2, 1, 2, 1, 1});
			windowCache['6'] = new GroupStream('6', 6, new byte[] {1, 2, 2, 1, 1});
			windowCache['7'] = new GroupStream('7', 7, new byte[] {1, 1, 1, 2, 2});
			windowCache['8'] = new GroupStream('8', 8, new byte[] {2, 1, 1, 2, 1});
			windowCache['9'] = new GroupStream('9', 9, new byte[] {1, 2, 1, 2, 1});
			windowCache['\u00FF'] = new GroupStream('\u00FF', 0, new byte[] {2, 1, 1, 1, 1});
		}
	}
}
