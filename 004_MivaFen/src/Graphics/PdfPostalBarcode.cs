/*
 * Draws postal barcodes whose symbols are runs of one-module bars that differ in height and
 * vertical position rather than in width. Render sizes the bars from Height minus the quiet zones
 * and the optional text line, draws each symbol through DrawSymbol, which turns every element code
 * into a bar shape, and then prints the text above or below. Initialize only enables the checksum;
 * symbolPatterns is not filled here.
 */
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    public abstract class PdfPostalBarcode : Pdf1DBarcode
    {
        public PdfPostalBarcode()
        {
        }

        public PdfPostalBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            this.enableCheckSum = true;
        }

        protected internal override void Render()
        {
            string barcodeSymbols = this.GetBarcodeSymbols();
            double barcodeWidth = this.GetBarcodeWidth();

            // When the symbols have no width, nothing is drawn, not even the background.
            if (barcodeWidth == 0)
                return;

            double textWidth = 0;
            double textHeight = 0;
            double totalHeight = this.Height;
            double barHeight = totalHeight - (this.QuietZoneModuleTop + this.QuietZoneModuleBottom) * this.xDimension;
            double totalWidth = this.Width;
            double barTop = this.top + this.QuietZoneModuleTop * this.xDimension;
            string barcodeText = this.GetBarcodeText();

            if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                textWidth = this.font.MeasureString(barcodeText);
                textHeight = this.font.Size;
                // Text takes its font size plus one unit from the bar height; for Top or
                // TopEmbedded the bars also move down by that much, otherwise the text sits below
                // them.
                barHeight = barHeight - textHeight - 1;

                if (this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                    barTop = this.top + this.QuietZoneModuleTop * this.xDimension + textHeight + 1;
            }

            // background
            if (this.backgroundColor != null)
                this.document.DrawRectangle(this.left, this.top, totalWidth, totalHeight, this.backgroundColor);

            // pos is relative to this.left, as DrawSymbol expects; each symbol is followed by
            // intercharacterGapSize modules.
            double pos = this.LeftQuietZone * this.xDimension;

            for (int i = 0; i < barcodeSymbols.Length; i++)
            {
                double charWidth = this.DrawSymbol(barcodeSymbols[i], pos, barTop, barHeight, this.xDimension);
                pos = pos + charWidth + this.intercharacterGapSize * this.xDimension;
            }

            if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                PdfStringVerticalAlign vAlign = (this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

                this.document.DrawText(barcodeText, this.font, this.left, this.top + this.QuietZoneModuleTop * this.xDimension, this.Width, totalHeight - (this.QuietZoneModuleTop + this.QuietZoneModuleBottom) * this.xDimension, textWidth, vAlign, this.textColor, this.backgroundColor);
            }
        }

        /// <summary>
        /// Element codes: 2 is full height, 1 the lower half, 3 from the top to 62.5%, 6 from 37.5%
        /// to the bottom, and 0 the middle band from 37.5% to 62.5%. Any other value draws nothing
        /// but still takes its slot. Each element is one module wide and followed by a one-module
        /// gap except the last, so n elements span 2n-1 modules: 4 elements at module width 1
        /// return 7.
        /// </summary>
        internal override double DrawSymbol(char symbol, double x, double y, double height, double moduleWidth)
        {
            // The cast through object throws InvalidCastException when the stored pattern is not a
            // PostalBarcodePattern; a null entry draws nothing and returns 0.
            PostalBarcodePattern pattern = (PostalBarcodePattern)(object)this.symbolPatterns[symbol];
            double startX = x;
            x = this.left + x;

            if (pattern != null)
            {
                for (int i = 0; i < pattern.Elements.Length; i++)
                {
                    // lower half bar
                    if (pattern.Elements[i] == 1)
                        this.document.DrawRectangle(x + this.barWidthReduction / 2, y + height / 2, moduleWidth - this.barWidthReduction, height / 2, this.barColor);

                    // full bar
                    if (pattern.Elements[i] == 2)
                        this.document.DrawRectangle(x + this.barWidthReduction / 2, y, moduleWidth - this.barWidthReduction, height, this.barColor);

                    // ascender
                    if (pattern.Elements[i] == 3)
                        this.document.DrawRectangle(x + this.barWidthReduction / 2, y, moduleWidth - this.barWidthReduction, 0.625 * height, this.barColor);

                    // tracker
                    if (pattern.Elements[i] == 0)
                        this.document.DrawRectangle(x + this.barWidthReduction / 2, y + 0.375 * height, moduleWidth - this.barWidthReduction, 0.25 * height, this.barColor);

                    // descender
                    if (pattern.Elements[i] == 6)
                        this.document.DrawRectangle(x + this.barWidthReduction / 2, y + 0.375 * height, moduleWidth - this.barWidthReduction, 0.625 * height, this.barColor);

                    x += moduleWidth;

                    if (i != pattern.Elements.Length - 1)
                        x += moduleWidth;
                }
            }

            return x - this.left - startX;
        }
    }
}
