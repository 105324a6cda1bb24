/*
 * Wraps a PdfGraphics target and draws the primitives that barcodes use: thin lines, filled
 * rectangles without an outline, and text with an optional background band. The graphics field
 * must be set through OpenNode before any drawing method is called.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{
    internal class RegistryManager
    {
        internal RegistryManager()
        {
            
        }

        private PdfGraphics graphics;

        internal PdfGraphics OpenNode
        {
            get { return graphics; }
            set { graphics = value; }
        }

        internal void NavigateMenuItem(double xPosition, double yPosition, double x2Position, double y2Position, PdfColor lineColor)
        {
            var pen = new PdfPen(lineColor, 0.3f);
            graphics.DrawLine(pen, xPosition, yPosition, x2Position, y2Position);
        }

        internal void OrderMenuItem(double xPosition, double yPosition, double width, double height, PdfColor backgroundColor)
        {
            // Zero-width runs, which RenderBars passes for zero entries, draw nothing.
            if (width == 0)
            {
                return;
            }

            var brush = new PdfBrush(backgroundColor);
            graphics.DrawRectangle(null, brush, xPosition, yPosition, width, height);
        }

        /// <summary>
        /// Same as the overload below, with the horizontal alignment fixed to Center.
        /// </summary>
        internal void QuoteSolution(string text, PdfFont font, double xPosition, double yPosition, double layoutWidth, double layoutHeight, double layoutTextWidth, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
        {
            QuoteSolution(text, font, xPosition, yPosition, layoutWidth, layoutHeight, layoutTextWidth, PdfStringHorizontalAlign.Center, verticalAlign, textColor, backgroundColor);
        }

        internal void QuoteSolution(string text, PdfFont font, double xPosition, double yPosition, double layoutWidth, double layoutHeight, double layoutTextWidth, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
        {
            var brush = new PdfBrush(textColor);
            PdfBrush bgBrush = null;
            if (backgroundColor != null)
            {
                bgBrush = new PdfBrush(backgroundColor);
            }

            // The font size is used as the band height and as the basis for the bottom offset.
            var lineHeight = font.Size;

            var sao = new PdfStringAppearanceOptions(font, null, brush);
            var slo = new PdfStringLayoutOptions();

            slo.HorizontalAlign = horizontalAlign;
            slo.VerticalAlign = verticalAlign;

            // X is the anchor for the alignment within layoutTextWidth: its middle for Center, its
            // right edge for Right, xPosition otherwise.
            switch (horizontalAlign)
            {
                case PdfStringHorizontalAlign.Center:
                    slo.X = xPosition + layoutTextWidth / 2;
                    break;
                case PdfStringHorizontalAlign.Right:
                    slo.X = xPosition + layoutTextWidth;
                    break;
                case PdfStringHorizontalAlign.Left:
                default:
                    slo.X = xPosition;
                    break;

            }

            // The band is layoutWidth wide and centered on the middle of the text area, so it
            // extends past xPosition when layoutWidth exceeds layoutTextWidth.
            if (verticalAlign == PdfStringVerticalAlign.Baseline)
            {
                graphics.DrawRectangle(null, bgBrush, xPosition + layoutTextWidth / 2 - layoutWidth / 2, yPosition, layoutWidth, lineHeight);
                slo.Y = yPosition;
            }

            // The band sits at the bottom of the layout box, and the text Y is raised by a tenth
            // of the font size. Example: yPosition 10, layoutHeight 60 and font size 8 put the
            // band at 62 and the text Y at 69.2.
            if (verticalAlign == PdfStringVerticalAlign.Bottom)
            {
                graphics.DrawRectangle(null, bgBrush, xPosition + layoutTextWidth / 2 - layoutWidth / 2, yPosition + layoutHeight - lineHeight, layoutWidth, lineHeight);
                slo.Y = yPosition + layoutHeight - lineHeight * 0.1;

            }

            // For other vertical alignments no band is drawn and slo.Y keeps its default.
            graphics.DrawString(text, sao, slo);
        }
    }
}
