/*
 * Describes pages laid out in view coordinates and orders them. VisiblePage maps view points into
 * page units and measures how much of the page a viewport rectangle covers. VisiblePageComparer
 * sorts pages by their order field, ascending.
 */
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
    internal class VisiblePageComparer : IComparer<VisiblePage>
    {
        #region IComparer<VisiblePage> Members

        public int Compare(VisiblePage x, VisiblePage y)
        {
            if (x.order < y.order)
            {
                return -1;
            }
            else if (x.order > y.order)
            {
                return 1;
            }
            return 0;
        }

        #endregion
    }

    internal class VisiblePage
    {
        internal int left;
        internal int top;
        internal int width;
        internal int height;
        internal int offsetX;
        internal int offsetY;
        internal double visibleRatio;
        internal int order;
        internal PdfVisualPage visualPage;
        internal object tag;

        internal VisiblePage(PdfVisualPage window, int x, int y, int w, int h)
        {
            this.visualPage = window;
            this.left = x;
            this.top = y;
            this.width = w;
            this.height = h;
            this.offsetX = 0;
            this.offsetY = 0;
        }

        /// <summary>
        /// Scales linearly on each axis. With left 100, width 200 and a page 600 wide, view x 200
        /// maps to (200-100)/200*600 = 300. A width or height of zero yields infinity or NaN.
        /// </summary>
        internal PdfPoint ToPagePoint(double x, double y)
        {
            return new PdfPoint()
            {
                X = (x - left) / width * visualPage.Page.Width,
                Y = (y - top) / height * visualPage.Page.Height
            };
        }

        /// <summary>
        /// Computes this page's overlap with the rectangle x, y, w, h on each axis and stores it as
        /// a fraction of the page area. Example: a page with left 0 and width 100 against a
        /// viewport with x 50 and w 200 has left &lt; x, so interW = 0+100-50 = 50, giving half the
        /// width.
        /// </summary>
        internal void UpdateVisibleRatio(double x, double y, double w, double h)
        {
            double interW = 0;
            double interH = 0;

            if (left < x)
            {
                interW = left + width - x;
                if (interW > w)
                    interW = w;
            }
            else
            {
                interW = width;
                if (left - x + interW > w)
                    interW = w - (left - x);
            }

            if (top < y)
            {
                interH = top + height - y;
                if (interH > h)
                    interH = h;
            }
            else
            {
                interH = height;
                if (top - y + interH > h)
                    interH = h - (top - y);
            }

            visibleRatio = (interW * interH) / (width * height);
        }
    }
}
