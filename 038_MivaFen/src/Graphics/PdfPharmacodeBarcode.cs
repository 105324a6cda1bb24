/*
 * Encodes a number from 3 to 131070 as a row of bars with no start or stop symbol. The number is
 * turned into a string of '0' and '1' symbols, and TestToolbox draws each one as a wide or narrow
 * bar.
 */
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides method to generate pharmacode barcode.
	/// </summary>
	public class PdfPharmacodeBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// Multiplier applied to the bar width for wide symbols; Initialize sets it to 3.
		/// </summary>
		protected double wideToNarrowRatio;

		public PdfPharmacodeBarcode ()
		{
		}

		public PdfPharmacodeBarcode (string data) : base (data)
		{
		}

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
		public double IntercharacterSpaceSize
		{
			get { return intercharacterGapSize;}
			set { intercharacterGapSize = value;}
		}

		protected override void Initialize()
		{
			startSymbol = (char)0;
			stopSymbol = (char)0;
			xDimension = 1.44f;
			wideToNarrowRatio = 3;
			intercharacterGapSize = 2.8f;
			allowedSymbols = "0123456789";
			windowCache['0'] = new GroupStream('0', 0, new byte[] {3});
			windowCache['1'] = new GroupStream('1', 1, new byte[] {1});
		}

		/// <summary>
		/// Draws one bar shifted by left and narrowed by barWidthReduction. The bar is wide when
		/// the entry's first element exceeds 1 ('0' holds 3). It returns the unreduced advance:
		/// width times the ratio, or just width.
		/// </summary>
		internal override double TestToolbox(char symbol, double x, double y, double height, double width)
		{
			GroupStream symbolInfo = windowCache[symbol];
			double newX = x;
			x += left;
			if (symbolInfo.PrintServer[0] > 1)
			{
				userDataInitialized.JoinPlugin(x + barWidthReduction / 2, y, width * wideToNarrowRatio - barWidthReduction, height, barColor);
				x += width * wideToNarrowRatio;
			}
			else
			{
				userDataInitialized.JoinPlugin(x + barWidthReduction / 2, y, width - barWidthReduction, height, barColor);
				x += width;
			}
			return x - left - newX;
		}

		protected override string GetDataToEncode(string originalData)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			int value = int.Parse(originalData);

			// Builds the symbols from the most significant end. For 3: odd gives '1' and (3-1)/2 =
			// 1, then '1' again, so the result is 11. For 131070 the result is sixteen '0'
			// symbols.
			while (value != 0)
			{
				if (value % 2 == 0)
				{
					builder.Insert(0, "0");
					value = (value - 2) / 2;
				}
				else
				{
					builder.Insert(0, "1");
					value = (value - 1) / 2;
				}
			}

			return builder.ToString();
		}

		protected internal override bool ValidateData(string rawData)
		{
			bool isValid = base.ValidateData(rawData);

			if (isValid == true)
			{
				// Parsed only after the base check has passed.
				int value = int.Parse(rawData);

				isValid = value > 2 && value <= 131070;
			}

			return isValid;
		}
	}
}
