/*
 * Draws simple shapes onto a PdfGraphics target held in one field: thin lines, filled rectangles,
 * and text that can sit on a filled background strip. TestLine must be assigned before any drawing
 * method runs, because every one of them draws through that shared graphics field. The shorter
 * DisconnectWindow overload fixes the horizontal alignment to Center and forwards to the full
 * overload.
 */
using MivaFen.Graphics;


namespace MivaFen.Xamarin.iOS
{
    internal class ControlTree
    {
        private PdfGraphics graphics;
        internal ControlTree()
        {
        }
        internal PdfGraphics TestLine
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
        /// Draws a line from (x1, y1) to (x2, y2) with a new pen of width 0.3 in the given color.
        /// </summary>
        internal void CheckVector(double x1, double y1, double x2, double y2, PdfColor color)
        {
            PdfPen pen      = new PdfPen(color, 0.3F);
            this.graphics.DrawLine(pen, x1, y1, x2, y2);
        }
        internal void CopyPackage(double x, double y, double width, double height, PdfColor color)
        {
            // Only a width of exactly zero returns early. Negative widths still go on to
            // DrawRectangle, which fills without an outline because the pen is null.
            if (width == 0D)
            {
                return;
            }
            PdfBrush brush   = new PdfBrush(color);
            this.graphics.DrawRectangle(null, brush, x, y, width, height, 0D);
        }
        internal void DisconnectWindow(string text, PdfFont font, double x, double y, double width, double height, double textWidth, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backColor)
        {
            this.DisconnectWindow(text, font, x, y, width, height, textWidth, PdfStringHorizontalAlign.Center, verticalAlign, textColor, backColor);
        }
        internal void DisconnectWindow(string text, PdfFont font, double x, double y, double width, double height, double textWidth, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backColor)
        {
            PdfBrush textBrush                                  = new PdfBrush(textColor);
            PdfBrush backBrush                                  = null;
            // Without a back color the brush stays null, and the background rectangles below are
            // still requested with that null brush.
            if (backColor != null)
            {
                backBrush                              = new PdfBrush(backColor);
            }
            double fontSize                               = font.Size;
            PdfStringAppearanceOptions appearance                      = new PdfStringAppearanceOptions(font, null, textBrush);
            PdfStringLayoutOptions layout                            = new PdfStringLayoutOptions();
            layout.HorizontalAlign              = horizontalAlign;
            layout.VerticalAlign                = verticalAlign;
            // layout.X is the anchor that the alignment measures from. For x = 10 and width = 100,
            // Center anchors at 60, Right at 110, and any other alignment at 10.
            switch (horizontalAlign)
            {
                case  PdfStringHorizontalAlign.Center:
                {
                    layout.X                 = x + (width / 2D);
                    break;
                }
                case  PdfStringHorizontalAlign.Right:
                {
                    layout.X                 = x + width;
                    break;
                }
                default:
                {
                    layout.X                 = x;
                    break;
                }
            }
            // The background strip is textWidth wide and one font size tall. It is always centered
            // on x + width / 2, whatever the horizontal alignment: x = 10, width = 100 and
            // textWidth = 40 give a strip from 40 to 80. Vertical alignments other than Top and
            // Bottom draw no strip and leave layout.Y at its default.
            if (verticalAlign == PdfStringVerticalAlign.Top)
            {
                this.graphics.DrawRectangle(null, backBrush, x + (width / 2D) - textWidth / 2D, y, textWidth, fontSize, 0D);
                layout.Y                  = y;
            }
            // With Bottom, the strip covers the last fontSize of the box. For y = 0, height = 50
            // and a font size of 10, it spans 40 to 50, and the text's Y anchor sits at 49, one
            // tenth of the font size above the bottom edge.
            if (verticalAlign == PdfStringVerticalAlign.Bottom)
            {
                this.graphics.DrawRectangle(null, backBrush, x + (width / 2D) - textWidth / 2D, y + height - fontSize, textWidth, fontSize, 0D);
                layout.Y                  = y + height - fontSize * 0.1D;
            }
            this.graphics.DrawString(text, appearance, layout);
        }
    }
}
