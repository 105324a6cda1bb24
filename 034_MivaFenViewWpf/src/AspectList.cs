/*
 * Holds one page's rectangle in view pixels (MinX, MinY, Width, Height) and converts between it
 * and the page's own coordinates. CalculateRenderToken maps a view point onto the page.
 * UpdateCoverage stores in Coverage how much of the rectangle a given view rectangle covers.
 */
namespace MivaFen.View.Wpf
{
    class AspectList
    {
        internal AspectList(PdfVisualPage visualPage, int minX, int minY, int width, int height)
        {
            this.VisualPage = visualPage;
            this.MinX = minX;
            this.MinY = minY;
            this.Width = width;
            this.Height = height;
            this.State = 0;
            this.Flags = 0;
        }

        /// <summary>
        /// Scales the offset inside the rectangle by page size over pixel size. For example, with
        /// MinX 100, Width 200 and page width 612, x 200 gives 100/200*612 = 306.
        /// </summary>
        internal MivaFen.Graphics.PdfPoint CalculateRenderToken(double renderTokenX, double renderTokenY)
        {
            return new MivaFen.Graphics.PdfPoint()
            {
                X = (renderTokenX - this.MinX) / this.Width * this.VisualPage.Page.Width,
                Y = (renderTokenY - this.MinY) / this.Height * this.VisualPage.Page.Height
            };
        }

        internal void UpdateCoverage(double renderTokenX, double renderTokenY, double width, double height)
        {
            double renderTokenXx = 0;
            double renderTokenYy = 0;

            // If the view rectangle starts right of MinX, the overlap runs from its start to this
            // rectangle's right edge, capped at the view width. Otherwise the full Width counts,
            // cut back where the view ends first. For example, MinX 0, Width 100, x 50 and width
            // 200 give 50.
            if (this.MinX < renderTokenX)
            {
                renderTokenXx = this.MinX + this.Width - renderTokenX;
                if (renderTokenXx > width) { renderTokenXx = width; }
            }
            else
            {
                renderTokenXx = this.Width;
                if (this.MinX - renderTokenX + renderTokenXx > width)
                {
                    renderTokenXx = width - (this.MinX - renderTokenX);
                }
            }

            if (this.MinY < renderTokenY)
            {
                renderTokenYy = this.MinY + this.Height - renderTokenY;
                if (renderTokenYy > height) { renderTokenYy = height; }
            }
            else
            {
                renderTokenYy = this.Height;
                if (this.MinY - renderTokenY + renderTokenYy > height)
                {
                    renderTokenYy = height - (this.MinY - renderTokenY);
                }
            }

            // This is the covered fraction of the area, so the example above with full vertical
            // overlap gives 0.5.
            this.Coverage = renderTokenXx * renderTokenYy / (this.Width * this.Height);
        }

        internal int MinX;
        internal int MinY;
        internal int Width;
        internal int Height;
        internal int State;
        internal int Flags;
        internal double Coverage;
        internal int Order;
        internal PdfVisualPage VisualPage;
        internal object Tag;
    }
}
