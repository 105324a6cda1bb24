/*
 * Lays out and draws a one-dimensional barcode as a row of symbols, each a run-length pattern
 * looked up in symbolBars. Subclasses fill the symbol table, the start and stop symbols and the
 * allowed characters in Initialize, which the constructor calls after setting the defaults so
 * their values win. GetBarcodeSymbols builds the encoded string: start, data, checksum, stop.
 * GetBarcodeWidth sums that string's widths in modules, and Render and RenderSymbol turn modules
 * into page units by multiplying by xDimension. GetBarcodeText builds the caption separately, so
 * start and stop symbols are never printed.
 */
using System.Collections.Generic;

namespace MivaFen.Graphics
{
	public abstract class Pdf1DBarcode : PdfBarcode {

		public Pdf1DBarcode() 
		{
			enableCheckSum = false;
			xDimension = 0.8640000224113464;
			font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			barcodeTextPosition = PdfBarcodeTextPosition.Bottom;
			showCheckSum = false;
			showStartStopCharacters = true;
			intercharacterGapSize = 1;
			// Only the side quiet zones change here; top and bottom keep the base default of 3
			// modules.
			QuietZones.Left = QuietZones.Right = 2;
			requiredLength = null;
			startSymbol = (char) 0;
			stopSymbol = (char) 0;
			allowedSymbols = "";
			symbolBars = new Dictionary<char, MivaFen.NetCore.BarcodeCharacter>();
			barWidthReduction = 0;
			// Runs last, after symbolBars exists, so a subclass can fill the table and replace any
			// default set above.
			Initialize();
		}

		/// <summary>
		/// Chains to the parameterless constructor first because the Data setter checks against
		/// allowedSymbols and requiredLength, which Initialize sets.
		/// </summary>
		public Pdf1DBarcode(string data) : this()
		{
			Data = data;
		}

		/// <summary>
		/// Amount, in page units, trimmed from each drawn bar; RenderSymbol centres the trim and
		/// leaves symbol spacing unchanged.
		/// </summary>
		protected double barWidthReduction;

		public double BarWidthReduction 
		{ 
			get
			{
				return barWidthReduction;
			}
			set
			{
				barWidthReduction = value;
			}
		}

		protected bool enableCheckSum;

		public bool EnableCheckSum
		{
			get
			{
				return enableCheckSum;
			}
			set
			{
				enableCheckSum = value;
			}
		}

		protected PdfFont font;

		public PdfFont Font
		{
			get
			{
				return font;
			}
			set
			{
				font = value;
			}
		}

		protected PdfBarcodeTextPosition barcodeTextPosition;

		public PdfBarcodeTextPosition BarcodeTextPosition
		{
			get
			{
				return barcodeTextPosition;
			}
			set
			{
				barcodeTextPosition = value;
			}
		}

		protected bool showCheckSum;

		public bool ShowCheckSum
		{
			get
			{
				return showCheckSum;
			}
			set
			{
				showCheckSum = value;
			}
		}

		/// <summary>
		/// Read only by GetBarcodeSymbols; when false, start and stop symbols are left out of the
		/// encoded string.
		/// </summary>
		protected bool showStartStopCharacters;

		/// <summary>
		/// Accepted data lengths; null allows any length, otherwise ValidateData requires the
		/// length to equal one entry.
		/// </summary>
		protected int[] requiredLength;

		internal int[] RequiredLength
		{ 
			get
			{
				return requiredLength;
			}
			set
			{
				requiredLength = value;
			}
		}

		protected char startSymbol;

		internal char StartSymbol
		{
			get
			{
				return startSymbol;
			}
			set
			{
				startSymbol = value;
			}
		}

		protected char stopSymbol;

		internal char StopSymbol 
		{ 
			get
			{
				return stopSymbol;
			}
			set
			{
				stopSymbol = value;
			}
		}

		/// <summary>
		/// Gap between adjacent symbols, in modules; Render scales it by xDimension.
		/// </summary>
		protected double intercharacterGapSize;

		internal double IntercharacterGapSize 
		{ 
			get
			{
				return intercharacterGapSize;
			}
			set
			{
				intercharacterGapSize = value;
			}
		}

		protected string allowedSymbols;

		internal string AllowedSymbols
		{
			get
			{
				return allowedSymbols;
			}
			set
			{
				allowedSymbols = value;
			}
		}

		/// <summary>
		/// Maps each encodable character to its bar pattern; RenderSymbol and GetSymbolWidth look
		/// symbols up here.
		/// </summary>
		internal Dictionary<char, MivaFen.NetCore.BarcodeCharacter> symbolBars;

