/*
 * Holds one page's placement in display coordinates, meaning its offset and size along each axis,
 * together with the page it shows. CleanDeployment converts a display point into page coordinates.
 * BatchBuildTextFile computes what fraction of the page's area falls inside a window and stores it
 * in ColumnBusOutPctLink.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class XmlFileService
    {
        internal int ColBusInLinkPct;
        internal int RowBusInLinkPct;
        internal int ColBusInLinkWidth;
        internal int RowBusInLinkWidth;
        internal int pctWidthToCoverByColumnBusLink;
        internal int PctHeightToCoverByRowBusLink;
        internal double ColumnBusOutPctLink;
        /// <summary>
        /// Sort key used by ProjectQueue.
        /// </summary>
        internal int mflgIncluded;
        internal PdfVisualPage CurrentPage;
        internal object path;

        internal XmlFileService(PdfVisualPage page, int colPct, int rowPct, int colWidth, int rowHeight)
        {
            CurrentPage = page;
            ColBusInLinkPct = colPct;
            RowBusInLinkPct = rowPct;
            ColBusInLinkWidth = colWidth;
            RowBusInLinkWidth = rowHeight;
            pctWidthToCoverByColumnBusLink = 0;
            PctHeightToCoverByRowBusLink = 0;
        }

        /// <summary>
        /// Subtracts the page's display offset and scales by page size over display size. For
        /// example, offset 100, width 200 and page width 612 map display x 200 to (200 - 100) / 200
        /// * 612 = 306.
        /// </summary>
        internal PdfPoint CleanDeployment(double colDisplay, double rowDisplay)
        {
            PdfPoint loPoint = new PdfPoint();
            loPoint.X = (colDisplay - ColBusInLinkPct) / ColBusInLinkWidth * CurrentPage.Page.Width;
            loPoint.Y = (rowDisplay - RowBusInLinkPct) / RowBusInLinkWidth * CurrentPage.Page.Height;
            return loPoint;
        }

        /// <summary>
        /// Clips the page box against a window that starts at (arg1, arg2) and has size srcW ×
        /// srcH. For example, a page at x 100 with width 200 and a window from 150 with width 400
        /// overlap by 100 + 200 - 150 = 150. When the page starts inside the window, its full width
        /// is kept and then cut at the window's far edge.
        /// </summary>
        internal void BatchBuildTextFile(double arg1, double arg2, double srcW, double srcH)
        {
            double lodW = 0;
            double lodH = 0;
            if (ColBusInLinkPct < arg1)
            {
                lodW = ColBusInLinkPct + ColBusInLinkWidth - arg1;
                if (lodW > srcW)
                {
                    lodW = srcW;
                }
            }
            else
            {
                lodW = ColBusInLinkWidth;
                if (ColBusInLinkPct - arg1 + lodW > srcW)
                {
                    lodW = srcW - (ColBusInLinkPct - arg1);
                }
            }

            if (RowBusInLinkPct < arg2)
            {
                lodH = RowBusInLinkPct + RowBusInLinkWidth - arg2;
                if (lodH > srcH)
                {
                    lodH = srcH;
                }
            }
            else
            {
                lodH = RowBusInLinkWidth;
                if (RowBusInLinkPct - arg2 + lodH > srcH)
                {
                    lodH = srcH - (RowBusInLinkPct - arg2);
                }
            }

            // Visible area over full page area: an overlap of 150 × 200 on a 200 × 200 page stores
            // 0.75.
            ColumnBusOutPctLink = lodW * lodH / (ColBusInLinkWidth * RowBusInLinkWidth);
        }
    }
}
