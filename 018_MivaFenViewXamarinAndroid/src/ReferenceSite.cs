/*
 * Places one page in view pixel space: left, top, width and height, together with the
 * PdfVisualPage it shows. TestAction maps a view point into page units. FindDisk stores in
 * lastWrapper the fraction of the page's area that lies inside a view rectangle. lineDisposed is
 * the value DockingPane sorts sites by.
 */
namespace MivaFen.View.Xamarin.Android
{
    using MivaFen.Graphics;

    class ReferenceSite
    {
        internal int versionCache;
        internal int currentHandler;
        internal int activeTimer;
        internal int optionsCount;
        internal int sessionSet;
        internal int nodeCache;
        internal double lastWrapper;
        internal int lineDisposed;
        internal PdfVisualPage containerPosition;
        internal object messageHandle;

        internal ReferenceSite(PdfVisualPage visualPage, int left, int top, int width, int height)
        {
            containerPosition = visualPage;
            versionCache = left;
            currentHandler = top;
            activeTimer = width;
            optionsCount = height;
            sessionSet = 0;
            nodeCache = 0;
        }

        /// <summary>
        /// Example: with left 100, width 200 and page width 612, x 200 is halfway across and maps
        /// to 306.
        /// </summary>
        internal PdfPoint TestAction(double x, double y)
        {
            PdfPoint point = new PdfPoint();
            point.X = (x - versionCache) / activeTimer * containerPosition.Page.Width;
            point.Y = (y - currentHandler) / optionsCount * containerPosition.Page.Height;
            return point;
        }

        /// <summary>
        /// Clips each axis to the view, then divides the visible area by the whole area. Example:
        /// left 0 and width 400 against a view with left 100 and width 1000 leaves 300 visible;
        /// with the height fully visible, lastWrapper is 0.75.
        /// </summary>
        internal void FindDisk(double viewLeft, double viewTop, double viewWidth, double viewHeight)
        {
            double visibleWidth = 0;
            double visibleHeight = 0;

            if (versionCache < viewLeft)
            {
                visibleWidth = versionCache + activeTimer - viewLeft;
                if (visibleWidth > viewWidth)
                {
                    visibleWidth = viewWidth;
                }
            }
            else
            {
                visibleWidth = activeTimer;
                if (versionCache - viewLeft + visibleWidth > viewWidth)
                {
                    visibleWidth = viewWidth - (versionCache - viewLeft);
                }
            }

            if (currentHandler < viewTop)
            {
                visibleHeight = currentHandler + optionsCount - viewTop;
                if (visibleHeight > viewHeight)
                {
                    visibleHeight = viewHeight;
                }
            }
            else
            {
                visibleHeight = optionsCount;
                if (currentHandler - viewTop + visibleHeight > viewHeight)
                {
                    visibleHeight = viewHeight - (currentHandler - viewTop);
                }
            }

            lastWrapper = visibleWidth * visibleHeight / (activeTimer * optionsCount);
        }
    }
}
