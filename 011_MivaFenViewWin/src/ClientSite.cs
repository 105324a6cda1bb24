/*
 * Records where a PDF page sits on screen: x in filterHandle, y in dataInstance, width in
 * rootSession and height in childUrl. FreeForm maps a screen point back to page units.
 * DeleteStream measures how much of that placement falls inside a viewport rectangle and stores
 * the result in nodeDisposed.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    class ClientSite
    {
        internal object previousVariable;
        internal int filterHandle;
        internal int dataInstance;
        internal int rootSession;
        internal int childUrl;
        internal int optionsInitialized;
        internal int filterList;
        internal double nodeDisposed;
        internal int reasonCache;
        internal PdfVisualPage reasonDisposed;
        

        /// <summary>
        /// optionsInitialized and filterList start at zero, and the placement values are copied
        /// from the arguments unchanged.
        /// </summary>
        internal ClientSite(PdfVisualPage page, int x, int y, int width, int height)
        {
            this.reasonDisposed = page;
            this.filterHandle = x;
            this.dataInstance = y;
            this.rootSession = width;
            this.childUrl = height;
            this.optionsInitialized = 0;
            filterList = 0;
        }

        /// <summary>
        /// Scales the point's offset from the placement origin by page size over placement size.
        /// For example, with filterHandle 100, rootSession 200 and a page width of 612, x = 200
        /// gives (200 - 100) / 200 * 612 = 306. Y is scaled the same way from the top edge, without
        /// flipping.
        /// </summary>
        internal PdfPoint FreeForm(double x, double y)
        {
            PdfPoint newPoint = new PdfPoint();

            newPoint.X = (x - this.filterHandle) / rootSession * this.reasonDisposed.Page.Width;
            newPoint.Y = (y - this.dataInstance) / childUrl * this.reasonDisposed.Page.Height;

            return newPoint;
        }

        /// <summary>
        /// Stores in nodeDisposed the share of the placement area that lies inside the given
        /// viewport. For example, a placement at x 50 with width 100, in a viewport whose left is
        /// 100 and width is 500, keeps 50 + 100 - 100 = 50 pixels of width. If the height is fully
        /// inside, the result is 50 / 100 = 0.5.
        /// </summary>
        internal void DeleteStream(double left, double top, double width, double height)
        {

            double destStrWidth = 0;
            double destStrHieght = 0;

            if (this.filterHandle < left)
            {
                destStrWidth = this.filterHandle + this.rootSession - left;

                if (destStrWidth > width)
                {
                    destStrWidth = width;
                }
            }
            else
            {
                destStrWidth = this.rootSession;

                if (this.filterHandle - left + destStrWidth > width)
                {
                    destStrWidth = width - (this.filterHandle - left);
                }
            }


            if (this.dataInstance < top)
            {
                destStrHieght = this.dataInstance + this.childUrl - top;

                if (destStrHieght > height)
                {
                    destStrHieght = height;
                }
            }
            else
            {
                destStrHieght = this.childUrl;

                if (this.dataInstance - top + destStrHieght > height)
                {
                    destStrHieght = height - (this.dataInstance - top);
                }
            }

            nodeDisposed = destStrWidth * destStrHieght / (this.rootSession * this.childUrl);
        }
    }
}
