/*
 * Records where a page sits in the view and how large it is drawn, in view pixels. It uses that
 * rectangle to map view points to page coordinates and to measure how much of the page the view
 * shows. The constructor sets the rectangle with zero offsets. visiblePercentage is only set by
 * ComputeVisiblePercentage, so call that first, and order is the key PageViewInfoComparer sorts
 * by.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Specifies data to display a page in a view.
    /// </summary>
    internal class PageViewInfo
    {
        /// <summary>
        /// Constructs a PageViewInfo structure.
        /// </summary>
        /// <param name="page"></param>
        /// <param name="xPosition"></param>
        /// <param name="yPosition"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        internal PageViewInfo(PdfVisualPage page, int xPosition, int yPosition, int width, int height)
        {
            this.visualPage = page;
            this.x = xPosition;
            this.y = yPosition;
            this.width = width;
            this.height = height;
            this.offsetX = 0;
            this.offsetY = 0;
        }

        /// <summary>
        /// Calculates page location to display a point of the view.
        /// </summary>
        /// <param name="displayX"></param>
        /// <param name="displayY"></param>
        /// <returns></returns>
        internal PdfPoint GetPagePoint(double displayX, double displayY)
        {
            PdfPoint pdfPoint = new PdfPoint();
            // Scales linearly from the display rectangle to page units: with x 100, width 200 and
            // a page 612 wide, displayX 200 gives (200 - 100) / 200 * 612 = 306. Y is scaled the
            // same way, with no flip.
            pdfPoint.X = ((displayX - (double)this.x) / (double)this.width * this.visualPage.Page.Width);
            pdfPoint.Y = ((displayY - (double)this.y) / (double)this.height * this.visualPage.Page.Height);
            return pdfPoint;
        }

        /// <summary>
        /// Calculates visible percentage of the page.
        /// </summary>
        internal void ComputeVisiblePercentage(double viewX, double viewY, double viewWidth, double viewHeight)
        {
            double visibleWidth = 0.0;
            double visibleHeight = 0.0;
            // Each axis is clipped on its own: a page starting left of the view keeps only its
            // part past viewX (x 0, width 100, viewX 50 leaves 50), and the result is capped at
            // the view width.
            if (this.x < viewX)
            {
                visibleWidth = (double)this.x + (double)this.width - viewX;
                if (visibleWidth > viewWidth)
                {
                    visibleWidth = viewWidth;
                }
            }
            else
            {
                visibleWidth = (double)this.width;
                if ((double)this.x - viewX + visibleWidth > viewWidth)
                {
                    visibleWidth = viewWidth - ((double)this.x - viewX);
                }
            }
            if (this.y < viewY)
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
                if ((double)this.y - viewY + visibleHeight > viewHeight)
                {
                    visibleHeight = viewHeight - ((double)this.y - viewY);
                }
            }
            // The ratio of visible area to full page area, so it is 1.0 when the page lies wholly
            // inside the view and 0.25 when half of each side shows.
            visiblePercentage = visibleWidth * visibleHeight / ((double)this.width * (double)this.height);
        }

		internal int x;

		internal int y;

		internal int width;

        internal int height;

		internal int offsetX;

        internal int offsetY;

		internal double visiblePercentage;

		internal int order;

		internal PdfVisualPage visualPage;

		internal object tag;
	}
}
