/*
 * Holds a page's placement in view pixels together with its PdfVisualPage. ConvertPoint maps a
 * view point into page units. CalculateVisibleRatio stores what fraction of the page rectangle
 * lies inside a given viewport.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    class LineInvoker
	{
        internal int x;
        internal int y;
        internal int width;
        internal int height;
        internal int dx;
        internal int dy;

        internal double visibleRatio;

        internal int timesCount;

        internal PdfVisualPage page;

        internal object internalApp;

        internal LineInvoker(PdfVisualPage page, int x, int y, int width, int height)
        {
            this.page = page;
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.dx = 0;
            this.dy = 0;
        }
        
        /// <summary>
        /// Linear mapping. For example, a point at x + width / 2 maps to half the page width; y is
        /// measured from this.y the same way.
        /// </summary>
        internal PdfPoint ConvertPoint(double x, double y)
        {
            PdfPoint pdfPoint = new PdfPoint();
            pdfPoint.X = (x - this.x) / this.width * page.Page.Width;
            pdfPoint.Y = (y - this.y) / this.height * page.Page.Height;
            return pdfPoint;
        }

        /// <summary>
        /// Computes the overlap on each axis, multiplies the two and divides by the page area.
        /// Example: page x 0 and width 100 against viewport x 50 and width 200 gives dx = 50. With
        /// full vertical overlap the ratio is then 0.5.
        /// </summary>
        internal void CalculateVisibleRatio(double x, double y, double width, double height)
        {
            double dx = 0;
            double dy = 0;

            if (this.x < x)
            {
                dx = (this.x + this.width) - x;

                if (dx > width)
                {
                    dx = width;
                }
            }
            else
            {
                // When the page starts at or after the viewport's left edge, it keeps its full
                // width, trimmed where it runs past the viewport's right edge.
                dx = this.width;

                if ((this.x - x + dx) > width)
                {
                    dx = width - (this.x - x);
                }
            }

            if (this.y < y)
            {
                dy = (this.y + this.height) - y;

                if(dy > height)
                {
                    dy = height;
                }
            }
            else
            {
                dy = this.height;

                if((this.y - y + dy) > height)
                {
                    dy = height - (this.y - y);
                }
            }

            this.visibleRatio = (dx * dy) / (this.width * this.height);
        }
    }
}
