/*
 * Records where a page sits in view pixels and converts between that placement and page units.
 * DeleteActivator maps a view point onto the page, and UnregisterDomain stores in activeUserData
 * the share of the page's area that lies inside a viewport.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class PageSettings
    {
        internal int nextPath;
        internal int userDataHeader;
        internal int variableHandle;
        internal int categoryAvailable;
        internal int currentPropStore;
        internal int firstContainer;
        internal double activeUserData;
        internal int versionMap;
        internal PdfVisualPage messageMap;
        internal object activeGenerator;

        internal PageSettings(PdfVisualPage page, int x, int y, int width, int height)
        {
            this.messageMap = page;
            this.nextPath = x;
            this.userDataHeader = y;
            this.variableHandle = width;
            this.categoryAvailable = height;
            this.currentPropStore = 0;
            this.firstContainer = 0;
        }

        internal PdfPoint DeleteActivator(double x, double y)
        {
            // Scales the offset from the page origin by page size over pixel size: x 150, origin
            // 100, pixel width 200 and page width 612 give 50 / 200 * 612 = 153.
            return new PdfPoint() { X = (x - this.nextPath) / this.variableHandle * messageMap.Page.Width, Y = (y - this.userDataHeader) / this.categoryAvailable * messageMap.Page.Height };
        }

        internal void UnregisterDomain(double viewX, double viewY, double viewWidth, double viewHeight)
        {
            double visibleWidth = 0;
            double visibleHeight = 0;

            // A page starting left of the viewport counts from viewX to its right edge, capped at
            // the viewport width; otherwise its full width counts, trimmed where it passes the
            // viewport's right edge. Page at 100 wide 400, viewport at 300 wide 500: 100 + 400 -
            // 300 = 200.
            if (this.nextPath < viewX)
            {
                visibleWidth = this.nextPath + this.variableHandle - viewX;

                if (visibleWidth > viewWidth)
                {
                    visibleWidth = viewWidth;
                }
            }
            else
            {
                visibleWidth = this.variableHandle;

                if (this.nextPath - viewX + visibleWidth > viewWidth)
                {
                    visibleWidth = viewWidth - (this.nextPath - viewX);
                }
            }

            // The same clipping on the vertical axis.
            if (this.userDataHeader < viewY)
            {
                visibleHeight = this.userDataHeader + this.categoryAvailable - viewY;

                if (visibleHeight > viewHeight)
                {
                    visibleHeight = viewHeight;
                }
            }
            else
            {
                visibleHeight = this.categoryAvailable;

                if (this.userDataHeader - viewY + visibleHeight > viewHeight)
                {
                    visibleHeight = viewHeight - (this.userDataHeader - viewY);
                }
            }

            // Visible area over full area: 200 by 300 visible of a 400 by 600 page gives 0.25.
            // Zero size yields NaN or infinity, not an exception.
            activeUserData = (visibleWidth * visibleHeight) / (this.variableHandle * this.categoryAvailable);
        }
    }
}
