/*
 * Draws a barcode whose bars lie horizontally and stack downwards, so the two dimensions swap
 * roles. Width comes from yDimension, the bar length, plus quiet zones, and height comes from
 * GetBarcodeWidth times xDimension. Render places one strip per symbol with a pitch of two bar
 * thicknesses, and GetDataToEncode turns the input into a run of '1' symbols one shorter than the
 * input.
 */
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Horizontal Postnet barcode.
    /// </summary>
    public class PdfUspsHorizontalBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Creates new instance of Horizontal barcode.
        /// </summary>
        public PdfUspsHorizontalBarcode() : base() { }

        /// <summary>
        /// Creates new instance of Horizontal barcode and sets barcode text.
        /// </summary>
        /// <param name="data"></param>
        public PdfUspsHorizontalBarcode(string data) : base(data) { }

        /// <summary>
        /// Initializes barcode.
        /// </summary>
        protected override void Initialize()
        {
            QuietZones.Left = QuietZones.Right = QuietZones.Top = QuietZones.Bottom = 1;
            stopSymbol = 'E';
            barcodeTextPosition = PdfBarcodeTextPosition.None;
            allowedSymbols = "1";
            // Bars are 9 units thick and 72 long.
            xDimension = 9;
            yDimension = 72;
            intercharacterGapSize = 0;

            filterEnabled['1'] = new PaneConverter('1', 1, new byte[] { 1, 1 });
            filterEnabled['E'] = new PaneConverter('E', 1, new byte[] { 1 });
        }

        protected override double GetActualWidth()
        {
            // With UncheckSymbol and RegisterOutline both 1, the width is 72 + (1 + 1) * 9 = 90;
            // only a Top or Bottom label adds the font size.
            double actualWidth = yDimension + (UncheckSymbol + RegisterOutline) * xDimension;
            if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
            {
                if (font != null)
                {
                    actualWidth += font.Size;
                }
            }

            return actualWidth;
        }

        protected override double GetActualHeight()
        {
            // Height grows with the symbol count because each symbol is drawn as a row rather than
            // a column.
            return GetBarcodeWidth() * xDimension;
        }

        /// <summary>
        /// Renders barcode.
        /// </summary>
        protected internal override void Render()
        {
            string barcodeSymbols = GetBarcodeSymbols();
            double actualWidth = GetActualWidth();

            // A zero width returns before anything is drawn, including the background.
            if (actualWidth == 0)
            {
                return;
            }

            double textHeight = 0;
            double textSpace = 0;

            double barcodeHeight = Height;
            double barcodeWidth = Width;
            double barTop = syncObjectInstance + UncheckSymbol * xDimension;
            string barcodeText = GetBarcodeText();

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                textHeight = font.DisconnectBookmark(barcodeText);
                textSpace = font.Size;
            }

            if (backgroundColor != null)
            {
                firstCancel.ToggleView(left, syncObjectInstance, barcodeWidth, barcodeHeight, backgroundColor);
            }

            barcodeHeight -= (UncheckSymbol + RegisterOutline) * xDimension;

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
                {
                    // A top label moves the bars down by the font size plus one unit so they clear
                    // the text.
                    barTop += textSpace + 1;
                }
            }

            double barLeft = left + ProcessTreeNode * xDimension;

            for (int i = 0; i < barcodeSymbols.Length; i++)
            {
                // Each strip is yDimension wide and xDimension tall, and the next one starts 2 *
                // xDimension lower, leaving a one-bar gap; with the defaults, strips start at
                // offsets 0, 18 and 36.
                firstCancel.ToggleView(barLeft, barTop, yDimension, xDimension, barColor);
                barTop += 2 * xDimension;
            }

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                // Top and TopEmbedded align the label to the top; every other position aligns it
                // to the bottom.
                PdfStringVerticalAlign verticalAlign = barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ?
                    PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
                firstCancel.CloseConnection(barcodeText, font, left, syncObjectInstance + UncheckSymbol * xDimension, actualWidth, barcodeHeight, textHeight, verticalAlign, textColor, backgroundColor);
            }
        }

        protected override string GetDataToEncode(string originalData)
        {
            // Returns one '1' fewer than the input length, so "1111" gives "111"; an empty input
            // passes -1 to PadLeft, which throws ArgumentOutOfRangeException.
            return "".PadLeft(originalData.Length - 1, '1');
        }
    }
}
