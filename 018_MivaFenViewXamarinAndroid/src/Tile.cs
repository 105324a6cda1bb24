/*
 * Describes one square of pixels, TileSize on a side, cut from a laid-out page, and maps it back
 * into page coordinates for rendering. A tile is named by page index, row and column, packed into
 * one integer key that the bitmap cache and render manager use as their dictionary key. Callers
 * must fill pageBounds, pageRectangle and the pixel edges before ComputeTileRectangle runs or a
 * render job reads them.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
    internal class Tile
    {
        internal const int TileSize = 512;
        internal const int PageIndexShift = 16;

        private PageLayoutInfo layout;
        private int key;
        private int pageIndex;
        private int row;
        private int column;
        internal bool flagged;
        /// <summary>
        /// Pixel edges of the tile; right - left and bottom - top give the width and height of its
        /// bitmap and pixel array.
        /// </summary>
        internal int left;
        internal int top;
        internal int right;
        internal int bottom;
        /// <summary>
        /// Page placement in pixels as x, y, width, height; indices 2 and 3 scale tile offsets into
        /// page units.
        /// </summary>
        internal int[] pageBounds;
        internal PdfStandardRectangle pageRectangle;
        internal int pageRotation;
        internal PdfStandardRectangle tileRectangle;

        internal Tile(PageLayoutInfo layout, byte row, byte column)
        {
            this.layout = layout;
            // The page index is taken from the page's ReplacePartition value.
            this.pageIndex = layout.page.ReplacePartition;
            this.row = row;
            this.column = column;
            // Row and column are bytes, so each fits in 8 bits without overlap. Page 3, row 2,
            // column 5 gives (3 << 16) + (2 << 8) + 5 = 197125. The key stays positive while the
            // page index is below 32768.
            this.key = (this.pageIndex << Tile.PageIndexShift) + (row << 8) + column;
        }

        internal PageLayoutInfo Layout 
        {
            get { return this.layout; }
            set { this.layout = value; }
        }

        internal int Key
        {
            get { return this.key; }
        }

        internal int PageIndex
        {
            get { return this.pageIndex; }
        }

        internal int Row
        {
            get { return this.row; }
        }

        internal int Column
        {
            get { return this.column; }
        }

        /// <summary>
        /// For any rotation other than the listed multiples of 90, the starting corners are kept,
        /// so the tile rectangle covers the whole page rectangle.
        /// </summary>
        internal void ComputeTileRectangle(int rotation)
        {
            double leftX = this.pageRectangle.LLX;
            double bottomY = this.pageRectangle.LLY;
            double rightX = this.pageRectangle.URX;
            double topY = this.pageRectangle.URY;

            switch (rotation)
            {
                case 360:
                case 0:
                    {
                        // With page width 1224 px and pageRectangle width 612, column 2 starts at
                        // 1024 / 1224 * 612 = 512. Its right edge, 768, is clamped to URX 612.
                        leftX = this.pageRectangle.LLX + ((double)(this.column * Tile.TileSize) / this.pageBounds[2] * this.pageRectangle.Width);
                        rightX = leftX + ((double)Tile.TileSize / this.pageBounds[2] * this.pageRectangle.Width);

                        if (rightX > this.pageRectangle.URX)
                            rightX = this.pageRectangle.URX;

                        // Rows count down from URY, because pixel rows grow downward while page Y
                        // grows upward.
                        topY = this.pageRectangle.URY - ((double)(this.row * Tile.TileSize) / this.pageBounds[3] * this.pageRectangle.Height);
                        bottomY = topY - ((double)(Tile.TileSize) / this.pageBounds[3] * this.pageRectangle.Height);

                        if (bottomY < this.pageRectangle.LLY)
                            bottomY = this.pageRectangle.LLY;

                        break;
                    }
                case 90:
                case -270:
                    {
                        // With a quarter turn the displayed rows run along page X. Row offsets are
                        // therefore scaled by pixel height against page width, and column offsets
                        // by pixel width against page height.
                        leftX = this.pageRectangle.LLX + ((double)(this.row * Tile.TileSize) / this.pageBounds[3] * this.pageRectangle.Width);
                        rightX = leftX + ((double)Tile.TileSize / this.pageBounds[3] * this.pageRectangle.Width);

                        if (rightX > this.pageRectangle.URX)
                            rightX = this.pageRectangle.URX;

                        bottomY = this.pageRectangle.LLY + ((double)(this.column * Tile.TileSize) / this.pageBounds[2] * this.pageRectangle.Height);
                        topY = bottomY + ((double)Tile.TileSize / this.pageBounds[2] * this.pageRectangle.Height);

                        if (topY > this.pageRectangle.URY)
                            topY = this.pageRectangle.URY;

                        break;
                    }
                case -180:
                case 180:
                    {
                        // With a half turn, columns count leftward from the right edge and rows
                        // count upward from the bottom.
                        rightX = this.pageRectangle.URX - ((double)(this.column * Tile.TileSize) / this.pageBounds[2] * this.pageRectangle.Width);
                        leftX = rightX - ((double)Tile.TileSize / this.pageBounds[2] * this.pageRectangle.Width);

                        if (leftX < this.pageRectangle.LLX)
                            leftX = this.pageRectangle.LLX;

                        bottomY = this.pageRectangle.LLY + ((double)(this.row * Tile.TileSize) / this.pageBounds[3] * this.pageRectangle.Height);
                        topY = bottomY + ((double)(Tile.TileSize) / this.pageBounds[3] * this.pageRectangle.Height);

                        if (topY > this.pageRectangle.URY)
                            topY = this.pageRectangle.URY;

                        break;
                    }
                case -90:
                case 270:
                    {
                        // With a three-quarter turn, columns count down from the top and rows
                        // count leftward from the right edge.
                        topY = this.pageRectangle.URY - ((double)(this.column * Tile.TileSize) / this.pageBounds[2] * this.pageRectangle.Height);
                        bottomY = topY - ((double)Tile.TileSize / this.pageBounds[2] * this.pageRectangle.Height);

                        if (bottomY < this.pageRectangle.LLY)
                            bottomY = this.pageRectangle.LLY;

                        rightX = this.pageRectangle.URX - ((double)(this.row * Tile.TileSize) / this.pageBounds[3] * this.pageRectangle.Width);
                        leftX = rightX - ((double)Tile.TileSize / this.pageBounds[3] * this.pageRectangle.Width);

                        if (leftX < this.pageRectangle.LLX)
                            leftX = this.pageRectangle.LLX;
                        break;
                    }

            }

            this.tileRectangle = new PdfStandardRectangle(leftX, bottomY, rightX, topY);
        }

        public override string ToString()
        {
            // The format string comes from the resource data at offset 276 and is filled with page
            // index, row and column.
            return string.Format(ResourceStrings.GetString(276), this.pageIndex, this.row, this.column);
        }
    }
}
