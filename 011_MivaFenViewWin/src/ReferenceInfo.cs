/*
 * Records where a page sits in view coordinates: x, y, width and height are in uriToken,
 * userDataEnabled, childPath and currentGenerator, with the page in nextCategory. PrintPlugin maps
 * a view point into page units. PrintPath stores the visible share of the placement in
 * sessionCount. rootQuery is the sort key that RegistryHelper compares.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    class ReferenceInfo
    {
        internal int uriToken;
        internal int userDataEnabled;
        internal int childPath;
        internal int currentGenerator;
        internal int lastMessage;
        internal int lockHandle;
        internal double sessionCount;
        internal int rootQuery;
        internal PdfVisualPage nextCategory;
        internal object versionLength;
        internal ReferenceInfo(PdfVisualPage page, int x, int y, int width, int height)
        {
            this.nextCategory = page;
            this.uriToken = x;
            this.userDataEnabled = y;
            this.childPath = width;
            this.currentGenerator = height;
            this.lastMessage = 0;
            this.lockHandle = 0;
        }

        /// <summary>
        /// Takes the offset from the placement origin and scales it by page size over placed size:
        /// x 150, origin 100, width 200 and page width 612 give 153.
        /// </summary>
        internal PdfPoint PrintPlugin(double x, double y)
        {
            PdfPoint point = new PdfPoint();
            point.X = (x - this.uriToken) / this.childPath * nextCategory.Page.Width;
            point.Y = (y - this.userDataEnabled) / this.currentGenerator * nextCategory.Page.Height;
            return point;
        }

        internal void PrintPath(double viewX, double viewY, double viewWidth, double viewHeight)
        {
            double visWidth = 0;
            // A placement starting left of the viewport shows only its part right of viewX;
            // otherwise it is cut at the viewport's right edge. The result is negative when they
            // do not overlap and is clamped to zero below.
            if (this.uriToken < viewX)
            {
                visWidth = this.uriToken + this.childPath - viewX;
                if (visWidth > viewWidth)
                {
                    visWidth = viewWidth;
                }
            }
            else
            {
                visWidth = this.childPath;
                if (this.uriToken - viewX + visWidth > viewWidth)
                {
                    visWidth = viewWidth - (this.uriToken - viewX);
                }
            }

			double visHeight = 0;
            // The same clipping as for the width, along the vertical axis.
            if (this.userDataEnabled < viewY)
            {
                visHeight = this.userDataEnabled + this.currentGenerator - viewY;
                if (visHeight > viewHeight)
                {
                    visHeight = viewHeight;
                }
            }
            else
            {
                visHeight = this.currentGenerator;
                if (this.userDataEnabled - viewY + visHeight > viewHeight)
                {
                    visHeight = viewHeight - (this.userDataEnabled - viewY);
                }
            }

            // Example: 100x200 placed with half its width visible and all its height gives 0.5; a
            // rectangle fully outside gives 0.
            this.sessionCount = (System.Math.Max(visWidth, 0) * System.Math.Max(visHeight, 0)) / (this.childPath * this.currentGenerator);
        }

    }
}
