/*
 * Draws postal barcodes whose pattern entries select bar shapes rather than widths. Render sizes
 * the bar area from Height, sets aside one text height plus 1 when text is shown, and fills the
 * background. It then calls DrawBar for each symbol from GetBarcodeSymbols, adding
 * intercharacterGapSize modules between symbols, and finally writes GetBarcodeText over the area.
 */
namespace MivaFen.Graphics
{
    using MivaFen.Xamarin.iOS;

    /// <summary>
    /// Defines a base class for all postal barcode types.
    /// </summary>
    public abstract class PdfPostalBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPostalBarcode"/> class.
        /// </summary>
        public PdfPostalBarcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPostalBarcode"/> class.
        /// </summary>
        /// <param name="data">The text value to be represented by the barcode.</param>
        public PdfPostalBarcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Turns checksum generation on; no patterns are added here.
        /// </summary>
        protected override void Initialize()
        {
            enableCheckSum = true;
        }

        protected internal override void Render()
        {
            string barcodeText = this.GetBarcodeSymbols();

            // Nothing, not even the background, is drawn when GetBarcodeWidth is 0.
            if (this.GetBarcodeWidth() == 0)
            {
                return;
            }

            double textWidth = 0;

            double textHeight = 0;

            double barHeight = Height;

            double actualHeight = barHeight - ((this.barcodeTopWhiteSpace + this.barcodeBottomWhiteSpace) * xDimension);

            double actualWidth = this.Width;

            double actualBarTop = this.top + this.barcodeTopWhiteSpace * xDimension;

            string barText = GetBarcodeText();

            if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                textWidth = font.CopyPartition(barText);
                textHeight = font.Size;

                // Shrinks the bars by the text height plus 1 so the text fits; with Top or
                // TopEmbedded, the bars start textHeight + 1 below this.top.
                actualHeight = actualHeight - textHeight - 1;

                if ((this.barcodeTextPosition == PdfBarcodeTextPosition.Top) ||
                    (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded))
                {
                    actualBarTop = this.top + textHeight + 1;
                }
            }

            if (this.backgroundColor != null)
            {
                this.rootWrapper.DrawRectangle(this.left, this.top, actualWidth, barHeight, this.backgroundColor);
            }

            // position is relative to this.left; DrawBar adds it back.
            double position = this.LeftMargin * xDimension;

            for (int i = 0; i < barcodeText.Length; i++)
            {
                double barWidth = DrawBar(barcodeText[i], position, actualBarTop, actualHeight, xDimension);

                position = position + barWidth + intercharacterGapSize * xDimension;
            }

            if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                PdfStringVerticalAlign verticalAlign = (this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) ?
                    PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

                // The text is aligned at the top or bottom edge of the whole area without top and
                // bottom white space.
                this.rootWrapper.WriteText(barText, this.font,
                    this.left, this.top + this.barcodeTopWhiteSpace * xDimension, this.Width, barHeight - ((this.barcodeTopWhiteSpace + this.barcodeBottomWhiteSpace) * xDimension),
                    textWidth, verticalAlign, this.textColor, this.backgroundColor);
            }
        }

        /// <summary>
        /// Each entry is a shape code: 1 is the lower half, 2 full height, 3 the top 62.5%, 0 a 25%
        /// band starting 37.5% down, and 6 the bottom 62.5%. Each entry is one module wide, with
        /// one module of space after all but the last, so n entries return (2n - 1) modules; for
        /// example, 5 entries give 9 * xDimension. Other codes draw nothing but still advance.
        /// </summary>
        internal override double DrawBar(char nodeValue, double left, double top, double height, double xDimension)
        {
            QueueType node = rootNode[nodeValue];

            double x = left; // start pos

            left = this.left + left;

            if (node != null)
            {
                for (int i = 0; i < node.Widths.Length; i++)
                {
                    if (node.Widths[i] == 1) // lower half
                    {
                        rootWrapper.DrawRectangle(left + (this.barWidthReduction / 2), top + (height / 2), xDimension - barWidthReduction, height / 2, this.barColor);
                    }

                    if (node.Widths[i] == 2) // full
                    {
                        rootWrapper.DrawRectangle(left + (this.barWidthReduction / 2), top, xDimension - barWidthReduction, height, this.barColor);
                    }

                    if (node.Widths[i] == 3) // ascender
                    {
                        rootWrapper.DrawRectangle(left + (this.barWidthReduction / 2), top, xDimension - barWidthReduction, 0.625 * height, this.barColor);
                    }

                    if (node.Widths[i] == 0) // tracker
                    {
                        rootWrapper.DrawRectangle(left + (this.barWidthReduction / 2), top + (0.375 * height), xDimension - barWidthReduction, 0.25 * height, this.barColor);
                    }

                    if (node.Widths[i] == 6) // descender
                    {
                        rootWrapper.DrawRectangle(left + (this.barWidthReduction / 2), top + (0.375 * height), xDimension - barWidthReduction, 0.625 * height, this.barColor);
                    }

                    left = left + xDimension;

                    if (i != node.Widths.Length - 1)
                    {
                        left = left + xDimension;
                    }
                }
            }

            return left - this.left - x; // actual draw end pos - start pos.
        }
    }
}
