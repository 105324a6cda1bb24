/*
 * Records where a visual page sits in view coordinates, as a position and size, and maps view
 * points back into the page's own units. The constructor fixes the view rectangle and zeroes the
 * offsets. visibleRatio is filled by UpdateVisibleRatio. sortOrder, which PageLayoutComparer sorts
 * by, and tag are left for callers to set.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using MivaFen.Graphics;

    internal class PageLayout
    {
        internal int x;
        internal int y;
        internal int width;
        internal int height;
        internal int offsetX;
        internal int offsetY;
        internal double visibleRatio;
        internal int sortOrder;
        internal PdfVisualPage visualPage;
        internal object tag;

        internal PageLayout(PdfVisualPage visualPage, int x, int y, int width, int height)
        {
            this.visualPage = visualPage;
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.offsetX = 0;
            this.offsetY = 0;
        }

        /// <summary>
        /// Scales linearly from the layout rectangle to the page's width and height; e.g. with x =
        /// 100, width = 200 and a 600-wide page, view x 200 maps to (200 - 100) / 200 * 600 = 300.
        /// No flip is applied, so Y grows the same way as view y.
        /// </summary>
        internal PdfPoint GetPagePoint(double x, double y)
        {
            PdfPoint pdfPoint = new PdfPoint()
            {
                X = (x - (double)this.x) / (double)this.width * this.visualPage.Page.Width,
                Y = (y - (double)this.y) / (double)this.height * this.visualPage.Page.Height
            };
            return pdfPoint;
        }

        /// <summary>
        /// Sets visibleRatio to the share of the layout area that falls inside the given view
        /// rectangle, clipping the horizontal and vertical extents separately.
        /// </summary>
        internal void UpdateVisibleRatio(double viewX, double viewY, double viewWidth, double viewHeight)
        {
            double visibleWidth = 0;
            double visibleHeight = 0;
            // Left edge before the view: visible width runs from viewX to the layout's right edge,
            // capped at the view width.
            if ((double)this.x < viewX)
            {
                visibleWidth = (double)this.x + (double)this.width - viewX;
                if (visibleWidth > viewWidth)
                {
                    visibleWidth = viewWidth;
                }
            }
            else
            {
                // Left edge inside the view: start from the full width and trim whatever extends
                // past the view's right edge.
                visibleWidth = (double)this.width;
                if (((double)this.x - viewX + visibleWidth) > viewWidth)
                {
                    visibleWidth = viewWidth - ((double)this.x - viewX);
                }
            }
            if ((double)this.y < viewY)
            {
                visibleHeight = (double)this.y + (double)this.height - viewY;
                if (visibleHeight > viewHeight)
                {
                    visibleHeight = viewHeight;
                }
            }
            else
            {
                visibleHeight = (double)this.height;
                if (((double)this.y - viewY + visibleHeight) > viewHeight)
                {
                    visibleHeight = viewHeight - ((double)this.y - viewY);
                }
            }
            // Example: a 100x100 layout with 50 units visible on each axis gives 50 * 50 / 10000 =
            // 0.25.
            visibleRatio = (visibleWidth * visibleHeight) / (double)(this.width * this.height);
        }
    }
}
