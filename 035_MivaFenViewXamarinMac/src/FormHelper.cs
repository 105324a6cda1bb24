/*
 * Describes where one page sits in view coordinates and maps between that rectangle and the page's
 * own units. ProcessBitmap converts a view point into page space, and BuildDirectory stores in
 * nextMessage how much of the page rectangle falls inside a given viewport.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    class FormHelper
    {
        internal FormHelper(PdfVisualPage visualPage, int left, int top, int width, int height)
        {
            this.childPropStore = visualPage;
            this.nextData = left;
            this.pathCache = top;
            this.managerAvailable = width;
            this.namesAvailable = height;
            this.messageToken = 0;
            this.parentFilter = 0;
        }

        /// <summary>
        /// Scales the offset from the rectangle's top-left corner by page size over rectangle size;
        /// with left 100, width 200 and a page 612 units wide, x = 200 gives 306. Y is not flipped.
        /// </summary>
        internal PdfPoint ProcessBitmap(double x, double y)
        {
            PdfPoint ret = new PdfPoint();
            ret.X = (x - this.nextData) / this.managerAvailable * childPropStore.Page.Width;
            ret.Y = (y - this.pathCache) / this.namesAvailable * childPropStore.Page.Height;
            return ret;

        }

        /// <summary>
        /// Clips the page rectangle to the viewport on each axis separately, then divides the
        /// clipped area by the full area. A 100x100 page at left 0, in a viewport that starts at 50
        /// and is 200 wide, keeps width 50 and height 100, which gives 0.5.
        /// </summary>
        internal void BuildDirectory(double viewLeft, double viewTop, double viewWidth, double viewHeight)
        {
            double width = 0;
            double height = 0;
            if (this.nextData < viewLeft)
            {
                width = this.nextData + this.managerAvailable - viewLeft;
                if (width > viewWidth) width = viewWidth;
            }
            else
            {
                width = this.managerAvailable;
                if (this.nextData - viewLeft + width > viewWidth) width = viewWidth - (this.nextData - viewLeft);
            }

            if (this.pathCache < viewTop)
            {
                height = this.pathCache + this.namesAvailable - viewTop;
                if (height > viewHeight) height = viewHeight;
            }
            else
            {
                height = this.namesAvailable;
                if (this.pathCache - viewTop + height > viewHeight) height = viewHeight - (this.pathCache - viewTop);
            }

            nextMessage = (width * height) / (this.managerAvailable * this.namesAvailable);
        }

        internal int nextData;
        internal int pathCache;
        internal int managerAvailable;
        internal int namesAvailable;
        internal int messageToken;
        internal int parentFilter;
        internal double nextMessage;

        internal int lastTimer;
        internal PdfVisualPage childPropStore;
        internal object timerHandle;

    }
}
