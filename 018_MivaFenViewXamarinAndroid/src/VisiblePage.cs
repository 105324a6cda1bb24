/*
 * Records where a PDF page sits in view coordinates, along with its visible fraction and sort
 * order, and maps view points back into page units.
 */
using MivaFen.View.Xamarin.Android;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android {
    internal class VisiblePage {

        internal int x;
        internal int y;
        internal int width;
        internal int height;
        internal int offsetX;
        internal int offsetY;
        internal double visibleRatio;
        internal int sortOrder;
        internal PdfVisualPage visualPage;
        internal object tag;

        internal VisiblePage(PdfVisualPage visualPage, int x, int y, int width, int height) {
            this.visualPage = visualPage;
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.offsetX = 0;
            offsetY = 0;
        }

        internal PdfPoint ToPagePoint(double viewX, double viewY) {
            PdfPoint p = new PdfPoint();
            // A linear map: for a page at x 100 with a width of 200 showing a 612-wide page, viewX
            // 200 maps to 306.
            p.X = ((viewX - this.x) / width) * visualPage.Page.Width;
            p.Y = ((viewY - this.y) / height) * visualPage.Page.Height;
            return p;
        }

        /// <summary>
        /// Clips the visible width and height against the viewport on each axis separately.
        /// Example: a 100-wide page at x 0 with viewX 50 and viewWidth 500 keeps a width of 50, so
        /// with its full height visible the ratio is 0.5.
        /// </summary>
        internal void UpdateVisibleRatio(double viewX, double viewY, double viewWidth, double viewHeight) {
            double visibleWidth = 0;
            double visibleHeight = 0;
            if (this.x < viewX) {
                visibleWidth = this.x + this.width - viewX;
                if (visibleWidth > viewWidth) { visibleWidth = viewWidth; }
            } else {
                visibleWidth = this.width;
                if ((this.x - viewX + visibleWidth) > viewWidth) { visibleWidth = viewWidth - (this.x - viewX); }
            }
            if (this.y < viewY) {
                visibleHeight = this.y + this.height - viewY;
                if (visibleHeight > viewHeight) { visibleHeight = viewHeight; }
            } else {
                visibleHeight = this.height;
                if (((this.y - viewY) + visibleHeight) > viewHeight) { visibleHeight = viewHeight - (this.y - viewY); }
            }
            // width and height must be non-zero.
            visibleRatio = (visibleWidth * visibleHeight) / (this.width * this.height);
        }
    }
}
