/*
 * Draws lines, filled bars and labelled text onto one PdfGraphics surface, which the caller
 * assigns through ListMethod before any drawing call. Every method reads that shared field, so
 * drawing before it is set fails on a null surface. CheckDatabase places text by a horizontal
 * anchor. For top or bottom alignment it also paints a background band of its own width, centred
 * on the box.
 */
namespace MivaFen.Xamarin.Android
{
    using Graphics;

    internal class ActivityProvider
    {
        /// <summary>
        /// Target surface shared by all drawing methods; the constructor leaves it null until
        /// ListMethod is set.
        /// </summary>
        private PdfGraphics graphics;

        internal ActivityProvider() { }

        internal PdfGraphics ListMethod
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

        internal void UpdateWindow(double x1, double y1, double x2, double y2, PdfColor color)
        {
            // Stroke width is fixed at 0.3; only the color changes per call.
            PdfPen pen = new PdfPen(color, 0.3f);

            graphics.DrawLine(pen, x1, y1, x2, y2);
        }

        internal void FreeBitmap(double x, double y, double width, double height, PdfColor color)
        {
            // A zero-width bar is skipped entirely, but negative widths still reach DrawRectangle.
            if (width == 0)
            {
                return;
            }

            PdfBrush brush = new PdfBrush(color);

            // Passes no pen, only the fill brush.
            graphics.DrawRectangle(null, brush, x, y, width, height, 0);
        }

        internal void CheckDatabase(string text, PdfFont font, double x, double y, double width, double height, double backgroundWidth, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
        {
            // Uses Center as the default horizontal anchor.
            CheckDatabase(text, font, x, y, width, height, backgroundWidth, PdfStringHorizontalAlign.Center, verticalAlign, textColor, backgroundColor);
        }

        internal void CheckDatabase(string text, PdfFont font, double x, double y, double width, double height, double backgroundWidth, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
        {
            PdfBrush textBrush = new PdfBrush(textColor);

            PdfBrush backgroundBrush = null;

            if (backgroundColor != null)
            {
                backgroundBrush = new PdfBrush(backgroundColor);
            }

            double fontSize = font.Size;

            PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions(font, null, textBrush);

            PdfStringLayoutOptions layout = new PdfStringLayoutOptions();

            layout.HorizontalAlign = horizontalAlign;

            layout.VerticalAlign = verticalAlign;

            // Anchor X follows the alignment: for x=10 and width=40, Center gives 30, Right gives
            // 50, and Left or any other value gives 10.
            switch (horizontalAlign)
            {
                case PdfStringHorizontalAlign.Center:
                    layout.X = x + (width / 2);
                    break;
                case PdfStringHorizontalAlign.Right:
                    layout.X = x + width;
                    break;
                case PdfStringHorizontalAlign.Left:
                default:
                    layout.X = x;
                    break;
            }

            // The band is always centred on the box, whatever the horizontal alignment, and is one
            // font size tall. Other vertical alignments draw no band and leave layout.Y at its
            // default.
            if (verticalAlign == PdfStringVerticalAlign.Top)
            {
                graphics.DrawRectangle(null, backgroundBrush, x + (width / 2) - backgroundWidth / 2, y, backgroundWidth, fontSize, 0);
                layout.Y = y;
            }

            if (verticalAlign == PdfStringVerticalAlign.Bottom)
            {
                // The band sits flush with the box bottom, and the text Y is raised by a tenth of
                // the font size: y=0, height=100 and size 10 give a band from 90 to 100 and text
                // at 99.
                graphics.DrawRectangle(null, backgroundBrush, x + (width / 2) - backgroundWidth / 2, y + height - fontSize, backgroundWidth, fontSize, 0);
                layout.Y = y + height - (fontSize * 0.1);
            }

            graphics.DrawString(text, appearance, layout);
        }
    }
}
