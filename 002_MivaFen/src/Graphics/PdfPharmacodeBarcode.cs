using System;
using System.Text;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the barcode Pharmacode.
	/// </summary>
	public class PdfPharmacodeBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// Contains a value indicating the ratio between wide and narrow bars.
		/// </summary>
		protected double wideToNarrowRatio;



		/// <summary>
		/// Initializes new instance of <see cref="PdfPharmacodeBarcode"/> class.
		/// </summary>
		public PdfPharmacodeBarcode()
		{
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfPharmacodeBarcode"/> class.
		/// </summary>
		/// <param name="data">Data to encode.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="data"/> is not valid or contains invalid symbols.</exception>
		public PdfPharmacodeBarcode(string data)
			: base(data)
		{
		}

        /// <summary>
        /// Gets or sets the ratio between wide and narrow bars.
        /// </summary>
        public double WideToNarrowRatio
		{
			get { return wideToNarrowRatio; }
			set { wideToNarrowRatio = value; }
		}

		/// <summary>
		/// Gets or sets the size of the space between characters.
		/// </summary>
		public double IntercharacterSpaceSize
		{
			get { return intercharacterGapSize; }
			set { intercharacterGapSize = value; }
		}

        /// <summary>
        /// Performs barcode initialization.
        /// </summary>
        protected override void Initialize()
		{
			// Without start or stop symbols only data bars are drawn.
			startSymbol = (char) 0; // No start character.
			stopSymbol = (char) 0; // No stop character.
			// This sets the default narrow bar width; the other two values are the default wide
			// ratio and gap.
			xDimension = 1.44f;
			wideToNarrowRatio = 3;
			intercharacterGapSize = 2.8f;
			allowedSymbols = "0123456789";

            // Only the first entry of a pattern is read, in RenderSymbol: a value greater than 1
            // gives a wide bar and 1 gives a narrow one.
            symbolBars['0'] = new MivaFen.NetCore.BarcodeCharacter('0', 0, new byte[]
            {
                3
            });
            symbolBars['1'] = new MivaFen.NetCore.BarcodeCharacter('1', 1, new byte[]
            {
                1
            });
        }

		/// <summary>
		/// Analyzes source symbol, writes the corresponding pattern to the barcode and returns resulting barcode width.
		/// </summary>
		/// <param name="symbol">Symbol to load.</param>
		/// <param name="x">Value indicating the x coordinate to load the symbol from.</param>
		/// <param name="y">Value indicating the y coordinate to load the symbol from.</param>
		/// <param name="height">Value indicating the height of the barcode.</param>
		/// <param name="barWidth">Value indicating the width of a narrow bar.</param>
		/// <returns>Barcode width.</returns>
		internal override double RenderSymbol(char symbol, double x, double y, double height, double barWidth)
		{
			var box = symbolBars[symbol];
			var oldX = x;
			x += left;

			// Each symbol is exactly one bar, so only its first pattern entry matters.
			if (box.Bars[0] > 1)
			{
				// barWidthReduction is split evenly, so the bar narrows on both sides and stays
				// centred on its slot.
				renderer.DrawBar(x + barWidthReduction / 2, y, barWidth * wideToNarrowRatio - barWidthReduction, height, barColor);
				x += barWidth * wideToNarrowRatio;

			}
			else
			{
				renderer.DrawBar(x + barWidthReduction / 2, y, barWidth - barWidthReduction, height, barColor);
				x += barWidth;
			}
			// The left offset and the starting x are taken away, so only the advance of this
			// symbol is returned.
			return x - left - oldX;
		}

		protected override string GetDataToEncode(string originalData)
		{
			StringBuilder str = new StringBuilder();
			// int.Parse throws on text that is not numeric. Input of 0 gives an empty string.
			int num = int.Parse(originalData);
			while (num != 0)
			{
				// This is bijective base 2, where an even value is a wide bar and an odd value is
				// a narrow one. For example, 3 becomes "11" and 4 becomes "00".
				if (num % 2 == 0)
				{
					str.Insert(0, "0");
					num = (num - 2) / 2;
				}
				else
				{
					str.Insert(0, "1");
					num = (num - 1) / 2;
				}
			}
			return str.ToString();
		}

		protected internal override bool ValidateData(string rawData)
		{
			var result = base.ValidateData(rawData);
			if (result)
			{
				var val = int.Parse(rawData);
				// The value 3 is the smallest with two bars. The value 131070 gives sixteen wide
				// bars, which is 2^17 - 2.
				result = val >= 3 && val <= 131070;
			}
			return result;
		}
	}
}
