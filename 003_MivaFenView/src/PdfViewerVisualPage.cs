/*
 * Places document pages on the viewer's surface. Each entry records where one page sits in viewer
 * pixels, maps viewer points into the page's own coordinate space, and measures how much of the
 * page a viewport shows. The comparer orders such entries by page number.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using Windows.System.Threading;
using MivaFen.Rendering;

namespace MivaFen.View
{
    internal class PdfViewerVisualPagePageNumberComparer : IComparer<PdfViewerVisualPage>
    {
        public int Compare(PdfViewerVisualPage x, PdfViewerVisualPage y)
        {
            if (x.PageNumber < y.PageNumber)
                return -1;
            else if (x.PageNumber > y.PageNumber)
                return 1;
            else
                return 0;
        }
    }

    internal class PdfViewerVisualPage
    {
        /// <summary>
        /// Position and size of the page in viewer pixels; Width and Height are used as divisors,
        /// so they must be non-zero.
        /// </summary>
        internal int Left;
        internal int Top;
        internal int Width;
        internal int Height;
        internal int X1;
        internal int Y1;
        internal double VisibleArea;
        internal int PageNumber;
        internal PdfVisualPage VisualPage;
        internal object Context;

        internal PdfViewerVisualPage(PdfVisualPage visualPage, int left, int top, int width, int height)
        {
            this.VisualPage = visualPage;
            this.Left = left;
            this.Top = top;
            this.Width = width;
            this.Height = height;
            this.X1 = 0;
            this.Y1 = 0;
        }

        /// <summary>
        /// Scales the offset from the page's top-left corner by the page size over the on-screen
        /// size. For example, Left 10, Width 200 and a page 612 wide map x 110 to 100 / 200 * 612 =
        /// 306. The y value is likewise measured from the top.
        /// </summary>
        internal PdfPoint ConvertViewerPointToPdfVisualPoint(double x, double y)
        {
            double pointX = (x - this.Left) / this.Width * VisualPage.Page.Width;
            double pointY = (y - this.Top) / this.Height * VisualPage.Page.Height;

            return new PdfPoint()
            {
                X = pointX,
                Y = pointY
            };
        }

        /// <summary>
        /// Stores the fraction of the page that is shown. The width and height lying inside the
        /// viewport are clipped on each side, and their product is divided by the page area.
        /// </summary>
        internal void ComputeVisibleArea(double viewportLeft, double viewportTop, double viewportWidth, double viewportHeight)
        {
            double pageWidthOnViewport = 0;
            double pageHeightOnViewport = 0;

            // The page starts left of the viewport, so only the part right of the viewport's left
            // edge counts, capped at the viewport width.
            if (this.Left < viewportLeft)
            {
                pageWidthOnViewport = this.Left + this.Width - viewportLeft;
                if (pageWidthOnViewport > viewportWidth)
                    pageWidthOnViewport = viewportWidth;
            }
            else
            {
                pageWidthOnViewport = this.Width;
                if (this.Left - viewportLeft + pageWidthOnViewport > viewportWidth)
                    pageWidthOnViewport = viewportWidth - (this.Left - viewportLeft);
            }

            if (this.Top < viewportTop)
            {
                pageHeightOnViewport = this.Top + this.Height - viewportTop;
                if (pageHeightOnViewport > viewportHeight)
                    pageHeightOnViewport = viewportHeight;
            }
            else
            {
                pageHeightOnViewport = this.Height;
                if (this.Top - viewportTop + pageHeightOnViewport > viewportHeight)
                    pageHeightOnViewport = viewportHeight - (this.Top - viewportTop);
            }

            // For example, Left 0 and Width 100 with viewportLeft 50 keep 50 pixels of width; with
            // the full height shown, the area is 0.5.
            this.VisibleArea = pageWidthOnViewport * pageHeightOnViewport / (Width * Height);
        }
    }
}
