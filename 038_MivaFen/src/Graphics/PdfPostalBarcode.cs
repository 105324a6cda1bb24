/*
 * Draws four-state postal barcodes in which each pattern entry is a one-module bar whose value
 * selects its vertical extent. Render sizes the bar area from Height minus the quiet zones and an
 * optional text line, walks the symbols from GetBarcodeSymbols through RenderSymbol, and prints
 * the whole barcode text above or below the bars.
 */
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary> Represents a postal barcode.
	/// </summary>
	public abstract class PdfPostalBarcode : Pdf1DBarcode
	{
		/// <summary> Initializes a new instance of the <see cref="PdfPostalBarcode"/> class.
		/// </summary>
		public PdfPostalBarcode()
		{
		}

		/// <summary> Initializes a new instance of the <see cref="PdfPostalBarcode"/> class with specified barcode data.
		/// </summary>
		/// <param name="data">The text to convert to barcode.</param>
		public PdfPostalBarcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Only turns on checksums; no symbols are defined here.
		/// </summary>
		protected override void Initialize()
		{
			enableCheckSum = true;
		}

		protected internal override void Render()
		{
			string barcodeSymbols = GetBarcodeSymbols();

			if (GetBarcodeWidth() == 0)
				return;

			double textSize = 0;
			double textHeight = 0;
			double height = this.Height;
			double barHeight = height - (quietZoneTopSize + quietZoneBottomSize) * xDimension;
			double realWidth = this.Width;
			double barTop = this.top + quietZoneTopSize * xDimension;
			string barcodeData;

			barcodeData = GetBarcodeText();
			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				textSize = font.GetTextWidth(barcodeData);
				textHeight = font.Size;
				// Text takes one font size plus one point of spacing from the bar height; for top
				// positions the bars move down by the same amount.
				barHeight = barHeight - textHeight - 1;
				if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
					barTop = this.top + quietZoneTopSize * xDimension + textHeight + 1;
			}

			if (backgroundColor != null)
				graphics.DrawRectangle(left, this.top, realWidth, height, backgroundColor);

			double barX = quietZoneLeftSize * xDimension;
			// Each symbol's advance is followed by the inter-character gap in modules.
			for (int i = 0; i < barcodeSymbols.Length; i++)
			{
				double barWidth = RenderSymbol(barcodeSymbols[i], barX, barTop, barHeight, xDimension);
				barX += barWidth + intercharacterGapSize * xDimension;
			}

			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				PdfStringVerticalAlign align = barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
				graphics.DrawText(barcodeData, font, left, this.top + quietZoneTopSize * xDimension, Width, height - (quietZoneTopSize + quietZoneBottomSize) * xDimension,
					textSize, align, textColor, backgroundColor);
			}
		}

		/// <summary>
		/// Each entry is drawn one module wide and followed by a one-module space except after the
		/// last, so a four-entry pattern advances seven modules. Value 2 is full height, 1 the
		/// lower half, 3 the top five-eighths, 0 the middle quarter, and 6 runs from three-eighths
		/// down to the bottom; other values draw nothing but still advance.
		/// </summary>
		internal override double RenderSymbol(char symbol, double x, double y, double height, double xDimension)
		{
			// The cast requires the entry to be a BarcodeSymbol4State; a null entry leaves the
			// symbol blank with zero advance.
			BarcodeSymbol4State barPattern = (BarcodeSymbol4State)symbolTable[symbol];
			double oldX = x;
			x += left;

			if (barPattern != null)
			{
				for (int i = 0; i < barPattern.Pattern.Length; i++)
				{
					if (barPattern.Pattern[i] == 1)
						graphics.DrawRectangle(x + barWidthReduction / 2, y + height / 2, xDimension - barWidthReduction, height / 2, barColor);
					if (barPattern.Pattern[i] == 2)
						graphics.DrawRectangle(x + barWidthReduction / 2, y, xDimension - barWidthReduction, height, barColor);
					if (barPattern.Pattern[i] == 3)
						graphics.DrawRectangle(x + barWidthReduction / 2, y, xDimension - barWidthReduction, height * 5.0 / 8.0, barColor);
					if (barPattern.Pattern[i] == 0)
						graphics.DrawRectangle(x + barWidthReduction / 2, y + height * 3.0 / 8.0, xDimension - barWidthReduction, height / 4, barColor);
					if (barPattern.Pattern[i] == 6)
						graphics.DrawRectangle(x + barWidthReduction / 2, y + height * 3.0 / 8.0, xDimension - barWidthReduction, height * 5.0 / 8.0, barColor);

					x += xDimension;
					if (i != barPattern.Pattern.Length - 1)
						x += xDimension;
				}
			}

			return x - left - oldX;
		}
	}
}
