/*
 * Wraps a PdfGraphics target with helpers that draw thin lines, filled rectangles and text with an
 * optional background band, creating a new pen or brush on each call. The target is set through
 * ShowVector and must be assigned before any drawing call, since every method draws on it
 * directly.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
    internal class EditorInvoker
    {
        private PdfGraphics graphics;

        internal EditorInvoker()
        {
        }

        internal PdfGraphics ShowVector
        {
            get
            {
                return graphics;
            }
            set
            {
                graphics = value;
            }
        }

        /// <summary>
        /// Draws with a new 0.3-wide pen in the given color.
        /// </summary>
        internal void AttachNode(double x1, double y1, double x2, double y2, PdfColor color)
        {
            PdfPen PdfPen = new PdfPen(color, 0.3f);
            graphics.DrawLine(PdfPen, x1, y1, x2, y2);
        }

        /// <summary>
        /// Fills with a brush and passes no pen; a zero width returns before drawing, while a
        /// negative width or a zero height is still passed on.
        /// </summary>
        internal void ProcessAction(double x, double y, double width, double height, PdfColor color)
        {
            if(width == 0)
                return;
            PdfBrush PdfBrush = new PdfBrush(color);
            graphics.DrawRectangle(null, PdfBrush, x, y, width, height, 0);
        }

        /// <summary>
        /// Defaults the horizontal alignment to Center.
        /// </summary>
        internal void SearchClient(string text, PdfFont font, double x, double y, double width, double height, double backgroundWidth, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
        {
            SearchClient(text, font, x, y, width, height, backgroundWidth, PdfStringHorizontalAlign.Center, verticalAlign, textColor, backgroundColor);
        }

        /// <summary>
        /// The anchor X is the box's left edge, center or right edge per horizontalAlign. The
        /// background band is backgroundWidth wide and one font size tall, always centered on the
        /// box whatever the text alignment. It is drawn only for Top or Bottom, and a null
        /// backgroundColor passes a null brush. For other vertical alignments Y keeps its
        /// layout-options value.
        /// </summary>
        internal void SearchClient(string text, PdfFont font, double x, double y, double width, double height, double backgroundWidth, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
        {
            PdfBrush PdfBrushText = new PdfBrush(textColor);
            PdfBrush PdfBrushBackground = null;
            if(backgroundColor != null)
            {
                PdfBrushBackground = new PdfBrush(backgroundColor);
            }
            double fontSize = font.Size;
            PdfStringAppearanceOptions PdfStringAppearanceOptions = new PdfStringAppearanceOptions(font, null, PdfBrushText);
            PdfStringLayoutOptions PdfStringLayoutOptions = new PdfStringLayoutOptions();
            PdfStringLayoutOptions.HorizontalAlign = horizontalAlign;
            PdfStringLayoutOptions.VerticalAlign = verticalAlign;
            switch(horizontalAlign)
            {
                case PdfStringHorizontalAlign.Center:
                PdfStringLayoutOptions.X = x + width / 2;
                break;
                case PdfStringHorizontalAlign.Right:
                PdfStringLayoutOptions.X = x + width;
                break;
                case PdfStringHorizontalAlign.Left:
                default:
                PdfStringLayoutOptions.X = x;
                break;
            }
            if(verticalAlign == PdfStringVerticalAlign.Top)
            {
                graphics.DrawRectangle(null, PdfBrushBackground, x + width / 2 - backgroundWidth / 2, y, backgroundWidth, fontSize, 0);
                PdfStringLayoutOptions.Y = y;
            }
            if(verticalAlign == PdfStringVerticalAlign.Bottom)
            {
                // Bottom places the band against the box's lower edge and sets Y a tenth of the
                // font size above it: with y 0, height 50 and font size 10 the band spans 40 to 50
                // and Y is 49.
                graphics.DrawRectangle(null, PdfBrushBackground, x + width / 2 - backgroundWidth / 2, y + height - fontSize, backgroundWidth, fontSize, 0);
                PdfStringLayoutOptions.Y = y + height - fontSize * 0.1;
            }
            graphics.DrawString(text, PdfStringAppearanceOptions, PdfStringLayoutOptions);
        }
    }
}
