/*
 * Draws bars that vary in height and position, as in postal codes. Render works out the bar area
 * from Height minus the quiet zones and any text, steps through the symbols from left to right,
 * and draws the text last. RenderSymbol reads each symbol's entries as fixed-width elements: the
 * code in each entry chooses which vertical band of the bar area is filled, and elements are
 * placed two modules apart.
 */
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Postal barcode standard.
    /// </summary>
    public abstract class PdfPostalBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of the PdfPostalBarcode class.
        /// </summary>
        public PdfPostalBarcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfPostalBarcode class.
        /// </summary>
        /// <param name="data"></param>
        public PdfPostalBarcode(string data)
            : base(data)
        {
        }

        #region Protected Methods

        /// <summary>
        /// Initialize.
        /// </summary>
        protected override void Initialize()
        {
            // Only the check sum flag is set here; no symbol keys or symbolBars entries are
            // assigned.
            enableCheckSum = true;
        }

        /// <summary>
        /// Renders the barcode.
        /// </summary>
        protected internal override void Render()
        {
            // Symbols are built before the width check. A zero width leaves the page untouched,
            // including the background.
            string symbols = GetBarcodeSymbols();

            if (GetBarcodeWidth() == 0)
            {
                return;
            }

            double textWidth = 0.0;
            double textHeight = 0.0;
            // Uses the Height property, not GetActualHeight, so the bars fill whatever height is
            // set.
            double height = Height;
            double barHeight = height - (TopQuietZone + BottomQuietZone) * xDimension;
            double width = Width;
            double y = top + TopQuietZone * xDimension;
            string text = GetBarcodeText();

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                textWidth = font.CalculateTextWidth(text);
                textHeight = font.Size;
                // Text takes its font size plus one unit of gap from the bars. For example, with
                // Height 30, no quiet zones and size 8, the bars are 21 tall.
                barHeight = barHeight - textHeight - 1.0;

                if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                {
                    // For top text the bars start below the top quiet zone and the text.
                    y = top + TopQuietZone * xDimension + textHeight + 1.0;
                }
            }

            if (backgroundColor != null)
            {
                renderer.DrawBar(left, top, width, height, backgroundColor);
            }

            // x is relative to left, because RenderSymbol adds left itself.
            double x = LeftQuietZone * xDimension;
            for (int i = 0; i < symbols.Length; i++)
            {
                double symbolWidth = RenderSymbol(symbols[i], x, y, barHeight, xDimension);
                // intercharacterGapSize is counted in modules, so it is scaled by xDimension like
                // the symbols.
                x = x + symbolWidth + intercharacterGapSize * xDimension;
            }

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                PdfStringVerticalAlign verticalAlign =
                    (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                        ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

                // The text box covers the whole area inside the quiet zones. The vertical
                // alignment places the text above or below the bars.
                renderer.DrawText(text, font, left, top + TopQuietZone * xDimension, Width, height - (TopQuietZone + BottomQuietZone) * xDimension,
                    textWidth, verticalAlign, textColor, backgroundColor);
            }
        }

        #endregion

        internal override double RenderSymbol(char symbol, double x, double y, double height, double moduleWidth)
        {
            // The value is cast through object, so an entry that is not a FixedWidthBarcodeCharacter throws
            // InvalidCastException.
            FixedWidthBarcodeCharacter provider = (FixedWidthBarcodeCharacter)(object)symbolBars[symbol];
            double offsetStart = x;
            x = left + x;
            if (provider != null)
            {
                int i = 0;
                while (i < provider.Bars.Length)
                {
                    // Code 1 fills the lower half of the bar area and code 2 the full height.
                    if (provider.Bars[i] == 1)
                    {
                        renderer.DrawBar(x + barWidthReduction / 2.0, y + height / 2.0, moduleWidth - barWidthReduction, height / 2.0, barColor);
                    }
                    if (provider.Bars[i] == 2)
                    {
                        renderer.DrawBar(x + barWidthReduction / 2.0, y, moduleWidth - barWidthReduction, height, barColor);
                    }
                    // Code 3 fills the top 62.5%, code 0 the band from 37.5% to 62.5%, and code 6
                    // from 37.5% down to the bottom. Any other value draws nothing but still takes
                    // up space.
                    if (provider.Bars[i] == 3)
                    {
                        renderer.DrawBar(x + barWidthReduction / 2.0, y, moduleWidth - barWidthReduction, 0.625 * height, barColor);
                    }
                    if (provider.Bars[i] == 0)
                    {
                        renderer.DrawBar(x + barWidthReduction / 2.0, y + 0.375 * height, moduleWidth - barWidthReduction, 0.25 * height, barColor);
                    }
                    if (provider.Bars[i] == 6)
                    {
                        renderer.DrawBar(x + barWidthReduction / 2.0, y + 0.375 * height, moduleWidth - barWidthReduction, 0.625 * height, barColor);
                    }
                    // Each element is one module wide and is followed by a one-module space,
                    // except after the last one, so n elements span 2n - 1 modules; for example, 5
                    // elements span 9.
                    x += moduleWidth;
                    if (i != provider.Bars.Length - 1)
                    {
                        x += moduleWidth;
                    }
                    i++;
                }
            }
            return x - left - offsetStart;
        }
    }
}
