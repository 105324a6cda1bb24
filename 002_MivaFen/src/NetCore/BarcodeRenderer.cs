/*
 * Thin drawing layer that turns barcode geometry into calls on a PdfGraphics, which must be
 * assigned through the PdfGraphics property before any draw method runs. Lines use a 0.3-width pen
 * and bars are filled rectangles with no outline. Text is placed inside a box, with a background
 * patch behind it when aligned to the top or bottom.
 */
using MivaFen.Graphics;

namespace MivaFen.NetCore
{
    internal class BarcodeRenderer
    {
        private PdfGraphics graphics;

        internal BarcodeRenderer()
        {
        }

        internal PdfGraphics PdfGraphics
        {
            get
            {
                return this.graphics;
            }
            set
            {
                this.graphics = value;
            }
        }
                
        internal void DrawLine(double x1, double y1, double x2, double y2, PdfColor color)
        {
            PdfPen linePen = new PdfPen(color, 0.3f);
            
            this.graphics.DrawLine(linePen, x1, y1, x2, y2);
        }

        internal void DrawBar(double x, double y, double width, double height, PdfColor color)
        {
            // A zero-width bar draws nothing, so empty modules produce no rectangle.
            if (width == 0)
            {
                return;
            }

            PdfBrush fillBrush = new PdfBrush(color);
            
            this.graphics.DrawRectangle(null, fillBrush, x, y, width, height, 0);
        }
                               
        internal void DrawText(string text, PdfFont font, double x, double y, double width, double height, double textWidth, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backColor)
        {
            // Horizontal alignment defaults to center.
            this.DrawText(text, font, x, y, width, height, textWidth, PdfStringHorizontalAlign.Center, verticalAlign, textColor, backColor);
        }

        internal void DrawText(string text, PdfFont font, double x, double y, double width, double height, double textWidth, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backColor)
        {
            PdfBrush fontBrush = new PdfBrush(textColor);
            
            PdfBrush fillBrush = null;

            // When no back color is given, fillBrush stays null and is passed as-is to the
            // background rectangles below.
            if (backColor != null)
            {
                fillBrush = new PdfBrush(backColor);
            }
            
            double textHeight = font.Size; //Font size

            PdfStringAppearanceOptions stringOptions = new PdfStringAppearanceOptions(font, null, fontBrush);

            PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
                       
            layoutOptions.HorizontalAlign = horizontalAlign;
            
            layoutOptions.VerticalAlign = verticalAlign;

            // The anchor X follows the alignment: for x=10 and width=40 it is 30 when centered, 50
            // when right, and 10 for left or any other value.
            switch (horizontalAlign)
            {
                case PdfStringHorizontalAlign.Center:
                    layoutOptions.X = x + width / 2;
                    break;
                case PdfStringHorizontalAlign.Right:
                    layoutOptions.X = x + width;
                    break;
                case PdfStringHorizontalAlign.Left:
                default:
                    layoutOptions.X = x;
                    break;
            }

            // The background patch is always centered on the box using textWidth, whatever the
            // horizontal alignment, and is font.Size tall.
            if (verticalAlign == PdfStringVerticalAlign.Top)
            {
                //Erase background
                this.graphics.DrawRectangle(null, fillBrush, x + width / 2 - textWidth / 2, y, textWidth, textHeight, 0);
                
                layoutOptions.Y = y;
            }

            if (verticalAlign == PdfStringVerticalAlign.Bottom)
            {
                //Erase background
                this.graphics.DrawRectangle(null, fillBrush, x + width / 2 - textWidth / 2, y + height - textHeight, textWidth, textHeight, 0);

                 // Bottom text anchors slightly above the box bottom: with y=0, height=50 and size
                 // 10, Y is 49, while the patch starts at 40.
                 layoutOptions.Y = y + height - textHeight * 0.1;
            }

            // For Middle or other vertical alignments no background is painted and Y is not set
            // here.
            this.graphics.DrawString(text, stringOptions, layoutOptions);
        }
    }
}
