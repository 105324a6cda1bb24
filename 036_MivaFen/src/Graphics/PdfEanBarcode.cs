/*
 * Turns digit data into bar symbols and draws them through commandHandler, with optional digits
 * embedded beside and under the bars and an optional 2- or 5-digit supplement drawn to the right.
 * GetBarcodeText appends a weighted mod-10 check digit. GetDataToEncode rewrites the left half
 * with a pattern row picked by the first digit and inserts the middle symbol. Render walks the
 * resulting symbols through ExtractCommand, which looks each one up in activeLock, so Initialize
 * must fill the tables first. SplitAssistant and GenerateBuilder both rebuild the supplement
 * symbols with ReduceAssembly, so measured and drawn supplement widths agree.
 */
using System;
using System.Text;
using MivaFen.Win;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Derived classes tune the layout through the protected fields below, and GetDataPrefix and
	/// GetFirstDigit are the virtual hooks that change which text is checksummed and which
	/// character is shown at the left.
	/// </summary>
	public abstract class PdfEanBarcode : Pdf1DBarcode
	{	
		/// <summary>
		/// Backs FirstDigitOnSameBaseline; when false, Render moves the first-digit text area down
		/// by half the text height and shortens it by the full text height.
		/// </summary>
		private bool firstUrl;
		/// <summary>
		/// Null or empty disables the supplement; otherwise the Supplement setter has ensured it
		/// holds 2 or 5 allowed symbols.
		/// </summary>
		protected string supplement;
		protected PdfBarcodeTextPosition supplementTextPosition;
		/// <summary>
		/// Bar height of the supplement, kept apart from yDimension of the main bars.
		/// </summary>
		protected double supplementYDimension;	
		/// <summary>
		/// Scales handlerHandle into the width offset iw that ExtractCommand applies to the symbols
		/// named in its switch; both constructors set it to 0.
		/// </summary>
		private double nextColor;
		/// <summary>
		/// Used by Render as the number of encoded digits in each text group when splitData is set;
		/// each digit counts queryHeader modules wide.
		/// </summary>
		protected int groupEncodeCount;
		/// <summary>
		/// Number of characters of the barcode text shown in the first group when splitData is set.
		/// </summary>
		protected int groupDisplayCount;	
		/// <summary>
		/// Module count per digit, set to 7 in Initialize; every digit pattern in activeLock sums
		/// to 7, e.g. 3+2+1+1 for '0'.
		/// </summary>
		private int queryHeader;	
		/// <summary>
		/// When true, the check digit is measured and drawn on its own, right-aligned past the
		/// bars, and removed from the main digit text.
		/// </summary>
		protected bool separateCheckDigit;
		/// <summary>
		/// When true, Render treats index data.Length/2 as a full-height guard and draws the digits
		/// in two separate groups.
		/// </summary>
		protected bool splitData;
		/// <summary>
		/// Inserted by GetDataToEncode between the left and right halves; Initialize sets it to
		/// 0xFE.
		/// </summary>
		protected char middleSymbol;
		/// <summary>
		/// Ten rows of six offsets indexed by the first digit; GetDataToEncode adds each offset to
		/// a left-half digit, so an offset of 16 moves it from the \x00-\x09 patterns to the
		/// \x10-\x19 ones.
		/// </summary>
		private byte[][] uriPosition;
		/// <summary>
		/// Offsets for a 2-digit supplement, indexed by the 0..3 result of QuoteCondition.
		/// </summary>
		private byte[][] wrapperCollection;
		/// <summary>
		/// Offsets for a 5-digit supplement, indexed by the 0..9 result of QuoteCondition.
		/// </summary>
		private byte[][] activeFont;
		/// <summary>
		/// Gap between the main bars and the supplement in X-dimension units, set to 10 in
		/// Initialize; SplitAssistant adds it and GenerateBuilder subtracts it again.
		/// </summary>
		private double filterInitialized;	

		/// <summary>
		/// Initialiaze new PdfEanBarcode instance.
		/// </summary>
		public PdfEanBarcode() 
		{
			this.nextColor = 0d;
			this.firstUrl = false;
		}
		
		/// <summary>
		/// Initialiaze new PdfEanBarcode instance.
		/// </summary>
		public PdfEanBarcode(string data) : base(data)
		{
			this.nextColor = 0d;
			this.firstUrl = false;
		}

		/// <summary>
		/// Get or set value indicating whether barcode and first digit should be on the same base line. Default value is false.
		/// </summary>
		public bool FirstDigitOnSameBaseline
		{
			get
			{
				return this.firstUrl;
			}

			set
			{
				this.firstUrl = value;
			}
		}

		/// <summary>
		/// Get or set supplement symbols isertions. Supplement must consist of digits, value must have length 2 or 5 symbols long. If null or empty then no supplementary barcode will be rendered.
		/// </summary>
		public string Supplement
		{
			get
			{
				return this.supplement;
			}

			set
			{
				// Null skips validation and is stored as is, which disables the supplement.
				if (value != null)
				{
					// An empty string also passes unchecked; SplitAssistant and GenerateBuilder
					// test Length > 0, so it disables the supplement too.
					if (value.Length > 0)
					{
						for (int i = 0; i < value.Length; i++)
						{
							// Symbols are checked before length, so "12a" fails here with the
							// symbol message rather than the length one.
							if (allowedSymbols.IndexOf(value[i]) == -1)
							{
								throw new ArgumentOutOfRangeException("value", "The 'value' contains symbol that is out of barcode valid symbols.");
							}
						}

						// QuoteCondition and ReduceAssembly handle only these two lengths; "123"
						// throws here.
						if (value.Length != 2 && value.Length != 5)
						{
							throw new ArgumentOutOfRangeException("value", "The 'value' must have length 2 or 5 symbols long.");
						}
					}
				}

				this.supplement = value;
			}
		}

		/// <summary>
		/// Get or set supplementary barcode text position. Default value is Top.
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
		/// Get or set height of supplement barcode. Value is represented in PDf unit.
		/// </summary>
		public double SupplementYDimension
		{
			get
			{
				return this.supplementYDimension;
			}

			set
			{
				// Zero is rejected along with negatives, so a height set through this property is
				// always positive.
				if (value <= 0d)
				{
					throw new ArgumentOutOfRangeException("value", "The 'value' cannot be 0 or less.");
				}

				this.supplementYDimension = value;
			}
		}



		/// <summary>
		///  Initialize content storage and tables.
		/// </summary>
		protected override void Initialize()
		{
			// Initialize writes these fields and tables, and the encoding and drawing methods
			// below read them, so it has to run before any of them.
			this.queryHeader = 7;
			this.filterInitialized = 10d;
			font.Size = 8;
			// Start and stop are 0xFD and 0xFF, matching the three-module {1,1,1} entries at the
			// end of this method.
			this.startSymbol = (char) 0xFD;
			this.middleSymbol = (char) 0xFE;
			this.stopSymbol = (char) 0xFF;
			// Only digits are allowed; the digit arithmetic (char - 0x30) throughout this class
			// relies on that.
			this.allowedSymbols = "0123456789";
			this.intercharacterGapSize = 0d;
			this.enableCheckSum = true;
			this.showCheckSum = true;
			// Embedded text makes Render draw the bars and digits itself; any other position falls
			// back to base.Render.
			this.barcodeTextPosition = PdfBarcodeTextPosition.BottomEmbedded; 
			this.supplementTextPosition = PdfBarcodeTextPosition.Top;

			#region bars patterns

			// Row 0 is all zeros, so a first digit of 0 keeps every left-half digit on the
			// \x00-\x09 patterns.
			this.uriPosition = new byte[10][];
			
			this.uriPosition[0] = new byte[6] {0, 0, 0, 0, 0, 0};
			this.uriPosition[1] = new byte[6] {0, 0, 16, 0, 16, 16};
			this.uriPosition[2] = new byte[6] {0, 0, 16, 16, 0, 16};
			this.uriPosition[3] = new byte[6] {0, 0, 16, 16, 16, 0};
			this.uriPosition[4] = new byte[6] {0, 16, 0, 0, 16, 16};
			this.uriPosition[5] = new byte[6] {0, 16, 16, 0, 0, 16};
			this.uriPosition[6] = new byte[6] {0, 16, 16, 16, 0, 0};
			this.uriPosition[7] = new byte[6] {0, 16, 0, 16, 0, 16};
			this.uriPosition[8] = new byte[6] {0, 16, 0, 16, 16, 0};
			this.uriPosition[9] = new byte[6] {0, 16, 16, 0, 16, 0};

			// Each of the four pairs of 0 and 16 appears once, one row per value of the supplement
			// modulo 4.
			this.wrapperCollection = new byte[4][];

			this.wrapperCollection[0] = new byte[2] {0, 0};			
			this.wrapperCollection[1] = new byte[2] {0, 16};			
			this.wrapperCollection[2] = new byte[2] {16, 0};			
			this.wrapperCollection[3] = new byte[2] {16, 16};			


			// Every row adds 16 to exactly two of the five supplement digits.
			this.activeFont = new byte[10][];

			this.activeFont[0] = new byte[5] {16, 16, 0, 0, 0};
			this.activeFont[1] = new byte[5] {16, 0, 16, 0, 0};
			this.activeFont[2] = new byte[5] {16, 0, 0, 16, 0};
			this.activeFont[3] = new byte[5] {16, 0, 0, 0, 16};
			this.activeFont[4] = new byte[5] {0, 16, 16, 0, 0};
			this.activeFont[5] = new byte[5] {0, 0, 16, 16, 0};
			this.activeFont[6] = new byte[5] {0, 0, 0, 16, 16};
			this.activeFont[7] = new byte[5] {0, 16, 0, 16, 0};
			this.activeFont[8] = new byte[5] {0, 16, 0, 0, 16};
			this.activeFont[9] = new byte[5] {0, 0, 16, 0, 16};


			// Left-half patterns: the leading zero-width bar makes each one start with a space,
			// and each sums to 7 modules; ExtractCommand draws even indices as bars and odd
			// indices as spaces.
			this.activeLock['\x00'] = new ComponentSet('\x00', 0, new byte[5] {0, 3, 2, 1, 1});
			this.activeLock['\x01'] = new ComponentSet('\x01', 1, new byte[5] {0, 2, 2, 2, 1});
			this.activeLock['\x02'] = new ComponentSet('\x02', 2, new byte[5] {0, 2, 1, 2, 2});
			this.activeLock['\x03'] = new ComponentSet('\x03', 3, new byte[5] {0, 1, 4, 1, 1});
			this.activeLock['\x04'] = new ComponentSet('\x04', 4, new byte[5] {0, 1, 1, 3, 2});
			this.activeLock['\x05'] = new ComponentSet('\x05', 5, new byte[5] {0, 1, 2, 3, 1});
			this.activeLock['\x06'] = new ComponentSet('\x06', 6, new byte[5] {0, 1, 1, 1, 4});
			this.activeLock['\x07'] = new ComponentSet('\x07', 7, new byte[5] {0, 1, 3, 1, 2});
			this.activeLock['\x08'] = new ComponentSet('\x08', 8, new byte[5] {0, 1, 2, 1, 3});
			this.activeLock['\x09'] = new ComponentSet('\x09', 9, new byte[5] {0, 3, 1, 1, 2});
			
			// Second left-half set, reached by adding 16; after the leading 0 each one is its
			// \x00-\x09 counterpart reversed, e.g. {3,2,1,1} for 0 becomes {1,1,2,3}.
			this.activeLock['\x10'] = new ComponentSet('\x10', 0, new byte[5] {0, 1, 1, 2, 3});
			this.activeLock['\x11'] = new ComponentSet('\x11', 1, new byte[5] {0, 1, 2, 2, 2});
			this.activeLock['\x12'] = new ComponentSet('\x12', 2, new byte[5] {0, 2, 2, 1, 2});
			this.activeLock['\x13'] = new ComponentSet('\x13', 3, new byte[5] {0, 1, 1, 4, 1});
			this.activeLock['\x14'] = new ComponentSet('\x14', 4, new byte[5] {0, 2, 3, 1, 1});
			this.activeLock['\x15'] = new ComponentSet('\x15', 5, new byte[5] {0, 1, 3, 2, 1});
			this.activeLock['\x16'] = new ComponentSet('\x16', 6, new byte[5] {0, 4, 1, 1, 1});
			this.activeLock['\x17'] = new ComponentSet('\x17', 7, new byte[5] {0, 2, 1, 3, 1});
			this.activeLock['\x18'] = new ComponentSet('\x18', 8, new byte[5] {0, 3, 1, 2, 1});
			this.activeLock['\x19'] = new ComponentSet('\x19', 9, new byte[5] {0, 2, 1, 1, 3});


			// Right-half patterns start directly with a bar and have the widths of \x00-\x09
			// without the leading 0, e.g. {3,2,1,1} for '0'.
			this.activeLock['0'] = new ComponentSet('0', 0, new byte[4] {3, 2, 1, 1});
			this.activeLock['1'] = new ComponentSet('1', 1, new byte[4] {2, 2, 2, 1});
			this.activeLock['2'] = new ComponentSet('2', 2, new byte[4] {2, 1, 2, 2});
			this.activeLock['3'] = new ComponentSet('3', 3, new byte[4] {1, 4, 1, 1});
			this.activeLock['4'] = new ComponentSet('4', 4, new byte[4] {1, 1, 3, 2});
			this.activeLock['5'] = new ComponentSet('5', 5, new byte[4] {1, 2, 3, 1});
			this.activeLock['6'] = new ComponentSet('6', 6, new byte[4] {1, 1, 1, 4});
			this.activeLock['7'] = new ComponentSet('7', 7, new byte[4] {1, 3, 1, 2});
			this.activeLock['8'] = new ComponentSet('8', 8, new byte[4] {1, 2, 1, 3});
			this.activeLock['9'] = new ComponentSet('9', 9, new byte[4] {3, 1, 1, 2});

			// \xF0 opens the supplement and \xF1 separates its digits; the leading 0 of \xF1 means
			// it draws a 1-module space and then a 1-module bar.
			this.activeLock['\xF0'] = new ComponentSet('\xF0', 0, new byte[3] {1, 1, 2});
			this.activeLock['\xF1'] = new ComponentSet('\xF1', 1, new byte[3] {0, 1, 1});
			this.activeLock['\xFD'] = new ComponentSet('\xFD', 0, new byte[3] {1, 1, 1});
			// The leading 0 of the middle symbol skips a bar, leaving space, bar, space, bar,
			// space over five modules.
			this.activeLock['\xFE'] = new ComponentSet('\xFE', 0, new byte[6] {0, 1, 1, 1, 1, 1});
			this.activeLock['\xFF'] = new ComponentSet('\xFF', 0, new byte[3] {1, 1, 1});
		
			#endregion
		}

		/// <summary>
		/// Evaluate first digit.
		/// </summary>
		/// <returns>First digit.</returns>
		protected virtual string GetFirstDigit()
		{
			// Takes the first character of prefix + data + check digit, so in a subclass with a
			// prefix this is the first character of that prefix.
			return this.GetBarcodeText().Substring(0,1);
		}
		
		/// <summary>
		/// Get actual barcode width.
		/// </summary>
		/// <returns>width.</returns>
		protected override double GetActualWidth()
		{
			double actualWidth = base.GetActualWidth();

			// Embedded text sits in the side margins, so width is reserved for the first digit on
			// the left and, on the right, for either the separate check digit or a second
			// first-digit width.
			if (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || this.barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
			{
				string dataPrefix = this.GetFirstDigit();

				if (dataPrefix.Length > 0)
				{
					actualWidth += this.font.RemoveAssistant(dataPrefix);
				}
				
				if (this.separateCheckDigit)
				{
					char[] checkSums = this.GetCheckSumSymbols();
					actualWidth += this.font.RemoveAssistant(new string(checkSums));
				}
				else if (dataPrefix.Length > 0)
				{
					actualWidth += this.font.RemoveAssistant(dataPrefix);
				}
			}

			// Adds the width of the supplement and its gap, which is 0 when there is no
			// supplement.
			actualWidth += this.SplitAssistant();

			return actualWidth;
		}

		/// <summary>
		/// Get actual barcode height.
		/// </summary>
		/// <returns>Height.</returns>
		protected override double GetActualHeight()
		{
			// Bar height plus the top and bottom quiet zones, which are counted in X-dimension
			// units.
			double actualHeight = this.yDimension + (this.quietZoneTopHeight + this.quietZoneBottomHeight) * this.xDimension;

			if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				double textHeight = this.font.Size;

				if (this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
				{
					// Text outside the bars needs the full font size.
					actualHeight += textHeight;
				}

				if (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || this.barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
				{
					// Embedded text overlaps the shortened data bars, so only half the font size
					// is added.
					actualHeight += textHeight/2;
				}
			}

			return actualHeight;
		}

		/// <summary>
		/// Evaluate check sum symbols.
		/// </summary>
		/// <returns>Check sum symbols.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
 			// The raw data is passed here; the overload below prepends GetDataPrefix itself.
 			return this.GetCheckSumSymbols(this.data); 	
		}

		/// <summary>
		/// Evaluate check sum symbols.
		/// </summary>
		/// <returns>Check sum symbols.</returns>
		protected char[] GetCheckSumSymbols(string data)
		{
			char[] check = new char[1];
		
			int total = 0;
			bool even = true;
			// Prefix digits are weighted too, so a subclass prefix changes the check digit.
			string tempData = this.GetDataPrefix() + data;

			for(int i = tempData.Length - 1; i >= 0; i--)
			{ 
				// Weights run from the rightmost digit, 3 then 1 alternating; for "1234568" the
				// total is 24+6+15+4+9+2+3 = 63, giving check digit 10-3 = 7.
				int multiplyer = even ? 3 : 1;
			
				int dataValue = (int) tempData[i] - 0x30;
				total += dataValue * multiplyer;
				even = !even;
			}
		
			// A total that is already a multiple of 10 gives '0'; without this branch 10 - 0 would
			// produce the character after '9'.
			if(total % 10 == 0)
			{
				check[0] = '0';
			}
			else
			{
				check[0] = (char) (0x30 + (10 - (total % 10)));
			}

			return check;
		}

		/// <summary>
		/// Get barcode text.
		/// </summary>
		/// <returns>Barcode text.</returns>
		protected override string GetBarcodeText()
		{
			char[] checkSum = null;
			string checkSumText = "";

			// With the checksum disabled the text is just prefix + data.
			if (this.enableCheckSum)
			{
				checkSum = this.GetCheckSumSymbols();
				for (int i = 0; i < checkSum.Length; i++)
				{
					checkSumText += checkSum[i];
				}
			}

			return this.GetDataPrefix() + this.data + checkSumText;
		}

		/// <summary>
		/// Get data prefix. Optional.
		/// </summary>
		/// <returns>Data prefix.</returns>
		protected virtual string GetDataPrefix()
		{
			return "";
		}

		/// <summary>
		/// Evaluate barcode symbols.
		/// </summary>
		/// <returns>Barcode symbols.</returns>
		protected override string GetBarcodeSymbols()
		{
			// Start and stop are added only when they are nonzero and showStartStopCharacters is
			// set.
			string start = this.startSymbol != (char) 0 && this.showStartStopCharacters ? new string(this.startSymbol, 1) : "";
			string stop = this.stopSymbol != (char) 0 && this.showStartStopCharacters ? new string(this.stopSymbol, 1) : "";
			
			string barcodeText = this.GetBarcodeText();
			// The full text is encoded, including the check digit when enableCheckSum is set, so
			// that digit becomes the last right-half symbol.
			string barData = this.GetDataToEncode(barcodeText);

			return start + barData + stop;
		}

		/// <summary>
		/// Extract data to encode from original data.
		/// </summary>
		/// <param name="originalData">Original data.</param>
		/// <returns>Extracted data.</returns>
		protected override string GetDataToEncode(string originalData)
		{
			StringBuilder encodeData = new StringBuilder();			
					
			// The first character is not drawn as bars; it only selects the offset row in
			// uriPosition.
			int firstDigit = originalData[0] - 0x30;
			byte[] assistant = this.uriPosition[firstDigit];
			// For 13 characters middle is 6: characters 1-6 form the left half and characters 7-12
			// the right half.
			int middle = (originalData.Length - 1) / 2;

			for (int i = 1 ; i <= middle; i++)
			{
				int digit = originalData[i] - 0x30;
				// Example: first digit '1' selects {0,0,16,0,16,16}, so a '5' at position 3
				// becomes 5+16 = '\x15'.
				digit += assistant[i - 1];

				// Left-half symbols are the raw values 0-9 or 16-25 cast to char, which are the
				// \x00-\x19 keys of activeLock.
				encodeData.Append((char) digit);
			}

			encodeData.Append(this.middleSymbol);

			// Right-half digits stay as '0'-'9' and use the right-half patterns unchanged.
			encodeData.Append(originalData.Substring(middle + 1));

			return encodeData.ToString();
		}

		/// <summary>
		/// Evaluate additional information.
		/// </summary>
		/// <returns>Additional information.</returns>
		private int QuoteCondition()
		{
			// Selects the offset row for the supplement; its callers reach it only with a 2- or
			// 5-digit supplement.
			int gpgQuoteCondition = 0;

			if (this.supplement.Length == 2)
			{
				// Example: "34" gives 34 % 4 = 2, which selects row {16,0}.
				gpgQuoteCondition = (int) int.Parse(this.supplement) % 4;					
			}

			if (this.supplement.Length == 5)
			{									
				int first = (int)supplement[0] - 0x30;
				int second = (int)supplement[1] - 0x30;
				int third = (int)supplement[2] - 0x30;
				int forth = (int)supplement[3] - 0x30;
				int fifth = (int)supplement[4] - 0x30;

				// Positions 1, 3 and 5 weigh 3 and positions 2 and 4 weigh 9: "52495" gives
				// (5+4+5)*3 + (2+9)*9 = 42 + 99 = 141, so row 1.
				int part1 = (first + third + fifth) * 3;
				int part2 = (second + forth) * 9;

				gpgQuoteCondition = (int)(part1 + part2 ) % 10;
			}

			return gpgQuoteCondition;
		}

		/// <summary>
		/// Extract supplement data.
		/// </summary>
		/// <returns>Extracted data.</returns>
		private string ReduceAssembly()
		{
			StringBuilder encodeData = new StringBuilder();			
			
			// Every supplement begins with the \xF0 opening pattern.
			encodeData.Append('\xF0');

			int model = this.QuoteCondition();
			// Length 2 uses the four-row table and length 5 the ten-row table, matching the range
			// QuoteCondition returns for each.
			byte[] par = supplement.Length == 2 ? this.wrapperCollection[model] : this.activeFont[model];
			
			for (int i = 0; i < this.supplement.Length; i++)
			{					
				int digit = supplement[i] - 0x30;
				// Example: "34" with row {16,0} yields \xF0, \x13, \xF1, \x04.
				digit += par[i];

				encodeData.Append((char) digit);

				// Separators go only between digits, never after the last one.
				if (i != supplement.Length - 1)
				{
					encodeData.Append('\xF1');
				}
			}

			return encodeData.ToString();
		}

		/// <summary>
		/// Evaluate split assistance. Indicates gap between barcodes.
		/// </summary>
		/// <returns>Width of split barcodes gap.</returns>
		private double SplitAssistant()
		{
			double width = 0;

			// A null or empty supplement adds no width, matching GenerateBuilder, which then draws
			// nothing.
			if (this.supplement != null && this.supplement.Length > 0)
			{			
				string barcode = this.ReduceAssembly();

				for (int i = 0; i < barcode.Length; i++)
				{
					ComponentSet bc = this.activeLock[barcode[i]];	

					// Each symbol contributes its OrderDockingPane(1) value times xDimension.
					width += bc.OrderDockingPane(1) * this.xDimension;
				}

				// Adds the fixed gap before the supplement and the supplement's left quiet zone.
				width += this.filterInitialized * this.xDimension + this.supplementLeftQuietZoneWidth * this.xDimension;
			}

			return width;
		}

		/// <summary>
		/// Render barcode.
		/// </summary>
		protected internal override void Render()
		{
			// x holds the module width and y the full bar height.
			double x = this.xDimension;
			double y = this.yDimension;
			// actHeight still includes the quiet zones here; they are subtracted further down,
			// before the text areas are placed.
			double actHeight = this.GetActualHeight();
			double originalWidth = this.Width;
			double textWidth = 0;
			double actTextHeight = 0;
			
			string num = this.GetBarcodeText();
			textWidth = this.font.RemoveAssistant(num);
			actTextHeight = this.font.Size;

			// Non-embedded text is drawn by base.Render, and only the supplement is added here.
			if (this.barcodeTextPosition != PdfBarcodeTextPosition.TopEmbedded && this.barcodeTextPosition != PdfBarcodeTextPosition.BottomEmbedded)
			{				
				base.Render();				
				this.GenerateBuilder(actHeight - (this.quietZoneTopHeight + this.quietZoneBottomHeight) * x, actTextHeight);
				return;
			}

			string data = this.GetBarcodeSymbols();

			// Nothing is drawn when GetBarcodeWidth reports a width of zero.
			if (this.GetBarcodeWidth() == 0)
			{
				return;
			}

			// Upper edge of the bars and text, just below the top quiet zone.
			double top = this.top + this.quietZoneTopHeight * x;

			if (this.backgroundColor != null)
			{
				this.commandHandler.OrderDockingPane(this.left, this.top, originalWidth, actHeight, this.backgroundColor);
			}

			actHeight -= (this.quietZoneTopHeight + this.quietZoneBottomHeight) * x;

			// left quiet zone
			double firstDigitWidth = this.font.RemoveAssistant(this.GetFirstDigit());
			double codeWidth = 0;
			char[] checkSum;

			if (this.separateCheckDigit)
			{
				checkSum = this.GetCheckSumSymbols();
				// The check-digit width is needed only when that digit is drawn on its own;
				// otherwise codeWidth stays 0.
				codeWidth = this.font.RemoveAssistant(new string(checkSum));
			}

			// The bars start after the left quiet zone and the space reserved for the first digit.
			double wrapperCount = firstDigitWidth + this.leftQuietZoneWidth * x;		

			double horTextOffset = 0;
			double verTextOffset = 0;
			double charWidth = 0;

			// render barcode
			for (int i = 0; i < data.Length; i++)
			{
				// For 15 symbols (start, 6 left, middle, 6 right, stop) data.Length/2 is 7, the
				// middle symbol; these guards keep full height while data bars lose half the text
				// height.
				if ( i == 0 || i == data.Length - 1 || this.splitData && i == data.Length/2) // start, stop and middle symbols
				{
					verTextOffset = 0;
				}
				else
				{
					verTextOffset = actTextHeight / 2;
				}

				// With text on top the bars are pushed down instead: guards by half the text
				// height, data bars by the full text height.
				if (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
				{
					horTextOffset = verTextOffset + actTextHeight / 2; // top text embedded offset
				}
				
				// Each symbol returns its drawn width, so symbols sit end to end with no
				// intercharacter gap.
				charWidth = this.ExtractCommand(data[i], wrapperCount, top + horTextOffset, y - verTextOffset, x);
				wrapperCount += charWidth;
			}			
									
			PdfStringVerticalAlign textVertAlign = (PdfStringVerticalAlign) (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom);
			
									
			if (firstDigitWidth > 0)
			{
				// When firstUrl is false, the first-digit area is moved down by half the text
				// height and shortened by the whole text height.
				double firstDigitTop = !this.firstUrl? top + actTextHeight/2 : top;
				double firstDigitActHeight = !this.firstUrl? actHeight - actTextHeight : actHeight;
				this.commandHandler.SelectSolution(this.GetFirstDigit(), this.font, this.left + this.leftQuietZoneWidth * x, firstDigitTop, firstDigitWidth, firstDigitActHeight, firstDigitWidth, PdfStringHorizontalAlign.Left, textVertAlign, this.textColor, null);
			}

			// Three modules, the width of the {1,1,1} start pattern, push the digit text past the
			// start guard.
			double digitOffset = 3 * x;

			// render text
			if (this.splitData)
			{
				// When a first digit is shown, its character is skipped in the barcode text.
				int firstDigitLen = firstDigitWidth > 0 ? 1 : 0;
				// Each group is 7 modules per encoded digit wide; for 6 digits and x = 1 that is
				// 42.
				double codeTextWidth = this.queryHeader*x*this.groupEncodeCount;
				string firstHalf = num.Substring(firstDigitLen, this.groupDisplayCount);
				textWidth = this.font.RemoveAssistant(firstHalf);
				this.commandHandler.SelectSolution(firstHalf, this.font, this.left + this.leftQuietZoneWidth * x + firstDigitWidth + digitOffset, top, codeTextWidth, actHeight,  textWidth, textVertAlign, this.textColor, null);

				// The second group starts after the first-digit character and the
				// groupDisplayCount characters already shown.
				string lastHalf = num.Substring(this.groupDisplayCount + firstDigitLen);

				if (separateCheckDigit)
				{
					// A separate check digit is drawn later on its own, so it is cut from the last
					// group.
					lastHalf = lastHalf.Substring(0, lastHalf.Length - 1);					
				}

				textWidth = this.font.RemoveAssistant(lastHalf);
				this.commandHandler.SelectSolution(lastHalf, this.font, this.left + this.leftQuietZoneWidth * x + firstDigitWidth + digitOffset + codeTextWidth + digitOffset + x, top, codeTextWidth, actHeight,  textWidth, textVertAlign, this.textColor, null);
			}
			else
			{
				// Without splitting, one text box spans requiredLength[0] digits of 7 modules each
				// plus the start offset.
				textWidth = this.queryHeader*x*this.requiredLength[0] + digitOffset;
				string text = num;

				if (firstDigitWidth > 0)
				{
					text = text.Substring(1);
				}

				if (separateCheckDigit)
				{
					text = text.Substring(0, text.Length - 1);					
				}

				this.commandHandler.SelectSolution(text, this.font, this.left + this.leftQuietZoneWidth * x + firstDigitWidth + 1 + digitOffset, top, textWidth, actHeight, textWidth, textVertAlign, this.textColor, null);
			}
			
			if (this.separateCheckDigit)
			{				
				PdfStringVerticalAlign textCheckVertAlign = (PdfStringVerticalAlign) (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom);
								
				// rightStart is base.GetActualWidth() minus both left quiet zones; the check digit
				// is right-aligned in a codeWidth-wide box at that offset past the first digit.
				double rightStart = base.GetActualWidth() - (this.leftQuietZoneWidth + this.supplementLeftQuietZoneWidth) * x;
				string checkChar = num.Substring(num.Length - 1);
				this.commandHandler.SelectSolution(checkChar, this.font, this.left + this.leftQuietZoneWidth * x + firstDigitWidth + rightStart, top + actTextHeight/2, codeWidth, actHeight - actTextHeight,  codeWidth, PdfStringHorizontalAlign.Right, textCheckVertAlign, this.textColor, null);
			}

			// The supplement is drawn last, from the bar height and text height computed above.
			this.GenerateBuilder(actHeight - (this.quietZoneTopHeight + this.quietZoneBottomHeight) * x, actTextHeight);		
		}

		/// <summary>
		/// Draw barcode symbol.
		/// </summary>
		/// <param name="lastFont">Current symbol.</param>
		/// <param name="lastPath">Distance from barcode left side.</param>
		/// <param name="wrapperCount">Top position of bars.</param>
		/// <param name="propStoreHeader">Height of current bar.</param>
		/// <param name="handlerHandle">Width of bar element (X dimension).</param>
		/// <returns>Drawn symol element width.</returns>
		internal override double ExtractCommand(char lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle)
		{
			// colorControlFlag is the sign of the iw term added to each element's advance; it
			// flips after every nonzero element.
			int colorControlFlag = 1;
			double colorDifferential = 0;

			// Only the listed symbols get a width adjustment; for all others colorDifferential
			// stays 0, so iw is 0.
			switch (lastFont)
			{
				case '\x01' :
				case '\x02' :
				case '\x17' :
				case '\x18' :
				case '7' :
				case '8' :

					// colorDifferential is nextColor here and its negation in the second group, so
					// bars of one group narrow and bars of the other widen by the same iw.
					colorDifferential = this.nextColor;
					colorControlFlag = -1;
					break;

				case '\x07' :
				case '\x08' :
				case '\x11' :
				case '\x12' :
				case '1' :
				case '2' :
				
					colorDifferential = -this.nextColor;
					colorControlFlag = 1;
					break;
			}

			ComponentSet componentSet = this.activeLock[lastFont];
			// account keeps the starting offset, so the return value is the width this symbol
			// took.
			double account = lastPath;
			lastPath += this.left;

			if (componentSet != null)
			{
				double iw = handlerHandle * colorDifferential;
								
				// Each listed symbol has four nonzero elements, so the +iw and -iw advances cancel
				// and its total width is unchanged.
				for (int i = 0; i < componentSet.GenerateToolbar.Length; i++)
				{
					if (i % 2 == 0)
					{										
						// Bars not wider than barWidthReduction are skipped; drawn bars are
						// shifted by half the reduction so they stay centred in their modules.
						if ((componentSet.GenerateToolbar[i] * handlerHandle - this.barWidthReduction) > 0)
						{
							this.commandHandler.OrderDockingPane(lastPath + (this.barWidthReduction / 2), wrapperCount, componentSet.GenerateToolbar[i] * handlerHandle - this.barWidthReduction - iw, propStoreHeader, this.barColor);							
						}
					}

					// Zero-width elements, such as the leading 0 of the left-half patterns,
					// neither advance nor flip the sign.
					if (componentSet.GenerateToolbar[i] > 0)
					{
						lastPath += (componentSet.GenerateToolbar[i] * handlerHandle) + (colorControlFlag * iw);
						colorControlFlag = -colorControlFlag;
					}
				}
			}
			return lastPath - this.left - account;
		}

		/// <summary>
		/// Draw supplement barcode.
		/// </summary>
		/// <param name="yPosition">Y position.</param>
		/// <param name="height">Height of barcode.</param>		
		private void GenerateBuilder(double yPosition, double height)
		{			
			// Called from both Render branches; it does nothing without a supplement.
			if (this.supplement != null && this.supplement.Length > 0)
			{				
				double x = this.xDimension;
				double y = this.supplementYDimension;
				double actHeight = y;

				if (this.supplementTextPosition != PdfBarcodeTextPosition.None)
				{
					// With supplement text, the block height includes the text height that Render
					// passes in.
					actHeight += height;
				}

				// data is the supplement bars plus their left quiet zone without the gap, so the
				// supplement ends at the right edge of Width.
				double data = this.SplitAssistant() - this.filterInitialized * x;
				// Offset from left at which the supplement begins.
				double backgroundWidth = this.Width - data;
				double part;

				// Centres the supplement block vertically within yPosition, below the top quiet
				// zone.
				double top = this.top + this.quietZoneTopHeight * x + (yPosition - actHeight)/2;
				double textTop = top;

				if (this.supplementTextPosition == PdfBarcodeTextPosition.Top || this.supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded)
				{
					// Text above the bars pushes the bars down by the text height.
					textTop += height;
				}

				string barcode = this.ReduceAssembly();

				for (int i = 0; i < barcode.Length; i++)
				{
					// Drawn with the same ExtractCommand as the main bars, so the \xF0 and \xF1
					// patterns come from activeLock.
					part = this.ExtractCommand(barcode[i], backgroundWidth, textTop, y, x);
					backgroundWidth += part;
				}

				if (this.supplementTextPosition != PdfBarcodeTextPosition.None)
				{
					PdfStringVerticalAlign textVertAlign = (PdfStringVerticalAlign) (this.supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded || supplementTextPosition == PdfBarcodeTextPosition.Top ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom);						
					double factualHeight = this.font.RemoveAssistant(this.supplement);					
					// The text box spans the supplement area, from left + Width - data, over the
					// whole block height.
					this.commandHandler.SelectSolution(this.supplement, this.font, this.left + this.Width - data, top, data, actHeight,  factualHeight, textVertAlign, this.textColor, null);
				}
			}
		}
	}
}
