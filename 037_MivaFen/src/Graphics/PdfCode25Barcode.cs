using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents PDF Code25 barcode.
	/// </summary>
	public class PdfCode25Barcode : Pdf1DBarcode
	{
		/// <summary>
		/// Creates new Code25 barcode.
		/// </summary>
		public PdfCode25Barcode()
		{
		}

		/// <summary>
		/// Creates new Code25 barcode.
		/// </summary>
		/// <param name="data">Barcode data.</param>
		public PdfCode25Barcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Wide bar to narrow bar thickness ratio. Thickness of wide bar is calculated - thickness of narrow bar multiplied by specified ratio.
		/// </summary>
		protected double wideToNarrowRatio;

		/// <summary>
		/// Wide bar to narrow bar thickness ratio. Thickness of wide bar is calculated - thickness of narrow bar multiplied by specified ratio.
		/// </summary>
		public double WideToNarrowRatio
		{
			get { return this.wideToNarrowRatio; }
			set { this.wideToNarrowRatio = value; }
		}


		/// <summary>
		/// Initializes symbol graphics data.
		/// </summary>
		protected override void Initialize()
		{
			startSymbol = 'þ';
			stopSymbol = 'ÿ';
			allowedSymbols = MemoryInfo.BatchBuildMethod(33284);
			wideToNarrowRatio = 3d;
			// Each pattern has two wide elements out of nine; the second argument is the value the
			// digit stands for.
			containerMap['0'] = new VectorHelper('0', 0, new byte[] { 1, 1, 1, 1, 3, 1, 3, 1, 1 });
			containerMap['1'] = new VectorHelper('1', 1, new byte[] { 3, 1, 1, 1, 1, 1, 1, 1, 3 });
			containerMap['2'] = new VectorHelper('2', 2, new byte[] { 1, 1, 3, 1, 1, 1, 1, 1, 3 });
			containerMap['3'] = new VectorHelper('3', 3, new byte[] { 3, 1, 3, 1, 1, 1, 1, 1, 1 });
			containerMap['4'] = new VectorHelper('4', 4, new byte[] { 1, 1, 1, 1, 3, 1, 1, 1, 3 });
			containerMap['5'] = new VectorHelper('5', 5, new byte[] { 3, 1, 1, 1, 3, 1, 1, 1, 1 });
			containerMap['6'] = new VectorHelper('6', 6, new byte[] { 1, 1, 3, 1, 3, 1, 1, 1, 1 });
			containerMap['7'] = new VectorHelper('7', 7, new byte[] { 1, 1, 1, 1, 1, 1, 3, 1, 3 });
			containerMap['8'] = new VectorHelper('8', 8, new byte[] { 3, 1, 1, 1, 1, 1, 3, 1, 1 });
			containerMap['9'] = new VectorHelper('9', 9, new byte[] { 1, 1, 3, 1, 1, 1, 3, 1, 1 });
			containerMap['þ'] = new VectorHelper('þ', 0, new byte[] { 3, 1, 3, 1, 1 });
			containerMap['ÿ'] = new VectorHelper('ÿ', 0, new byte[] { 3, 1, 1, 1, 3 });
		}

		/// <summary>
		/// Gets barcode check sum symbols (if any).
		/// </summary>
		/// <returns>Barcode check Sum symbols.</returns>
		internal protected override char[] GetCheckSumSymbols()
		{
			if (this.enableCheckSum)
			{
				char[] checkSumSymbols = new char[1];

				int checkSum = 0;

				bool height = true;

				for (int i = this.data.Length - 1; i >= 0; i--)
				{
					// Weights alternate 3, 1, 3... starting from the rightmost data digit, so the
					// last digit always gets weight 3.
					int weight = height ? 3 : 1;

					// Assumes every data character is '0'..'9'; any other character yields an
					// index outside 0..9 and still adds to the sum.
					int index = this.data[i] - '0';

					checkSum += (index * weight);

					height = !height;
				}
				
				// A sum of 0 mod 10 gives '0'; otherwise the digit is ten minus the remainder.
				// Example: digits "12" weigh 2*3 + 1*1 = 7, so the check digit is '3'.
				if (checkSum % 10 == 0)
				{
					checkSumSymbols[0] = '0';
				}
				else
				{
					checkSumSymbols[0] = (char)(48 + 10 - (checkSum % 10));
				}

				return checkSumSymbols;
			}


			return null;
		}

		/// <summary>
		/// Loads symbol seal.
		/// </summary>
		/// <param name="symbolChar">Symbol character.</param>
		/// <returns>Symbol seal.</returns>
		internal override double LoadGroup(char symbolChar)
		{
			VectorHelper symbol = this.containerMap[symbolChar];

			// A character with no entry returns zero width.
			if (symbol == null)
			{
				return 0d;
			}

			return symbol.AttachEmulator(this.wideToNarrowRatio);
		}

		/// <summary>
		/// Renders symbol.
		/// </summary>
		/// <param name="symbolChar">Symbol character.</param>
		/// <param name="x">Upper left corner x-coordinate.</param>
		/// <param name="y">Upper left corner y-coordinate.</param>
		/// <param name="height">Symbol height.</param>
		/// <param name="narrowBarWidth">Narrow bar width.</param>
		/// <returns>Renderer symbol width.</returns>
		internal override double JoinForm(char symbolChar, double x, double y, double height, double narrowBarWidth)
		{
			VectorHelper symbol = this.containerMap[symbolChar];

			double startX = x;

			// Drawing is offset by left, and the offset is removed again from the returned width.
			x = left + x;

			if (symbol != null)
			{
				// Even positions are black bars and odd positions are white gaps, so every pattern
				// starts and ends with a black bar when its length is odd.
				for (int i = 0; i < symbol.SelectActivator.Length; i++)
				{
					if (i % 2 == 0)
					{
						// black bar
						if (symbol.SelectActivator[i] > 1)
						{
							// The drawn bar is narrowed by barWidthReduction, centred in its slot,
							// while x still advances by the full slot width so later bars stay
							// aligned.
							firstFilter.AttachEmulator(x + this.barWidthReduction / 2d, y, narrowBarWidth * this.wideToNarrowRatio - this.barWidthReduction, height, this.barColor);

							x += narrowBarWidth * this.wideToNarrowRatio;
						}
						else
						{
							firstFilter.AttachEmulator(x + this.barWidthReduction / 2d, y, narrowBarWidth - this.barWidthReduction, height, this.barColor);

							x += narrowBarWidth;
						}
					}
					else
					{
						// white bar
						if (symbol.SelectActivator[i] > 1)
						{
							x += narrowBarWidth * this.wideToNarrowRatio;
						}
						else
						{
							x += narrowBarWidth;
						}
					}
				}
			}

			return x - left - startX;
		}

	}

}
