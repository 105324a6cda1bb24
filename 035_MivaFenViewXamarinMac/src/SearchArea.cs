using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Stores search area properties.
    /// </summary>
    internal class SearchArea
    {
        internal int x;
        internal int y;
        internal int width;
        internal int height;
        internal int offsetX;
        internal int offsetY;
        internal double visibility;
        internal int order;
        internal PdfVisualPage pageVisual;
        internal object tag;

        /// <summary>
        /// Initializes a new instance of the SearchArea class.
        /// </summary>
        /// <param name="pageVisual">Page visual.</param>
        /// <param name="pageX">Page X coordinate.</param>
        /// <param name="pageY">Page Y coordinate.</param>
        /// <param name="pageWidth">Page width.</param>
        /// <param name="pageHeight">Page height.</param>
        internal SearchArea(PdfVisualPage pageVisual, int pageX, int pageY, int pageWidth, int pageHeight)
        {
            this.pageVisual = pageVisual;
            this.x = pageX;
            this.y = pageY;
            this.width = pageWidth;
            this.height = pageHeight;
            this.offsetX = 0;
            this.offsetY = 0;
        }

        /// <summary>
        /// Scales point in search area coordinates to page coordinates.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        /// <returns>Scaled point in page coordinates.</returns>
        internal PdfPoint ToPageCoordinates(double x, double y)
        {
            return new PdfPoint()
            {
                X = ((x - this.x) / this.width) * this.pageVisual.Page.Width,
                Y = ((y - this.y) / this.height) * this.pageVisual.Page.Height
            };
        }

        /// <summary>
        /// Computes the visible fraction of the search area.
        /// </summary>
        /// <param name="searchX">X coordinate.</param>
        /// <param name="searchY">Y coordinate.</param>
        /// <param name="searchWidth">Width.</param>
        /// <param name="searchHeight">Height.</param>
        internal void ComputeVisibility(double searchX, double searchY, double searchWidth, double searchHeight)
        {
            double visibleWidth = 0;
            double visibleHeight = 0;

            if (this.x < searchX)
            {
                visibleWidth = this.x + this.width - searchX;
                if (visibleWidth > searchWidth)
                {
                    visibleWidth = searchWidth;
                }
            }
            else
            {
                visibleWidth = this.width;
                if (this.x - searchX + visibleWidth > searchWidth)
                {
                    visibleWidth = searchWidth - (this.x - searchX);
                }
            }
            if (this.y < searchY)
            {
                visibleHeight = this.y + this.height - searchY;
                if (visibleHeight > searchHeight)
                {
                    visibleHeight = searchHeight;
                }
            }
            else
            {
                visibleHeight = this.height;
                if (this.y - searchY + visibleHeight > searchHeight)
                {
                    visibleHeight = searchHeight - (this.y - searchY);
                }
            }

            // A zero width or height makes this NaN or infinity, because the division is done in
            // doubles.
            this.visibility = ((visibleWidth * visibleHeight) / (this.width * this.height));
        }
    }
}
