/*
 * Describes where one page sits in view space: its pixel offset and size, and the visual page it
 * shows. ToPagePoint maps a view coordinate into page units by scaling the offset within this
 * rectangle to the page's width and height. UpdateVisibleRatio stores the share of the rectangle
 * that falls inside a given viewport. SortIndex is the only field PageDisplayPositionComparer
 * looks at.
 */
namespace MivaFen.View.Xamarin.Android
{
    internal class PageDisplayPosition
    {
        internal int OffsetX;
        internal int OffsetY;
        internal int Width;
        internal int Height;
        internal int DisplayX;
        internal int DisplayY;
        internal double VisibleRatio;
        internal int SortIndex;
        internal PdfVisualPage VisualPage;
        internal object Tag;

        internal PageDisplayPosition(PdfVisualPage visualPage, int offsetX, int offsetY, int pageViewWidth, int pageViewHeight)
        {
            this.VisualPage = visualPage; this.OffsetX = offsetX; this.OffsetY = offsetY; this.Width = pageViewWidth; this.Height = pageViewHeight; this.DisplayX = 0; this.DisplayY = 0;
        }

        /// <summary>
        /// There is no clamping, so view points outside the rectangle give page values below zero
        /// or above the page size. Example: OffsetX 100, Width 200, page width 612, x 200 gives
        /// (200 - 100) / 200 * 612 = 306.
        /// </summary>
        internal MivaFen.Graphics.PdfPoint ToPagePoint(double x, double y)
        {
            MivaFen.Graphics.PdfPoint pdfPoint = new MivaFen.Graphics.PdfPoint { X = ((x - this.OffsetX) / (double)this.
            Width * this.VisualPage.Page.Width), Y = ((y - this.OffsetY) / (double)this.
            Height * this.VisualPage.Page.Height) }; return pdfPoint;
        }

        /// <summary>
        /// Each axis is clipped against the viewport separately, and the two lengths are
        /// multiplied. Example: viewport x 0 and width 300, OffsetX 100 and Width 400. OffsetX is
        /// not left of x, so pageWidth starts at 400. Then 100 + 400 exceeds 300, so pageWidth
        /// becomes 300 - 100 = 200.
        /// </summary>
        internal void UpdateVisibleRatio(double x, double y, double width, double height)
        {
            double pageWidth = 0; double pageHeight = 0; if (this.OffsetX < x) { pageWidth = this.OffsetX + this.Width - x; if (pageWidth > width) { pageWidth = width; } } else { pageWidth = this.Width; if (this.OffsetX - x + pageWidth > width) { pageWidth = width - (this.OffsetX - x); } } if (this.OffsetY < y) { pageHeight = this.OffsetY + this.Height - y; if (pageHeight > height) { pageHeight = height; } } else { pageHeight = this.Height; if (this.OffsetY - y + pageHeight > height) { pageHeight = height - (this.OffsetY - y); } }
            // The ratio is the visible area divided by the full rectangle area. With a visible 200
            // x 400 of a 400 x 800 page, the ratio is 0.25.
            this.VisibleRatio = pageWidth * pageHeight / (this.Width * this.Height);
        }
    }
}
