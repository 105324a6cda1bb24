/*
 * Draws EAN-style barcodes onto this.graphics, with a mod-10 check digit and an optional two- or
 * five-digit supplement. Initialize fills filterEnabled with bar/space patterns and three offset
 * tables. GetBarcodeText joins GetDataPrefix, the data and the check digit. GetDataToEncode turns
 * that text into symbol characters, using the first digit to choose which left-half characters are
 * shifted by 16. GetActualWidth and GetActualHeight reserve room for the digits printed beside or
 * under the bars and for the supplement; Render either delegates to the base renderer or, for
 * embedded text, draws each symbol through RenderBarCode with taller guard bars, prints the digit
 * groups and finishes with RenderSupplement.
 */
using System;
using System.Text;
using System.Linq;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a base class for the 1D barcode types that use MOD 10 algorithm for the check digit calculations.
	/// </summary>
	public abstract class PdfEanBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// Read only by Render: when true, the first digit's text box starts at the bar top and
		/// spans the full height between quiet zones, instead of being inset by half a text height
		/// at top and bottom.
		/// </summary>
		private bool firstDigitOnSameBaseline = false;
		/// <summary>
		/// String representing the supplement data.
		/// </summary>
		protected string supplement;
		/// <summary>
		/// PdfBarcodeTextPosition for supplement.
		/// </summary>
		protected PdfBarcodeTextPosition supplementTextPosition;
		/// <summary>
		/// Height of supplement.
		/// </summary>
		protected double supplementYDimension;
		/// <summary>
		/// Multiplied by elementWidth in RenderBarCode for the symbols listed in its switch; both
		/// constructors set it to 0.
		/// </summary>
		private double fontWidth = 0;
		/// <summary>
		/// Gets or sets number of characters for barcode text split.
		/// </summary>
		protected int groupEncodeCount;
		/// <summary>
		/// Gets or sets number of characters for display barcode text in each group.
		/// </summary>
		protected int groupDisplayCount;
		/// <summary>
		/// Render multiplies this by xDimension and by groupEncodeCount or requiredLength[0] to get
		/// the width of each box that holds printed digits. Initialize sets it to 7.
		/// </summary>
		private int moduleWidth;
		/// <summary>
		/// Gets or sets whether need display separate check digit.
		/// </summary>
		protected bool separateCheckDigit;
		/// <summary>
		/// Gets or sets whether need split barcode text.
		/// </summary>
		protected bool splitData;
		/// <summary>
		/// Gets or sets middle symbol for split barcode text.
		/// </summary>
		protected char middleSymbol;
		private byte[][] unevenStates;
		/// <summary>
		/// Rows indexed by the two-digit supplement hash, which is 0 to 3, in GetAddonBarcodeText.
		/// </summary>
		private byte[][] unevenStates2;
		/// <summary>
		/// Rows indexed by the five-digit supplement hash, 0 to 9, using the same 0/16 offset
		/// scheme as unevenStates.
		/// </summary>
		private byte[][] unevenStates5;
		/// <summary>
		/// Gap in xDimension units between the main symbol and the supplement. GetAddonActualWidth
		/// counts it, and RenderSupplement subtracts it again to place the supplement bars.
		/// </summary>
		private double baseOffset;

		/// <summary>
		/// Initialize a new instance of the PdfEanBarcode class.
		/// </summary>
		public PdfEanBarcode() : base()
		{
			this.fontWidth = 0;
			this.firstDigitOnSameBaseline = false;
		}

		/// <summary>
		/// Initialize a new instance of the PdfEanBarcode class.
		/// </summary>
		/// <param name="data">String representing the barcode data.</param>
		public PdfEanBarcode(string data)
			: base(data)
		{
			this.fontWidth = 0;
			this.firstDigitOnSameBaseline = false;
		}

		/// <summary>
		/// Gets or sets or sets if the first digit is displayed on the same baseline as other numbers. Default is false.
		/// </summary>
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
		/// Gets or sets the supplement to be encoded in the barcode. The supplement is two or five digits.
		/// </summary>
		public string Supplement
		{
			get
			{
				return this.supplement;
			}
			set
			{
				// Null and empty are both accepted and leave no supplement drawn. Otherwise every
				// character must be in allowedSymbols, checked before the length, and only lengths
				// 2 and 5 pass, the only lengths GetChecksum hashes.
				if (value != null)
				{
					if (value.Length > 0)
					{
						for (int i = 0; i < value.Length; i++)
						{
							if (this.allowedSymbols.IndexOf(value[i]) == -1)
							{
								throw new ArgumentOutOfRangeException("Supplement", "Invalid characters in data supplement");
							}
						}
						if ((value.Length != 2) && (value.Length != 5))
						{
							throw new ArgumentOutOfRangeException("Supplement", "Supplement allows only 2 or 5 digits.");
						}
					}
				}
				this.supplement = value;
			}
		}

		/// <summary>
		/// Gets or sets the PdfBarcodeTextPosition. Default is PdfBarcodeTextPosition.Top
		/// </summary>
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
		/// Gets or sets the height of the supplement.
		/// </summary>
		public double SupplementYDimension
		{
			get
			{
				return this.supplementYDimension;
			}
			set
			{
				// Zero and negative heights are rejected, because RenderSupplement uses this value
				// directly as the supplement bar height.
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("SupplementYDimension", "SupplementYDimension can not be less than or equal to zero.");
				}
				this.supplementYDimension = value;
			}
		}

		/// <summary>
		/// Initialize barcode field.
		/// </summary>
		protected override void Initialize()
		{
			// Shared setup that subclasses call through base.Initialize() before setting their own
			// length, grouping and prefix fields. The start, middle and stop symbols are the
			// '\xFD', '\xFE' and '\xFF' keys of filterEnabled, so symbol strings can be looked up
			// directly.
			moduleWidth = 7;
			baseOffset = 10;
			font.Size = 8;
			this.startSymbol = '\xFD';
			this.middleSymbol = '\xFE';
			this.stopSymbol = '\xFF';
			this.allowedSymbols = "0123456789";
			this.intercharacterGapSize = 0;
			this.enableCheckSum = true;
			this.showCheckSum = true;
			this.barcodeTextPosition = PdfBarcodeTextPosition.BottomEmbedded;
			this.supplementTextPosition = PdfBarcodeTextPosition.Top;

			this.unevenStates = new byte[10][];
			this.unevenStates[0] = new byte[6];
			this.unevenStates[1] = new byte[] { 0, 0, 16, 0, 16, 16 };
			this.unevenStates[2] = new byte[] { 0, 0, 16, 16, 0, 16 };
			this.unevenStates[3] = new byte[] { 0, 0, 16, 16, 16, 0 };
			this.unevenStates[4] = new byte[] { 0, 16, 0, 0, 16, 16 };
			this.unevenStates[5] = new byte[] { 0, 16, 16, 0, 0, 16 };
			this.unevenStates[6] = new byte[] { 0, 16, 16, 16, 0, 0 };
			this.unevenStates[7] = new byte[] { 0, 16, 0, 16, 0, 16 };
			this.unevenStates[8] = new byte[] { 0, 16, 0, 16, 16, 0 };
			this.unevenStates[9] = new byte[] { 0, 16, 16, 0, 16, 0 };

			// Row 0 is likewise all zeros.
			this.unevenStates2 = new byte[4][];
			this.unevenStates2[0] = new byte[2];
			this.unevenStates2[1] = new byte[] { 0, 16 };
			this.unevenStates2[2] = new byte[] { 16, 0 };
			this.unevenStates2[3] = new byte[] { 16, 16 };

			this.unevenStates5 = new byte[10][];
			this.unevenStates5[0] = new byte[] { 16, 16, 0, 0, 0 };
			this.unevenStates5[1] = new byte[] { 16, 0, 16, 0, 0 };
			this.unevenStates5[2] = new byte[] { 16, 0, 0, 16, 0 };
			this.unevenStates5[3] = new byte[] { 16, 0, 0, 0, 16 };
			this.unevenStates5[4] = new byte[] { 0, 16, 16, 0, 0 };
			this.unevenStates5[5] = new byte[] { 0, 0, 16, 16, 0 };
			this.unevenStates5[6] = new byte[] { 0, 0, 0, 16, 16 };
			this.unevenStates5[7] = new byte[] { 0, 16, 0, 16, 0 };
			this.unevenStates5[8] = new byte[] { 0, 16, 0, 0, 16 };
			this.unevenStates5[9] = new byte[] { 0, 0, 16, 0, 16 };

			this.filterEnabled['\u0000'] = new Code('\u0000', 0, new byte[] { 0, 3, 2, 1, 1 });
			this.filterEnabled['\u0001'] = new Code('\u0001', 1, new byte[] { 0, 2, 2, 2, 1 });
			this.filterEnabled['\u0002'] = new Code('\u0002', 2, new byte[] { 0, 2, 1, 2, 2 });
			this.filterEnabled['\u0003'] = new Code('\u0003', 3, new byte[] { 0, 1, 4, 1, 1 });
			this.filterEnabled['\u0004'] = new Code('\u0004', 4, new byte[] { 0, 1, 1, 3, 2 });
			this.filterEnabled['\u0005'] = new Code('\u0005', 5, new byte[] { 0, 1, 2, 3, 1 });
			this.filterEnabled['\u0006'] = new Code('\u0006', 6, new byte[] { 0, 1, 1, 1, 4 });
			this.filterEnabled['\u0007'] = new Code('\u0007', 7, new byte[] { 0, 1, 3, 1, 2 });
			this.filterEnabled['\u0008'] = new Code('\u0008', 8, new byte[] { 0, 1, 2, 1, 3 });
			this.filterEnabled['\u0009'] = new Code('\u0009', 9, new byte[] { 0, 3, 1, 1, 2 });
			this.filterEnabled['\u0010'] = new Code('\u0010', 0, new byte[] { 0, 1, 1, 2, 3 });
			this.filterEnabled['\u0011'] = new Code('\u0011', 1, new byte[] { 0, 1, 2, 2, 2 });
			this.filterEnabled['\u0012'] = new Code('\u0012', 2, new byte[] { 0, 2, 2, 1, 2 });
			this.filterEnabled['\u0013'] = new Code('\u0013', 3, new byte[] { 0, 1, 1, 4, 1 });
			this.filterEnabled['\u0014'] = new Code('\u0014', 4, new byte[] { 0, 2, 3, 1, 1 });
			this.filterEnabled['\u0015'] = new Code('\u0015', 5, new byte[] { 0, 1, 3, 2, 1 });
			this.filterEnabled['\u0016'] = new Code('\u0016', 6, new byte[] { 0, 4, 1, 1, 1 });
			this.filterEnabled['\u0017'] = new Code('\u0017', 7, new byte[] { 0, 2, 1, 3, 1 });
			this.filterEnabled['\u0018'] = new Code('\u0018', 8, new byte[] { 0, 3, 1, 2, 1 });
			this.filterEnabled['\u0019'] = new Code('\u0019', 9, new byte[] { 0, 2, 1, 1, 3 });
			this.filterEnabled['0'] = new Code('0', 0, new byte[] { 3, 2, 1, 1 });
			this.filterEnabled['1'] = new Code('1', 1, new byte[] { 2, 2, 2, 1 });
			this.filterEnabled['2'] = new Code('2', 2, new byte[] { 2, 1, 2, 2 });
			this.filterEnabled['3'] = new Code('3', 3, new byte[] { 1, 4, 1, 1 });
			this.filterEnabled['4'] = new Code('4', 4, new byte[] { 1, 1, 3, 2 });
			this.filterEnabled['5'] = new Code('5', 5, new byte[] { 1, 2, 3, 1 });
			this.filterEnabled['6'] = new Code('6', 6, new byte[] { 1, 1, 1, 4 });
			this.filterEnabled['7'] = new Code('7', 7, new byte[] { 1, 3, 1, 2 });
			this.filterEnabled['8'] = new Code('8', 8, new byte[] { 1, 2, 1, 3 });
			this.filterEnabled['9'] = new Code('9', 9, new byte[] { 3, 1, 1, 2 });
			this.filterEnabled['\xF0'] = new Code('\xF0', 0, new byte[] { 1, 1, 2 });
			this.filterEnabled['\xF1'] = new Code('\xF1', 1, new byte[] { 0, 1, 1 });
			this.filterEnabled['\xFD'] = new Code('\xFD', 0, new byte[] { 1, 1, 1 });
			this.filterEnabled['\xFE'] = new Code('\xFE', 0, new byte[] { 0, 1, 1, 1, 1, 1 });
			this.filterEnabled['\xFF'] = new Code('\xFF', 0, new byte[] { 1, 1, 1 });
		}

		/// <summary>
		/// Gets first digit. Called by method GetActualWidth for embedded barcode.
		/// </summary>
		/// <returns>String representing first digit characters.</returns>
		protected virtual string GetFirstDigit()
		{
			// Takes the first character of the full text (prefix, data and check digit), which
			// GetActualWidth and Render size and draw outside the bars. An override that returns
			// an empty string makes both skip the leading digit.
			return this.GetBarcodeText().Substring(0, 1);
		}

		/// <summary>
		/// Returns actual width of barcode. Called by Width property.
		/// </summary>
		/// <returns>Actual width of barcode.</returns>
		protected override double GetActualWidth()
		{
			// Starts from the base width, then in the embedded modes adds room for printed digits
			// outside the bars: the first digit, plus either the separate check digit when
			// separateCheckDigit is set or another first-digit width otherwise. The supplement
			// width is added in every text mode.
			double actualWidth = base.GetActualWidth();

			if (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || this.barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
			{
				string firstDigit = this.GetFirstDigit();
				if (firstDigit.Length > 0)
				{
					actualWidth += this.font.GetStringWidth(firstDigit);
				}
				if (this.separateCheckDigit)
				{
					char[] checkSumChars = this.GetCheckSumSymbols();
					actualWidth += this.font.GetStringWidth(new string(checkSumChars));
				}
				else if (firstDigit.Length > 0)
				{
					actualWidth += this.font.GetStringWidth(firstDigit);
				}
			}

			actualWidth += GetAddonActualWidth();

			return actualWidth;
		}

		/// <summary>
		/// Returns actual height of barcode.
		/// </summary>
		/// <returns>Actual height of barcode.</returns>
		protected override double GetActualHeight()
		{
			// Bar height plus the top and bottom quiet zones, both counted in xDimension units.
			// Top/Bottom text adds a full font size. Embedded text adds only half, since Render
			// shortens the inner bars by the other half.
			double actualHeight = this.yDimension + (this.heightToQuietZoneTop + this.heightToQuietZoneBottom) * this.xDimension;

			if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				double textHeight = this.font.Size;

				if (this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
				{
					actualHeight += textHeight;
				}

				if (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || this.barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
				{
					actualHeight += textHeight / 2;
				}
			}

			return actualHeight;
		}

		/// <summary>
		/// Gets array of check sum symbols.
		/// </summary>
		/// <returns>Array of check sum symbols.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			return this.GetCheckSumSymbols(this.data);
		}

		/// <summary>
		/// Gets array of check sum symbols for the given data.
		/// </summary>
		/// <param name="data">String representing data.</param>
		/// <returns>Array of check sum symbols.</returns>
		protected char[] GetCheckSumSymbols(string data)
		{
			// Weights alternate 3, 1, 3, … starting from the rightmost character of prefix plus
			// data, and the check digit raises the weighted sum to the next multiple of 10. For
			// checkData "978123456789" the sum is 133; 133 % 10 = 3, giving '7'. A sum ending in 0
			// gives '0'.
			char[] checkSum = new char[1];
			int checkIndex = 0;
			bool isTrue = true;

			string checkData = GetDataPrefix() + data;

			for (int i = checkData.Length - 1; i >= 0; i--)
			{
				int weight = isTrue ? 3 : 1;
				int increment = (int)checkData[i] - 0x30; //convert ASCII value to digit
				checkIndex += increment * weight;
				isTrue = !isTrue;
			}

			if (checkIndex % 10 == 0)
			{
				checkSum[0] = '0';
			}
			else
			{
				checkSum[0] = (char)(0x30 + 10 - checkIndex % 10);
			}

			return checkSum;
		}

		/// <summary>
		/// Gets string representation of barcode data.
		/// </summary>
		/// <returns>String representation of barcode data.</returns>
		protected override string GetBarcodeText()
		{
			// The result is prefix + data + check digit. GetFirstDigit, GetBarcodeSymbols and
			// Render slice this same string by position. With enableCheckSum false, no check
			// character is appended.
			char[] checkSumSymbols = null;
			string checkSum = "";

			if (this.enableCheckSum)
			{
				checkSumSymbols = this.GetCheckSumSymbols();
				for (int i = 0; i < checkSumSymbols.Length; i++)
				{
					checkSum += checkSumSymbols[i];
				}
			}

			return GetDataPrefix() + this.data + checkSum;
		}

		/// <summary>
		/// Gets string representing data prefix for checksum calculation if barcode symbols don't represent all data to encode.
		/// </summary>
		/// <returns>String representing data prefix for checksum calculation.</returns>
		protected virtual string GetDataPrefix()
		{
			return "";
		}

		/// <summary>
		/// Gets representation of barcode data in terms of barcode symbols.
		/// </summary>
		/// <returns>String containing barcode symbols.</returns>
		protected override string GetBarcodeSymbols()
		{
			// Guards wrap the encoded data only when showStartStopCharacters is set and the symbol
			// is not '\0'. Render's embedded path draws the first and last symbols as full-height
			// guards.
			string start = this.startSymbol != (char)0 && this.showStartStopCharacters ? new string(this.startSymbol, 1) : "";
			string stop = this.stopSymbol != (char)0 && this.showStartStopCharacters ? new string(this.stopSymbol, 1) : "";

			string data = this.GetBarcodeText();
			return start + this.GetDataToEncode(data) + stop;
		}

		/// <summary>
		/// Return specified data as string of symbols.
		/// </summary>
		/// <param name="originalData">Original data to encode.</param>
		/// <returns>Data as string of symbols.</returns>
		protected override string GetDataToEncode(string originalData)
		{
			StringBuilder result = new StringBuilder();

			int firstIndex = originalData[0] - 0x30;

			byte[] states = unevenStates[firstIndex];

			// Each row has six entries, so pairsCount may not exceed 6, which limits the text to
			// at most 14 characters.
			int pairsCount = (originalData.Length - 1) / 2;

			for (int i = 1; i <= pairsCount; i++)
			{
				int index = originalData[i] - 0x30 + states[i - 1];

				result.Append((char)index);
			}

			// add middle guard symbol
			result.Append(this.middleSymbol);

			// add the rest
			result.Append(originalData.Substring(pairsCount + 1));

			return result.ToString();
		}
		/// <summary>
		/// Hashes the supplement to pick its offset row. Two digits use the numeric value mod 4:
		/// for "34", 34 % 4 = 2. Five digits use 3 times the sum of positions 0, 2 and 4 plus 9
		/// times the sum of positions 1 and 3, mod 10: for "12345", 27 + 54 = 81, giving 1. Any
		/// other length returns 0. Callers must ensure supplement is not null.
		/// </summary>
		private int GetChecksum()
		{
			int hash = 0;

			if (this.supplement.Length == 2)
			{
				hash = (Int32.Parse(this.supplement) % 4);
			}

			if (this.supplement.Length == 5)
			{
				int d0 = (int)this.supplement[0] - 0x30;
				int d1 = (int)this.supplement[1] - 0x30;
				int d2 = (int)this.supplement[2] - 0x30;
				int d3 = (int)this.supplement[3] - 0x30;
				int d4 = (int)this.supplement[4] - 0x30;

				int oddTotalSum = (d0 + d2 + d4) * 3;
				int evenTotalSum = (d1 + d3) * 9;

				hash = (oddTotalSum + evenTotalSum) % 10;
			}

			return hash;
		}

		private string GetAddonBarcodeText()
		{
			char startGuard = '\xF0';
			StringBuilder result = new StringBuilder();
			result.Append(startGuard);
			int hash = GetChecksum();
			byte[] state = this.supplement.Length == 2 ? this.unevenStates2[hash] : this.unevenStates5[hash];
			for (int i = 0; i < this.supplement.Length; i++)
			{
				int index = this.supplement[i] - 0x30;
				int increment = index + state[i];
				result.Append((char)increment);
				if (i != this.supplement.Length - 1)
				{
					result.Append('\xF1');
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Gets supplement width.
		/// </summary>
		/// <returns>Supplement width.</returns>
		private double GetAddonActualWidth()
		{
			// Returns 0 when there is no supplement. Otherwise it sums each supplement symbol's
			// Code width at unit 1 times xDimension, then adds baseOffset and the right quiet zone
			// in xDimension units.
			double width = 0;
			if (this.supplement != null && this.supplement.Length > 0)
			{
				string data = GetAddonBarcodeText();
				for (int i = 0; i < data.Length; i++)
				{
					Code rule = this.filterEnabled[data[i]];
					width += (rule.GetWidth(1) * this.xDimension);
				}

				width += this.baseOffset * this.xDimension;
				width += this.quietZoneRight * this.xDimension;
			}
			return width;
		}

		/// <summary>
		/// Draws barcode.
		/// </summary>
		protected internal override void Render()
		{
			// x is the module width and y the bar height. ah is the full height including quiet
			// zones until it is reduced further down.
			double x = this.xDimension;
			double y = this.yDimension;
			double ah = this.GetActualHeight();
			double w = this.Width;
			double barcodeTextWidth = 0;
			double textHeight = 0;

			string barcodeText = GetBarcodeText();
			barcodeTextWidth = this.font.GetStringWidth(barcodeText);
			textHeight = this.font.Size;

			// Non-embedded text positions reuse the base renderer for bars and text and only add
			// the supplement, passing the height between the quiet zones.
			if (this.barcodeTextPosition != PdfBarcodeTextPosition.TopEmbedded && this.barcodeTextPosition != PdfBarcodeTextPosition.BottomEmbedded)
			{
				base.Render();
				this.RenderSupplement(ah - (this.heightToQuietZoneTop + this.heightToQuietZoneBottom) * x, textHeight);
				return;
			}

			string symbols = this.GetBarcodeSymbols();

			// A zero barcode width draws nothing: no background, digits or supplement.
			if (this.GetBarcodeWidth() == 0)
			{
				return;
			}

			double topPosition = this.top + this.heightToQuietZoneTop * x;

			if (this.backgroundColor != null)
			{
				this.graphics.DrawRectangle(this.left, this.top, w, ah, this.backgroundColor);
			}

			// From here on, ah is the height between the quiet zones. The first digit, the text
			// groups and the supplement are all sized against it.
			ah -= (this.heightToQuietZoneTop + this.heightToQuietZoneBottom) * x;

			double firstDigitWidth = this.font.GetStringWidth(this.GetFirstDigit());
			double checkDigitWidth = 0;
			if (this.separateCheckDigit)
			{
				char[] checkSumChars = this.GetCheckSumSymbols();
				checkDigitWidth = this.font.GetStringWidth(new string(checkSumChars));
			}
			// Bars start after the left quiet zone and the width reserved for the first digit. x0
			// is relative to this.left, which RenderBarCode adds.
			double x0 = firstDigitWidth + this.quietZoneLeft * x;

			double barWidth = 0;
			double px, py, pw, ph;
			PdfStringVerticalAlign align;
			double barcodeTextGap;
			for (int x1 = 0; x1 < symbols.Length; x1++)
			{
				// The first and last symbols, and the middle one when splitData is set, keep full
				// height (py = 0); every other bar is shortened by half a text height. With a
				// start symbol, six left symbols, the middle guard, six right symbols and a stop
				// symbol, symbols.Length is 15, and 15 / 2 = 7 lands on the middle guard.
				if (x1 == 0 || x1 == (symbols.Length - 1) || (this.splitData && x1 == symbols.Length / 2))
				{
					py = 0;
				}
				else
				{
					py = textHeight / 2;
				}
				// For TopEmbedded, guard bars move down half a text height and short bars a full
				// text height, so all bottoms line up and the digits fit above. For BottomEmbedded
				// all bars share one top and the short bars end higher.
				if (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
				{
					ph = py + textHeight / 2;
				}
				else
				{
					ph = 0;
				}
				barWidth = this.RenderBarCode(symbols[x1], x0, topPosition + ph, y - py, x);
				x0 += barWidth;
			}

			align = this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
			if (firstDigitWidth > 0)
			{
				// When not on the same baseline, the box is moved down half a text height and
				// shortened by a full one, so it is inset by half a text height at both top and
				// bottom.
				double firstDigitTop = this.firstDigitOnSameBaseline ? topPosition : topPosition + textHeight / 2;
				double firstDigitHeight = this.firstDigitOnSameBaseline ? ah : ah - textHeight;
				this.graphics.RenderText(this.GetFirstDigit(), this.font, this.left + this.quietZoneLeft * x, firstDigitTop,
					firstDigitWidth, firstDigitHeight, firstDigitWidth, PdfStringHorizontalAlign.Left, align, this.textColor, null);

			}
			// Printed groups start three modules to the right of where the bars begin.
			barcodeTextGap = 3 * x;
			if (this.splitData)
			{
				// dataOffset skips the first digit when it was drawn separately. px is the width
				// of one group of encoded characters. For text "9781234567897" with
				// groupDisplayCount 6, the groups are "781234" and "567897"; the second is placed
				// px plus another gap and one module to the right of the first.
				int dataOffset = firstDigitWidth > 0 ? 1 : 0;
				px = this.moduleWidth * x * this.groupEncodeCount;
				string firstGroup = barcodeText.Substring(dataOffset, this.groupDisplayCount);
				barcodeTextWidth = this.font.GetStringWidth(firstGroup);

				this.graphics.RenderText(firstGroup, this.font, this.left + this.quietZoneLeft * x + firstDigitWidth + barcodeTextGap, topPosition,
					px, ah, barcodeTextWidth, align, this.textColor, null);
				string secondGroup = barcodeText.Substring(this.groupDisplayCount + dataOffset);
				// With separateCheckDigit, the last character is dropped here and drawn on its own
				// below.
				if (this.separateCheckDigit)
				{
					secondGroup = secondGroup.Substring(0, secondGroup.Length - 1);
				}

				barcodeTextWidth = this.font.GetStringWidth(secondGroup);

				this.graphics.RenderText(secondGroup, this.font, this.left + this.quietZoneLeft * x + firstDigitWidth + barcodeTextGap + px + barcodeTextGap + x, topPosition,
				px, ah, barcodeTextWidth, align, this.textColor, null);

			}
			else
			{
				// Without splitting, one box spans moduleWidth * x for each of requiredLength[0]
				// characters plus the gap. The first digit and any separate check digit are
				// removed from the printed text.
				barcodeTextWidth = this.moduleWidth * x * this.requiredLength[0] + barcodeTextGap;
				string currentData = barcodeText;
				if (firstDigitWidth > 0)
				{
					currentData = currentData.Substring(1);
				}
				if (this.separateCheckDigit)
				{
					currentData = currentData.Substring(0, currentData.Length - 1);
				}

				this.graphics.RenderText(currentData, this.font, this.left + this.quietZoneLeft * x + firstDigitWidth + 1 + barcodeTextGap, topPosition,
					barcodeTextWidth, ah, barcodeTextWidth, align, this.textColor, null);
			}

			// render check digit
			if (this.separateCheckDigit)
			{
				PdfStringVerticalAlign align1 = this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
				// The check digit sits just after the bars: the base width minus both quiet zones,
				// offset by the left quiet zone and the first digit. It uses the same
				// half-text-height inset as the first digit.
				double checkDigitLeft = base.GetActualWidth() - (this.quietZoneLeft + this.quietZoneRight) * x;
				string checkDigit = barcodeText.Substring(barcodeText.Length - 1);
				this.graphics.RenderText(checkDigit, this.font, this.left + this.quietZoneLeft * x + firstDigitWidth + checkDigitLeft, topPosition + textHeight / 2, checkDigitWidth, ah - textHeight, checkDigitWidth, PdfStringHorizontalAlign.Right, align1, this.textColor, null);
			}
			// The supplement is drawn last, using the height between the quiet zones.
			this.RenderSupplement(ah, textHeight);
		}

		/// <summary>
		/// Draws barcode symbol.
		/// </summary>
		/// <param name="symbol">Element to draw.</param>
		/// <param name="left">x-coordinate of the left corner.</param>
		/// <param name="top">y-coordinate of the top of the barcode.</param>
		/// <param name="height">Height of the barcode.</param>
		/// <param name="elementWidth">Narrow element width or 1 X-dimension in mm.</param>
		/// <returns>Width of the barcode symbol.</returns>
		internal override double RenderBarCode(char symbol, double left, double top, double height, double elementWidth)
		{
			// For the symbols in the switch, previousAddon times elementWidth is subtracted from
			// each bar's drawn width. It is also added to or subtracted from each advance, and the
			// sign flips after every non-zero entry.
			int multiplier = 1;
			double previousAddon = 0;

			switch (symbol)
			{
				case '\u0001':
				case '\u0002':
				case '\u0017':
				case '\u0018':
					previousAddon = this.fontWidth;
					multiplier = -1;
					break;
				case '7':
				case '8':
					previousAddon = this.fontWidth;
					multiplier = -1;
					break;
				case '\u0007':
				case '\u0008':
				case '\u0011':
				case '\u0012':
				case '1':
				case '2':
					previousAddon = -this.fontWidth;
					multiplier = 1;
					break;
			}

			Code pattern = (Code)this.filterEnabled[symbol];
			double startLeft = left;
			left += this.left;
			if (pattern != null)
			{
				double frozenElementWidth = elementWidth * previousAddon;
				// Even indexes are bars and odd indexes are spaces. A bar is drawn only if its
				// width stays positive after barWidthReduction, and it is shifted right by half
				// the reduction to stay centred. Zero entries neither advance nor flip the sign.
				for (int i = 0; i < pattern.PatternBlock.Length; i++)
				{
					if (i % 2 == 0)
					{
						if (pattern.PatternBlock[i] * elementWidth - this.barWidthReduction > 0)
						{
							this.graphics.DrawRectangle(left + this.barWidthReduction / 2, top, (double)pattern.PatternBlock[i] * elementWidth - this.barWidthReduction - frozenElementWidth, height, this.barColor);
						}
					}
					if (pattern.PatternBlock[i] > 0)
					{
						left += (double)pattern.PatternBlock[i] * elementWidth + multiplier * frozenElementWidth;
						multiplier = -multiplier;
					}
				}
			}
			// Returns the advance relative to the left that was passed in, since this.left was
			// added only for drawing.
			return left - this.left - startLeft;
		}

		/// <summary>
		/// Draws supplement barcode.
		/// </summary>
		/// <param name="height">Height of barcode.</param>
		/// <param name="fontHeight">Height of barcodeText text.</param>
		private void RenderSupplement(double height, double fontHeight)
		{
			// Nothing is drawn for a null or empty supplement.
			if (this.supplement != null)
			{
				if (this.supplement.Length > 0)
				{
					double x = this.xDimension;
					double addonHeight = this.supplementYDimension;
					double userAddonHeight = addonHeight;
					if (this.supplementTextPosition != PdfBarcodeTextPosition.None)
					{
						userAddonHeight += fontHeight;
					}

					// userAddonWidth is the supplement bars plus the right quiet zone. Subtracting
					// it from Width puts the bars against the right quiet zone, with the
					// baseOffset gap to their left.
					double userAddonWidth = this.GetAddonActualWidth() - this.baseOffset * x;
					double ax0 = this.Width - userAddonWidth;
					double startLeft = 0;

					// The supplement and its text are centred vertically within height. With text
					// at the top, the bars move down by one text height so the digits fit above
					// them.
					double topPosition = this.top + this.heightToQuietZoneTop * x + (height - userAddonHeight) / 2;
					double addonTopPosition = topPosition;
					if (this.supplementTextPosition == PdfBarcodeTextPosition.Top || this.supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded)
					{
						addonTopPosition += fontHeight;
					}
					string addonData = this.GetAddonBarcodeText();
					for (int x1 = 0; x1 < addonData.Length; x1++)
					{
						startLeft = RenderBarCode(addonData[x1], ax0, addonTopPosition, addonHeight, x);
						ax0 += startLeft;
					}
					// The digits are drawn in a box spanning the supplement width and the combined
					// bar-and-text height, aligned to its top or bottom.
					if (this.supplementTextPosition != PdfBarcodeTextPosition.None)
					{
						PdfStringVerticalAlign align = this.supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded
							|| this.supplementTextPosition == PdfBarcodeTextPosition.Top ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

						double textWidth = this.font.GetStringWidth(this.supplement);

						double ax1 = this.left + this.Width - userAddonWidth;
						this.graphics.RenderText(this.supplement, this.font, ax1, topPosition, userAddonWidth, userAddonHeight, textWidth, align, this.textColor, null);
					}
				}
			}
		}
	}
}
