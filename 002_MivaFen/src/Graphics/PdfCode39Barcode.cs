using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a Code39 barcode: digits, capital letters, space and - . $ / + %, framed by the
	/// '*' start and stop symbol. Each symbol is 5 bars and 4 spaces, 3 of them wide.
	/// </summary>
	public class PdfCode39Barcode : Pdf1DBarcode
	{
		protected double wideToNarrowRatio;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCode39Barcode"/> class.
		/// </summary>
		public PdfCode39Barcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCode39Barcode"/> class.
		/// </summary>
		/// <param name="data">Data to encode.</param>
		public PdfCode39Barcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Specifies the ratio of the width of a wide bar to that of a narrow bar. The default value is 3.
		/// </summary>
		public double WideToNarrowRatio
		{
			get
			{
				return wideToNarrowRatio;
			}
			set
			{
				wideToNarrowRatio = value;
			}
		}

		/// <summary>
		/// Fills the symbol table. A pattern lists the 9 element widths, bar first; 3 marks a wide
		/// element. The value of a symbol is its weight in the modulo 43 check symbol.
		/// </summary>
		protected override void Initialize()
		{
			startSymbol = '*';
			stopSymbol = '*';
			wideToNarrowRatio = 3;
			allowedSymbols = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

			string[] patterns =
			{
				"111331311", "311311113", "113311113", "313311111", "111331113", "311331111", "113331111", "111311313", "311311311", "113311311",
				"311113113", "113113113", "313113111", "111133113", "311133111", "113133111", "111113313", "311113311", "113113311", "111133311",
				"311111133", "113111133", "313111131", "111131133", "311131131", "113131131", "111111333", "311111331", "113111331", "111131331",
				"331111113", "133111113", "333111111", "131131113", "331131111", "133131111", "131111313", "331111311", "133111311", "131313111",
				"131311131", "131113131", "111313131"
			};

			for (int i = 0; i < allowedSymbols.Length; i++)
			{
				symbolBars[allowedSymbols[i]] = new BarcodeCharacter(allowedSymbols[i], i, ToWidths(patterns[i]));
			}
			symbolBars['*'] = new BarcodeCharacter('*', 0, ToWidths("131131311"));
		}

		private static byte[] ToWidths(string pattern)
		{
			byte[] widths = new byte[pattern.Length];
			for (int i = 0; i < pattern.Length; i++)
			{
				widths[i] = (byte)(pattern[i] - '0');
			}
			return widths;
		}

		/// <summary>
		/// The modulo 43 check symbol, computed over the symbols that are encoded, so a subclass
		/// that rewrites the data is checked on its rewritten form. Null when the check symbol is
		/// disabled.
		/// </summary>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (!enableCheckSum)
			{
				return null;
			}

			string symbols = GetDataToEncode(data);
			int sum = 0;
			for (int i = 0; i < symbols.Length; i++)
			{
				sum += symbolBars[symbols[i]].Value;
			}
			return new char[] { GetSymbolByValue(sum % 43) };
		}

		/// <summary>
		/// A wide element counts as WideToNarrowRatio narrow units.
		/// </summary>
		internal override double GetSymbolWidth(char symbol)
		{
			return symbolBars.ContainsKey(symbol) ? symbolBars[symbol].GetWidth(wideToNarrowRatio) : 0;
		}

		/// <summary>
		/// Draws one symbol, bars at the even positions, and returns the distance it covers without
		/// the left offset. Bars are narrowed by barWidthReduction and centred; the advance keeps
		/// the full width; a bar the reduction would leave empty is not drawn.
		/// </summary>
		internal override double RenderSymbol(char symbol, double x, double y, double height, double narrowBarWidth)
		{
			byte[] widths = symbolBars[symbol].Bars;
			double start = x;
			for (int i = 0; i < widths.Length; i++)
			{
				double width = widths[i] > 1 ? narrowBarWidth * wideToNarrowRatio : narrowBarWidth;
				if (i % 2 == 0 && width > barWidthReduction)
				{
					renderer.DrawBar(left + x + barWidthReduction / 2, y, width - barWidthReduction, height, barColor);
				}
				x += width;
			}
			return x - start;
		}
	}
}
