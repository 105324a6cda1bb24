/*
 * Describes one 512-pixel square of a page's rendered bitmap, addressed by page index, row and
 * column. The constructor packs these three into an integer key used by the tile cache and the
 * render jobs. Callers fill pageBounds, pageBox, rotation and the pixel edges before rendering.
 * ComputeTileBox converts the tile's pixel position back into a rectangle in page-box units,
 * allowing for page rotation, and ToString formats the coordinates through the string table.
 */
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Tile of a search area.
    /// </summary>
    internal class Tile
    {
        internal const int TileSize = 512;
        internal const int PageIndexShift = 16;

        private SearchArea searchArea;
        private int key;
        private int pageIndex;
        private int row;
        private int column;
        /// <summary>
        /// When false, the pixel edges include a one-pixel border that RenderedTile strips when it
        /// builds its image.
        /// </summary>
        internal bool isUnpadded;
        /// <summary>
        /// Pixel edges of the tile; right minus left and bottom minus top size the pixel buffer the
        /// render manager allocates.
        /// </summary>
        internal int left;
        internal int top;
        internal int right;
        internal int bottom;

        /// <summary>
        /// Read as x, y, width and height in pixels of the whole page bitmap. ComputeTileBox uses
        /// entries 2 and 3, and the render job turns all four into a bounding box.
        /// </summary>
        internal int[] pageBounds;
        internal PdfStandardRectangle pageBox;
        internal int rotation;

        internal PdfStandardRectangle tileBox;

        /// <summary>
        /// Initializes a new instance of the Tile class.
        /// </summary>
        /// <param name="searchArea">Search area.</param>
        /// <param name="row">Tile row.</param>
        /// <param name="column">Tile column.</param>
        internal Tile(SearchArea searchArea, byte row, byte column)
        {
            this.searchArea = searchArea;
            this.pageIndex = searchArea.pageVisual.ListTreeNode;
            this.row = row;
            this.column = column;
            // Row and column are bytes, so each fits in eight bits and the three parts do not
            // overlap; for example, page 3, row 2, column 5 gives 196608 + 512 + 5 = 197125.
            this.key = (this.pageIndex << Tile.PageIndexShift) + (row << 8) + column;
        }

        /// <summary>
        /// Gets or sets search area.
        /// </summary>
        internal SearchArea SearchArea
        {
            get
            {
                return this.searchArea;
            }
            set
            {
                this.searchArea = value;
            }
        }

        /// <summary>
        /// Gets tile hash key.
        /// </summary>
        internal int Key
        {
            get
            {
                return this.key;
            }
        }

        /// <summary>
        /// Gets page index.
        /// </summary>
        internal int PageIndex
        {
            get
            {
                return this.pageIndex;
            }
        }

        /// <summary>
        /// Gets tile row.
        /// </summary>
        internal int Row
        {
            get
            {
                return this.row;
            }
        }

        /// <summary>
        /// Gets tile column.
        /// </summary>
        internal int Column
        {
            get
            {
                return this.column;
            }
        }

        /// <summary>
        /// Computes the tile rectangle in page coordinates.
        /// </summary>
        /// <param name="pageRotation">Page rotation.</param>
        internal void ComputeTileBox(int pageRotation)
        {
            double llx = this.pageBox.LLX;
            double lly = this.pageBox.LLY;
            double urx = this.pageBox.URX;
            double ury = this.pageBox.URY;

            // Rotation decides which pixel axis maps to which page axis and from which edge tiles
            // are counted; any other value leaves tileBox equal to the whole page box.
            switch (pageRotation)
            {
                case 0:
                case 360:
                    // Unrotated, columns run left to right. For example, with a pixel width of
                    // 1200, a box from 0 to 600 and column 2, llx is 1024/1200*600 = 512 and urx
                    // is 768, clamped to 600.
                    llx = this.pageBox.LLX + ((double)(this.column * Tile.TileSize) / this.pageBounds[2]) * this.pageBox.Width;
                    urx = llx + ((double)Tile.TileSize / this.pageBounds[2]) * this.pageBox.Width;
                    if (urx > this.pageBox.URX)
                    {
                        urx = this.pageBox.URX;
                    }

                    // Rows count down from the top edge, so each box hangs below URY and is
                    // clamped at LLY.
                    ury = this.pageBox.URY - ((double)(this.row * Tile.TileSize) / this.pageBounds[3]) * this.pageBox.Height;
                    lly = ury - ((double)Tile.TileSize / this.pageBounds[3]) * this.pageBox.Height;
                    if (lly < this.pageBox.LLY)
                    {
                        lly = this.pageBox.LLY;
                    }
                    break;

                case 90:
                case -270:
                    // At 90 degrees, rows advance along page x from the left, scaled by the pixel
                    // height, and columns advance along page y from the bottom, scaled by the
                    // pixel width.
                    llx = this.pageBox.LLX + ((double)(this.row * Tile.TileSize) / this.pageBounds[3]) * this.pageBox.Width;
                    urx = llx + ((double)Tile.TileSize / this.pageBounds[3]) * this.pageBox.Width;
                    if (urx > this.pageBox.URX)
                    {
                        urx = this.pageBox.URX;
                    }

                    lly = this.pageBox.LLY + ((double)(this.column * Tile.TileSize) / this.pageBounds[2]) * this.pageBox.Height;
                    ury = lly + ((double)Tile.TileSize / this.pageBounds[2]) * this.pageBox.Height;
                    if (ury > this.pageBox.URY)
                    {
                        ury = this.pageBox.URY;
                    }
                    break;

                case 180:
                case -180:
                     // At 180 degrees, columns count from the right edge and rows from the bottom,
                     // with each far side clamped to the box.
                     urx = this.pageBox.URX - ((double)(this.column * Tile.TileSize) / this.pageBounds[2]) * this.pageBox.Width;
                    llx = urx - ((double)Tile.TileSize / this.pageBounds[2]) * this.pageBox.Width;
                    if (llx < this.pageBox.LLX)
                    {
                        llx = this.pageBox.LLX;
                    }

                    lly = this.pageBox.LLY + ((double)(this.row * Tile.TileSize) / this.pageBounds[3]) * this.pageBox.Height;
                    ury = lly + ((double)Tile.TileSize / this.pageBounds[3]) * this.pageBox.Height;
                    if (ury > this.pageBox.URY)
                    {
                        ury = this.pageBox.URY;
                    }
                    break;

                case 270:
                case -90:
                    // At 270 degrees, columns step down page y from the top and rows step leftward
                    // along x from the right edge.
                    ury = this.pageBox.URY - ((double)(this.column * Tile.TileSize) / this.pageBounds[2]) * this.pageBox.Height;
                    lly = ury - ((double)Tile.TileSize / this.pageBounds[2]) * this.pageBox.Height;
                    if (lly < this.pageBox.LLY)
                    {
                        lly = this.pageBox.LLY;
                    }

                    urx = this.pageBox.URX - ((double)(this.row * Tile.TileSize) / this.pageBounds[3]) * this.pageBox.Width;
                    llx = urx - ((double)Tile.TileSize / this.pageBounds[3]) * this.pageBox.Width;
                    if (llx < this.pageBox.LLX)
                    {
                        llx = this.pageBox.LLX;
                    }
                    break;
            }

            this.tileBox = new PdfStandardRectangle(llx, lly, urx, ury);
        }

        /// <summary>
        /// Returns string representation of the object.
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            // The format string is read from the string table at offset 173 and receives the page
            // index, row and column.
            return string.Format(StringTable.GetString(173), this.pageIndex, this.row, this.column);
        }
    }
}
