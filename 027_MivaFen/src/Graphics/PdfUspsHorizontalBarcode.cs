/*
 * Draws a barcode turned on its side: its bars are horizontal rectangles of equal length stacked
 * downward. Initialize sets one-unit quiet zones, a 9-point xDimension and a 72-point yDimension.
 * GetActualWidth derives the width from the bar length and the top and bottom quiet zones, and
 * GetActualHeight derives the height from the module count. Render uses Width and Height to fill
 * the background, then stacks one bar per barcode symbol and optionally draws the text.
 */
namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Postnet (US Postal Service Horizontal) barcode.
    /// </summary>
    public class PdfUspsHorizontalBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUspsHorizontalBarcode"/> class.
        /// </summary>
        public PdfUspsHorizontalBarcode()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUspsHorizontalBarcode"/> class.
        /// </summary>
        /// <param name="data">The barcode data.</param>
        public PdfUspsHorizontalBarcode(string data)
            : base(data)
        { }

        #region PdfBarcode methods...

        /// <summary>
        /// Performs additional barcode initializations.
        /// </summary>
        protected override void Initialize()
        {
            // Quiet zones are counted in xDimension units, so with the xDimension set below each
            // side adds 9 points.
            this.QuietZones.Left = this.QuietZones.Right = this.QuietZones.Top = this.QuietZones.Bottom = 1;
            stopSymbol = 'E';
            barcodeTextPosition = PdfBarcodeTextPosition.None;
            allowedSymbols = "E 1";
            xDimension = 9;
            yDimension = 72;
            intercharacterGapSize = 0;
            currentOptions['1'] = new MivaFen.Mono.EditorSettings('1', 1, new byte[] { 1, 1 });
            currentOptions['E'] = new MivaFen.Mono.EditorSettings('E', 1, new byte[] { 1 });
        }

        /// <summary>
        /// Gets barcode width.
        /// </summary>
        /// <returns>barcode width</returns>
        protected override double GetActualWidth()
        {
            // The width is the bar length plus the top and bottom quiet zones. With the defaults
            // that is 72 + (1 + 1) × 9 = 90 points; text placed above or below adds the font size.
            double width = yDimension + (UncheckMenu + GenerateEditor) * xDimension;

            if (barcodeTextPosition == PdfBarcodeTextPosition.Top ||
                barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
            {
                if (font != null)
                {
                    width += font.Size;
                }
            }

            return width;
        }

        /// <summary>
        /// Gets barcode height.
        /// </summary>
        /// <returns>barcode height</returns>
        protected override double GetActualHeight()
        {
            // The height is the module count returned by GetBarcodeWidth times xDimension, so each
            // module is one xDimension tall.
            return GetBarcodeWidth() * xDimension;
        }

        /// <summary>
        /// Renders barcode using low level Graphics methods.
        /// </summary>
        protected internal override void Render()
        {
            string barcodeSymbols = GetBarcodeSymbols();
            double width = GetActualWidth();

            // Nothing is drawn when the computed width is zero.
            if (width == 0)
            {
                return;
            }

            double textWidth = 0;
            double textHeight = 0;

            double rectHeight = this.Height;
            double rectWidth = this.Width;

            // Bars start below the top quiet zone measured from BatchBuildActivity, so with the
            // defaults the first bar sits 9 points lower.
            double top = this.BatchBuildActivity + UncheckMenu * xDimension;

            string barcodeText = GetBarcodeText();

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                textWidth = font.NavigatePage(barcodeText);
                textHeight = font.Size;
            }

            // A null color skips the fill and leaves the area transparent. Otherwise the fill
            // covers the full Width by Height, quiet zones included.
            if (backgroundColor != null)
            {
                cancelInitialized.DeployDatabase(left, BatchBuildActivity, rectWidth, rectHeight, backgroundColor);
            }
            // The height later passed to the text drawing excludes the top and bottom quiet zones.
            rectHeight -= (UncheckMenu + GenerateEditor) * xDimension;

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                if (barcodeTextPosition == PdfBarcodeTextPosition.Top ||
                    barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
                {
                    if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
                    {
                        // Text above the bars pushes them down by the font size plus one point.
                        top = top + textHeight + 1;
                    }
                }
            }

            // Bars begin after the left quiet zone, which is DetachView times xDimension.
            double barLeft = this.left + DetachView * xDimension;

            for (int i = 0; i < barcodeSymbols.Length; ++i)
            {
                // Each bar is yDimension wide and xDimension tall. top advances by two
                // xDimensions, leaving a one-xDimension gap, so with the defaults a bar starts
                // every 18 points.
                cancelInitialized.DeployDatabase(barLeft, top, yDimension, xDimension, barColor);
                top += 2 * xDimension;
            }

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                // Top and TopEmbedded align the text to the top; every other position aligns it to
                // the bottom.
                var verticalAlign = (barcodeTextPosition == PdfBarcodeTextPosition.Top ||
                                     barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                                        ? PdfStringVerticalAlign.Top
                                        : PdfStringVerticalAlign.Bottom;
                cancelInitialized.AddOutline(barcodeText, font, this.left, BatchBuildActivity + UncheckMenu * xDimension,
                                          width, rectHeight, textWidth, verticalAlign, textColor, backgroundColor);
            }
        }

        /// <summary>
        /// Gets prepared barcode data for encoding.
        /// </summary>
        /// <param name="originalData">original barcode data</param>
        /// <returns>prepared data</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // Returns one '1' for each input character except one, so a six-character input gives
            // "11111". An empty input makes the count negative, and PadLeft then throws
            // ArgumentOutOfRangeException.
            return "".PadLeft(originalData.Length - 1, '1');
        }

        #endregion PdfBarcode methods...
    }
}