		internal Dictionary<char, MivaFen.NetCore.BarcodeCharacter> SymbolBars
		{
			get
			{
				return symbolBars;
			}
			set
			{
				symbolBars = value;
			}
		}

		protected override void Initialize()
		{
		}

		/// <summary>
		/// Example: 40 modules at the default xDimension gives about 34.56.
		/// </summary>
		protected override double GetActualWidth()
		{
			return GetBarcodeWidth() * xDimension;
		}

		/// <summary>
		/// Example with base defaults and a 10-point caption below: 50 + (3 + 3) × 0.864 + 10 =
		/// 65.184. Embedded and None positions add no text height.
		/// </summary>
		protected override double GetActualHeight()
		{
			double actualHeight = yDimension + (TopQuietZone + BottomQuietZone) * xDimension;

			if ((barcodeTextPosition == PdfBarcodeTextPosition.Top) || (barcodeTextPosition == PdfBarcodeTextPosition.Bottom))
			{
				if (font != null)
				{
					actualHeight += font.Size;
				}
			}

			return actualHeight;
		}

		protected internal override bool ValidateData(string rawData)
		{
			// Null or empty data is accepted without further checks.
			if ((rawData == null) || (rawData.Length == 0))
			{
				return true;
			}

			for (int i = 0; i < rawData.Length; i++)
			{
				if (allowedSymbols.IndexOf(rawData[i]) == -1)
				{
					return false;
				}
			}

			// For example, requiredLength {8, 13} accepts 8 or 13 characters and rejects 12.
			if (requiredLength != null)
			{
				for (int i = 0; i < requiredLength.Length; i++)
				{
					if (rawData.Length == requiredLength[i])
					{
						return true;
					}
				}

				return false;
			}

			return true;
		}

		protected internal override void Render()
		{
			string barcodeSymbols = GetBarcodeSymbols();

			double actualContentWidth = GetBarcodeWidth() * xDimension;
			// Nothing is drawn, not even the background, when the width is zero.
			if (actualContentWidth == 0)
			{
				return;
			}
			
			double textWidth = 0;
			double textHeight = 0;

			double height = Height;
			double width = Width;

			// actualTop is absolute, while actualLeft is an offset that RenderSymbol adds to left.
			double actualTop = Top + TopQuietZone * xDimension;
			double actualLeft = LeftQuietZone * xDimension;

			string barcodeText = GetBarcodeText();

			if (barcodeTextPosition != PdfBarcodeTextPosition.None && font != null)
			{
				textWidth = font.CalculateTextWidth(barcodeText);
				textHeight = font.Size;
			}

			// The background covers the whole box, quiet zones and caption included.
			if (backgroundColor != null)
			{
				renderer.DrawBar(left, top, width, height, backgroundColor);
			}

			// Only the top and bottom quiet zones are removed here, so this height still includes
			// the caption and later serves as the text box height.
			height -= ((TopQuietZone + BottomQuietZone) * xDimension);
			double actualHeight = height;

			if (barcodeTextPosition != PdfBarcodeTextPosition.None && font != null)
			{
				if ((barcodeTextPosition == PdfBarcodeTextPosition.Top) || (barcodeTextPosition == PdfBarcodeTextPosition.Bottom))
				{
					// Top and Bottom captions take textHeight plus one unit from the bars;
					// embedded captions leave the bars full height and are drawn over them.
					actualHeight = height - textHeight - 1;
					if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
					{
						actualTop = actualTop + textHeight + 1;
					}
				}
			}

			int size = barcodeSymbols.Length;

			for (int i = 0; i < size; i++)
			{
				double actualSymbolWidth = RenderSymbol(barcodeSymbols[i], actualLeft, actualTop, actualHeight, xDimension);
				// Advances by the symbol's full width plus one gap in page units.
				actualLeft = actualLeft + actualSymbolWidth + intercharacterGapSize * xDimension;
			}

			if (barcodeTextPosition != PdfBarcodeTextPosition.None && font != null)
			{
				// TopEmbedded aligns to the top like Top; the other positions align to the bottom.
				PdfStringVerticalAlign verticalAlign = (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom);
				renderer.DrawText(barcodeText, this.font, left, Top + TopQuietZone * xDimension,
					actualContentWidth, height, textWidth, verticalAlign, textColor, backgroundColor);
			}
		}

