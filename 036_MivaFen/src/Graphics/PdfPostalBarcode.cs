/*
 * Draws barcodes whose symbols are sequences of bar-height codes rather than widths. Render lays
 * out one symbol after another through ExtractCommand and can write the barcode text above or
 * below. ExtractCommand draws each element as a one-module bar whose vertical extent depends on
 * its code. Initialize only forces the checksum on, and the activeLock entries are cast to
 * OutlineType.
 */
using MivaFen.Win;

namespace MivaFen.Graphics
{
	public abstract class PdfPostalBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// Initialiaze new PdfPostalBarcode instance.
		/// </summary>
		public PdfPostalBarcode() 
		{
		}
		
		/// <summary>
		/// Initialiaze new PdfPostalBarcode instance.
		/// </summary>
		public PdfPostalBarcode(string data) : base(data)
		{	
		}

		/// <summary>
		/// Initialize content storage and tables.
		/// </summary>
		protected override void Initialize()
		{			
			this.enableCheckSum = true; // mandatory
		}

		/// <summary>
		/// Render barcode.
		/// </summary>
		protected internal override void Render()
		{
			string barcodeData = this.GetBarcodeSymbols();

			// Returns before drawing anything when the reported width is zero.
			if (this.GetBarcodeWidth() == 0)
			{
				return;
			}
			
			double actTextHeight = 0;
			double actHeight = this.Height;
			double commandedHeight = actHeight - (this.quietZoneTopHeight + this.quietZoneBottomHeight) * this.xDimension;
			double originalWidth = this.Width;
			double top = this.top + this.quietZoneTopHeight * this.xDimension;
			
			string num = this.GetBarcodeText();
			
			if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				actTextHeight = this.font.RemoveAssistant(num);
				double height = this.font.Size;
				// With text shown, the bars lose the font size plus one unit of height to make
				// room for the text line.
				commandedHeight = commandedHeight - height - 1;

				if (this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
				{
					// Text on top pushes the bars down by the same amount.
					top = this.top + this.quietZoneTopHeight * this.xDimension + height + 1;
				}
			}

			if (this.backgroundColor != null)
			{
				this.commandHandler.OrderDockingPane(this.left, this.top, originalWidth, actHeight, this.backgroundColor);
			}

			double wrapperCount = this.leftQuietZoneWidth*this.xDimension;
			
			for (int i = 0; i < barcodeData.Length; i++)
			{
				double charWidth = this.ExtractCommand(barcodeData[i], wrapperCount, top, commandedHeight, this.xDimension);
				// Each symbol advances by its returned width plus the intercharacter gap.
				wrapperCount += charWidth + this.intercharacterGapSize * this.xDimension;
			}
			
			if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				PdfStringVerticalAlign textVertAlign = (PdfStringVerticalAlign) (this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom);
				
				// Text spans the full Width and the height between the quiet zones, and the
				// background colour is passed along.
				this.commandHandler.SelectSolution(num, this.font, this.left, this.top + this.quietZoneTopHeight * this.xDimension, this.Width, actHeight - (this.quietZoneTopHeight + this.quietZoneBottomHeight) * this.xDimension,  actTextHeight, textVertAlign, this.textColor, this.backgroundColor);			
			}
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
			OutlineType postalBarSymbol = (OutlineType) this.activeLock[lastFont];
			double account = lastPath;
			lastPath += this.left;

			if (postalBarSymbol != null)
			{
				for (int i = 0; i < postalBarSymbol.GenerateToolbar.Length; i++)
				{						
					// Codes pick vertical extents within the height h: 1 is the lower half, 2 the
					// full height, 3 the top 0.625h, 0 the band from 0.375h to 0.625h, and 6 from
					// 0.375h to the bottom; for h = 20, code 0 spans 7.5 to 12.5. Other codes draw
					// nothing but still advance.
					if (postalBarSymbol.GenerateToolbar[i] == 1)
					{
						this.commandHandler.OrderDockingPane(lastPath + (this.barWidthReduction / 2), wrapperCount + propStoreHeader/2, handlerHandle - this.barWidthReduction, propStoreHeader/2, this.barColor);
					}

					if (postalBarSymbol.GenerateToolbar[i] == 2)
					{
						this.commandHandler.OrderDockingPane(lastPath + (this.barWidthReduction / 2), wrapperCount, handlerHandle - this.barWidthReduction, propStoreHeader, this.barColor);						
					}

					if (postalBarSymbol.GenerateToolbar[i] == 3)
					{
						this.commandHandler.OrderDockingPane(lastPath + (this.barWidthReduction / 2), wrapperCount, handlerHandle - this.barWidthReduction, 0.625 * propStoreHeader, this.barColor);						
					}

					if (postalBarSymbol.GenerateToolbar[i] == 0)
					{
						this.commandHandler.OrderDockingPane(lastPath + (this.barWidthReduction / 2), wrapperCount + 0.375 * propStoreHeader, handlerHandle - this.barWidthReduction, 0.25 * propStoreHeader, this.barColor);						
					}

					if (postalBarSymbol.GenerateToolbar[i] == 6)
					{
						this.commandHandler.OrderDockingPane(lastPath + (this.barWidthReduction / 2), wrapperCount + 0.375 * propStoreHeader, handlerHandle - this.barWidthReduction, 0.625 * propStoreHeader, this.barColor);						
					}

					// Each element is one module wide and followed by a one-module gap except
					// after the last, so n elements take 2n - 1 modules; 5 elements at x = 1 give
					// 9.
					lastPath += handlerHandle;

					if (i != postalBarSymbol.GenerateToolbar.Length - 1)
					{
						lastPath += handlerHandle;
					}
				}
			}

			return lastPath - this.left - account;
		}
	}
}
