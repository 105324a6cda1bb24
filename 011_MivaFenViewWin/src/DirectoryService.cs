/*
 * Places a page in view coordinates: filterInstance and queryList are its left and top, and
 * lastReason and firstGenerator are its width and height. ExitIcon maps a view point into page
 * units. DisposeResource stores in containerInstance the fraction of that rectangle that lies
 * inside a viewport.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class DirectoryService
    {
        internal int filterInstance;
        internal int queryList;
        internal int lastReason;
        internal int firstGenerator;
        internal int currentWrapper;
        internal int previousUrl;
        internal double containerInstance;
        internal int generatorDisposed;
        internal PdfVisualPage nextManager;
        internal object nextGenerator;

        internal DirectoryService(PdfVisualPage visualPage, int left, int top, int width, int height)
        {
            this.nextManager = visualPage;
            this.filterInstance = left;
            this.queryList = top;
            this.lastReason = width;
            this.firstGenerator = height;
            this.currentWrapper = 0;
            this.previousUrl = 0;
        }

        internal PdfPoint ExitIcon(double x, double y)
        {
            PdfPoint point = new PdfPoint();
            // Proportional mapping, with y measured downward from the top. For example, left 100,
            // width 200, page width 612 and x 200 give 0.5 * 612 = 306.
            point.X = (x - this.filterInstance) / lastReason * nextManager.Page.Width;
            point.Y = (y - this.queryList) / firstGenerator * nextManager.Page.Height;
            return point;
        }

        internal void DisposeResource(double viewX, double viewY, double viewWidth, double viewHeight)
        {
            double width = 0;
            double height = 0;
            // When the page starts left of the viewport, the visible width runs from viewX to the
            // page's right edge, capped at viewWidth. Otherwise it runs from the page's left edge
            // to the viewport's right edge.
            if (this.filterInstance < viewX)
            {
                width = this.filterInstance + this.lastReason - viewX;
                if (width > viewWidth)
                    width = viewWidth;
            }
            else
            {
                width = this.lastReason;
                if (this.filterInstance - viewX + width > viewWidth)
                    width = viewWidth - (this.filterInstance - viewX);
            }
            if (this.queryList < viewY)
            {
                height = this.queryList + this.firstGenerator - viewY;
                if (height > viewHeight)
                    height = viewHeight;
            }
            else
            {
                height = this.firstGenerator;
                if (this.queryList - viewY + height > viewHeight)
                    height = viewHeight - (this.queryList - viewY);
            }
            // A negative value means no overlap, so the fraction becomes 0. For example, a visible
            // width of 150 out of 200 at full height gives 0.75.
            if (width < 0)
                width = 0;
            if (height < 0)
                height = 0;
            containerInstance = width * height / (this.lastReason * this.firstGenerator);
        }
    }
}
