/*
 * Small drawing helper around a PdfGraphics that callers must assign through EditConnection first,
 * since every drawing method dereferences it. It draws thin lines, fill-only rectangles, and
 * captions with an optional background band sized from the font.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
    internal class FormEventArgs
    {
        private PdfGraphics graphics;

        internal FormEventArgs()
        {

        }

        internal PdfGraphics EditConnection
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

        internal void OrderImage(double x, double y, double width, double height, PdfColor color)
        {
            // Lines always use a fixed 0.3 pen width.
            PdfPen pen = new PdfPen(color, 0.3f);
            this.graphics.DrawLine(pen, x, y, width, height);
        }

        internal void NavigateTemplate(double x, double y, double width, double height, PdfColor color)
        {
            // Zero-width fills are skipped; the null pen means the rectangle is filled with no
            // outline.
            if (width == 0)
                return;
            PdfBrush br = new PdfBrush(color);
            this.graphics.DrawRectangle(null, br, x, y, width, height, 0);
        }

        internal void SplitStore(string caption, PdfFont font, double x, double y, double width, double height, double mfsccapheight, PdfStringVerticalAlign vAlign, PdfColor color, PdfColor backgroundColor)
        {
            // This shorter overload always uses Center for horizontal alignment.
            this.SplitStore(caption, font, x, y, width, height, mfsccapheight, PdfStringHorizontalAlign.Center, vAlign, color, backgroundColor);
        }

        internal void SplitStore(string caption, PdfFont font, double x, double y, double width, double height, double mfsccapheight, PdfStringHorizontalAlign hAlign, PdfStringVerticalAlign vAlign, PdfColor color, PdfColor backgroundColor)
        {
            PdfBrush cbrush = new PdfBrush(color);
            PdfBrush bbrush = null;
            if (backgroundColor != null)
            {
                bbrush = new PdfBrush(backgroundColor);
            }
            double fontsize = font.Size;
            PdfStringAppearanceOptions sao = new PdfStringAppearanceOptions(font, null, cbrush);
            PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
            slo.HorizontalAlign = hAlign;
            slo.VerticalAlign = vAlign;
            // The layout X is the anchor that the alignment is measured from: the box center, its
            // right edge or its left edge.
            switch (hAlign)
            {
                case PdfStringHorizontalAlign.Center:
                    slo.X = x + (width / 2);
                    break;
                case PdfStringHorizontalAlign.Right:
                    slo.X = x + width;
                    break;
                default:
                    slo.X = x;
                    break;
            }

            // The background band is mfsccapheight wide and one font size tall, centered on the
            // box's horizontal middle whatever hAlign is. Other vertical alignments draw no band
            // and leave slo.Y unset.
            if (vAlign == PdfStringVerticalAlign.Top)
            {
                this.graphics.DrawRectangle(null, bbrush, x + (width / 2) - (mfsccapheight / 2), y, mfsccapheight, fontsize, 0);
                slo.Y = y;
            }
            if (vAlign == PdfStringVerticalAlign.Bottom)
            {
                this.graphics.DrawRectangle(null, bbrush, x + (width / 2) - (mfsccapheight / 2), y + height - fontsize, mfsccapheight, fontsize, 0);
                // Bottom text sits just above the box bottom: with y 100, height 20 and size 10,
                // the band starts at 110 and Y is 119.
                slo.Y = y + height - (fontsize * 0.1);
            }

            this.graphics.DrawString(caption, sao, slo);
        }
    }
}
