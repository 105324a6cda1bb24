/*
 * Describes a digit-only barcode whose symbols are drawn from per-digit width patterns, with wide
 * elements scaled by wideToNarrowRatio. Initialize fills windowCache and sets the start, stop and
 * allowed symbols. SelectDialog hands the ratio to a table entry's JoinPlugin, and TestToolbox
 * draws the same entry using it, so changing the ratio affects both.
 */
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	public class PdfCode25Barcode : Pdf1DBarcode
	{
		protected double wideToNarrowRatio;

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

		public PdfCode25Barcode()
		{
		}

		public PdfCode25Barcode(string data)
			: base(data)
		{
		}

		protected override void Initialize()
		{
			startSymbol = '\u00fe';
			stopSymbol = '\u00ff';
			allowedSymbols = FileCollection.DetachQueue(30232);
			// Default ratio 3: when drawn, any width entry above 1 spans three narrow widths.
			wideToNarrowRatio = 3.0;
			GroupStream value = new GroupStream('0', 0, new byte[9] { 1, 1, 1, 1, 3, 1, 3, 1, 1 });
			windowCache['0'] = value;
			GroupStream value2 = new GroupStream('1', 1, new byte[9] { 3, 1, 1, 1, 1, 1, 1, 1, 3 });
			windowCache['1'] = value2;
			GroupStream value3 = new GroupStream('2', 2, new byte[9] { 1, 1, 3, 1, 1, 1, 1, 1, 3 });
			windowCache['2'] = value3;
			GroupStream value4 = new GroupStream('3', 3, new byte[9] { 3, 1, 3, 1, 1, 1, 1, 1, 1 });
			windowCache['3'] = value4;
			GroupStream value5 = new GroupStream('4', 4, new byte[9] { 1, 1, 1, 1, 3, 1, 1, 1, 3 });
			windowCache['4'] = value5;
			GroupStream value6 = new GroupStream('5', 5, new byte[9] { 3, 1, 1, 1, 3, 1, 1, 1, 1 });
			windowCache['5'] = value6;
			GroupStream value7 = new GroupStream('6', 6, new byte[9] { 1, 1, 3, 1, 3, 1, 1, 1, 1 });
			windowCache['6'] = value7;
			GroupStream value8 = new GroupStream('7', 7, new byte[9] { 1, 1, 1, 1, 1, 1, 3, 1, 3 });
			windowCache['7'] = value8;
			GroupStream value9 = new GroupStream('8', 8, new byte[9] { 3, 1, 1, 1, 1, 1, 3, 1, 1 });
			windowCache['8'] = value9;
			GroupStream value10 = new GroupStream('9', 9, new byte[9] { 1, 1, 3, 1, 1, 1, 3, 1, 1 });
			windowCache['9'] = value10;
			GroupStream value11 = new GroupStream('\u00fe', 0, new byte[5] { 3, 1, 3, 1, 1 });
			windowCache['\u00fe'] = value11;
			GroupStream value12 = new GroupStream('\u00ff', 0, new byte[5] { 3, 1, 1, 1, 3 });
			windowCache['\u00ff'] = value12;
		}

		/// <summary>
		/// Weights the digits from the rightmost as 3, 1, 3, and so on, and returns the digit that
		/// brings the sum up to a multiple of ten. For "123" the sum is 3×3 + 2×1 + 1×3 = 14, so
		/// the check digit is '6'. A sum already divisible by ten gives '0'.
		/// </summary>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				char[] array = new char[1];
				int num = 0;
				bool flag = true;
				for (int num2 = data.Length - 1; num2 >= 0; num2--)
				{
					int num3 = (flag ? 3 : 1);
					// Subtracting 48, the code of '0', assumes every character is a decimal digit;
					// other characters add out-of-range values without any error.
					int num4 = data[num2] - 48;
					num += num4 * num3;
					flag = !flag;
				}
				if (num % 10 == 0)
				{
					array[0] = '0';
				}
				else
				{
					array[0] = (char)(48 + (10 - num % 10));
				}
				return array;
			}
			return null;
		}

		/// <summary>
		/// A symbol with no entry measures 0; any other symbol is passed to its entry's JoinPlugin
		/// with the current ratio.
		/// </summary>
		internal override double SelectDialog(char symbol)
		{
			GroupStream groupStream = windowCache[symbol];
			if (groupStream == null)
			{
				return 0.0;
			}
			return groupStream.JoinPlugin(wideToNarrowRatio);
		}

		/// <summary>
		/// Draws the symbol left to right starting at x plus left and returns how far it advanced.
		/// Even entries are bars, odd entries are gaps, and any entry above 1 counts as wide. With
		/// narrowBarWidth 2 and ratio 3, the entries 3, 1 draw a 6-wide bar, skip 2 and return 8.
		/// </summary>
		internal override double TestToolbox(char symbol, double x, double y, double height, double narrowBarWidth)
		{
			GroupStream groupStream = windowCache[symbol];
			double num = x;
			x += left;
			if (groupStream != null)
			{
				for (int i = 0; i < groupStream.PrintServer.Length; i++)
				{
					if (i % 2 == 0)
					{
						if (groupStream.PrintServer[i] > 1)
						{
							// Each bar is narrowed by barWidthReduction and shifted right by half
							// of it, so it stays centred in its slot while x advances by the full
							// slot width.
							userDataInitialized.JoinPlugin(x + barWidthReduction / 2.0, y, narrowBarWidth * wideToNarrowRatio - barWidthReduction, height, barColor);
							x += narrowBarWidth * wideToNarrowRatio;
						}
						else
						{
							userDataInitialized.JoinPlugin(x + barWidthReduction / 2.0, y, narrowBarWidth - barWidthReduction, height, barColor);
							x += narrowBarWidth;
						}
					}
					else if (groupStream.PrintServer[i] > 1)
					{
						x += narrowBarWidth * wideToNarrowRatio;
					}
					else
					{
						x += narrowBarWidth;
					}
				}
			}
			// Subtracting left and the starting x gives the width used; a symbol with no entry
			// returns 0.
			return x - left - num;
		}
	}
}
