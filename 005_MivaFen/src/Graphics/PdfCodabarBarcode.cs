/*
 * Configures a one-dimensional barcode whose symbol table maps each accepted character to a
 * seven-element width pattern, with 'A' as the start character and 'B' as the stop character.
 * Initialize, an override of the base hook, fills startSymbol, stopSymbol, allowedSymbols and
 * rootNode, which later lookups read. Every table entry carries the value 0, and this class never
 * sets enableCheckSum.
 */
namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Codabar bar code.
	/// </summary>
	public class PdfCodabarBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// Constructs the new Codabar bar code.
		/// </summary>
		public PdfCodabarBarcode()
			: base()
		{

		}
		/// <summary>
		/// Constructs the new Codabar bar code. 
		/// </summary>
		/// <param name="data">Bar code data.</param>
		public PdfCodabarBarcode(string data)
			: this()
		{
			// Data is assigned only after the parameterless constructor chain has finished,
			// whereas the Code11 class passes the data string to the base constructor instead.
			Data = data;
		}

		protected override void Initialize()
		{
			startSymbol = 'A';
			stopSymbol = 'B';
			allowedSymbols = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(29468);

			// The value argument is 0 for every character because nothing here weights these
			// values. Each pattern mixes widths 1 and 2, which QueueType.ResolveServer sums at
			// ratio 1 (9 for '0') or widens by the ratio otherwise.
			rootNode['0'] = new MivaFen.Xamarin.iOS.QueueType('0', 0, new byte[] { 1, 1, 1, 1, 1, 2, 2 });
			rootNode['1'] = new MivaFen.Xamarin.iOS.QueueType('1', 0, new byte[] { 1, 1, 1, 1, 2, 2, 1 });
			rootNode['2'] = new MivaFen.Xamarin.iOS.QueueType('2', 0, new byte[] { 1, 1, 1, 2, 1, 1, 2 });
			rootNode['3'] = new MivaFen.Xamarin.iOS.QueueType('3', 0, new byte[] { 2, 2, 1, 1, 1, 1, 1 });
			rootNode['4'] = new MivaFen.Xamarin.iOS.QueueType('4', 0, new byte[] { 1, 1, 2, 1, 1, 2, 1 });
			rootNode['5'] = new MivaFen.Xamarin.iOS.QueueType('5', 0, new byte[] { 2, 1, 1, 1, 1, 2, 1 });
			rootNode['6'] = new MivaFen.Xamarin.iOS.QueueType('6', 0, new byte[] { 1, 2, 1, 1, 1, 1, 2 });
			rootNode['7'] = new MivaFen.Xamarin.iOS.QueueType('7', 0, new byte[] { 1, 2, 1, 1, 2, 1, 1 });
			rootNode['8'] = new MivaFen.Xamarin.iOS.QueueType('8', 0, new byte[] { 1, 2, 2, 1, 1, 1, 1 });
			rootNode['9'] = new MivaFen.Xamarin.iOS.QueueType('9', 0, new byte[] { 2, 1, 1, 2, 1, 1, 1 });
			rootNode['-'] = new MivaFen.Xamarin.iOS.QueueType('-', 0, new byte[] { 1, 1, 1, 2, 2, 1, 1 });
			rootNode['$'] = new MivaFen.Xamarin.iOS.QueueType('$', 0, new byte[] { 1, 1, 2, 2, 1, 1, 1 });
			rootNode[':'] = new MivaFen.Xamarin.iOS.QueueType(':', 0, new byte[] { 2, 1, 1, 1, 2, 1, 2 });
			rootNode['/'] = new MivaFen.Xamarin.iOS.QueueType('/', 0, new byte[] { 2, 1, 2, 1, 1, 1, 2 });
			rootNode['.'] = new MivaFen.Xamarin.iOS.QueueType('.', 0, new byte[] { 2, 1, 2, 1, 2, 1, 1 });
			rootNode['+'] = new MivaFen.Xamarin.iOS.QueueType('+', 0, new byte[] { 1, 1, 2, 1, 2, 1, 2 });
			// 'A' and 'B' sit in the table as ordinary entries, so the start and stop characters
			// chosen above can be looked up in rootNode like data characters.
			rootNode['A'] = new MivaFen.Xamarin.iOS.QueueType('A', 0, new byte[] { 1, 1, 2, 2, 1, 2, 1 });
			rootNode['B'] = new MivaFen.Xamarin.iOS.QueueType('B', 0, new byte[] { 1, 2, 1, 2, 1, 1, 2 });
		}
	}
}
