using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Provides tile information.
    /// </summary>
    internal class TileInfo
    {
        /// <summary>
        /// Specifies max tile width.
        /// </summary>
        internal const int MaxTileSize = 512;

        /// <summary>
        /// Specifies the bit shift of the page number within the tile hash.
        /// </summary>
        internal const int PageNumberShift = 16;

        /// <summary>
        /// Constructs tile information.
        /// </summary>
        /// <param name="pageViewInfo"></param>
        /// <param name="rowNo"></param>
        /// <param name="columnNo"></param>
        internal TileInfo(PageViewInfo pageViewInfo, byte rowNo, byte columnNo)
        {
            this.pageViewInfo = pageViewInfo;
            this.pageNumber = pageViewInfo.visualPage.UpdateMenuItem;
            this.row = (int)rowNo;
			this.column = (int)columnNo;
			// The hash packs page, row and column: page 3, row 2, column 5 gives 3*65536 + 2*256 +
			// 5 = 197125. Row and column are bytes, so they never collide, but a page number of
			// 32768 or more overflows into the sign bit.
			this.tileHash = (pageNumber << PageNumberShift) + (rowNo << 8) + columnNo;
        }

        /// <summary>
        /// Returns or sets PageViewInfo
        /// </summary>
        internal PageViewInfo PageViewInfo
        {
            get
            {
                return pageViewInfo;
            }
            set
            {
                pageViewInfo = value;
            }
        }

        /// <summary>
        /// Returns TileHash
        /// </summary>
        internal int TileHash
        {
            get
            {
                return tileHash;
            }
        }

        /// <summary>
        /// Returns page number.
        /// </summary>
        internal int PageNumber
        {
            get
            {
                return pageNumber;
            }
        }

        /// <summary>
        /// Returns row number.
        /// </summary>
        internal int Row
        {
            get
            {
                return row;
            }
        }

        /// <summary>
        /// Returns column number.
        /// </summary>
        internal int Column
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// Calculates page location on which the rotated tile is visible.
        /// </summary>
        /// <param name="rotationAngle"></param>
        internal void ComputePageArea(int rotationAngle)
        {
            double pdfX1 = pageBox.LLX;
            double pdfY1 = pageBox.LLY;
            double pdfX2 = pageBox.URX;
            double pdfY2 = pageBox.URY;
            switch (rotationAngle)
            {
                case 0:
                case 360:
                    // Rotation 0 walks columns left to right and rows down from the top edge. Each
                    // tile covers MaxTileSize pixels scaled into page units, and the far edge is
                    // clamped to the box.
                    pdfX1 = pageBox.LLX + (double)(column * MaxTileSize) / (double)pageBounds[2] * pageBox.Width;
                    pdfX2 = pdfX1 + MaxTileSize / (double)pageBounds[2] * pageBox.Width;
                    if (pdfX2 > pageBox.URX)
                    {
                        pdfX2 = pageBox.URX;
                    }
                    pdfY2 = pageBox.URY - (double)(row * MaxTileSize) / (double)pageBounds[3] * pageBox.Height;
                    pdfY1 = pdfY2 - MaxTileSize / (double)pageBounds[3] * pageBox.Height;
                    if (pdfY1 < pageBox.LLY)
                    {
                        pdfY1 = pageBox.LLY;
                    }
                    break;
                // At 90 degrees the rows run along page X and the columns along page Y from the
                // bottom, so the pixel extents swap roles.
                case 90:
                case -270:
                    pdfX1 = pageBox.LLX + (double)(row * MaxTileSize) / (double)pageBounds[3] * pageBox.Width;
                    pdfX2 = pdfX1 + MaxTileSize / (double)pageBounds[3] * pageBox.Width;
                    if (pdfX2 > pageBox.URX)
                    {
                        pdfX2 = pageBox.URX;
                    }
                    pdfY1 = pageBox.LLY + (double)(column * MaxTileSize) / (double)pageBounds[2] * pageBox.Height;
                    pdfY2 = pdfY1 + MaxTileSize / (double)pageBounds[2] * pageBox.Height;
                    if (pdfY2 > pageBox.URY)
                    {
                        pdfY2 = pageBox.URY;
                    }
                    break;
                // At 180 degrees columns run from the right edge and rows from the bottom.
                case 180:
                case -180:
                    pdfX2 = pageBox.URX - (double)(column * MaxTileSize) / (double)pageBounds[2] * pageBox.Width;
                    pdfX1 = pdfX2 - MaxTileSize / (double)pageBounds[2] * pageBox.Width;
                    if (pdfX1 < pageBox.LLX)
                    {
                        pdfX1 = pageBox.LLX;
                    }
                    pdfY1 = pageBox.LLY + (double)(row * MaxTileSize) / (double)pageBounds[3] * pageBox.Height;
                    pdfY2 = pdfY1 + MaxTileSize / (double)pageBounds[3] * pageBox.Height;
                    if (pdfY2 > pageBox.URY)
                    {
                        pdfY2 = pageBox.URY;
                    }
                    break;
                // At 270 degrees columns run down page Y from the top and rows run leftward from
                // the right edge.
                case 270:
                case -90:
                    pdfY2 = pageBox.URY - (double)(column * MaxTileSize) / (double)pageBounds[2] * pageBox.Height;
                    pdfY1 = pdfY2 - MaxTileSize / (double)pageBounds[2] * pageBox.Height;
                    if (pdfY1 < pageBox.LLY)
                    {
                        pdfY1 = pageBox.LLY;
                    }
                    pdfX2 = pageBox.URX - (double)(row * MaxTileSize) / (double)pageBounds[3] * pageBox.Width;
                    pdfX1 = pdfX2 - MaxTileSize / (double)pageBounds[3] * pageBox.Width;
                    if (pdfX1 < pageBox.LLX)
                    {
                        pdfX1 = pageBox.LLX;
                    }
                    break;
            }
            pageArea = new PdfStandardRectangle(pdfX1, pdfY1, pdfX2, pdfY2);
        }

        /// <summary>
        /// Returns string representation of the tile.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The format string comes from the embedded table and receives page, row and column in
            // that order.
            return string.Format(StringTable.GetString(276), (object)pageNumber, (object)row, (object)column);
        }

		/// <summary>
		/// Specifies page view parameters.
		/// </summary>
		private PageViewInfo pageViewInfo;

        internal bool isMarked;

        /// <summary>
        /// Specifies the tile hash.
        /// </summary>
        private int tileHash;

        /// <summary>
        /// Specifies page number within the document.
        /// </summary>
        private int pageNumber;

        /// <summary>
        /// Specifies row number within a tile grid.
        /// </summary>
        private int row;

        /// <summary>
        /// Specifies column number within a tile grid.
        /// </summary>
        private int column;

		/// <summary>
		/// Specifies left edge of the page area in tile.
		/// </summary>
		internal int left;

        /// <summary>
        /// Specifies top edge of the page area in tile.
        /// </summary>
        internal int top;

        /// <summary>
        /// Specifies right edge of the page area in tile.
        /// </summary>
        internal int right;

        /// <summary>
        /// Specifies bottom edge of the page area in tile.
        /// </summary>
        internal int bottom;

        /// <summary>
        /// Specifies page bounds in tile pixels.
        /// </summary>
        internal int[] pageBounds;

        /// <summary>
        /// Specifies page box.
        /// </summary>
        internal PdfStandardRectangle pageBox;

        internal int renderParameter;

        /// <summary>
        /// Specifies page area on which the rotated tile is visible.
        /// </summary>
        internal PdfStandardRectangle pageArea;
    }
}
