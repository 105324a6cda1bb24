/*
 * Describes one square piece of a rendered page. The page's pixel area is cut into TileSize-pixel
 * rows and columns, and each tile gets an integer TileId that packs page index, row and column.
 * TileImageCache and TileRenderingManager both key their dictionaries by that id. Callers fill the
 * pixel bounds, page bounds, page rectangle and rotation fields. Then ComputeTileRectangle works
 * out which part of the page rectangle, in page units, this tile covers under a given rotation.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using MivaFen.Graphics;

    internal class PageTile
    {
        /// <summary>
        /// Tile edge length in pixels; row and column numbers count steps of this size across the
        /// page's pixel area.
        /// </summary>
        internal const int TileSize = 512;

        /// <summary>
        /// Bit shift that places the page index above the row byte and the column byte inside
        /// TileId.
        /// </summary>
        internal const int PageIndexShift = 16;

        private PageLayout pageLayout;

        private int tileId;

        private int pageIndex;

        private int row;

        private int column;

        /// <summary>
        /// When false, the pixel buffer carries a one-pixel frame on each side that TileImage
        /// strips off.
        /// </summary>
        internal bool withoutBorder;

        /// <summary>
        /// Pixel bounds of this tile; the pixel buffer is sized (right - left) by (bottom - top),
        /// so top is the smaller y value.
        /// </summary>
        internal int left;

        internal int top;

        internal int right;

        internal int bottom;

        /// <summary>
        /// Whole-page pixel bounds as x, y, width, height; ComputeTileRectangle divides by the
        /// width and height entries.
        /// </summary>
        internal int[] pageBounds;

        internal PdfStandardRectangle pageRectangle;

        internal int rotation;

        internal PdfStandardRectangle tileRectangle;

        internal PageLayout PageLayout
        {
            get
            {
                return this.pageLayout;
            }
            set
            {
                this.pageLayout = value;
            }
        }

        internal int TileId
        {
            get
            {
                return this.tileId;
            }
        }

        internal int PageIndex
        {
            get
            {
                return this.pageIndex;
            }
        }

        internal int Row
        {
            get
            {
                return this.row;
            }
        }

        internal int Column
        {
            get
            {
                return this.column;
            }
        }

        internal PageTile(PageLayout pageLayout, byte row, byte column)
        {
            this.pageLayout = pageLayout;
            this.pageIndex = pageLayout.visualPage.DeployIcon;
            this.row = row;
            this.column = column;
            // Example: page 3, row 2, column 5 gives (3 << 16) + (2 << 8) + 5 = 196608 + 512 + 5 =
            // 197125.
            this.tileId = (this.pageIndex << PageIndexShift) + (row << 8) + column;
        }

        /// <summary>
        /// Maps this tile's pixel row and column onto pageRectangle, with rotation deciding which
        /// pixel axis drives which page axis. Each edge is clamped so that a partial tile at the
        /// page edge stays inside pageRectangle. A rotation other than the eight listed values
        /// leaves tileRectangle equal to the whole pageRectangle. The rotation field is not read
        /// here.
        /// </summary>
        internal void ComputeTileRectangle(int rotation)
        {
            double left = this.pageRectangle.LLX;
            double bottom = this.pageRectangle.LLY;
            double right = this.pageRectangle.URX;
            double top = this.pageRectangle.URY;
            switch (rotation)
            {
                case 0:
                case 360:
                    // Unrotated: columns advance rightward from LLX and rows descend from URY,
                    // since pixel rows grow downward while page Y grows upward. Example: pixel
                    // width 1024, page width 612, column 1 gives left = LLX + 512 / 1024 * 612 =
                    // LLX + 306.
                    left = this.pageRectangle.LLX + (double)(this.column * TileSize) / (double)this.pageBounds[2] * this.pageRectangle.Width;
                    right = left + (double)TileSize / (double)this.pageBounds[2] * this.pageRectangle.Width;
                    if (right > this.pageRectangle.URX)
                    {
                        right = this.pageRectangle.URX;
                    }
                    top = this.pageRectangle.URY - (double)(this.row * TileSize) / (double)this.pageBounds[3] * this.pageRectangle.Height;
                    bottom = top - (double)TileSize / (double)this.pageBounds[3] * this.pageRectangle.Height;
                    if (bottom < this.pageRectangle.LLY)
                    {
                        bottom = this.pageRectangle.LLY;
                    }
                    break;
                case 90:
                case -270:
                    // Rotated 90: pixel rows advance along page X, scaled by pixel height, and
                    // columns climb from LLY, scaled by pixel width.
                    left = this.pageRectangle.LLX + (double)(this.row * TileSize) / (double)this.pageBounds[3] * this.pageRectangle.Width;
                    right = left + (double)TileSize / (double)this.pageBounds[3] * this.pageRectangle.Width;
                    if (right > this.pageRectangle.URX)
                    {
                        right = this.pageRectangle.URX;
                    }
                    bottom = this.pageRectangle.LLY + (double)(this.column * TileSize) / (double)this.pageBounds[2] * this.pageRectangle.Height;
                    top = bottom + (double)TileSize / (double)this.pageBounds[2] * this.pageRectangle.Height;
                    if (top > this.pageRectangle.URY)
                    {
                        top = this.pageRectangle.URY;
                    }
                    break;
                case 180:
                case -180:
                    // Rotated 180: columns run leftward from URX and rows climb upward from LLY.
                    right = this.pageRectangle.URX - (double)(this.column * TileSize) / (double)this.pageBounds[2] * this.pageRectangle.Width;
                    left = right - (double)TileSize / (double)this.pageBounds[2] * this.pageRectangle.Width;
                    if (left < this.pageRectangle.LLX)
                    {
                        left = this.pageRectangle.LLX;
                    }
                    bottom = this.pageRectangle.LLY + (double)(this.row * TileSize) / (double)this.pageBounds[3] * this.pageRectangle.Height;
                    top = bottom + (double)TileSize / (double)this.pageBounds[3] * this.pageRectangle.Height;
                    if (top > this.pageRectangle.URY)
                    {
                        top = this.pageRectangle.URY;
                    }
                    break;
                case 270:
                case -90:
                    // Rotated 270: columns descend from URY along page Y and rows run leftward
                    // from URX along page X.
                    top = this.pageRectangle.URY - (double)(this.column * TileSize) / (double)this.pageBounds[2] * this.pageRectangle.Height;
                    bottom = top - (double)TileSize / (double)this.pageBounds[2] * this.pageRectangle.Height;
                    if (bottom < this.pageRectangle.LLY)
                    {
                        bottom = this.pageRectangle.LLY;
                    }
                    right = this.pageRectangle.URX - (double)(this.row * TileSize) / (double)this.pageBounds[3] * this.pageRectangle.Width;
                    left = right - (double)TileSize / (double)this.pageBounds[3] * this.pageRectangle.Width;
                    if (left < this.pageRectangle.LLX)
                    {
                        left = this.pageRectangle.LLX;
                    }
                    break;
            }
            tileRectangle = new PdfStandardRectangle(left, bottom, right, top);
        }

        public override string ToString()
        {
            // Formats page index, row and column through a format string fetched from StringTable.
            return string.Format(StringTable.GetString(173), this.pageIndex, this.row, this.column);
        }
    }
}
