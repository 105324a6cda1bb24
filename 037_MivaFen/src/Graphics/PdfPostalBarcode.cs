/*
 * Draws postal-style barcodes whose symbols are columns of vertical bars that differ in height and
 * vertical position rather than in width. Render works out the bar band from the margins and the
 * optional text line, paints the background, then calls DrawSymbol for each symbol from left to
 * right and draws the text last. DrawSymbol casts every symbolPatterns entry it looks up to
 * PostalBarcodeSymbol, so patterns registered for these barcodes must be of that type.
 */
using MivaFen.Wpf;

namespace MivaFen.Graphics;

/// <summary>
/// Represents base class for POSTNET, PLANET, RM4SCC, Australian Post barcodes.
/// </summary>
public abstract class PdfPostalBarcode : Pdf1DBarcode {

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the PdfPostalBarcode class.
    /// </summary>
    public PdfPostalBarcode() {
    }

    /// <summary>
    /// Initializes a new instance of the PdfPostalBarcode class with the specified data.
    /// </summary>
    /// <param name="data">A System.String value that represents the data to be encoded.</param>
    public PdfPostalBarcode(string data) : base(data) {
    }

    #endregion

    /// <summary>
    /// Only the checksum is switched on here; base.Initialize is not called.
    /// </summary>
    protected override void Initialize() {
        enableCheckSum = true;
    }

    /// <summary>
    /// Bar height is Height minus both margins, and minus the font size plus 1 when text is shown.
    /// For example, Height 50, margins 2 and 2, xDimension 1 and font size 10 give barH = 50 - 4 -
    /// 10 - 1 = 35.
    /// </summary>
    protected internal override void Render() {
        string barcodeSymbols = GetBarcodeSymbols();

        // Nothing is drawn when the computed width is zero, even though the symbols have already
        // been built.
        if (GetBarcodeWidth() == 0) {
            return;
        }

        double textWidth = 0;
        double textHeight = 0;
        double barcodeHeight = Height;
        double barH = barcodeHeight - (topMargin + bottomMargin) * xDimension;
        double barW = Width;
        double barY = top + topMargin * xDimension;

        string text = GetBarcodeText();

        if (barcodeTextPosition != PdfBarcodeTextPosition.None) {
            textWidth = font.GetTextWidth(text);
            textHeight = font.Size;
            barH = barH - textHeight - 1;

            if ((barcodeTextPosition == PdfBarcodeTextPosition.Top) || (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)) {
                // With text on top, the bars start one unit below the text line, measured from
                // top.
                barY = top + textHeight + 1;
            }
        }

        if (backgroundColor != null) {

            page.DrawRectangle(left, top, barW, barcodeHeight, backgroundColor);
        }

        // The x position is kept relative to left, because DrawSymbol adds left itself.
        double currentX = leftMargin * xDimension;

        for (int i = 0; i < barcodeSymbols.Length; i++) {
            double barWidth = DrawSymbol(barcodeSymbols[i], currentX, barY, barH, xDimension);
            // Each step advances by the width the symbol actually drew plus the intercharacter
            // gap.
            currentX += barWidth + intercharacterGapSize * xDimension;
        }

        if (barcodeTextPosition != PdfBarcodeTextPosition.None) {
            PdfStringVerticalAlign verticalAlignment = ((barcodeTextPosition == PdfBarcodeTextPosition.Top) || (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)) ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
            // The text is drawn after the bars, inside the area between the margins, and aligned
            // to its top or bottom edge.
            page.DrawString(text, font, left, top + topMargin * xDimension, Width, barcodeHeight - (topMargin + bottomMargin) * xDimension, textWidth, verticalAlignment, textColor, backgroundColor);
        }
    }

    /// <summary>
    /// Each bar code selects a band of drawingHeight: 1 is the lower half, 2 is full height, 3 is
    /// the top 5/8, 0 is the middle quarter from 3/8 to 5/8, and 6 runs from 3/8 to the bottom. Any
    /// other code leaves a blank slot of the same width.
    /// </summary>
    internal override double DrawSymbol(char symbol, double startDrawingX, double startDrawingY, double drawingHeight, double minBarWidth) {
        // When no pattern is found, nothing is drawn and the method returns 0.
        PostalBarcodeSymbol symbolVertical = (PostalBarcodeSymbol)symbolPatterns[symbol];
        double startX = startDrawingX;
        startDrawingX = left + startDrawingX;

        if (symbolVertical != null) {
            for (int i = 0; i < symbolVertical.Bars.Length; i++) {

                if (symbolVertical.Bars[i] == 1) {
                    // Every bar is narrowed by barWidthReduction and centred in its slot.
                    page.DrawRectangle(
                        startDrawingX + barWidthReduction / 2,
                        startDrawingY + drawingHeight / 2,
                        minBarWidth - barWidthReduction,
                        (double)drawingHeight / 2,
                        barColor);
                }
                else if (symbolVertical.Bars[i] == 2) {
                    page.DrawRectangle(
                        startDrawingX + barWidthReduction / 2,
                        startDrawingY,
                        minBarWidth - barWidthReduction,
                        drawingHeight,
                        barColor);
                }
                else if (symbolVertical.Bars[i] == 3) {
                    page.DrawRectangle(
                        startDrawingX + barWidthReduction / 2,
                        startDrawingY,
                        minBarWidth - barWidthReduction,
                        5 * (double)drawingHeight / 8,
                        barColor);
                }
                else if (symbolVertical.Bars[i] == 0) {
                    page.DrawRectangle(
                        startDrawingX + barWidthReduction / 2,
                        startDrawingY + 3 * (double)drawingHeight / 8,
                        minBarWidth - barWidthReduction,
                        (double)drawingHeight / 4,
                        barColor);
                }
                else if (symbolVertical.Bars[i] == 6) {
                    page.DrawRectangle(
                        startDrawingX + barWidthReduction / 2,
                        startDrawingY + 3 * (double)drawingHeight / 8,
                        minBarWidth - barWidthReduction,
                        5 * (double)drawingHeight / 8,
                        barColor);
                }

                // Every bar is followed by a space as wide as itself, except the last, so a symbol
                // with n bars spans (2n - 1) * minBarWidth; five bars at width 1 span 9.
                startDrawingX += minBarWidth;
                if (i != symbolVertical.Bars.Length - 1) {
                    startDrawingX += minBarWidth;
                }
            }
        }

        // The method returns only the width this symbol used, with the left offset and the
        // starting x removed.
        return startDrawingX - left - startX;
    }
}
