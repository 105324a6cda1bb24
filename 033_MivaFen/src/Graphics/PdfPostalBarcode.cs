using System;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a base class for the PdfPostalBarcode barcode types.
	/// </summary>
	public abstract class PdfPostalBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// Initialize a new instance of the PdfPostalBarcode class.
		/// </summary>
		public PdfPostalBarcode() : base()
		{
		}

		/// <summary>
		/// Initialize a new instance of the PdfPostalBarcode class.
		/// </summary>
		/// <param name="data">String representing the barcode data.</param>
		public PdfPostalBarcode(string data) : base(data)
		{
		}


		/// <summary>
		/// Initialize barcode field.
		/// </summary>
		protected override void Initialize()
		{
			this.enableCheckSum = true;
		}

		/// <summary>
		/// Draws barcode.
		/// </summary>
		protected internal override void Render()
		{
			string symbols = this.GetBarcodeSymbols();

			if (this.GetBarcodeWidth() == 0)
			{
				return;
			}

			double x = this.xDimension;
			double y = 0;
			double textHeight = 0;
			double h = this.Height;
			double ah = h - (this.heightToQuietZoneTop + this.heightToQuietZoneBottom) * x;
			double w = this.Width;
			double top = this.top + this.heightToQuietZoneTop * x;

			string barcodeText = GetBarcodeText();

			if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				y = this.font.GetStringWidth(barcodeText);
				textHeight = this.font.Size;
				// The extra 1 keeps a gap between the bars and the text.
				ah = ah - textHeight - 1;
				if (this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
				{
					// With text on top, bars start below the text. This replaces the quiet-zone
					// offset set above.
					top = this.top + textHeight + 1;
				}
			}

			if (this.backgroundColor != null)
			{
				this.graphics.DrawRectangle(this.left, this.top, w, h, this.backgroundColor);
			}

			double x0 = this.quietZoneLeft * x;

			int charIndex = 0;
			while (charIndex < symbols.Length)
			{
				double barWidth = this.RenderBarCode(symbols[charIndex], x0, top, ah, x);
				x0 = x0 + barWidth + this.intercharacterGapSize * x;
				charIndex++;
			}

			// draw text
			if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				PdfStringVerticalAlign align = this.barcodeTextPosition == PdfBarcodeTextPosition.Top
					|| this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

				this.graphics.RenderText(barcodeText, this.font, this.left, this.top + this.heightToQuietZoneTop * x, this.Width, h - (this.heightToQuietZoneTop + this.heightToQuietZoneBottom) * x,
					y, align, this.textColor, this.backgroundColor);
			}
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
			PostalCode pattern = (PostalCode)(object)this.filterEnabled[symbol];
			double startLeft = left;
			left += this.left;

			if (pattern != null)
			{
				for (int i = 0; i < pattern.PatternBlock.Length; i++)
				{
					// Block codes set bar height: 1 is the lower half, 2 full height, 3 the top
					// 62.5%, 0 the middle quarter and 6 the bottom 62.5%. Any other value draws
					// nothing but still advances.
					byte block = pattern.PatternBlock[i];
					if (block == 1)
					{
						this.graphics.DrawRectangle(left + this.barWidthReduction / 2, top + height / 2, elementWidth - this.barWidthReduction, height / 2, this.barColor);
					}
					if (block == 2)
					{
						this.graphics.DrawRectangle(left + this.barWidthReduction / 2, top, elementWidth - this.barWidthReduction, height, this.barColor);
					}
					if (block == 3)
					{
						this.graphics.DrawRectangle(left + this.barWidthReduction / 2, top, elementWidth - this.barWidthReduction, 0.625 * height, this.barColor);
					}
					if (block == 0)
					{
						this.graphics.DrawRectangle(left + this.barWidthReduction / 2, top + 0.375 * height, elementWidth - this.barWidthReduction, 0.25 * height, this.barColor);
					}
					if (block == 6)
					{
						this.graphics.DrawRectangle(left + this.barWidthReduction / 2, top + 0.375 * height, elementWidth - this.barWidthReduction, 0.625 * height, this.barColor);
					}

					left += elementWidth;
					// Each bar is followed by a one-element space, except the last one in the
					// symbol.
					if (i != pattern.PatternBlock.Length - 1)
					{
						left += elementWidth;
					}
				}
			}

			return left - this.left - startLeft;
		}
	}
}
