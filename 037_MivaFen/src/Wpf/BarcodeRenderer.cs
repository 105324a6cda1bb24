/*
 * Draws barcode parts onto a PdfGraphics surface: thin lines, filled bars and caption text, with
 * an optional filled rectangle behind the text. The PdfGraphics property must be set before any
 * draw call, because every method draws through the g field.
 */
using System.Windows;
using System.Windows.Media.Effects;
using MivaFen.Graphics;
using MivaFen.Core.Filters;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class BarcodeRenderer
    {
        /// <summary>
        /// Target surface for every draw call; it stays null until the property is set.
        /// </summary>
        private PdfGraphics g;

        internal BarcodeRenderer()
        {
        }

        internal PdfGraphics PdfGraphics
        {
            get { return this.g; }
            set { this.g = value; }
        }

        internal void DrawLine(double x1, double y1, double x2, double y2, PdfColor color)
        {
            // The pen width is fixed at 0.3, whatever scale the caller draws at.
            PdfPen pen = new PdfPen(color, 0.3f);
            this.g.DrawLine(pen, x1, y1, x2, y2);
        }

        internal void DrawBar(double x, double y, double width, double height, PdfColor color)
        {
            // Zero-width bars are skipped, so no empty rectangle is emitted.
            if (width == 0d)
            {
          return;
            }

            PdfBrush brush = new PdfBrush(color);

            // A null pen is passed, so only the fill brush is given for the bar.
            this.g.DrawRectangle(null, brush, x, y, width, height, 0);
        }

        internal void DrawText(string s, PdfFont font, double x, double y, double width, double height, double h, PdfStringVerticalAlign vAlign, PdfColor color, PdfColor foreground)
        {
            // This overload centres the text horizontally.
            this.DrawText(s, font, x, y, width, height, h, PdfStringHorizontalAlign.Center, vAlign, color, foreground);
        }

        internal void DrawText(string s, PdfFont font, double x, double y, double width, double height, double h, PdfStringHorizontalAlign hAlign, PdfStringVerticalAlign vAlign, PdfColor color, PdfColor foreground)
        {
            PdfBrush brush = new PdfBrush(color);
            PdfBrush fore = null;

            if (foreground != null)
            {
          fore = new PdfBrush(foreground);
            }

            double fontSize = font.Size;

            PdfStringAppearanceOptions sOptions = new PdfStringAppearanceOptions(font, null, brush);
            PdfStringLayoutOptions stringLayout = new PdfStringLayoutOptions();
            stringLayout.HorizontalAlign = hAlign;
            stringLayout.VerticalAlign = vAlign;
            // X is the anchor point for the chosen alignment: the box centre, the right edge, or
            // the left edge for Left and any other value.
            switch (hAlign)
            {
          case PdfStringHorizontalAlign.Center:
              stringLayout.X = x + width / 2d;
              break;
          case PdfStringHorizontalAlign.Right:
              stringLayout.X = x + width;
              break;
          case PdfStringHorizontalAlign.Left:
          default:
              stringLayout.X = x;
              break;
            }


            if (vAlign == PdfStringVerticalAlign.Top)
            {
          // The backing rectangle is filled with the foreground brush, is h wide and is centred on
          // the box; for x 0, width 100 and h 40 it spans 30 to 70. It is drawn before the string,
          // so the text lies on top.
          this.g.DrawRectangle(null, fore, x + width / 2d - h / 2d, y, h, fontSize, 0);
          stringLayout.Y = y;
            }
            // Any other vertical alignment draws no rectangle and leaves stringLayout.Y unset.
            if (vAlign == PdfStringVerticalAlign.Bottom)
            {
          this.g.DrawRectangle(null, fore, x + width / 2d - h / 2d, y + height - fontSize, h, fontSize, 0);
          stringLayout.Y = y + height - fontSize * 0.1d;
            }

            this.g.DrawString(s, sOptions, stringLayout);
        }
    }
}
