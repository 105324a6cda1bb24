/*
 * Sets up a Codabar-style symbology: 'A' starts and 'B' stops the encoded string, data may use
 * digits and "-$:/.+", and each character has a seven-element pattern. Both constructors run the
 * base constructor, which calls Initialize before Data is checked.
 */
namespace MivaFen.Graphics
{
	public class PdfCodabarBarcode : Pdf1DBarcode
	{
		public PdfCodabarBarcode() { ; }

		public PdfCodabarBarcode(string data)
		{
			Data = data;
		}

		protected override void Initialize()
		{
			// 'A' and 'B' are not in allowedSymbols, so data cannot contain them.
			startSymbol = 'A';
			stopSymbol = 'B';
			allowedSymbols = "0123456789-$:/.+";

			// Each pattern lists seven run widths, bars at even indexes and spaces at odd ones,
			// with 1 narrow and 2 wide; '0' spans 9 modules. Value is 0 for every entry because
			// this class adds no checksum.
			symbolBars['0'] = new MivaFen.NetCore.BarcodeCharacter('0', 0, new byte[]{1, 1, 1, 1, 1, 2, 2});
			symbolBars['1'] = new MivaFen.NetCore.BarcodeCharacter('1', 0, new byte[]{1, 1, 1, 1, 2, 2, 1});
			symbolBars['2'] = new MivaFen.NetCore.BarcodeCharacter('2', 0, new byte[]{1, 1, 1, 2, 1, 1, 2});
			symbolBars['3'] = new MivaFen.NetCore.BarcodeCharacter('3', 0, new byte[]{2, 2, 1, 1, 1, 1, 1});
			symbolBars['4'] = new MivaFen.NetCore.BarcodeCharacter('4', 0, new byte[]{1, 1, 2, 1, 1, 2, 1});
			symbolBars['5'] = new MivaFen.NetCore.BarcodeCharacter('5', 0, new byte[]{2, 1, 1, 1, 1, 2, 1});
			symbolBars['6'] = new MivaFen.NetCore.BarcodeCharacter('6', 0, new byte[]{1, 2, 1, 1, 1, 1, 2});
			symbolBars['7'] = new MivaFen.NetCore.BarcodeCharacter('7', 0, new byte[]{1, 2, 1, 1, 2, 1, 1});
			symbolBars['8'] = new MivaFen.NetCore.BarcodeCharacter('8', 0, new byte[]{1, 2, 2, 1, 1, 1, 1});
			symbolBars['9'] = new MivaFen.NetCore.BarcodeCharacter('9', 0, new byte[]{2, 1, 1, 2, 1, 1, 1});
			symbolBars['-'] = new MivaFen.NetCore.BarcodeCharacter('-', 0, new byte[]{1, 1, 1, 2, 2, 1, 1});
			symbolBars['$'] = new MivaFen.NetCore.BarcodeCharacter('$', 0, new byte[]{1, 1, 2, 2, 1, 1, 1});
			symbolBars[':'] = new MivaFen.NetCore.BarcodeCharacter(':', 0, new byte[]{2, 1, 1, 1, 2, 1, 2});
			symbolBars['/'] = new MivaFen.NetCore.BarcodeCharacter('/', 0, new byte[]{2, 1, 2, 1, 1, 1, 2});
			symbolBars['.'] = new MivaFen.NetCore.BarcodeCharacter('.', 0, new byte[]{2, 1, 2, 1, 2, 1, 1});
			symbolBars['+'] = new MivaFen.NetCore.BarcodeCharacter('+', 0, new byte[]{1, 1, 2, 1, 2, 1, 2});
			symbolBars['A'] = new MivaFen.NetCore.BarcodeCharacter('A', 0, new byte[]{1, 1, 2, 2, 1, 2, 1});
			symbolBars['B'] = new MivaFen.NetCore.BarcodeCharacter('B', 0, new byte[]{1, 2, 1, 2, 1, 1, 2});
		}	
	}
}