		internal override double RenderSymbol(char symbol, double symbolLeft, double top, double height, double barWidth)
		{
			// The dictionary indexer throws for a symbol with no pattern.
			MivaFen.NetCore.BarcodeCharacter pattern = symbolBars[symbol];
			double actualLeft = symbolLeft;
			symbolLeft = left + symbolLeft;
			if (pattern != null)
			{
				for (int i = 0; i < pattern.Bars.Length; i++)
				{
					// Even indexes are bars and odd indexes spaces, so every pattern starts with a
					// bar.
					if (i % 2 == 0)
					{
						// Example: a 1-module bar at xDimension 0.864 with reduction 0.2 is drawn
						// 0.664 wide and shifted 0.1 right; a reduction of 0.864 or more drops the
						// bar.
						if ((pattern.Bars[i] * barWidth - barWidthReduction) > 0)
						{
							renderer.DrawBar(symbolLeft + barWidthReduction / 2, top, pattern.Bars[i] * barWidth - barWidthReduction, height, barColor);
						}
					}

					// The advance uses the untrimmed width, so reduction never moves later
					// symbols.
					symbolLeft += pattern.Bars[i] * barWidth;
				}
			}

			// Returns the full pattern width in page units, whatever the reduction.
			return (symbolLeft - left - actualLeft);
		}

		internal virtual double GetSymbolWidth(char symbol)
		{
			double symbolWidth = 0;
			if (symbolBars.ContainsKey(symbol))
			{
				// Width at ratio 1, in modules; unknown symbols count as zero.
				symbolWidth = symbolBars[symbol].GetWidth(1);
			}

			return symbolWidth;
		}

		/// <summary>
		/// The result is in modules: left quiet zone, symbol widths, one gap between each pair of
		/// symbols, then right quiet zone. Three symbols with defaults add 2 + 2 + 2 modules
		/// besides the symbols.
		/// </summary>
		protected internal virtual double GetBarcodeWidth()
		{
			double width = LeftQuietZone;
			string data = GetBarcodeSymbols();
			for (int i = 0; i < data.Length; i++) {
				width += GetSymbolWidth(data[i]);
				if (i != (data.Length - 1)) {
					width += intercharacterGapSize;
				}
			}

			width += RightQuietZone;
			return width;
		}

		/// <summary>
		/// Reverse lookup for checksums: returns the character of the first entry met during
		/// enumeration whose Value matches, or (char)0 when none matches.
		/// </summary>
		protected char GetSymbolByValue(int checkValue)
		{
			foreach (KeyValuePair<char, MivaFen.NetCore.BarcodeCharacter> pair in symbolBars)
			{
				if (pair.Value.Value == checkValue)
				{
					return pair.Value.Character;
				}
			}
			
			return (char) 0;
		}

		/// <summary>
		/// Null means no checksum symbols; overrides return characters that GetBarcodeSymbols
		/// places after the data.
		/// </summary>
		protected internal virtual char[] GetCheckSumSymbols()
		{
			return null;
		}

		protected virtual string GetBarcodeSymbols()
		{
			char[] checkSumSymbols = null;
			string checkSumValues = "";

			// Checksum symbols are encoded whenever they are returned; showCheckSum only controls
			// the caption.
			checkSumSymbols = GetCheckSumSymbols();
			if (checkSumSymbols != null)
			{
				for (int i = 0; i < checkSumSymbols.Length; i++)
				{
					checkSumValues += checkSumSymbols[i];
				}
			}

			string startSymbols = ((startSymbol == (char) 0 || !showStartStopCharacters) ? "" : new string(startSymbol, 1));
			string endSymbols;
			if ((stopSymbol == (char) 0 || !showStartStopCharacters))
			{
				endSymbols = "";
			}
			else
			{
				endSymbols = new string(stopSymbol, 1);
			}
			
			// Example for the Code 11 subclass with data "123": "*" + "123" + "-" + "*".
			return (startSymbols + GetDataToEncode(data) + checkSumValues + endSymbols);
		}

		/// <summary>
		/// Checksum characters are appended to the caption only when showCheckSum is set.
		/// </summary>
		protected virtual string GetBarcodeText()
		{
			string text = data; 
			char[] checkSumSymbols = GetCheckSumSymbols();

			if (showCheckSum)
			{
				if (checkSumSymbols != null)
				{
					for (int i = 0; i < checkSumSymbols.Length; i++)
					{
						text += checkSumSymbols[i];
					}
				}
			}

			return text;
		}

		/// <summary>
		/// Hook for subclasses to transform data before encoding; the base returns it unchanged.
		/// </summary>
		protected virtual string GetDataToEncode(string originalData)
		{
			return originalData;
		}
	}	
}
