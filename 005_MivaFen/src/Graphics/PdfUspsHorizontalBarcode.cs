/*
 * Draws a USPS barcode turned on its side. Each symbol becomes a horizontal bar yDimension long
 * and xDimension thick, and the bars are stacked downward with an equal gap after each. Width
 * comes from yDimension plus the top and bottom quiet zones, and height from the inherited
 * bar-width count. Initialize sets everything itself (quiet zones 1, module 9, bar length 72, no
 * text) instead of calling the base.
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a USPS horizontal bars barcode.
    /// </summary>
    public class PdfUspsHorizontalBarcode : Pdf1DBarcode
    {
        #region - Constructors -
        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfUspsHorizontalBarcode()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfUspsHorizontalBarcode(string data) : base(data)
        {
        }
        #endregion

        #region - PdfBarcode overrides -

        protected override void Initialize()
        {
            // Quiet zones drop from the base default of 3 to 1, which is 9 units each with
            // xDimension 9.
            QuietZones.Left = QuietZones.Right = QuietZones.Top = QuietZones.Bottom = 1;
            stopSymbol = 'E';
            barcodeTextPosition = PdfBarcodeTextPosition.None;
            allowedSymbols = "01";
            xDimension = 9;
            yDimension = 72;
            intercharacterGapSize = 0;

            rootNode['1'] = new QueueType('1', 1, new byte[] { 0x01, 0x01 });
            rootNode['E'] = new QueueType('E', 1, new byte[] { 0x01 });
        }

        protected override double GetActualWidth()
        {
            // Example with the defaults: 72 + (1 + 1) × 9 = 90. The top and bottom quiet zones
            // widen this side because the symbol is rotated.
            double width = yDimension + (TopQuietZone + BottomQuietZone) * xDimension;

            if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
            {
                if (font != null)
                {
                    width = width + font.Size;
                }
            }

            return width;
        }

        protected override double GetActualHeight()
        {
            // The inherited count of module widths becomes the vertical extent.
            return GetBarcodeWidth() * xDimension;
        }

        protected internal override void Render()
        {
            var barcodeSymbols = GetBarcodeSymbols();
            var width = GetActualWidth();

            // A zero width ends rendering before anything is drawn.
            if (width == 0)
            {
                return;
            }

            double textWidth = 0;
            double textHeight = 0;
            var height = Height;
            var actualWidth = Width;

            // xValue is the running vertical position of the next bar, starting below the top
            // quiet zone.
            var xValue = top + TopQuietZone * xDimension;

            var txt = GetBarcodeText();

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                textWidth = font.CopyPartition(txt);
                textHeight = font.Size;
            }

            if (backgroundColor != null)
            {
                renderer.Fill(left, top, actualWidth, height, backgroundColor);
            }

            // From here height excludes the quiet zones and is the area passed to text alignment.
            height = height - (QuietZones.Top + QuietZones.Bottom) * xDimension;

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
                {
                    if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
                    {
                        // Text above the bars pushes them down by the font size plus one unit.
                        xValue = xValue + textHeight + 1;
                    }
                }
            }

            double xBar = left + LeftQuietZone * xDimension;

            for (int i = 0; i < barcodeSymbols.Length; i++)
            {
                // Width and height are swapped for the bar, then the cursor moves two modules.
                // Example: top 0, quiet zone 1 and xDimension 9 put bars at 9, 27, 45 and so on.
                renderer.Fill(xBar, xValue, yDimension, xDimension, barColor);
                xValue = xValue + 2 * xDimension;
            }

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                var av = barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
                // textWidth is passed as the renderer's textHeight argument, which sets the width
                // of the backing rectangle.
                renderer.Align(txt, font, left, top + TopQuietZone * xDimension, width, height, textWidth, av, textColor, backgroundColor);
            }
        }

        protected override string GetDataToEncode(string originalData)
        {
            // Returns one '1' fewer than the input length, for example "1111" for 5 characters.
            // Empty input gives a negative width, which PadLeft rejects with
            // ArgumentOutOfRangeException.
            return "".PadLeft(originalData.Length - 1, '1');
        }
        #endregion
    }
}
