/*
 * Places one visual page as a rectangle in view coordinates and maps view points into page units.
 * ToPagePoint scales by the ratio of the page's own size to the layout's Width and Height.
 * UpdateVisibleRatio clips the rectangle against a view window and stores the visible share of its
 * area in VisibleRatio. Only PageLayoutComparer reads SortKey, and it orders layouts by it.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
    class PageLayout
    {
        internal int X;
        internal int Y;
        internal int Width;
        internal int Height;
        internal int OffsetX;
        internal int OffsetY;
        internal double VisibleRatio;
        internal int SortKey;
        internal PdfVisualPage VisualPage;
        internal object Tag;

        internal PageLayout(PdfVisualPage visualPage, int x, int y, int width, int height)
        {
            VisualPage = visualPage;
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
            this.OffsetX = 0;
            OffsetY = 0;
        }

        /// <summary>
        /// Subtracts the layout origin, then scales by page size over layout size. With X=100,
        /// Width=200 and a page width of 600, view x 150 gives (50/200)*600 = 150. A Width or
        /// Height of zero divides by zero.
        /// </summary>
        internal PdfPoint ToPagePoint(double x, double y)
        {
            PdfPoint point = new PdfPoint();
            point.X = (x - this.X) / Width * VisualPage.Page.Width;
            point.Y = (y - this.Y) / Height * VisualPage.Page.Height;
            return point;
        }

        /// <summary>
        /// Works out the visible extent on each axis, multiplies the two and divides by the full
        /// area, so a fully shown page yields 1. With X=0, Width=100, viewX=50 and viewWidth=500,
        /// visibleWidth is 0+100-50 = 50, so a page shown at full height gets a ratio of 0.5.
        /// </summary>
        internal void UpdateVisibleRatio(double viewX, double viewY, double viewWidth, double viewHeight)
        {
            double visibleWidth = 0;
            double visibleHeight = 0;
            if (this.X < viewX)
            {
                visibleWidth = this.X + this.Width - viewX;
                if (visibleWidth > viewWidth)
                {
                    visibleWidth = viewWidth;
                }
            }
            else
            {
                visibleWidth = this.Width;
                if (this.X - viewX + visibleWidth > viewWidth)
                {
                    visibleWidth = viewWidth - (this.X - viewX);
                }
            }
            if (this.Y < viewY)
            {
                visibleHeight = this.Y + this.Height - viewY;
                if (visibleHeight > viewHeight)
                {
                    visibleHeight = viewHeight;
                }
            }
            else
            {
                visibleHeight = this.Height;
                if (this.Y - viewY + visibleHeight > viewHeight)
                {
                    visibleHeight = viewHeight - (this.Y - viewY);
                }
            }
            VisibleRatio = visibleWidth * visibleHeight / (this.Width * this.Height);
        }
    }
}
