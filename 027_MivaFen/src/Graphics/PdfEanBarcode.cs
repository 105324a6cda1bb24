/*
 * Draws EAN-style barcodes into a PDF, with an optional 2- or 5-digit supplement placed to the
 * right of the main symbol. GetBarcodeText builds the readable text from the prefix, the data and
 * a mod-10 check digit. GetDataToEncode then turns that text into bar symbols: the first character
 * selects a parity row, the left-half digits are shifted into an odd or even (+16) symbol set, and
 * a middle symbol comes before the right half, which is kept as plain digits. Render draws
 * embedded text by shortening the inner bars, and places the first digit and an optional separate
 * check digit outside the bars. Encoding and width measurement depend on the currentOptions
 * entries and parity tables that Initialize fills.
 */
using System;
using System.Text;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
	// Base class for EAN based barcodes
	abstract public class PdfEanBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// When true, Render draws the first digit from the top of the bar area over the full
		/// height. Otherwise it is moved down by half a text height and given a height reduced by
		/// one text height.
		/// </summary>
		bool firstDigitOnSameBaseline = false;

		/// <summary>
		/// Null or empty means no supplement, and GetSupplementWidth and DrawSupplement then add
		/// nothing. Any other value has passed the Supplement setter's checks on characters and
		/// length.
		/// </summary>
		protected string supplement;

		/// <summary>
		/// None removes the supplement text and its height. Top and TopEmbedded push the supplement
		/// bars down by the text size in DrawSupplement.
		/// </summary>
		protected PdfBarcodeTextPosition supplementTextPosition;

		/// <summary>
		/// Bar height of the supplement. The setter rejects zero and negative values.
		/// </summary>
		protected double supplementYDimension;

		/// <summary>
		/// RenderComponent multiplies this by the scale to narrow or widen the bars of the symbols
		/// for digits 1, 2, 7 and 8 in all three symbol sets. At 0 the bars keep their plain
		/// widths.
		/// </summary>
		double barWidthAdjustment = 0;

		/// <summary>
		/// In split mode, the number of characters per half used to size each text block, as
		/// characterModules * xDimension * groupEncodeCount.
		/// </summary>
		protected int groupEncodeCount;

		/// <summary>
		/// In split mode, the number of text characters drawn in the left text block.
		/// </summary>
		protected int groupDisplayCount;

		// modules per encoded character
		int characterModules;

		/// <summary>
		/// When true, the check digit is drawn to the right of the bars and removed from the main
		/// text, and GetActualWidth reserves its width instead of a second first-digit width.
		/// </summary>
		protected bool separateCheckDigit;

		/// <summary>
		/// When true, Render keeps the bars of the symbol at index Length/2 full height and draws
		/// the text as two blocks.
		/// </summary>
		protected bool splitData;

		/// <summary>
		/// Inserted by GetDataToEncode between the left and right halves.
		/// </summary>
		protected char middleSymbol;

		// parity patterns of the first half
		byte[][] parityPatterns;

		// parity patterns of 2-digit supplements
		byte[][] supplement2Parity;

		// parity patterns of 5-digit supplements
		byte[][] supplement5Parity;

		/// <summary>
		/// Space, in modules, between the main symbol and the supplement. It is counted in
		/// GetSupplementWidth and removed again in DrawSupplement.
		/// </summary>
		double supplementGap;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfEanBarcode"/> class.
		/// </summary>
		public PdfEanBarcode()
			: base()
		{
			barWidthAdjustment = 0;

			this.firstDigitOnSameBaseline = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfEanBarcode"/> class.
		/// </summary>
		/// <param name="data">The data.</param>
		public PdfEanBarcode(string data)
			: base(data)
		{
			barWidthAdjustment = 0;

			this.firstDigitOnSameBaseline = false;
		}

		/// <summary>
		/// Gets or sets a value indicating whether [first digit on same baseline].
		/// </summary>
		/// <value>
		///   <c>true</c> if [first digit on same baseline]; otherwise, <c>false</c>.
		/// </value>
		public bool FirstDigitOnSameBaseline
		{
			get
			{
				return this.firstDigitOnSameBaseline;
			}
			set
			{
				this.firstDigitOnSameBaseline = value;
			}
		}

		/// <summary>
		/// Gets or sets the supplement.
		/// </summary>
		/// <value>The supplement.</value>
		/// <exception cref="System.ArgumentOutOfRangeException">The supplement contains symbols that are not allowed or its length is not 2 or 5.</exception>
		public string Supplement
		{
			get
			{
				return this.supplement;
			}
			set
			{
				if (value != null)
				{
					if (value.Length > 0)
					{
						for (int i = 0; i < value.Length; i++)
						{
							if (this.allowedSymbols.IndexOf(value[i]) == -1)
							{
								throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(30538), ClientSettings.CloneDirectory(30559));
							}
						}
						if ((value.Length != 2) && (value.Length != 5))
						{
							throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(30538), ClientSettings.CloneDirectory(30634));
						}
					}
				}

				this.supplement = value;
			}
		}

		/// <summary>
		/// Gets or sets the supplement text position.
		/// </summary>
		/// <value>The supplement text position.</value>
		public PdfBarcodeTextPosition SupplementTextPosition
		{
			get
			{
				return this.supplementTextPosition;
			}
			set
			{
				this.supplementTextPosition = value;
			}
		}

		/// <summary>
		/// Gets or sets the supplement y dimension.
		/// </summary>
		/// <value>The supplement y dimension.</value>
		/// <exception cref="System.ArgumentOutOfRangeException">The value is less than or equal to 0.</exception>
		public double SupplementYDimension
		{
			get
			{
				return this.supplementYDimension;
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(30709), ClientSettings.CloneDirectory(30750));
				}
				this.supplementYDimension = value;
			}
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		protected override void Initialize()
		{
			// Modules per encoded character, used only to size the text blocks in Render.
			this.characterModules = 7;
			this.supplementGap = 10;
			this.font.Size = 8;
			this.startSymbol = '\u00FD';
			this.stopSymbol = '\u00FF';
			this.allowedSymbols = ClientSettings.CloneDirectory(30101);
			// Zero gap, so the symbols are drawn back to back.
			this.intercharacterGapSize = 0;
			this.enableCheckSum = true;
			this.showCheckSum = true;
			this.barcodeTextPosition = PdfBarcodeTextPosition.BottomEmbedded;
			this.supplementTextPosition = PdfBarcodeTextPosition.Top;

			this.middleSymbol = '\u00FE';

			#region components definition

			//odd definition (left half)
			currentOptions['\u0000'] = new EditorSettings('\u0000', 0, new byte[] { 0, 3, 2, 1, 1 });
			// The odd left-half set is keyed by the digit value, 0–9, which is why GetDataToEncode
			// can turn '5' into (char)5 by subtracting 48. The leading 0 entry is a bar of zero
			// width, so the pattern starts with a space.
			currentOptions['\u0001'] = new EditorSettings('\u0001', 1, new byte[] { 0, 2, 2, 2, 1 });
			currentOptions['\u0002'] = new EditorSettings('\u0002', 2, new byte[] { 0, 2, 1, 2, 2 });
			currentOptions['\u0003'] = new EditorSettings('\u0003', 3, new byte[] { 0, 1, 4, 1, 1 });
			currentOptions['\u0004'] = new EditorSettings('\u0004', 4, new byte[] { 0, 1, 1, 3, 2 });
			currentOptions['\u0005'] = new EditorSettings('\u0005', 5, new byte[] { 0, 1, 2, 3, 1 });
			currentOptions['\u0006'] = new EditorSettings('\u0006', 6, new byte[] { 0, 1, 1, 1, 4 });
			currentOptions['\u0007'] = new EditorSettings('\u0007', 7, new byte[] { 0, 1, 3, 1, 2 });
			currentOptions['\u0008'] = new EditorSettings('\u0008', 8, new byte[] { 0, 1, 2, 1, 3 });
			currentOptions['\u0009'] = new EditorSettings('\u0009', 9, new byte[] { 0, 3, 1, 1, 2 });

			//even definition (left half)
			currentOptions['\u0010'] = new EditorSettings('\u0010', 0, new byte[] { 0, 1, 1, 2, 3 });
			currentOptions['\u0011'] = new EditorSettings('\u0011', 1, new byte[] { 0, 1, 2, 2, 2 });
			currentOptions['\u0012'] = new EditorSettings('\u0012', 2, new byte[] { 0, 2, 2, 1, 2 });
			currentOptions['\u0013'] = new EditorSettings('\u0013', 3, new byte[] { 0, 1, 1, 4, 1 });
			currentOptions['\u0014'] = new EditorSettings('\u0014', 4, new byte[] { 0, 2, 3, 1, 1 });
			currentOptions['\u0015'] = new EditorSettings('\u0015', 5, new byte[] { 0, 1, 3, 2, 1 });
			currentOptions['\u0016'] = new EditorSettings('\u0016', 6, new byte[] { 0, 4, 1, 1, 1 });
			currentOptions['\u0017'] = new EditorSettings('\u0017', 7, new byte[] { 0, 2, 1, 3, 1 });
			currentOptions['\u0018'] = new EditorSettings('\u0018', 8, new byte[] { 0, 3, 1, 2, 1 });
			currentOptions['\u0019'] = new EditorSettings('\u0019', 9, new byte[] { 0, 2, 1, 1, 3 });

			//right half definition
			currentOptions['0'] = new EditorSettings('0', 0, new byte[] { 3, 2, 1, 1 });
			currentOptions['1'] = new EditorSettings('1', 1, new byte[] { 2, 2, 2, 1 });
			currentOptions['2'] = new EditorSettings('2', 2, new byte[] { 2, 1, 2, 2 });
			currentOptions['3'] = new EditorSettings('3', 3, new byte[] { 1, 4, 1, 1 });
			currentOptions['4'] = new EditorSettings('4', 4, new byte[] { 1, 1, 3, 2 });
			currentOptions['5'] = new EditorSettings('5', 5, new byte[] { 1, 2, 3, 1 });
			currentOptions['6'] = new EditorSettings('6', 6, new byte[] { 1, 1, 1, 4 });
			currentOptions['7'] = new EditorSettings('7', 7, new byte[] { 1, 3, 1, 2 });
			currentOptions['8'] = new EditorSettings('8', 8, new byte[] { 1, 2, 1, 3 });
			currentOptions['9'] = new EditorSettings('9', 9, new byte[] { 3, 1, 1, 2 });

			//other definition
			// supplement start
			currentOptions['\u00F0'] = new EditorSettings('\u00F0', 0, new byte[] { 1, 1, 2 });
			// supplement separator
			currentOptions['\u00F1'] = new EditorSettings('\u00F1', 1, new byte[] { 0, 1, 1 });
			// start
			currentOptions['\u00FD'] = new EditorSettings('\u00FD', 0, new byte[] { 1, 1, 1 });
			// middle
			currentOptions['\u00FE'] = new EditorSettings('\u00FE', 0, new byte[] { 0, 1, 1, 1, 1, 1 });
			// stop
			currentOptions['\u00FF'] = new EditorSettings('\u00FF', 0, new byte[] { 1, 1, 1 });

			#endregion

			#region parity patterns definition

			this.parityPatterns = new byte[10][];
			this.parityPatterns[0] = new byte[] { 0, 0, 0, 0, 0, 0 };
			this.parityPatterns[1] = new byte[] { 0, 0, 16, 0, 16, 16 };
			this.parityPatterns[2] = new byte[] { 0, 0, 16, 16, 0, 16 };
			this.parityPatterns[3] = new byte[] { 0, 0, 16, 16, 16, 0 };
			this.parityPatterns[4] = new byte[] { 0, 16, 0, 0, 16, 16 };
			this.parityPatterns[5] = new byte[] { 0, 16, 16, 0, 0, 16 };
			this.parityPatterns[6] = new byte[] { 0, 16, 16, 16, 0, 0 };
			this.parityPatterns[7] = new byte[] { 0, 16, 0, 16, 0, 16 };
			this.parityPatterns[8] = new byte[] { 0, 16, 0, 16, 16, 0 };
			this.parityPatterns[9] = new byte[] { 0, 16, 16, 0, 16, 0 };
			#endregion

			#region 2-digit supplement parity definition
			this.supplement2Parity = new byte[4][];
			this.supplement2Parity[0] = new byte[] { 0, 0 };
			this.supplement2Parity[1] = new byte[] { 0, 16 };
			this.supplement2Parity[2] = new byte[] { 16, 0 };
			this.supplement2Parity[3] = new byte[] { 16, 16 };
			#endregion

			#region 5-digit supplement parity definition
			// Indexed by the weighted sum that GetSupplementParityIndex computes for 5-digit
			// supplements.
			this.supplement5Parity = new byte[10][];
			this.supplement5Parity[0] = new byte[] { 16, 16, 0, 0, 0 };
			this.supplement5Parity[1] = new byte[] { 16, 0, 16, 0, 0 };
			this.supplement5Parity[2] = new byte[] { 16, 0, 0, 16, 0 };
			this.supplement5Parity[3] = new byte[] { 16, 0, 0, 0, 16 };
			this.supplement5Parity[4] = new byte[] { 0, 16, 16, 0, 0 };
			this.supplement5Parity[5] = new byte[] { 0, 0, 16, 16, 0 };
			this.supplement5Parity[6] = new byte[] { 0, 0, 0, 16, 16 };
			this.supplement5Parity[7] = new byte[] { 0, 16, 0, 16, 0 };
			this.supplement5Parity[8] = new byte[] { 0, 16, 0, 0, 16 };
			this.supplement5Parity[9] = new byte[] { 0, 0, 16, 0, 16 };
			#endregion
		}

		/// <summary>
		/// Gets the first digit.
		/// </summary>
		/// <returns></returns>
		protected virtual string GetFirstDigit()
		{
			// Gives the first character of the full text. With an empty prefix this is the first
			// data character.
			return this.GetBarcodeText().Substring(0, 1);
		}

		/// <summary>
		/// Gets the actual width.
		/// </summary>
		/// <returns></returns>
		protected override double GetActualWidth()
		{
			double ewidth = base.GetActualWidth();

			// Only the embedded text modes need extra width, because Top and Bottom text stays
			// within the bar width.
			if (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || this.barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
			{
				string fChar = this.GetFirstDigit();

				if (fChar.Length > 0)
				{
					ewidth += this.font.NavigatePage(fChar);
				}

				// The right side reserves either the check digit's measure or, below, the same
				// reserve as the first digit, so the bars keep a margin on both sides.
				if (this.separateCheckDigit == true)
				{
					char[] sum1 = this.GetCheckSumSymbols();
					ewidth += this.font.NavigatePage(new string(sum1));

				}
				else if (fChar.Length > 0)
				{
					ewidth += this.font.NavigatePage(fChar);
				}

			}

			// The supplement width is added in every text mode and is 0 when there is no
			// supplement.
			ewidth += this.GetSupplementWidth();

			return ewidth;
		}

		/// <summary>
		/// Gets the actual height.
		/// </summary>
		/// <returns></returns>
		protected override double GetActualHeight()
		{
			// Bar height plus the top and bottom quiet zones, which are given in modules and
			// scaled by xDimension.
			double height = this.yDimension + (this.quietZoneTop + this.quietZoneBottom) * this.xDimension;

			//Text
			if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				double fontSize = this.font.Size;

				if (this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
				{
					// Text beside the bars adds a full font size.
					height += fontSize;
				}

				if (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || this.barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
				{
					// Embedded text overlaps bars shortened by half a font size, so only half the
					// font size is added.
					height += fontSize / 2;
				}
			}

			return height;
		}

		/// <summary>
		/// Gets the check sum symbols.
		/// </summary>
		/// <returns></returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			return this.GetCheckSumSymbols(this.data);
		}

		/// <summary>
		/// Takes the data as a parameter so that a check digit can be computed for text other than
		/// this.data.
		/// </summary>
		protected char[] GetCheckSumSymbols(string data)
		{
			char[] checkSumSymbols = new char[1];

			int checkSum = 0;
			bool even = true;
			string prefixAndDamage = this.GetDataPrefix() + data;

			// Weights run 3, 1, 3… starting from the rightmost character. For example, "12" gives
			// 2*3 + 1*1 = 7, so the check digit is 10 - 7 = 3, and "1234567" sums to 60, giving
			// '0'.
			for (int i = prefixAndDamage.Length - 1; i >= 0; i--)
			{
				int mod = even ? 3 : 1;

				// Each character is read as a digit by subtracting '0'.
				int iDigit = prefixAndDamage[i] - 48;
				checkSum += iDigit * mod;

				// switch even/odd
				even = !even;
			}

			// A multiple of 10 is handled separately, because 48 + (10 - 0) would give ':' instead
			// of '0'.
			if ((checkSum % 10) == 0)
			{
				checkSumSymbols[0] = '0';
			}
			else
			{
				checkSumSymbols[0] = (char)(48 + (10 - (checkSum % 10)));
			}

			return checkSumSymbols;
		}

		/// <summary>
		/// Gets the barcode text.
		/// </summary>
		/// <returns></returns>
		protected override string GetBarcodeText()
		{
			char[] sum = null;
			string output = "";

			// The check digit is appended only when enableCheckSum is set.
			if (this.enableCheckSum == true)
			{
				sum = this.GetCheckSumSymbols();

				for (int i = 0; i < sum.Length; i++)
				{
					output += sum[i];
				}
			}

			return this.GetDataPrefix() + this.data + output;
		}

		/// <summary>
		/// Gets the data prefix.
		/// </summary>
		/// <returns></returns>
		protected virtual string GetDataPrefix()
		{
			return "";
		}

		/// <summary>
		/// Gets the barcode symbols.
		/// </summary>
		/// <returns></returns>
		protected override string GetBarcodeSymbols()
		{
			// Start and stop symbols are left out when they are 0 or when showStartStopCharacters
			// is false.
			string startS = this.startSymbol == 0 || this.showStartStopCharacters == false ? "" : new string(this.startSymbol, 1);
			string stopS = this.stopSymbol == 0 || this.showStartStopCharacters == false ? "" : new string(this.stopSymbol, 1);

			return startS + this.GetDataToEncode(this.GetBarcodeText()) + stopS;
		}

		/// <summary>
		/// Gets the data to encode.
		/// </summary>
		/// <param name="originalData">The original data.</param>
		/// <returns></returns>
		protected override string GetDataToEncode(string originalData)
		{
			StringBuilder sb = new StringBuilder();

			// The first character is not drawn as bars; it only selects the parity row, and the
			// loop below starts at index 1. It must be a digit for the table index to be valid.
			int cDigit = originalData[0] - 48;

			byte[] keyWord = this.parityPatterns[cDigit];
			// The remaining characters are split between the halves. For 13 characters cn2 = 6, so
			// characters 1–6 go left and 7–12 go right. For 8 characters cn2 = 3, so 3 characters
			// go left and the right half gets 4.
			int cn2 = (originalData.Length - 1) / 2;

			//add 1st part
			for (int i = 1; i <= cn2; i++)
			{
				int iDigit = originalData[i] - 48;
				// The parity offset moves the digit into the odd (0–9) or even (16–25) key range.
				iDigit += keyWord[i - 1];
				sb.Append((char)iDigit);
			}

			sb.Append(this.middleSymbol);

			//add 2nd part
			sb.Append(originalData.Substring(cn2 + 1));

			return sb.ToString();
		}

		/// <summary>
		/// Gets the index of the supplement parity pattern.
		/// </summary>
		/// <returns></returns>
		private int GetSupplementParityIndex()
		{
			int index = 0;

			// For a 2-digit supplement the index is its value mod 4, for example "34" gives 2.
			if (this.supplement.Length == 2)
			{
				index = int.Parse(this.supplement) % 4;
			}
			// For a 5-digit supplement: (digits 1+3+5)*3 + (digits 2+4)*9, mod 10. For example,
			// "52495" gives 14*3 + 11*9 = 141, so the index is 1.
			if (this.supplement.Length == 5)
			{
				int b1 = this.supplement[0] - 48;
				int b2 = this.supplement[1] - 48;
				int b3 = this.supplement[2] - 48;
				int b4 = this.supplement[3] - 48;
				int b5 = this.supplement[4] - 48;
				int t1 = ((b1 + b3 + b5) * 3);
				int t2 = ((b2 + b4) * 9);
				index = (t1 + t2) % 10;
			}
			return index;
		}

		/// <summary>
		/// Gets the supplement symbols.
		/// </summary>
		/// <returns></returns>
		private string GetSupplementSymbols()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append('\u00F0'); // supplement start
			int selected = this.GetSupplementParityIndex();
			// The length chooses the table. The setter only allows lengths 2 and 5 once a
			// supplement is set.
			byte[] parity = this.supplement.Length == 2 ? this.supplement2Parity[selected] : this.supplement5Parity[selected];

			for (int i = 0; i < this.supplement.Length; i++)
			{
				int iDigit = this.supplement[i] - 48;
				iDigit += parity[i];
				sb.Append((char)iDigit);
				if (i != this.supplement.Length - 1)
				{
					sb.Append('\u00F1'); // separator
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Gets the supplement width.
		/// </summary>
		/// <returns></returns>
		private double GetSupplementWidth()
		{
			double width = 0;

			if (this.supplement != null)
			{
				if (this.supplement.Length > 0)
				{
					string currentSupplement = this.GetSupplementSymbols();

					// Adds ComponentWidth(1) of each supplement symbol, scaled by xDimension.
					for (int i = 0; i < currentSupplement.Length; i++)
					{
						EditorSettings hexes = this.currentOptions[currentSupplement[i]];
						width += hexes.ComponentWidth(1) * this.xDimension;
					}

					// The gap and the right quiet zone are added here. DrawSupplement subtracts
					// the gap to find where the supplement starts.
					width = width + this.supplementGap * this.xDimension + this.quietZoneRight * this.xDimension;
				}
			}

			return width;
		}

		/// <summary>
		/// Renders the barcode.
		/// </summary>
		protected internal override void Render()
		{
			#region prequisites

			double xDimension = this.xDimension;
			double yDimension = this.yDimension;

			//complete heighth
			double height = this.GetActualHeight();

			//complete width
			double width = this.Width;
			double textWidth = 0;
			double textHeight = 0;

			#endregion

			string barcodeText = this.GetBarcodeText();
			textWidth = this.font.NavigatePage(barcodeText);
			textHeight = this.font.Size;

			// In the non-embedded modes the base class draws the bars and text, and only the
			// supplement is added here.
			if (this.barcodeTextPosition != PdfBarcodeTextPosition.TopEmbedded && this.barcodeTextPosition != PdfBarcodeTextPosition.BottomEmbedded)
			{
				base.Render();
				this.DrawSupplement(height - (this.quietZoneTop + this.quietZoneBottom) * xDimension, textHeight);
				return;
			}

			string barcodeSymbols = this.GetBarcodeSymbols();

			// Nothing is drawn when GetBarcodeWidth returns 0.
			if (this.GetBarcodeWidth() == 0)
			{
				return;
			}

			// y-coordinate (from below)
			double currentY = this.top + (this.quietZoneTop) * xDimension;

			#region draw background
			if (this.backgroundColor != null)
			{
				g.RenderOutline(this.left, this.top, width, height, this.backgroundColor);
			}
			#endregion

			// From here on, height covers only the bar and text area.
			height -= (this.quietZoneTop + this.quietZoneBottom) * xDimension;

			#region draw barcode text
			//draw 1st part text
			double firstPartWidth = this.font.NavigatePage(this.GetFirstDigit());

			#region Draw the checksum digit
			double sep2Width = 0;
			if (this.separateCheckDigit == true)
			{
				char[] sum1 = this.GetCheckSumSymbols();
				sep2Width = this.font.NavigatePage(new string(sum1));
			}
			#endregion
			#endregion

			// Bars start after the left quiet zone and the first digit's space. X is relative to
			// this.left, because RenderComponent adds this.left.
			double currentX = firstPartWidth + this.quietZoneLeft * xDimension;
			double currentWidth = 0;
			double textOffset = 0;
			double shift = 0;

			for (int i = 0; i < barcodeSymbols.Length; i++)
			{
				// The first and last symbols, and the symbol at index Length/2 in split mode, keep
				// full height. For 13 characters with start and stop there are 15 symbols, and
				// index 7 is the middle symbol.
				if (i == 0 || i == barcodeSymbols.Length - 1 || (this.splitData == true && i == barcodeSymbols.Length / 2))
				{
					shift = 0;
				}
				else
				{
					shift = textHeight / 2;
				}

				// With TopEmbedded, the shortened bars are moved down by shift + textHeight/2 to
				// leave room above for text, and full-height bars move down by textHeight/2. With
				// BottomEmbedded the offset stays 0 and the room is left below.
				if (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
				{
					textOffset = shift + textHeight / 2;
				}

				currentWidth = this.RenderComponent(barcodeSymbols[i], currentX, currentY + textOffset, yDimension - shift, xDimension);
				currentX += currentWidth;
			}

			PdfStringVerticalAlign verticalAlign = (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

			// Draw first digit
			if (firstPartWidth > 0)
			{
				// The first digit is drawn left of the bars, inside the space reserved by
				// currentX.
				double fchTop = this.firstDigitOnSameBaseline == true ? currentY : currentY + textHeight / 2;
				double fchHeight = this.firstDigitOnSameBaseline == true ? height : height - textHeight;
				g.RenderText(this.GetFirstDigit(), this.font, this.left + this.quietZoneLeft * xDimension, fchTop, firstPartWidth, fchHeight, firstPartWidth, PdfStringHorizontalAlign.Left, verticalAlign, this.textColor, null);
			}

			// Three modules of space between the guard bars and the text.
			double space = 3 * xDimension;

			// Draw main text
			if (this.splitData == true)
			{
				// When the first digit is drawn separately, it is skipped in the text.
				int n = firstPartWidth > 0 ? 1 : 0;
				double dataCharactersLength = this.characterModules * xDimension * this.groupEncodeCount;
				string str = barcodeText.Substring(n, this.groupDisplayCount);
				textWidth = this.font.NavigatePage(str);

				g.RenderText(str, this.font, this.left + this.quietZoneLeft * xDimension + firstPartWidth + space, currentY, dataCharactersLength, height, textWidth, verticalAlign, this.textColor, null);
				// The rest of the text, minus the check digit when it is drawn separately.
				string str2 = barcodeText.Substring(this.groupDisplayCount + n);
				// If the check digit appears at the end, skip the check digit and use the data only
				if (this.separateCheckDigit == true)
				{
					str2 = str2.Substring(0, str2.Length - 1);
				}
				textWidth = this.font.NavigatePage(str2);

				// The right block starts after the left block, two spaces and one more module,
				// which places it past the middle symbol.
				g.RenderText(str2, this.font, this.left + this.quietZoneLeft * xDimension + firstPartWidth + space + dataCharactersLength + space + xDimension, currentY, dataCharactersLength, height, textWidth, verticalAlign, this.textColor, null);
			}
			else
			{
				// Text width is the module width of requiredLength[0] characters plus one space.
				textWidth = this.characterModules * xDimension * this.requiredLength[0] + space;
				string str = barcodeText;
				if (firstPartWidth > 0)
				{
					str = str.Substring(1);
				}

				// If the check digit appears at the end, skip the check digit and use the data only
				if (this.separateCheckDigit == true)
				{
					str = str.Substring(0, str.Length - 1);
				}

				g.RenderText(str, this.font, this.left + this.quietZoneLeft * xDimension + firstPartWidth + 1 + space, currentY, textWidth, height, textWidth, verticalAlign, this.textColor, null);
			}

			// Draw the checksum digit
			if (this.separateCheckDigit == true)
			{
				PdfStringVerticalAlign aln = (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
				// The base width without quiet zones puts the check digit just right of the bars.
				double fl34 = base.GetActualWidth() - (quietZoneLeft + quietZoneRight) * xDimension;
				string strSum = barcodeText.Substring(barcodeText.Length - 1); ;

				g.RenderText(strSum, this.font, this.left + this.quietZoneLeft * xDimension + firstPartWidth + fl34, currentY += textHeight / 2, sep2Width, height - textHeight, sep2Width, PdfStringHorizontalAlign.Right, aln, this.textColor, null);
			}

			// The supplement is drawn after the main symbol and its text, using the bar-area
			// height less the quiet zones.
			this.DrawSupplement(height - (this.quietZoneTop + this.quietZoneBottom) * xDimension, textHeight);
		}

		/// <summary>
		/// Renders the component.
		/// </summary>
		/// <param name="ch">The ch.</param>
		/// <param name="left">The left.</param>
		/// <param name="top">The top.</param>
		/// <param name="height">The height.</param>
		/// <param name="scale">The scale.</param>
		/// <returns></returns>
		override internal double RenderComponent(char ch, double left, double top, double height, double scale)
		{
			// The two groups get adjustments of opposite sign. w = scale * adjustW narrows each
			// bar by w, and the position shifts alternate ±w.
			int adjust = 1;
			double adjustW = 0.0;

			switch (ch)
			{
				case '\u0001':
				case '\u0002':
				case '\u0017':
				case '\u0018':
				case '7':
				case '8':
					{
						adjustW = this.barWidthAdjustment;
						adjust = -1;
					}
					break;

				case '\u0007':
				case '\u0008':
				case '\u0011':
				case '\u0012':
				case '1':
				case '2':
					{
						adjustW = -this.barWidthAdjustment;
						adjust = 1;
					}
					break;
			}

			EditorSettings hex = this.currentOptions[ch];

			// Keeps the relative start so that the width actually advanced can be returned.
			double sl = left;
			left = this.left + left;

			if (hex != null)
			{
				double w = scale * adjustW;

				// pozice výkresu
				for (int i = 0; i < hex.band.Length; i++)
				{
					// bar or space?
					if (i % 2 == 0)
					{
						// Even indices are bars; odd indices are spaces that only advance the
						// position. A bar is drawn only if it is still wider than
						// barWidthReduction.
						if ((hex.band[i] * scale) - this.barWidthReduction > 0)
						{
							// The bar is narrowed by barWidthReduction and shifted by half of it,
							// so it stays centred in its slot.
							g.RenderOutline(left + this.barWidthReduction / 2, top, hex.band[i] * scale - this.barWidthReduction - w, height, this.barColor);
						}
					}

					// move
					if (hex.band[i] > 0)
					{
						left = left + hex.band[i] * scale + adjust * w;
						adjust = -adjust;
					}
				}
			}
			// Returns the distance advanced. For example, a {1,1,1} start symbol at scale 1 and w
			// = 0 draws bars at 0 and 2 and returns 3.
			return left - this.left - sl;
		}

		/// <summary>
		/// Draws the supplement.
		/// </summary>
		/// <param name="height">The height.</param>
		/// <param name="codeSize">Size of the code.</param>
		private void DrawSupplement(double height, double codeSize)
		{
			if (this.supplement != null)
			{
				if (this.supplement.Length > 0)
				{
					double xDimension = this.xDimension;
					double ySupplement = this.supplementYDimension;
					// Total supplement height: the bars plus the text size when text is shown.
					double supHeight = ySupplement;

					if (this.supplementTextPosition != PdfBarcodeTextPosition.None)
					{
						supHeight += codeSize;
					}

					// Removes the gap so that only the bars and the right quiet zone remain.
					// Starting at Width minus that value right-aligns the supplement.
					double supplementWidth = this.GetSupplementWidth() - this.supplementGap * xDimension;
					double currentX = this.Width - supplementWidth;
					double currentWidth = 0;
					// Centres the supplement vertically within the given height.
					double supY = this.top + (this.quietZoneTop) * xDimension + (height - supHeight) / 2;
					double currentY = supY;

					if (this.supplementTextPosition == PdfBarcodeTextPosition.Top || this.supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded)
					{
						// With text on top, the bars move down by one text size.
						currentY += codeSize;
					}

					string currentSupplement = this.GetSupplementSymbols();
					for (int i = 0; i < currentSupplement.Length; i++)
					{
						currentWidth = this.RenderComponent(currentSupplement[i], currentX, currentY, ySupplement, xDimension);
						currentX += currentWidth;
					}

					if (this.supplementTextPosition != PdfBarcodeTextPosition.None)
					{
						PdfStringVerticalAlign verticalAlign = (this.supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded || this.supplementTextPosition == PdfBarcodeTextPosition.Top) ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

						double textWidth = this.font.NavigatePage(this.supplement);
						// The supplement text spans the supplement width and uses the centred top
						// and full height.
						g.RenderText(this.supplement, this.font, this.left + this.Width - supplementWidth, supY, supplementWidth, supHeight, textWidth, verticalAlign, this.textColor, null);
					}
				}
			}
		}
	}
}
