/*
 * Sets up an IATA 2-of-5 variant by overriding only Initialize, so encoding and drawing are
 * inherited from PdfCode25Barcode. Initialize sets the start and stop symbols, the allowed
 * characters, a wide-to-narrow ratio of 2, and a bar pattern for each digit and for start and
 * stop.
 */
using MivaFen.Mono;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Class for IATA 2 of 5 barcode
	/// </summary>
	public class PdfIata25Barcode : PdfCode25Barcode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfIata25Barcode"/> class.
		/// </summary>
		public PdfIata25Barcode() : base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfIata25Barcode"/> class.
		/// </summary>
		/// <param name="data">The data.</param>
		public PdfIata25Barcode(string data) : base(data) { }

		/// <summary>
		/// base.Initialize is not called, so the settings and patterns here are everything this
		/// override sets up.
		/// </summary>
		protected override void Initialize()
		{
			startSymbol = '\u00FE';
			stopSymbol = '\u00FF';

			allowedSymbols = ClientSettings.CloneDirectory(30101);

			wideToNarrowRatio = 2;

			// Each digit pattern has nine entries, while start and stop have three each and differ
			// only in their first entry.
			currentOptions['0'] = new EditorSettings('0', 0, new byte[] { 1, 1, 1, 1, 2, 1, 2, 1, 1 });
			currentOptions['1'] = new EditorSettings('1', 1, new byte[] { 2, 1, 1, 1, 1, 1, 1, 1, 2 });
			currentOptions['2'] = new EditorSettings('2', 2, new byte[] { 1, 1, 2, 1, 1, 1, 1, 1, 2 });
			currentOptions['3'] = new EditorSettings('3', 3, new byte[] { 2, 1, 2, 1, 1, 1, 1, 1, 1 });
			currentOptions['4'] = new EditorSettings('4', 4, new byte[] { 1, 1, 1, 1, 2, 1, 1, 1, 2 });
			currentOptions['5'] = new EditorSettings('5', 5, new byte[] { 2, 1, 1, 1, 2, 1, 1, 1, 1 });
			currentOptions['6'] = new EditorSettings('6', 6, new byte[] { 1, 1, 2, 1, 2, 1, 1, 1, 1 });
			currentOptions['7'] = new EditorSettings('7', 7, new byte[] { 1, 1, 1, 1, 1, 1, 2, 1, 2 });
			currentOptions['8'] = new EditorSettings('8', 8, new byte[] { 2, 1, 1, 1, 1, 1, 2, 1, 1 });
			currentOptions['9'] = new EditorSettings('9', 9, new byte[] { 1, 1, 2, 1, 1, 1, 2, 1, 1 });

			// start/end
			currentOptions['\u00FE'] = new EditorSettings('\u00FE', 0, new byte[] { 1, 1, 1 });
			currentOptions['\u00FF'] = new EditorSettings('\u00FF', 0, new byte[] { 2, 1, 1 });
		}
	}
}
