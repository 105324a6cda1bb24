using MivaFen.Mono;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Draws height-modulated postal codes: each symbol is a run of fixed-width bars whose height
	/// and offset come from its band codes.
	/// </summary>
	public abstract class PdfPostalBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPostalBarcode"/> class.
		/// </summary>
		public PdfPostalBarcode() : base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPostalBarcode"/> class.
		/// </summary>
		/// <param name="data">The data.</param>
		public PdfPostalBarcode(string data) : base(data) { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		protected override void Initialize()
		{
			this.enableCheckSum = true;
		}


		/// <summary>
		/// Renders the barcode.
		/// </summary>
		protected internal override void Render()
		{
			string barcodeSymbols = this.GetBarcodeSymbols();

			if (this.GetBarcodeWidth() == 0)
			{
				return;
			}

			double heightText = 0;
			double textSize = 0;

			// total height
			double height = this.Height;
			double activeBarHeight = height - (this.quietZoneTop + this.quietZoneBottom) * this.xDimension;
			// total width
			double width = this.Width;

			double currentY = this.top + this.quietZoneTop * this.xDimension;

			string barcodeText = this.GetBarcodeText();
			if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				heightText = this.font.NavigatePage(barcodeText);
				textSize = this.font.Size;

				// The extra 1 leaves a small gap between the bars and the text.
				activeBarHeight = activeBarHeight - textSize - 1;

				//text nahore
				if (this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
				{
					// With top text the bars start below it. This value is offset by
					// quietZoneTop, like the default.
					currentY = this.top + this.quietZoneTop * this.xDimension + textSize + 1;
				}
			}

			if (this.backgroundColor != null)
			{
				g.RenderOutline(this.left, this.top, width, height, this.backgroundColor);
			}

			// drawing begins
			double currentX = this.quietZoneLeft * this.xDimension;

			for (int i = 0; i < barcodeSymbols.Length; i++)
			{
				double charWidth = this.RenderComponent(barcodeSymbols[i], currentX, currentY, activeBarHeight, this.xDimension);
				currentX += charWidth + this.intercharacterGapSize * this.xDimension;
			}

			if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				PdfStringVerticalAlign verticalAlign = (this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

				g.RenderText(barcodeText, this.font, this.left, this.top + this.quietZoneTop * this.xDimension, this.Width, height - (this.quietZoneTop + this.quietZoneBottom) * this.xDimension, heightText, verticalAlign, this.textColor, this.backgroundColor);
			}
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
			PdfIntelligentMailComponent band = (PdfIntelligentMailComponent)this.currentOptions[ch];
			double sl = left;
			left = this.left + left;

			if (band != null)
			{
				// pozice výkresu
				for (int i = 0; i < band.band.Length; i++)
				{
					// Band codes: 1 lower half, 2 full height, 3 top 5/8, 0 middle quarter, 6
					// bottom 5/8.
					if (band.band[i] == 1)
					{
						g.RenderOutline(left + this.barWidthReduction / 2, top + (height / 2), scale - this.barWidthReduction, (height / 2), this.barColor);
					}

					if (band.band[i] == 2)
					{
						g.RenderOutline(left + this.barWidthReduction / 2, top, scale - this.barWidthReduction, height, this.barColor);
					}

					if (band.band[i] == 3)
					{
						g.RenderOutline(left + this.barWidthReduction / 2, top, scale - this.barWidthReduction, (height * 5) / 8, this.barColor);
					}

					if (band.band[i] == 0)
					{
						g.RenderOutline(left + this.barWidthReduction / 2, top + (height * 3) / 8, scale - this.barWidthReduction, (height) / 4, this.barColor);
					}

					if (band.band[i] == 6)
					{
						g.RenderOutline(left + this.barWidthReduction / 2, top + (height * 3) / 8, scale - this.barWidthReduction, (height * 5) / 8, this.barColor);
					}

					left += scale;

					// pokud toto není poslední oblast, tak posun o další scale do prázdna
					if (i != band.band.Length - 1)
					{
						left += scale;
					}
				}
			}
			return left - this.left - sl;
		}

	}

}
