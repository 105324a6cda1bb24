/*
 * Describes one square tile of a page in the view, identified by page index, row and column packed
 * into one integer. The layout code fills left, top, right, bottom, pageBounds and pageRect.
 * ComputeTileRectangle then derives tileRect, the part of pageRect this tile covers, for the page
 * rotation. TileRenderTask and TileImage read these fields to render the tile and build its image.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class ViewTile
    {
		/// <summary>
		/// Tiles are 512 pixels square in view space; the tile rectangles in the last row and
		/// column are clamped to pageRect.
		/// </summary>
		internal const int TileSize = 512;
        internal const int PageShift = 16;

        private PageLayoutInfo layout;
        private int id;
        private int pageIndex;
        private int row;
        private int column;
        internal bool noMargin;
        internal int left;
        internal int top;
        internal int right;
        internal int bottom;
		internal int[] pageBounds;
		internal PdfStandardRectangle pageRect;
		internal int rotation;
		internal PdfStandardRectangle tileRect;

		internal ViewTile(PageLayoutInfo layout,
                                        byte row,
                                        byte column)
        {
            this.layout = layout;
            this.pageIndex = layout.visualPage.EnableActivity;
            this.row = row;
            this.column = column;
            // The id is the page index shifted left 16, plus the row shifted left 8, plus the
            // column in the low byte. E.g. page 3, row 2, column 5 gives 196608+512+5 = 197125.
            // Row and column are bytes, so they never spill into the next field.
            this.id = (this.pageIndex << ViewTile.PageShift) + (row << 8) + (column);
        }

        internal PageLayoutInfo Layout
        {
            get { return this.layout; }
            set { this.layout = value; }
        }

        internal int Id
        {
            get { return this.id; }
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
        /// Turns the tile's row and column into a fraction of pageRect, measuring them in pixels
        /// against the width and height in pageBounds, then clamps the far edge to pageRect.
        /// pageRect and pageBounds must be set first.
        /// </summary>
        internal void ComputeTileRectangle(int rotation)
        {
            double x1 = pageRect.LLX;
            double y1 = pageRect.LLY;
            double x2 = pageRect.URX;
            double y2 = pageRect.URY;

            switch (rotation)
            {
                case 0:
                case 360:
                    {
                        // Example at rotation 0: pageBounds width 1200, pageRect width 600 from
                        // LLX 0 and column 2 give x1 = (1024/1200)*600 = 512, with x2 = 768
                        // clamped to 600.
                        x1 = pageRect.LLX + ((double)(this.column * ViewTile.TileSize) / pageBounds[2]) * pageRect.Width;
                        x2 = x1 + ((double)ViewTile.TileSize / pageBounds[2]) * pageRect.Width;

                        if (x2 > pageRect.URX)
                            x2 = pageRect.URX;

                        // Rows count down from the top edge, since PDF y grows upward.
                        y2 = pageRect.URY - ((double)(this.row * ViewTile.TileSize) / pageBounds[3]) * pageRect.Height;
                        y1 = y2 - ((double)ViewTile.TileSize / pageBounds[3]) * pageRect.Height;

                        if (y1 < pageRect.LLY)
                            y1 = pageRect.LLY;
                    }
                    break;
                case -270:
                case 90:
                    {
                        // At 90 degrees, rows run along the page x axis and columns along y,
                        // starting from the lower-left corner. Rows therefore divide by the
                        // pageBounds height.
                        x1 = pageRect.LLX + ((double)(this.row * ViewTile.TileSize) / pageBounds[3]) * pageRect.Width;
                        x2 = x1 + ((double)ViewTile.TileSize / pageBounds[3]) * pageRect.Width;

                        if (x2 > pageRect.URX)
                            x2 = pageRect.URX;

                        y1 = pageRect.LLY + ((double)(this.column * ViewTile.TileSize) / pageBounds[2]) * pageRect.Height;
                        y2 = y1 + ((double)ViewTile.TileSize / pageBounds[2]) * pageRect.Height;

                        if (y2 > pageRect.URY)
                            y2 = pageRect.URY;
                    }
                    break;
                case -180:
                case 180:
                    {
                        // At 180 degrees, columns run right to left and rows run bottom to top.
                        x2 = pageRect.URX - ((double)(this.column * ViewTile.TileSize) / pageBounds[2]) * pageRect.Width;
                        x1 = x2 - ((double)ViewTile.TileSize / pageBounds[2]) * pageRect.Width;

                        if (x1 < pageRect.LLX)
                            x1 = pageRect.LLX;

                        y1 = pageRect.LLY + ((double)(this.row * ViewTile.TileSize) / pageBounds[3]) * pageRect.Height;
                        y2 = y1 + ((double)ViewTile.TileSize / pageBounds[3]) * pageRect.Height;

                        if (y2 > pageRect.URY)
                            y2 = pageRect.URY;
                    }
                    break;
                case -90:
                case 270:
                    {
                        // At 270 degrees, columns run down from the top and rows run right to
                        // left.
                        y2 = pageRect.URY - ((double)(this.column * ViewTile.TileSize) / pageBounds[2]) * pageRect.Height;
                        y1 = y2 - ((double)ViewTile.TileSize / pageBounds[2]) * pageRect.Height;

                        if (y1 < pageRect.LLY)
                            y1 = pageRect.LLY;

                        x2 = pageRect.URX - ((double)(this.row * ViewTile.TileSize) / pageBounds[3]) * pageRect.Width;
                        x1 = x2 - ((double)ViewTile.TileSize / pageBounds[3]) * pageRect.Width;

                        if (x1 < pageRect.LLX)
                            x1 = pageRect.LLX;
                    }
                    break;
            }

            // Any rotation not listed leaves the full pageRect as the tile rectangle.
            this.tileRect = new PdfStandardRectangle(x1, y1, x2, y2);
        }

        public override string ToString()
        {
            // The format string comes from the embedded string table and receives page index, row
            // and column.
            return string.Format(StringTable.GetString(173), this.pageIndex, this.row, this.column);
        }
    }
}
