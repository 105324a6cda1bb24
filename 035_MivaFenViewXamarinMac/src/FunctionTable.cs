/*
 * Describes a page's placement as a rectangle in view image coordinates. It converts a point
 * inside that rectangle into page coordinates and computes what fraction of the rectangle falls
 * inside a given viewport.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using MivaFen;
    using MivaFen.Graphics;

    internal class FunctionTable
    {
        internal int imageX;
        internal int imageY;
        internal int width;
        internal int height;
        internal int zoom;
        internal int areaX;
        internal double zoomPercent;
        /// <summary>
        /// The key AssemblySet compares when ordering pages.
        /// </summary>
        internal int sortLevel;
        internal PdfVisualPage parent;

        internal object lockObject;

        internal FunctionTable(PdfVisualPage parent, int imageX, int imageY, int width, int height)
        {
            this.parent = parent;
            this.imageX = imageX;
            this.imageY = imageY;
            this.width = width;
            this.height = height;
            this.zoom = 0;
            this.areaX = 0;
        }

        internal PdfPoint ConvertImageCoordsToPdfPoint(double imageX, double imageY)
        {
            PdfPoint res = new PdfPoint();
            // Maps the offset from the rectangle's left edge linearly onto page width; imageX 150
            // with this.imageX 100 and width 200 gives a quarter of the page width. Y is mapped
            // the same way, without flipping.
            res.X = (imageX - this.imageX) / (double)width * this.parent.Page.Width;
            res.Y = (imageY - this.imageY) / (double)height * this.parent.Page.Height;

            return res;
        }

        /// <summary>
        /// Stores in zoomPercent the visible area over the total area; a 200x100 rectangle at (0,0)
        /// and a 500x500 viewport at (100,0) leave 100x100 visible, giving 0.5.
        /// </summary>
        internal void CalcPercentOfView(double imageX, double imageY, double width, double height)
        {
            double visiblePartWidth = 0;
            double visiblePartHeight = 0;

            // Calculate visible part of the rectangle width.
            if (this.imageX < imageX)
            {
                visiblePartWidth = this.imageX + this.width - imageX;

                if (visiblePartWidth > width)
                {
                    visiblePartWidth = width;
                }
            }
            else
            {
                visiblePartWidth = this.width;

                // Trims the part of the rectangle that extends past the viewport's right edge.
                if ((this.imageX - imageX + visiblePartWidth) > width)
                {
                    visiblePartWidth = width - (this.imageX - imageX);
                }
            }

            // Calculate visible part of the rectangle height.
            if (this.imageY < imageY)
            {
                visiblePartHeight = this.imageY + this.height - imageY;

                if (visiblePartHeight > height)
                {
                    visiblePartHeight = height;
                }
            }
            else
            {
                visiblePartHeight = this.height;

                if ((this.imageY - imageY + visiblePartHeight) > height)
                {
                    visiblePartHeight = height - (this.imageY - imageY);
                }
            }

            this.zoomPercent = (visiblePartWidth * visiblePartHeight) / (this.width * this.height);
        }
    }
}
