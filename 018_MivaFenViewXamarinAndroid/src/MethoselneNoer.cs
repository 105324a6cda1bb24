/*
 * Places one page in a grid of cells, with its top-left cell at col, row and a span of nCol by
 * nRow cells. ToPagePoint converts a grid position into page units. ComputeCoverage stores in
 * coverage how much of the page's cells falls inside a given window of the grid.
 */
using MivaFen.Graphics;
using MivaFen.View;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Page tile helper class.
    /// </summary>
    /// <remarks>
    /// Used internally.
    /// </remarks>
    internal class MethoselneNoer
    {
        internal int col;
        internal int row;
        internal int nCol;
        internal int nRow;
        internal int mapIndex;
        internal int subcounter;
        internal double coverage;
        /// <summary>
        /// Sort key compared by StreamInvoker.
        /// </summary>
        internal int order;
        internal PdfVisualPage vPage;
        internal object stream;

        internal MethoselneNoer(PdfVisualPage vPage, int col, int row, int nCol, int nRow)
        {
            this.vPage = vPage;
            this.col = col;
            this.row = row;
            this.nCol = nCol;
            this.nRow = nRow;
            mapIndex = 0;
            subcounter = 0;
        }

        internal PdfPoint ToPagePoint(double x, double y)
        {
            PdfPoint p = new PdfPoint();
            // Example: with col 2 and nCol 4, x = 4 lands at half the page width.
            p.X = ((x - col) / nCol) * vPage.Page.Width;
            p.Y = ((y - row) / nRow) * vPage.Page.Height;
            return p;
        }

        internal void ComputeCoverage(double absCol, double absRow, double absWidth, double absHeight)
        {
            double w = 0;
            double h = 0;

            if (col < absCol)
            {
                w = col + nCol - absCol;
                if (w > absWidth)
                {
                    w = absWidth;
                }
            }
            else
            {
                w = nCol;
                if (col - absCol + w > absWidth)
                {
                    w = absWidth - (col - absCol);
                }
            }

            if (row < absRow)
            {
                h = row + nRow - absRow;
                if (h > absHeight)
                {
                    h = absHeight;
                }
            }
            else
            {
                h = nRow;
                if (row - absRow + h > absHeight)
                {
                    h = absHeight - (row - absRow);
                }
            }
            // Example: col 2, nCol 4 against a window from column 3, 10 wide gives w = 3; row 0,
            // nRow 5 against a window from row 0, 2 high gives h = 2; coverage = 6 / 20 = 0.3.
            coverage = (w * h) / (nCol * nRow);
        }
    }
}
