using MivaFen.NetCore;

namespace MivaFen.Graphics {

	/// <summary>
	/// Represents the PDF code 2.5 barcode generator.
	/// </summary>

	public class PdfCode25Barcode : Pdf1DBarcode {

		protected double wideToNarrowRatio;

		/// <summary>
		/// Initializes a new instance of the PdfCode25Barcode class.
		/// </summary>

		public PdfCode25Barcode() {
		}

		/// <summary>
		/// Initializes a new instance of the PdfCode25Barcode class.
		/// </summary>
		/// <param name="data">The value to present as a barcode.</param>

		public PdfCode25Barcode(string data) 
			: base(data) {
		}

		/// <summary>
		/// Specifies the ratio of the width of a wide bar to that of a narrow bar. The default value is 3.
		/// </summary>

		public double WideToNarrowRatio {
			get {
				return wideToNarrowRatio;
			}
			set {
				wideToNarrowRatio = value;
			}
		}

		protected override void Initialize() {
			startSymbol = 'þ';
			stopSymbol = 'ÿ';
			allowedSymbols = "0123456789";

			// The default ratio of 3 is set here, so it is in place before any drawing or sizing.
			wideToNarrowRatio = 3;

			symbolBars['0'] = new BarcodeCharacter('0', 0, new byte[] { 1, 1, 1, 1, 3, 1, 3, 1, 1 });
			symbolBars['1'] = new BarcodeCharacter('1', 1, new byte[] { 3, 1, 1, 1, 1, 1, 1, 1, 3 });
			symbolBars['2'] = new BarcodeCharacter('2', 2, new byte[] { 1, 1, 3, 1, 1, 1, 1, 1, 3 });
			symbolBars['3'] = new BarcodeCharacter('3', 3, new byte[] { 3, 1, 3, 1, 1, 1, 1, 1, 1 });
			symbolBars['4'] = new BarcodeCharacter('4', 4, new byte[] { 1, 1, 1, 1, 3, 1, 1, 1, 3 });
			symbolBars['5'] = new BarcodeCharacter('5', 5, new byte[] { 3, 1, 1, 1, 3, 1, 1, 1, 1 });
			symbolBars['6'] = new BarcodeCharacter('6', 6, new byte[] { 1, 1, 3, 1, 3, 1, 1, 1, 1 });
			symbolBars['7'] = new BarcodeCharacter('7', 7, new byte[] { 1, 1, 1, 1, 1, 1, 3, 1, 3 });
			symbolBars['8'] = new BarcodeCharacter('8', 8, new byte[] { 3, 1, 1, 1, 1, 1, 3, 1, 1 });
			symbolBars['9'] = new BarcodeCharacter('9', 9, new byte[] { 1, 1, 3, 1, 1, 1, 3, 1, 1 });
			symbolBars['þ'] = new BarcodeCharacter('þ', 0, new byte[] { 3, 1, 3, 1, 1 });
			symbolBars['ÿ'] = new BarcodeCharacter('ÿ', 0, new byte[] { 3, 1, 1, 1, 3 });
		}

		/// <summary>
		/// Weights alternate 3 and 1, starting with 3 on the rightmost digit. For "123": 3×3 + 2×1
		/// + 1×3 = 14, so the check digit is 10 - 4 = 6.
		/// </summary>
		protected internal override char[] GetCheckSumSymbols() {

			if (enableCheckSum) {
				char[] chars = new char[1];
				int i = 0;
				// even index (starting at the rightmost digit)
				bool isevenIndex = true;
				for (int index = (data.Length - 1); index >= 0; index--) {
					int weight = isevenIndex ? 3 : 1;
					// This assumes every character is a digit from '0' to '9'.
					int val = data[index] - '0';
					i += val * weight;
					isevenIndex = !isevenIndex;
				}
				// A sum divisible by 10 gives '0'. Without this branch, 10 - 0 would produce the
				// char after '9'.
				if ((i % 10) == 0) {
					chars[0] = '0';
				}
				else {
					chars[0] = (char)('0' + (10 - (i % 10)));
				}
				return chars; //checkSumSymbol
			}
			return null;
		}

		/// <summary>
		/// Returns 0 for a symbol with no table entry. Otherwise the current ratio is passed along,
		/// so a changed WideToNarrowRatio applies here too.
		/// </summary>
		internal override double GetSymbolWidth(char symbol) {
			BarcodeCharacter container = symbolBars[symbol];
			if (container == null) {
				return 0;
			}
			return container.GetWidth(wideToNarrowRatio);
		}

		/// <summary>
		/// Draws one symbol and returns the horizontal distance it covers, not including the left
		/// offset. With a narrow width of 1 and a ratio of 3, digit '0' (two wide, seven narrow)
		/// advances 13.
		/// </summary>
		internal override double RenderSymbol(char symbol, double x, double y, double height, double narrowBarWidth) {

			BarcodeCharacter container = symbolBars[symbol];
			double startX = x;
			x += left;
			if (container != null) {
				int i = 0;
				for (; i < container.Bars.Length; i++) {
					// Elements at even positions are dark bars and those at odd positions are
					// light gaps.
					if ((i % 2) == 0) {
						// Dark bar
						if (container.Bars[i] > 1) { // Used Wide Bar
							// The bar is drawn narrower by barWidthReduction and shifted by half
							// that amount, keeping it centred. The advance below still uses the
							// full width, so symbol spacing does not change.
							renderer.DrawBar((x + (barWidthReduction / 2)), y, (narrowBarWidth * wideToNarrowRatio) - barWidthReduction, height, barColor);
							x += narrowBarWidth * wideToNarrowRatio;
						}
						else { // Used Narrow Bar
							renderer.DrawBar((x + (barWidthReduction / 2)), y, narrowBarWidth - barWidthReduction, height, barColor);
							x += narrowBarWidth;
						}
					}
					else {
						// Light bar
						if (container.Bars[i] > 1) { // Used Wide Bar
							x += narrowBarWidth * wideToNarrowRatio;
						}
						else { // Used Narrow Bar
							x += narrowBarWidth;
						}
					}
				}
			}

			return x - left - startX;

		}
	}
}
