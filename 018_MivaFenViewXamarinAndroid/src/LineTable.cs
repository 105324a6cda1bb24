/*
 * Describes where a PDF page lies in view coordinates (left, top, width, height) and maps view
 * points back to page coordinates. DisableDeployment measures how much of the page's area falls
 * inside a given viewport and stores that fraction in pathDisposed. outputInstance is the field
 * that MemorySerializer sorts by.
 */
using MivaFen;
using MivaFen.Graphics;
namespace MivaFen.View.Xamarin.Android
{
    class LineTable
    {
        internal int keywordsInitialized;
        internal int firstHandler;
        internal int captionToken;
        internal int childFilter;
        internal int addressInstance;
        internal int keywordsLength;
        internal double pathDisposed;
        internal int outputInstance;
        internal PdfVisualPage reasonAvailable;
        internal object queryMap;
        internal LineTable(PdfVisualPage page, int left, int top, int width, int height)
        {
            this.reasonAvailable = page;
            this.keywordsInitialized = left;
            this.firstHandler = top;
            this.captionToken = width;
            this.childFilter = height;
            this.addressInstance = 0;
            this.keywordsLength = 0;
        }
        internal MivaFen.Graphics.PdfPoint ProcessContext(double x, double y)
        {
            MivaFen.Graphics.PdfPoint point = new MivaFen.Graphics.PdfPoint();
            // Scales the offset inside the on-screen rectangle to the page's own size. With left
            // 100, width 200 and a page width of 612, x = 200 maps to (100 / 200) * 612 = 306.
            point.X = (x - this.keywordsInitialized) / this.captionToken * this.reasonAvailable.Page.Width;
            point.Y = (y - this.firstHandler) / this.childFilter * this.reasonAvailable.Page.Height;
            return point;
        }
        /// <summary>
        /// Clips the page rectangle against the viewport on each axis and stores the visible area
        /// divided by the full page area. The result runs from 0 for a page off screen to 1 for a
        /// page fully visible.
        /// </summary>
        internal void DisableDeployment(double viewLeft, double viewTop, double viewWidth, double viewHeight)
        {
            double visibleWidth = 0, visibleHeight = 0;
            if (this.keywordsInitialized < viewLeft)
            {
                // The page starts left of the viewport, so only the part from viewLeft to the
                // page's right edge counts, capped at the viewport width.
                visibleWidth = this.keywordsInitialized + this.captionToken - viewLeft;
                if (visibleWidth > viewWidth) visibleWidth = viewWidth;
            }
            else
            {
                visibleWidth = this.captionToken;
                // Example: page left 50 and width 100 in a viewport with left 0 and width 120; 50
                // + 100 > 120, so the visible width becomes 120 - 50 = 70.
                if (this.keywordsInitialized - viewLeft + visibleWidth > viewWidth)
                    visibleWidth = viewWidth - (this.keywordsInitialized - viewLeft);
            }
            if (this.firstHandler < viewTop)
            {
                visibleHeight = this.firstHandler + this.childFilter - viewTop;
                if (visibleHeight > viewHeight) visibleHeight = viewHeight;
            }
            else
            {
                visibleHeight = this.childFilter;
                if (this.firstHandler - viewTop + visibleHeight > viewHeight)
                    visibleHeight = viewHeight - (this.firstHandler - viewTop);
            }
            // A page entirely outside the viewport can produce a zero or negative width here, and
            // it is clamped to zero.
            if (visibleWidth < 0) visibleWidth = 0;
            if (visibleHeight < 0) visibleHeight = 0;
            // Example: 70 of 100 wide and 100 of 100 high gives 7000 / 10000 = 0.7.
            this.pathDisposed = visibleWidth * visibleHeight / (this.captionToken * this.childFilter);
        }
    }
}
