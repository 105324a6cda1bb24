/*
 * Records where a page sits in view pixels, and converts between that placement and page units.
 * Other code can store the fraction of the page that shows in a viewport here, along with a sort
 * key, two indices and an untyped tag.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    internal class PageLayoutInfo
    {
        internal int x;
        internal int y;
        internal int width;
        internal int height;
        internal int firstIndex;
        internal int secondIndex;
        internal double visibleRatio;
        internal int sortOrder;
        internal PdfVisualPage page;
        internal object tag;

        internal PageLayoutInfo(PdfVisualPage page, int x, int y, int width, int height)
        {
            this.page = page;
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.firstIndex = 0;
            this.secondIndex = 0;
        }

        /// <summary>
        /// Scales linearly with no Y flip. For a layout at x=10 with width 200 on a page 612 units
        /// wide, view x=110 gives (100 / 200) * 612 = 306.
        /// </summary>
        internal PdfPoint ToPagePoint(double x, double y)
        {
            PdfPoint pdfPoint = new PdfPoint();
            pdfPoint.X = (x - this.x) / this.width * this.page.Page.Width;
            pdfPoint.Y = (y - this.y) / this.height * this.page.Page.Height;

            return pdfPoint;
        }

        /// <summary>
        /// Clips the layout to the viewport on each axis, then divides the visible area by the full
        /// area. For layout x=0, width 100 and view x=50, width 200, the visible width is 0 + 100 -
        /// 50 = 50. If the full height shows, the ratio is 0.5.
        /// </summary>
        internal void UpdateVisibleRatio(double viewX, double viewY, double viewWidth, double viewHeight)
        {
            double width = 0;
            double height = 0;

            if (this.x < viewX)
            {
                width = this.x + this.width - viewX;

                if (width > viewWidth)
                    width = viewWidth;
            }
            else
            {
                width = this.width;

                if (this.x - viewX + width > viewWidth)
                    width = viewWidth - (this.x - viewX);
            }

            if (this.y < viewY)
            {
                height = this.y + this.height - viewY;

                if (height > viewHeight)
                    height = viewHeight;
            }
            else
            {
                height = this.height;

                if (this.y - viewY + height > viewHeight)
                    height = viewHeight - (this.y - viewY);
            }

            // Nothing clamps at zero, so a layout wholly outside the view yields a zero or
            // negative ratio.
            visibleRatio = (width * height) / (this.width * this.height);
        }
    }
}
