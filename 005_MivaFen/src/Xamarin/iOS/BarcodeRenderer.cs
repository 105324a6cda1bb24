/*
 * Wraps a PdfGraphics surface, held in Current, with the drawing calls barcodes need. These are a
 * filled rectangle for bars and backgrounds, a thin stroked line, and text placed above or below
 * the bars over a backing rectangle. Current must be assigned, through PdfBarcode.Graphics, before
 * any call. The shorter Align overload centres text horizontally and forwards to the full one.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Draws barcode elements on PDF graphics.
    /// </summary>
    class BarcodeRenderer
    {
        #region - Constructors -
        /// <summary>
        /// Constructor.
        /// </summary>
        internal BarcodeRenderer()
        {
        }
        #endregion

        #region - Properties -
        /// <summary>
        /// Current barcode graphics.
        /// </summary>
        internal PdfGraphics Current { get; set; }
        #endregion

        #region - Methods -
        internal void Rectangle(double x, double y, double width, double height, PdfColor strokeColor)
        {
            // Strokes through DrawLine with a 0.3-wide pen, passing width and height on unchanged.
            PdfPen pen = new PdfPen(strokeColor, 0.3f);
            Current.DrawLine(pen, x, y, width, height);
        }

        internal void Fill(double x, double y, double width, double height, PdfColor color)
        {
            // Zero-width fills are skipped, so the empty runs that GetBarsArray can leave draw
            // nothing.
            if (width == 0)
            {
                return;
            }

            PdfBrush brush = new PdfBrush(color);
            Current.DrawRectangle(null, brush, x, y, width, height, 0);
        }

        /// <summary>
        /// Align middle.
        /// </summary>
        internal void Align(string text, PdfFont font, double x, double y, double width, double height, double textHeight, PdfStringVerticalAlign vAlign, PdfColor textColor, PdfColor filter)
        {
            Align(text, font, x, y, width, height, textHeight, PdfStringHorizontalAlign.Center, vAlign, textColor, filter);
        }

        internal void Align(string text, PdfFont font, double x, double y, double width, double height, double textHeight, PdfStringHorizontalAlign hAlign, PdfStringVerticalAlign vAlign, PdfColor textColor, PdfColor filter)
        {
            PdfBrush brush;
            PdfBrush filterBrush = null;

            brush = new PdfBrush(textColor);
            // With no filter color, the backing rectangle gets a null brush.
            if (filter != null)
            {
                filterBrush = new PdfBrush(filter);
            }

            var fs = font.Size;
            PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions(font, null, brush);

            PdfStringLayoutOptions layout = new PdfStringLayoutOptions();
            layout.HorizontalAlign = hAlign;
            layout.VerticalAlign = vAlign;

            // layout.X anchors the text at the centre, the right edge or the left edge of the box,
            // matching hAlign.
            switch (hAlign)
            {
                case PdfStringHorizontalAlign.Center:
                    layout.X = x + width / 2;
                    break;
                case PdfStringHorizontalAlign.Right:
                    layout.X = x + width;
                    break;
                case PdfStringHorizontalAlign.Left:
                default:
                    layout.X = x;
                    break;
            }

            // Only Top and Bottom set layout.Y and draw the backing rectangle. The rectangle is
            // centred on the box whatever hAlign is, textHeight wide and one font size tall.
            if (vAlign == PdfStringVerticalAlign.Top)
            {
                Current.DrawRectangle(null, filterBrush, x + (width / 2) - (textHeight / 2), y, textHeight, fs, 0);
                layout.Y = y;
            }

            if (vAlign == PdfStringVerticalAlign.Bottom)
            {
                Current.DrawRectangle(null, filterBrush, x + (width / 2) - (textHeight / 2), y + height - fs, textHeight, fs, 0);
                // Example: y 10, height 50 and font size 8 put the backing rectangle at 52 and the
                // text at 59.2, a tenth of the font size above the bottom.
                layout.Y = y + height - (fs * 0.1);
            }

            Current.DrawString(text, appearance, layout);
        }
        #endregion
    }
}
