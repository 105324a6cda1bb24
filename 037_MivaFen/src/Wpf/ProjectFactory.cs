/*
 * Draws lines, filled rectangles and aligned text with optional background strips onto the
 * PdfGraphics held in the CopyFunction property, which must be set before any drawing call. Each
 * call builds its own pen or brushes from the colors it is given.
 */
namespace MivaFen.Wpf
{
    using MivaFen.Graphics;

    internal class ProjectFactory
    {
        PdfGraphics graphics;

        internal ProjectFactory()
        {
        }

        internal PdfGraphics CopyFunction
        {
            get { return graphics; }

            set { graphics = value; }
        }

        internal void ReplacePartition(double x1, double y1, double x2, double y2, PdfColor color)
        {
            // Lines use a fixed width of about 0.3 units.
            PdfPen pen = new PdfPen(color, 0.30000001192092896);
            this.CopyFunction.DrawLine(pen, x1, y1, x2, y2);
        }

        internal void EnableControl(double x, double y, double width, double height, PdfColor color)
        {
            // Zero-width rectangles are skipped; the fill is drawn with no pen, so it has no
            // outline.
            if (width == 0)
                return;

            PdfBrush brush = new PdfBrush(color);

            this.CopyFunction.DrawRectangle(null, brush, x, y, width, height, 0);
        }

        internal void ConnectStub(string text, PdfFont font, double x, double y, double width, double height, double backgroundWidth, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
        {
            // Shorthand that centers the text horizontally.
            ConnectStub(text, font, x, y, width, height, backgroundWidth, PdfStringHorizontalAlign.Center, verticalAlign, textColor, backgroundColor);
        }

        internal void ConnectStub(string text, PdfFont font, double x, double y, double width, double height, double backgroundWidth, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
        {
            PdfBrush textBrush = new PdfBrush(textColor);
            PdfBrush backgroundBrush = null;
            // Without a background color the background brush stays null.
            if (backgroundColor != null)
            {
                backgroundBrush = new PdfBrush(backgroundColor);
            }

            double fontSize = font.Size;

            PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions(font, null, textBrush);

            PdfStringLayoutOptions layout = new PdfStringLayoutOptions();
            layout.HorizontalAlign = horizontalAlign;
            layout.VerticalAlign = verticalAlign;

            // The layout X is the anchor the alignment refers to: for x=10 and width=40, Center
            // gives 30, Right gives 50 and Left gives 10.
            switch (horizontalAlign)
            {
                case PdfStringHorizontalAlign.Center:
                    layout.X = x + width / 2;
                    break;
                case PdfStringHorizontalAlign.Right:
                    layout.X = x + width;
                    break;
                case PdfStringHorizontalAlign.Left:
                    layout.X = x;
                    break;
                default:
                    layout.X = x;
                    break;
            }

            // Only Top and Bottom draw a background strip, fontSize high and backgroundWidth wide,
            // centered on the box's midline; other vertical alignments draw no strip and leave
            // layout.Y unset.
            if (verticalAlign == PdfStringVerticalAlign.Top)
            {
                this.CopyFunction.DrawRectangle(null, backgroundBrush, (x + width / 2) - backgroundWidth / 2, y, backgroundWidth, fontSize, 0);
                layout.Y = y;
            }

            if (verticalAlign == PdfStringVerticalAlign.Bottom)
            {
                this.CopyFunction.DrawRectangle(null, backgroundBrush, (x + width / 2) - backgroundWidth / 2, y + height - fontSize, backgroundWidth, fontSize, 0);
                // Bottom text sits a tenth of the font size above the box bottom: y=0, height=20
                // and fontSize=10 give a strip at 10 and text at 19.
                layout.Y = (y + height) - (fontSize * 0.1);
            }

            this.CopyFunction.DrawString(text, appearance, layout);
        }
    }
}
