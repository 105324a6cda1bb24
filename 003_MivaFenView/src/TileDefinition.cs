/*
 * Describes one tile of a page's rendered image: its pixel rectangle X1 to X2 and Y1 to Y2, the
 * page's image bounds, box and rotation, and a packed ID made from page ID, row and column.
 * ComputeTileBox maps the tile's row and column back to the part of the page box it covers for a
 * given rotation. The renderer then uses these fields to draw just that part of the page.
 */
using MivaFen.Graphics;

namespace MivaFen.View
{
    internal class TileDefinition
    {
        #region Fields

        /// <summary>
        /// Tile edge in pixels, which ComputeTileBox uses to step through the page image.
        /// </summary>
        internal const int TileSize = 512;
        /// <summary>
        /// Number of bits the page ID is shifted by in the ID; the row occupies the 8 bits above
        /// the column.
        /// </summary>
        internal const int PageIDOffset = 16;

        private PdfViewerVisualPage viewerPage;
        private int id;
        private int pageID;
        private int row;
        private int column;

        internal bool IsAuroraTile;
        internal int X1;
        internal int Y1;
        internal int X2;
        internal int Y2;
        /// <summary>
        /// Page image bounds in pixels: [0] and [1] are the origin, [2] the width and [3] the
        /// height, as passed to the renderer's bounding box.
        /// </summary>
        internal int[] PageImageBounds;
        internal PdfStandardRectangle PageBox;
        internal int PageRotation;
        internal PdfStandardRectangle TileBox;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Row and column are bytes, so each fits in 8 bits and the parts of the ID never overlap.
        /// For example, page ID 3, row 2 and column 5 give 3 * 65536 + 512 + 5 = 197125.
        /// </summary>
        internal TileDefinition(PdfViewerVisualPage viewerPage, byte row, byte column)
        {
            this.viewerPage = viewerPage;
            this.pageID = viewerPage.VisualPage.PageID;
            this.row = row;
            this.column = column;
            this.id = (this.pageID << PageIDOffset) + (row << 8) + column;
        }

        #endregion Constructors

        #region Properties

        internal PdfViewerVisualPage ViewerPage
        {
            get { return viewerPage; }
            set { viewerPage = value; }
        }

        internal int ID
        {
            get { return id; }
        }

        internal int PageID
        {
            get { return pageID; }
        }

        internal int Row
        {
            get { return row; }
        }

        internal int Column
        {
            get { return column; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Turns the tile's share of the page image into page-box units. One tile spans TileSize
        /// divided by the image width of the box width, and TileSize divided by the image height of
        /// the box height, and the last row or column is clipped to the box. Rows are counted from
        /// the top, so at rotation 0 row 0 ends at URY.
        /// </summary>
        internal void ComputeTileBox(int pageRotation)
        {
            double llx = PageBox.LLX;
            double lly = PageBox.LLY;
            double urx = PageBox.URX;
            double ury = PageBox.URY;

            switch (pageRotation)
            {
                case 0:
                case 360:
                    // For example, with an image 1224 pixels wide over a box 612 units wide,
                    // column 1 starts 1 * 512 / 1224 * 612 = 256 units right of LLX.
                    llx = PageBox.LLX + column * TileSize / (double)PageImageBounds[2] * PageBox.Width;
                    urx = llx + TileSize / (double)PageImageBounds[2] * PageBox.Width;

                    if (urx > PageBox.URX)
                        urx = PageBox.URX;

                    ury = PageBox.URY - row * TileSize / (double)PageImageBounds[3] * PageBox.Height;
                    lly = ury - TileSize / (double)PageImageBounds[3] * PageBox.Height;

                    if (lly < PageBox.LLY)
                        lly = PageBox.LLY;

                    break;

                // At 90 degrees, rows run along the box's x axis from LLX and columns along its y
                // axis from LLY, with the image width and height swapped to match.
                case -270:
                case 90:
                    llx = PageBox.LLX + row * TileSize / (double)PageImageBounds[3] * PageBox.Width;
                    urx = llx + TileSize / (double)PageImageBounds[3] * PageBox.Width;

                    if (urx > PageBox.URX)
                        urx = PageBox.URX;

                    lly = PageBox.LLY + column * TileSize / (double)PageImageBounds[2] * PageBox.Height;
                    ury = lly + TileSize / (double)PageImageBounds[2] * PageBox.Height;

                    if (ury > PageBox.URY)
                        ury = PageBox.URY;

                    break;

                // At 180 degrees both axes are reversed: columns step left from URX and rows step
                // up from LLY.
                case -180:
                case 180:
                    urx = PageBox.URX - column * TileSize / (double)PageImageBounds[2] * PageBox.Width;
                    llx = urx - TileSize / (double)PageImageBounds[2] * PageBox.Width;

                    if (llx < PageBox.LLX)
                        llx = PageBox.LLX;

                    lly = PageBox.LLY + row * TileSize / (double)PageImageBounds[3] * PageBox.Height;
                    ury = lly + TileSize / (double)PageImageBounds[3] * PageBox.Height;

                    if (ury > PageBox.URY)
                        ury = PageBox.URY;

                    break;

                // At 270 degrees, columns step down from URY along y and rows step left from URX
                // along x.
                case -90:
                case 270:
                    ury = PageBox.URY - column * TileSize / (double)PageImageBounds[2] * PageBox.Height;
                    lly = ury - TileSize / (double)PageImageBounds[2] * PageBox.Height;

                    if (lly < PageBox.LLY)
                        lly = PageBox.LLY;

                    urx = PageBox.URX - row * TileSize / (double)PageImageBounds[3] * PageBox.Width;
                    llx = urx - TileSize / (double)PageImageBounds[3] * PageBox.Width;

                    if (llx < PageBox.LLX)
                        llx = PageBox.LLX;

                    break;
            }

            // Any other rotation value leaves the full page box as the tile box.
            TileBox = new PdfStandardRectangle(llx, lly, urx, ury);
        }

        public override string ToString()
        {
            return string.Format("Tile Page {0}; Row: {1}; Column: {2}", pageID, row, column);
        }

        #endregion Methods
    }
}
