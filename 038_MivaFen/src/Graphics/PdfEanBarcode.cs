/*
 * Draws EAN-style linear barcodes into a PDF graphics context, with an optional two- or five-digit
 * supplement to the right. Initialize fills the symbol table and the parity tables. GetBarcodeText
 * joins prefix, data and computed check digit, and GetDataToEncode turns that text into symbol
 * keys by offsetting the left-half digits with the parity row chosen by the leading digit. Render
 * either defers to the base renderer or, for embedded text, draws the bars itself through
 * RenderSymbol, shortening the data bars to leave room for digits, then places the printed groups
 * and calls RenderSupplement. GetActualWidth and GetActualHeight reserve room for the same text
 * and supplement.
 */
using System;
using System.Text;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary> Represents an EAN-13 or EAN-8 or UPC-A barcode.
	/// </summary>
	public abstract class PdfEanBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// When true, the leading digit is drawn over the full bar-area height; otherwise Render
		/// insets it by half the font size at top and bottom.
		/// </summary>
		private bool firstDigitOnSameBaseline;
		/// <summary>
		/// Two- or five-digit add-on text, or null or empty for none; GetSupplementWidth and
		/// RenderSupplement both do nothing in that case.
		/// </summary>
		protected string supplement;
		protected PdfBarcodeTextPosition supplementTextPosition;
		/// <summary>
		/// Bar height of the supplement as used by RenderSupplement; the setter rejects zero and
		/// negative values.
		/// </summary>
		protected double supplementYDimension;
		/// <summary>
		/// Module multiplier that RenderSymbol applies as a width correction to selected symbol
		/// keys; both constructors set it to zero.
		/// </summary>
		private double barWidthAdjustment;
		/// <summary>
		/// Number of digits whose bars form one half when splitData is set; Render multiplies it by
		/// the seven-module digit width to size each text box, e.g. 6 digits give 42 modules.
		/// </summary>
		protected int groupEncodeCount;
		/// <summary>
		/// Number of characters taken from the barcode text for the first printed group when
		/// splitData is set; the rest, minus a separately printed check digit, forms the second
		/// group.
		/// </summary>
		protected int groupDisplayCount;
		/// <summary>
		/// Modules per encoded digit, set to 7 in Initialize and used only to size the printed text
		/// boxes.
		/// </summary>
		private int digitModuleCount;
		/// <summary>
		/// When true, the check digit is printed to the right of the bars, added to the measured
		/// width and dropped from the last text group.
		/// </summary>
		protected bool separateCheckDigit;
		/// <summary>
		/// When true, the text is printed as two groups and the symbol at index Length/2 of the
		/// symbol string is drawn at full guard height.
		/// </summary>
		protected bool splitData;
		/// <summary>
		/// Symbol key inserted between the two halves by GetDataToEncode.
		/// </summary>
		protected char middleSymbol;
		/// <summary>
		/// Indexed by the leading digit 0 to 9; each row holds six offsets added to the next six
		/// digits, so digit d becomes symbol key d or d + 0x10.
		/// </summary>
		private byte[][] firstDigitParities;
		/// <summary>
		/// Indexed by the two-digit supplement value modulo 4; one offset per supplement digit.
		/// </summary>
		private byte[][] twoDigitSupplementParities;
		/// <summary>
		/// Indexed by the five-digit supplement's weighted sum modulo 10; one offset per supplement
		/// digit.
		/// </summary>
		private byte[][] fiveDigitSupplementParities;
		/// <summary>
		/// Space in modules between the main bars and the supplement; GetSupplementWidth counts it
		/// and RenderSupplement subtracts it again.
		/// </summary>
		private double supplementGap;

		/// <summary> Initializes a new instance of the <see cref="PdfEanBarcode"/> class.
		/// </summary>
		public PdfEanBarcode()
		{
            barWidthAdjustment = 0;
            firstDigitOnSameBaseline = false;
		}

		/// <summary> Initializes a new instance of the <see cref="PdfEanBarcode"/> class with specified barcode data.
		/// </summary>
		/// <param name="data">The text to convert to barcode.</param>
		public PdfEanBarcode(string data)
			: base(data)
		{
            barWidthAdjustment = 0;
            firstDigitOnSameBaseline = false;
		}

		/// <summary> Gets or sets a value indicating whether first digit and check digit should be on the same line as other digits or half height higher.
		/// </summary>
		public bool FirstDigitOnSameBaseline
		{
			get { return firstDigitOnSameBaseline; }
			set { firstDigitOnSameBaseline = value; }
		}

		/// <summary> Gets or sets the five or two digit supplemental barcode data.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException"><c>Value</c> is invalid.</exception>
		public string Supplement
		{
			get { return supplement; }
			set
			{
				// Null and empty strings are stored as they are and mean no supplement. Characters
				// are checked before length, so "1a" fails as invalid rather than as the wrong
				// length.
				if (value != null)
				{
					if (value.Length > 0)
					{
						for (int i = 0; i < value.Length; i++)
							if (allowedSymbols.IndexOf(value[i]) == -1)
								throw new ArgumentOutOfRangeException(@"value", CoreExceptionMessage.BarCodeSupplementInvalid);
						if (value.Length != 2 && value.Length != 5)
							throw new ArgumentOutOfRangeException(@"value", CoreExceptionMessage.BarCodeSupplementLength);
					}
				}
				supplement = value;
			}
		}

		/// <summary> Gets or sets the position of supplement barcode text.
		/// </summary>
		public PdfBarcodeTextPosition SupplementTextPosition
		{
			get { return supplementTextPosition; }
			set { supplementTextPosition = value; }
		}

		/// <summary> Gets or sets the height of the supplemental barcode. The height must be greater than zero.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException"><c>Value</c> is equal or less than zero.</exception>
		public double SupplementYDimension
		{
			get { return supplementYDimension; }
			set
			{
				if (value <= 0)
					throw new ArgumentOutOfRangeException(@"value", CoreExceptionMessage.BarCodeYDimensionMustBeGreaterZero);
				supplementYDimension = value;
			}
		}

		/// <summary>
		/// Replaces the base defaults: fixed 8-point text, text embedded under the bars, supplement
		/// text on top, a check digit that is both computed and shown, and no inter-character gap,
		/// so symbols are drawn back to back.
		/// </summary>
		protected override void Initialize()
		{
			digitModuleCount = 7;
			supplementGap = 10;

			// Don't use the font size from the base class
			font.Size = 8;

			// These keys must have entries at the end of this method, because GetBarcodeSymbols
			// emits them and RenderSymbol looks them up in symbolTable.
			startSymbol = (char)0xfd;
			middleSymbol = (char)0xfe;
			stopSymbol = (char)0xff;
			allowedSymbols = "0123456789";

			intercharacterGapSize = 0;
			enableCheckSum = true;
			showCheckSum = true;
			barcodeTextPosition = PdfBarcodeTextPosition.BottomEmbedded;
			supplementTextPosition = PdfBarcodeTextPosition.Top;

			// Parity patterns for first digit 0 thru 9
			firstDigitParities = new byte[10][];

			// Zero parity.
			firstDigitParities[0] = new byte[6] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

			// Disparity values for 1.
			firstDigitParities[1] = new byte[6] { 0x00, 0x00, 0x10, 0x00, 0x10, 0x10 };

			// Disparity values for 2.
			firstDigitParities[2] = new byte[6] { 0x00, 0x00, 0x10, 0x10, 0x00, 0x10 };

			// Disparity values for 3.
			firstDigitParities[3] = new byte[6] { 0x00, 0x00, 0x10, 0x10, 0x10, 0x00 };

			// Disparity values for 4.
			firstDigitParities[4] = new byte[6] { 0x00, 0x10, 0x00, 0x00, 0x10, 0x10 };

			// Disparity values for 5.
			firstDigitParities[5] = new byte[6] { 0x00, 0x10, 0x10, 0x00, 0x00, 0x10 };

			// Disparity values for 6.
			firstDigitParities[6] = new byte[6] { 0x00, 0x10, 0x10, 0x10, 0x00, 0x00 };

			// Disparity values for 7.
			firstDigitParities[7] = new byte[6] { 0x00, 0x10, 0x00, 0x10, 0x00, 0x10 };

			// Disparity values for 8.
			firstDigitParities[8] = new byte[6] { 0x00, 0x10, 0x00, 0x10, 0x10, 0x00 };

			// Disparity values for 9.
			firstDigitParities[9] = new byte[6] { 0x00, 0x10, 0x10, 0x00, 0x10, 0x00 };

			// Disparity values for 0 thru 3.
			twoDigitSupplementParities = new byte[4][];

			// Zero parity.
			twoDigitSupplementParities[0] = new byte[2] { 0x00, 0x00 };

			// Disparity values for 1.
			twoDigitSupplementParities[1] = new byte[2] { 0x00, 0x10 };

			// Disparity values for 2.
			twoDigitSupplementParities[2] = new byte[2] { 0x10, 0x00 };

			// Disparity values for 3.
			twoDigitSupplementParities[3] = new byte[2] { 0x10, 0x10 };

			// The disparity values to encode numbers 0 through 9.
			fiveDigitSupplementParities = new byte[10][];

			// Disparity encodings for zero.
			fiveDigitSupplementParities[0] = new byte[5] { 0x10, 0x10, 0x00, 0x00, 0x00 };

			// Disparity encodings for one.
			fiveDigitSupplementParities[1] = new byte[5] { 0x10, 0x00, 0x10, 0x00, 0x00 };

			// Disparity encodings for two.
			fiveDigitSupplementParities[2] = new byte[5] { 0x10, 0x00, 0x00, 0x10, 0x00 };

			// Disparity encodings for three.
			fiveDigitSupplementParities[3] = new byte[5] { 0x10, 0x00, 0x00, 0x00, 0x10 };

			// Disparity encodings for four.
			fiveDigitSupplementParities[4] = new byte[5] { 0x00, 0x10, 0x10, 0x00, 0x00 };

			// Disparity encodings for five.
			fiveDigitSupplementParities[5] = new byte[5] { 0x00, 0x00, 0x10, 0x10, 0x00 };

			// Disparity encodings for six.
			fiveDigitSupplementParities[6] = new byte[5] { 0x00, 0x00, 0x00, 0x10, 0x10 };

			// Disparity encodings for seven.
			fiveDigitSupplementParities[7] = new byte[5] { 0x00, 0x10, 0x00, 0x10, 0x00 };

			// Disparity encodings for eight.
			fiveDigitSupplementParities[8] = new byte[5] { 0x00, 0x10, 0x00, 0x00, 0x10 };

			// Disparity encodings for nine.
			fiveDigitSupplementParities[9] = new byte[5] { 0x00, 0x00, 0x10, 0x00, 0x10 };

			// Bar and space widths for each symbol.
			symbolTable['\x00'] = new BarcodeSymbol('\x00', 0, new byte[] { 0, 3, 2, 1, 1 });
			symbolTable['\x01'] = new BarcodeSymbol('\x01', 1, new byte[] { 0, 2, 2, 2, 1 });
			symbolTable['\x02'] = new BarcodeSymbol('\x02', 2, new byte[] { 0, 2, 1, 2, 2 });
			symbolTable['\x03'] = new BarcodeSymbol('\x03', 3, new byte[] { 0, 1, 4, 1, 1 });
			symbolTable['\x04'] = new BarcodeSymbol('\x04', 4, new byte[] { 0, 1, 1, 3, 2 });
			symbolTable['\x05'] = new BarcodeSymbol('\x05', 5, new byte[] { 0, 1, 2, 3, 1 });
			symbolTable['\x06'] = new BarcodeSymbol('\x06', 6, new byte[] { 0, 1, 1, 1, 4 });
			symbolTable['\x07'] = new BarcodeSymbol('\x07', 7, new byte[] { 0, 1, 3, 1, 2 });
			symbolTable['\x08'] = new BarcodeSymbol('\x08', 8, new byte[] { 0, 1, 2, 1, 3 });
			symbolTable['\x09'] = new BarcodeSymbol('\x09', 9, new byte[] { 0, 3, 1, 1, 2 });
			// Keys 0x10 to 0x19 are digits 0 to 9 reached by adding a 0x10 parity offset; like
			// keys 0x00 to 0x09, their patterns start with a zero-width bar, so RenderSymbol
			// begins them with a space.
			symbolTable['\x10'] = new BarcodeSymbol('\x10', 0, new byte[] { 0, 1, 1, 2, 3 });
			symbolTable['\x11'] = new BarcodeSymbol('\x11', 1, new byte[] { 0, 1, 2, 2, 2 });
			symbolTable['\x12'] = new BarcodeSymbol('\x12', 2, new byte[] { 0, 2, 2, 1, 2 });
			symbolTable['\x13'] = new BarcodeSymbol('\x13', 3, new byte[] { 0, 1, 1, 4, 1 });
			symbolTable['\x14'] = new BarcodeSymbol('\x14', 4, new byte[] { 0, 2, 3, 1, 1 });
			symbolTable['\x15'] = new BarcodeSymbol('\x15', 5, new byte[] { 0, 1, 3, 2, 1 });
			symbolTable['\x16'] = new BarcodeSymbol('\x16', 6, new byte[] { 0, 4, 1, 1, 1 });
			symbolTable['\x17'] = new BarcodeSymbol('\x17', 7, new byte[] { 0, 2, 1, 3, 1 });
			symbolTable['\x18'] = new BarcodeSymbol('\x18', 8, new byte[] { 0, 3, 1, 2, 1 });
			symbolTable['\x19'] = new BarcodeSymbol('\x19', 9, new byte[] { 0, 2, 1, 1, 3 });
			// Plain digit characters are the right-half symbols that GetDataToEncode appends
			// unchanged; their patterns start with a bar.
			symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 3, 2, 1, 1 });
			symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 2, 2, 2, 1 });
			symbolTable['2'] = new BarcodeSymbol('2', 2, new byte[] { 2, 1, 2, 2 });
			symbolTable['3'] = new BarcodeSymbol('3', 3, new byte[] { 1, 4, 1, 1 });
			symbolTable['4'] = new BarcodeSymbol('4', 4, new byte[] { 1, 1, 3, 2 });
			symbolTable['5'] = new BarcodeSymbol('5', 5, new byte[] { 1, 2, 3, 1 });
			symbolTable['6'] = new BarcodeSymbol('6', 6, new byte[] { 1, 1, 1, 4 });
			symbolTable['7'] = new BarcodeSymbol('7', 7, new byte[] { 1, 3, 1, 2 });
			symbolTable['8'] = new BarcodeSymbol('8', 8, new byte[] { 1, 2, 1, 3 });
			symbolTable['9'] = new BarcodeSymbol('9', 9, new byte[] { 3, 1, 1, 2 });
			// Keys 0xf0 and 0xf1 are the supplement's leading symbol and digit separator produced
			// by GetSupplementEncodedString.
			symbolTable['\xf0'] = new BarcodeSymbol('\xf0', 0, new byte[] { 1, 1, 2 });
			symbolTable['\xf1'] = new BarcodeSymbol('\xf1', 1, new byte[] { 0, 1, 1 });
			// Start, middle and stop symbol keys matching startSymbol, middleSymbol and
			// stopSymbol.
			symbolTable['\xfd'] = new BarcodeSymbol('\xfd', 0, new byte[] { 1, 1, 1 });
			symbolTable['\xfe'] = new BarcodeSymbol('\xfe', 0, new byte[] { 0, 1, 1, 1, 1, 1 });
			symbolTable['\xff'] = new BarcodeSymbol('\xff', 0, new byte[] { 1, 1, 1 });
		}

		/// <summary>
		/// Returns the leading character of the barcode text; when an override's result measures
		/// zero width, Render prints no first digit and keeps the first text group whole.
		/// </summary>
		protected virtual string GetFirstDigit()
		{
			return GetBarcodeText().Substring(0, 1);
		}

		/// <summary>
		/// Adds to the base width the space for digits printed beside the bars in embedded-text
		/// layouts, then the supplement width.
		/// </summary>
		protected override double GetActualWidth()
		{
			double actualWidth = base.GetActualWidth();

			if (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
			{
				string firstDigit = GetFirstDigit();
				if (firstDigit.Length > 0)
					actualWidth += font.GetTextWidth(firstDigit);

				// With a separate check digit its printed width is added; otherwise the first
				// digit's width is added a second time.
				if (separateCheckDigit)
				{
					char[] checkDigit = GetCheckSumSymbols();
					actualWidth += font.GetTextWidth(new string(checkDigit));
				}
				else
				{
					if (firstDigit.Length > 0)
						actualWidth += font.GetTextWidth(firstDigit);
				}
			}

			actualWidth += GetSupplementWidth();
			return actualWidth;
		}

		/// <summary>
		/// Bar height plus top and bottom quiet zones in modules, plus a full text line for Top or
		/// Bottom and half a line for embedded positions; yDimension 50, no quiet zones and an
		/// 8-point font with BottomEmbedded give 54.
		/// </summary>
		protected override double GetActualHeight()
		{
			double height = yDimension + (quietZoneTopSize + quietZoneBottomSize) * xDimension;
			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				double textSize = font.Size;
				if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
					height += textSize;
				if (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
					height += (textSize / 2);
			}
			return height;
		}

		protected internal override char[] GetCheckSumSymbols()
		{
			return GetCheckSumSymbols(data);
		}

		/// <summary>
		/// Computes the mod-10 check digit over prefix plus data, weighting digits 3, 1, 3, ...
		/// starting from the rightmost. For "123" the sum is 3·3 + 2·1 + 1·3 = 14 and 10 - 4 gives
		/// '6'; a sum that is a multiple of 10 gives '0'.
		/// </summary>
		protected char[] GetCheckSumSymbols(string data)
		{
			char[] symbols = new char[1];
			int total = 0;
			bool flag = true;

			string checkSumData = GetDataPrefix() + data;
			for (int i = checkSumData.Length - 1; i >= 0; i--)
			{
				int multiplier = flag ? 3 : 1;
				int value = (checkSumData[i] - '0');
				total += value * multiplier;
				flag = !flag;
			}
			if (total % 10 == 0)
				symbols[0] = '0';
			else
				symbols[0] = (char)('0' + (10 - total % 10));
			return symbols;
		}

		/// <summary>
		/// Text that is both printed and encoded: prefix, data and, when checksums are enabled, the
		/// digit from GetCheckSumSymbols, whose sum also covers the prefix.
		/// </summary>
		protected override string GetBarcodeText()
		{
			char[] checkSumSymbols = null;
			string checkSum = "";
			if (enableCheckSum)
			{
				checkSumSymbols = GetCheckSumSymbols();
				for (int i = 0; i < checkSumSymbols.Length; i++)
					checkSum += checkSumSymbols[i];
			}
			return GetDataPrefix() + data + checkSum;
		}

		/// <summary>
		/// Overridable digits placed before the data in both the checksum and the barcode text;
		/// empty here.
		/// </summary>
		protected virtual string GetDataPrefix()
		{
			return "";
		}

		/// <summary>
		/// Start and stop symbols are added only when their key is nonzero and start/stop
		/// characters are shown; Render draws the first and last symbols of this string at full
		/// height.
		/// </summary>
		protected override string GetBarcodeSymbols()
		{
			string begin = startSymbol != 0x00 && showStartStopCharacters ? new string(startSymbol, 1) : "";
			string end = stopSymbol != 0x00 && showStartStopCharacters ? new string(stopSymbol, 1) : "";
			string barcodeText = GetBarcodeText();
			string barcodeSymbols = begin + GetDataToEncode(barcodeText) + end;
			return barcodeSymbols;
		}

		/// <summary>
		/// The first digit only selects a parity row and is not encoded itself. The next half of
		/// the remaining digits get that row's offsets added, then come the middle symbol and the
		/// rest as plain digits. For "5901234123457", num2 is 6, "901234" is offset with row 5, and
		/// "123457" follows the middle symbol.
		/// </summary>
		protected override string GetDataToEncode(string originalData)
		{
			StringBuilder result = new StringBuilder();
			int num = originalData[0] - '0';
			byte[] parities = firstDigitParities[num];

			int num2 = (originalData.Length - 1) / 2;

			for (int i = 1; i <= num2; i++)
				result.Append((char)(originalData[i] - '0' + parities[i - 1]));

			result.Append(middleSymbol);
			result.Append(originalData.Substring(num2 + 1));

			return result.ToString();
		}

		/// <summary>
		/// Picks the supplement parity row: a two-digit value modulo 4, or for five digits 3 times
		/// the odd positions plus 9 times the even ones, modulo 10. For "52495", (5+4+5)·3 +
		/// (2+9)·9 = 141 gives 1; for "12", 12 mod 4 gives 0.
		/// </summary>
		private int GetSupplementControlCode()
		{
			int code = 0;

			if (supplement.Length == 2)
				code = (int.Parse(supplement) % 4);

			if (supplement.Length == 5)
			{
				int dig1 = (supplement[0] - '0');
				int dig2 = (supplement[1] - '0');
				int dig3 = (supplement[2] - '0');
				int dig4 = (supplement[3] - '0');
				int dig5 = (supplement[4] - '0');
				int decode = ((dig1 + dig3 + dig5) * 3) + ((dig2 + dig4) * 9);
				code = decode % 10;
			}

			return code;
		}

		/// <summary>
		/// Builds the supplement symbols: key 0xf0, then each digit plus its parity offset, with
		/// key 0xf1 between digits. For "12" with control code 0 this gives 0xf0, 0x01, 0xf1, 0x02.
		/// </summary>
		private string GetSupplementEncodedString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append((char)0xf0);

			int controlCode = GetSupplementControlCode();
			byte[] disparityEncoding = supplement.Length == 2 ? twoDigitSupplementParities[controlCode] : fiveDigitSupplementParities[controlCode];

			for (int i = 0; i < supplement.Length; ++i)
			{
				sb.Append((char)(supplement[i] - '0' + disparityEncoding[i]));
				if (i != supplement.Length - 1)
					sb.Append((char)(0xf1));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Width in points of the supplement symbols plus the gap and the right quiet zone, or zero
		/// without a supplement; RenderSupplement subtracts the gap again to find where the
		/// supplement starts from the right edge.
		/// </summary>
		private double GetSupplementWidth()
		{
			double actualWidth = 0;

			if (supplement != null && supplement.Length > 0)
			{
				string supplementSymbols = GetSupplementEncodedString();

				for (int i = 0; i < supplementSymbols.Length; ++i)
					actualWidth += symbolTable[supplementSymbols[i]].GetWidth(1) * xDimension;

				actualWidth += supplementGap * xDimension + quietZoneRightSize * xDimension;
			}

			return actualWidth;
		}

		/// <summary>
		/// Non-embedded text positions use the base renderer and only add the supplement; embedded
		/// positions are drawn here because the digits sit inside the bar area.
		/// </summary>
		protected internal override void Render()
		{
			double barWidth = xDimension;
			double barHeight = yDimension;
			double actualHeight = GetActualHeight();
			double actualWidth = Width;

			double labelWidth = 0;
			double textSize = 0;
			string barcodeData = GetBarcodeText();
			labelWidth = font.GetTextWidth(barcodeData);
			textSize = font.Size;

			if (barcodeTextPosition != PdfBarcodeTextPosition.TopEmbedded && barcodeTextPosition != PdfBarcodeTextPosition.BottomEmbedded)
			{
				base.Render();
				// Both paths draw the supplement last, passing the main height minus quiet zones.
				RenderSupplement(actualHeight - ((quietZoneTopSize + quietZoneBottomSize) * barWidth), textSize);
				return;
			}

			string barcodeSymbols = GetBarcodeSymbols();

			// Nothing is drawn when the base measures a zero bar width.
			if (GetBarcodeWidth() == 0)
				return;

			double barTop = top + quietZoneTopSize * barWidth;

			if (backgroundColor != null)
				graphics.DrawRectangle(left, top, actualWidth, actualHeight, backgroundColor);

			// From here actualHeight excludes the quiet zones and serves as the text box height.
			actualHeight -= (quietZoneTopSize + quietZoneBottomSize) * barWidth;

			double firstDigitWidth = font.GetTextWidth(GetFirstDigit());
			double checkDigitWidth = 0;

			if (separateCheckDigit)
			{
				char[] checkDigit = GetCheckSumSymbols();
				checkDigitWidth = font.GetTextWidth(new string(checkDigit));
			}

			// Bars start after the left quiet zone and the printed first digit; RenderSymbol adds
			// the left edge itself.
			double barX = firstDigitWidth + quietZoneLeftSize * barWidth;

			double firstHalfLineHeight = 0;
			double secondHalfLineHeight = 0;
			double halfLineWidth = 0;
			for (int i = 0; i < barcodeSymbols.Length; i++)
			{
				// Guards keep full height: the first and last symbols, and the middle one when
				// splitData is set; other symbols lose half a text line. Start, six digits,
				// middle, six digits and stop make 15 symbols, and 15/2 = 7 is the middle symbol.
				if (i == 0 || i == barcodeSymbols.Length - 1 || (splitData && i == barcodeSymbols.Length / 2))
				{
					firstHalfLineHeight = 0;
				}
				else
				{
					firstHalfLineHeight = textSize / 2;
				}

				// For TopEmbedded every symbol moves down half a line, and shortened bars move
				// further by the height they lost, so all bar bottoms line up; for BottomEmbedded
				// the tops line up instead.
				if (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
				{
					secondHalfLineHeight = firstHalfLineHeight + textSize / 2;
				}

				halfLineWidth = RenderSymbol(barcodeSymbols[i], barX, barTop + secondHalfLineHeight, barHeight - firstHalfLineHeight, barWidth);
				barX += halfLineWidth;
			}

			PdfStringVerticalAlign align = barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
			if (firstDigitWidth > 0)
			{
				double firstDigitTop, firstDigitHeight;
				if (firstDigitOnSameBaseline)
				{
					firstDigitTop = barTop;
					firstDigitHeight = actualHeight;
				}
				else
				{
					firstDigitTop = barTop + textSize / 2;
					firstDigitHeight = actualHeight - textSize;
				}
				graphics.DrawText(GetFirstDigit(), font, left + quietZoneLeftSize * barWidth, firstDigitTop,
					firstDigitWidth, firstDigitHeight, firstDigitWidth, PdfStringHorizontalAlign.Left, align, textColor, null);
			}

			// Text boxes start three modules past the start of the bars.
			double intervalWidth = 3 * barWidth;

			// Each group sits in a box as wide as groupEncodeCount digits; the second box is
			// shifted right by one group, three more modules and one module. The first character
			// is skipped when a first digit is printed separately.
			if (splitData)
			{
				int startIndex = firstDigitWidth > 0 ? 1 : 0;
				double groupBarCodeWidth = digitModuleCount * barWidth * this.groupEncodeCount;
				string firstGroupString = barcodeData.Substring(startIndex, groupDisplayCount);
				labelWidth = font.GetTextWidth(firstGroupString);
				graphics.DrawText(firstGroupString, font, left + quietZoneLeftSize * barWidth + firstDigitWidth + intervalWidth, barTop, groupBarCodeWidth, actualHeight,
					labelWidth, align, textColor, null);

				string secondGroupString = barcodeData.Substring(groupDisplayCount + startIndex);
				if (separateCheckDigit)
					secondGroupString = secondGroupString.Substring(0, secondGroupString.Length - 1);

				labelWidth = font.GetTextWidth(secondGroupString);
				graphics.DrawText(secondGroupString, font, left + quietZoneLeftSize * barWidth + firstDigitWidth + intervalWidth + groupBarCodeWidth + intervalWidth + barWidth, barTop, groupBarCodeWidth, actualHeight,
					labelWidth, align, textColor, null);
			}
			else
			{
				// Without splitting, one box as wide as requiredLength[0] digits plus three
				// modules holds the text, minus any separately printed first and check digits.
				labelWidth = digitModuleCount * barWidth * requiredLength[0] + intervalWidth;
				string firstGroupString = barcodeData;
				if (firstDigitWidth > 0)
					firstGroupString = firstGroupString.Substring(1);

				if (separateCheckDigit)
					firstGroupString = firstGroupString.Substring(0, firstGroupString.Length - 1);

				graphics.DrawText(firstGroupString, font, left + quietZoneLeftSize * barWidth + firstDigitWidth + 1.0 + intervalWidth, barTop, labelWidth, actualHeight,
					labelWidth, align, textColor, null);
			}

			// The check digit sits just right of the bars, located by the base width without quiet
			// zones, and is inset half a line at top and bottom.
			if (separateCheckDigit)
			{
				PdfStringVerticalAlign checkDigitAlign = barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
				double widthWithoutQZ = base.GetActualWidth() - (quietZoneLeftSize + quietZoneRightSize) * barWidth;
				string checkDigit = barcodeData.Substring(barcodeData.Length - 1);
				graphics.DrawText(checkDigit, font, left + quietZoneLeftSize * barWidth + firstDigitWidth + widthWithoutQZ, barTop + textSize / 2, checkDigitWidth, actualHeight - textSize,
					checkDigitWidth, PdfStringHorizontalAlign.Right, checkDigitAlign, textColor, null);
			}
			RenderSupplement(actualHeight - ((quietZoneTopSize + quietZoneBottomSize) * barWidth), textSize);
		}

		/// <summary>
		/// Draws one symbol's pattern from x, relative to the left edge, and returns how far it
		/// advanced. Even entries are bars and odd entries are spaces; bars are narrowed by
		/// barWidthReduction and centred. A zero entry draws nothing, does not advance and does not
		/// flip direction.
		/// </summary>
		internal override double RenderSymbol(char symbol, double x, double y, double height, double xDimension)
		{
			int direction = 1;

			//Sets Padding For Specific Values
			double fixV = 0;
			// Listed keys get a correction of barWidthAdjustment modules that changes their bar
			// widths and shifts later elements in alternating directions; with the adjustment at
			// zero nothing changes.
			switch (symbol)
			{
				case (char)(0x01):
				case (char)(0x02):
				case (char)(0x17):
				case (char)(0x18):
				case (char)(0x37):
				case (char)(0x38):
					fixV = barWidthAdjustment;
					direction = -1;
					break;
				case (char)(0x07):
				case (char)(0x08):
				case (char)(0x11):
				case (char)(0x12):
				case (char)(0x31):
				case (char)(0x32):
					fixV = -barWidthAdjustment;
					direction = 1;
					break;
			}

			BarcodeSymbol grpSt = symbolTable[symbol];
			double oldX = x;
			x += left;

			// A null table entry draws nothing and returns zero advance.
			if (grpSt != null)
			{
				double barModifier = xDimension * fixV;
				for (int i = 0; i < grpSt.Pattern.Length; i++)
				{
					if (i % 2 == 0)
					{
						if (grpSt.Pattern[i] * xDimension - barWidthReduction > 0)
							graphics.DrawRectangle(x + barWidthReduction / 2, y, grpSt.Pattern[i] * xDimension - barWidthReduction - barModifier, height, barColor);
					}
					if (grpSt.Pattern[i] > 0)
					{
						x += (grpSt.Pattern[i] * xDimension + direction * barModifier);
						direction = -direction;
					}
				}
			}

			return x - left - oldX;
		}

		/// <summary>
		/// Places the supplement at the right edge, starting at Width minus its width without the
		/// gap. It is centred vertically in the main bar height together with its label when shown.
		/// Top or TopEmbedded text moves the bars down one label height so the label sits above
		/// them.
		/// </summary>
		private void RenderSupplement(double barCodeHeight, double labelHeight)
		{
			if (supplement != null && supplement.Length > 0)
			{
				double barWidth = xDimension;
				double barHeight = supplementYDimension;
				double textSize = barHeight;
				if (supplementTextPosition != PdfBarcodeTextPosition.None)
					textSize += labelHeight;

				double labelWidth = GetSupplementWidth() - supplementGap * barWidth;
				double barCodeWidth = Width - labelWidth;

				double barX = 0;
				double textBarCodeHeight = top + quietZoneTopSize * barWidth + (barCodeHeight - textSize) / 2;
				double textY = textBarCodeHeight;
				if (supplementTextPosition == PdfBarcodeTextPosition.Top || supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded)
					textY += labelHeight;

				string supplementSymbols = GetSupplementEncodedString();
				for (int i = 0; i < supplementSymbols.Length; ++i)
				{
					// RenderSymbol returns each symbol's advance, which is added to the running x.
					barX = RenderSymbol(supplementSymbols[i], barCodeWidth, textY, barHeight, barWidth);
					barCodeWidth += barX;
				}

				if (supplementTextPosition != PdfBarcodeTextPosition.None)
				{
					PdfStringVerticalAlign align = supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded || supplementTextPosition == PdfBarcodeTextPosition.Top ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
					double textLabelWidth = font.GetTextWidth(supplement);
					graphics.DrawText(supplement, font, left + this.Width - labelWidth, textBarCodeHeight, labelWidth, textSize, textLabelWidth,
						align, textColor, null);
				}
			}
		}

	}
}
