/*
 * Places one PDF page in view pixel space: its left, top, width and height, plus the visual page
 * it shows. DisableFile converts a view point into page units. JoinOptions stores in
 * containerEnabled the share of the page's area that falls inside a given viewport.
 */
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    class SelectionInvoker
    {
        internal int windowCount;
        internal int logSet;
        internal int activeLog;
        internal int userDataPosition;

        internal int generatorToken;
        internal int valuesMap;

        internal double containerEnabled;
        internal int nameCount;

        internal PdfVisualPage rootGenerator;
        internal object timerCache;

        internal SelectionInvoker(PdfVisualPage page, int x, int y, int width, int height)
        {
            this.rootGenerator = page;

            // x, y, width and height are kept in windowCount, logSet, activeLog and
            // userDataPosition.
            this.windowCount = x;
            this.logSet = y;
            this.activeLog = width;
            this.userDataPosition = height;

            this.generatorToken = 0;
            this.valuesMap = 0;
        }

        /// <summary>
        /// Takes the offset from the page's corner over its pixel size and scales it to the page
        /// size: with the page at x 100, 200 pixels wide and 612 units wide, view x 150 maps to
        /// 153.
        /// </summary>
        internal PdfPoint DisableFile(double x, double y)
        {
            return new PdfPoint()
            {
                X = ((x - this.windowCount) / this.activeLog) * rootGenerator.Page.Width,
                Y = ((y - this.logSet) / this.userDataPosition) * rootGenerator.Page.Height
            };
        }

        internal void JoinOptions(double viewX, double viewY, double viewWidth, double viewHeight)
        {
            double intermWidth = 0;
            double intermHeight = 0;

            // If the page starts left of the viewport, the visible part runs from the viewport
            // edge to the page end, capped at the viewport width; otherwise it is the page width,
            // cut where it passes the viewport's right edge. Heights follow the same rule.
            if (this.windowCount < viewX)
            {
                intermWidth = this.windowCount + this.activeLog - viewX;

                if (intermWidth > viewWidth)
                {
                    intermWidth = viewWidth;
                }
            }
            else
            {
                intermWidth = this.activeLog;

                if (this.windowCount - viewX + intermWidth > viewWidth)
                {
                    intermWidth = viewWidth - (this.windowCount - viewX);
                }
            }

            if (this.logSet < viewY)
            {
                intermHeight = this.logSet + this.userDataPosition - viewY;

                if (intermHeight > viewHeight)
                {
                    intermHeight = viewHeight;
                }
            }
            else
            {
                intermHeight = this.userDataPosition;

                if (this.logSet - viewY + intermHeight > viewHeight)
                {
                    intermHeight = viewHeight - (this.logSet - viewY);
                }
            }

            // Visible area over page area: a page at x 100 and 200 wide in a 250-wide viewport at
            // x 0 keeps 150 pixels, so with its full height visible the value is 0.75.
            this.containerEnabled = (intermWidth * intermHeight) / ((double)this.activeLog * this.userDataPosition);
        }
    }
}
