/*
 * Draws simple shapes and labels onto the PdfGraphics held in ConnectActivity, which must be set
 * before any draw method is called. It draws thin lines and filled rectangles, and places text
 * inside a box with an optional background band behind it.
 */
using MivaFen.Graphics;

namespace MivaFen.Win
{
    internal class MethodTable
    {
        internal PdfGraphics ConnectActivity { get; set; }

        /// <summary>
        /// The pen width is fixed at 0.3.
        /// </summary>
        internal void RegisterClient(double x1, double y1, double x2, double y2, PdfColor color)
        {
            PdfPen pen1 = new PdfPen(color, 0.3f);
            this.ConnectActivity.DrawLine(pen1, x1, y1, x2, y2);
        }

        /// <summary>
        /// Fills with no outline; a zero width draws nothing.
        /// </summary>
        internal void OrderDockingPane(double x, double y, double width, double height, PdfColor color)
        {
            if (width == 0)
                return;

            PdfBrush brush = new PdfBrush(color);
            this.ConnectActivity.DrawRectangle(null, brush, x, y, width, height, 0);
        }

        /// <summary>
        /// Overload that centres the text horizontally.
        /// </summary>
        internal void SelectSolution(string text, PdfFont font, double x, double y, double width, double height, double textWidth, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
        {
            SelectSolution(text, font, x, y, width, height, textWidth, PdfStringHorizontalAlign.Center, verticalAlign, textColor, backgroundColor);
        }

        /// <summary>
        /// The horizontal alignment only moves the text anchor. The background band is always
        /// centred on the box and is textWidth wide and one font size tall. It is drawn only for
        /// Top or Bottom vertical alignment. For any other alignment, Y keeps the default from
        /// PdfStringLayoutOptions.
        /// </summary>
        internal void SelectSolution(string text, PdfFont font, double x, double y, double width, double height, double textWidth, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
        {
            PdfBrush brush1 = new PdfBrush(textColor);
            PdfBrush brush2 = null;
            if (backgroundColor != null)
            {
                brush2 = new PdfBrush(backgroundColor);
            }

            double size = font.Size;
            PdfStringAppearanceOptions stringAppearanceOptions = new PdfStringAppearanceOptions(font, null, brush1);

            PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
            stringLayoutOptions.HorizontalAlign = horizontalAlign;
            stringLayoutOptions.VerticalAlign = verticalAlign;

            // The anchor is the edge or centre the text aligns to. With x = 10 and width = 100,
            // Center gives 60, Right gives 110, and Left or any other value gives 10.
            switch (horizontalAlign)
            {
                case PdfStringHorizontalAlign.Center:
                    stringLayoutOptions.X = x + (width / 2);
                    break;

                case PdfStringHorizontalAlign.Left:
                default:
                    stringLayoutOptions.X = x;
                    break;

                case PdfStringHorizontalAlign.Right:
                    stringLayoutOptions.X = x + width;
                    break;
            }

            if (verticalAlign == PdfStringVerticalAlign.Top)
            {
                // draw the text background.
                this.ConnectActivity.DrawRectangle(null, brush2, x + (width / 2) - (textWidth / 2), y, textWidth, size, 0);
                stringLayoutOptions.Y = y;
            }

            if (verticalAlign == PdfStringVerticalAlign.Bottom)
            {
                // draw the text background.
                this.ConnectActivity.DrawRectangle(null, brush2, x + (width / 2) - (textWidth / 2), y + height - size, textWidth, size, 0);
                // The background band runs from y + height - size, and the text sits one tenth of
                // the font size above the box bottom. For example, y = 0, height = 50 and size 10
                // give a band at 40 and Y = 49.
                stringLayoutOptions.Y = (y + height) - size * 0.1;
            }

            this.ConnectActivity.DrawString(text, stringAppearanceOptions, stringLayoutOptions);
        }

    }
}
