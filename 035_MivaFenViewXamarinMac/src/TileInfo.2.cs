/*
 * Identifies one tile by page number, row and column, packs them into the integer Key used by the
 * caches and the task map, and carries the geometry a render task needs. pageCropBox holds a pixel
 * origin in entries 0 and 1 and a pixel size in entries 2 and 3. pageRect is the page in page
 * units. store_x, store_y and offsetX, offsetY give the pixel buffer size. UpdateTileRect converts
 * the row and column into tileRect, the tile's area in page units, taking the rotation into
 * account.
 */
namespace MivaFen.View.Xamarin.Mac
{
    internal class TileInfo
    {
        #region Internal Fields

        /// <summary>
        /// Edge length of a tile in pixels; row and column indexes step by this amount.
        /// </summary>
        internal const int TILE_WIDTH = 512;

        /// <summary>
        /// Used as the shift that puts the page number above the row and column bytes in the key.
        /// </summary>
        internal const int TILE_ORDER_COUNT = 16;

        /// <summary>
        /// When false, the pixel buffer has a one-pixel border that TileBuffer.Image trims.
        /// </summary>
        internal bool noBorder;

        internal int offsetX;

        internal int offsetY;

        internal int store_x;

        internal int store_y;

        internal int[] pageCropBox;

        internal MivaFen.Graphics.PdfStandardRectangle pageRect;

        internal int pageRotation;

        internal MivaFen.Graphics.PdfStandardRectangle tileRect;

        #endregion Internal Fields

        #region Private Fields

        private PageRenderContext m_renderContext;

        private int m_key;

        private int m_pageNo;

        private int m_rowIndex;

        private int m_colIndex;

        #endregion Private Fields

        #region Internal Constructors

        internal TileInfo(PageRenderContext renderContext, byte row, byte col)
        {
            this.m_renderContext = renderContext;

            this.m_pageNo = renderContext.visualPage.PageNumber;

            this.m_rowIndex = row;

            this.m_colIndex = col;

            // Row and column are bytes, so each fits in 8 bits without overlap; page 3, row 2,
            // column 5 gives 3*65536 + 512 + 5 = 197125. Page numbers from 32768 upward reach the
            // sign bit and give negative keys.
            this.m_key = (this.m_pageNo << TILE_ORDER_COUNT) + (row << 8) + col;
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal PageRenderContext RenderContext
        {
            get { return m_renderContext; }
            set { m_renderContext = value; }
        }

        internal int Key
        {
            get { return m_key; }
        }

        internal int PageNo
        {
            get { return m_pageNo; }
        }

        internal int RowIndex
        {
            get { return m_rowIndex; }
        }

        internal int ColIndex
        {
            get { return m_colIndex; }
        }

        #endregion Internal Properties

        #region Internal Methods

        /// <summary>
        /// Each tile spans TILE_WIDTH pixels, and the crop-box pixel size turns that into page
        /// units. Example at rotation 0 with pageCropBox[2] = 1024 and a page 612 wide: each tile
        /// covers 306 units, so column 1 runs from LLX+306 to LLX+612, clamped to URX. Any rotation
        /// not listed leaves tileRect equal to pageRect.
        /// </summary>
        internal void UpdateTileRect(int rotation)
        {
            double lowerX = pageRect.LLX;
            double lowerY = pageRect.LLY;
            double upperX = pageRect.URX;
            double upperY = pageRect.URY;

            switch (rotation)
            {
                case 0:
                case 360:
                    {
                        lowerX = pageRect.LLX + (double)(m_colIndex * TILE_WIDTH) / pageCropBox[2] * pageRect.Width;
                        upperX = lowerX + (double)TILE_WIDTH / pageCropBox[2] * pageRect.Width;
                        if (upperX > pageRect.URX)
                        {
                            upperX = pageRect.URX;
                        }

                        // Rows run downward from the top edge, so row 0 is the top strip and the
                        // bottom edge is clamped to LLY.
                        upperY = pageRect.URY - (double)(m_rowIndex * TILE_WIDTH) / pageCropBox[3] * pageRect.Height;
                        lowerY = upperY - (double)TILE_WIDTH / pageCropBox[3] * pageRect.Height;

                        if (lowerY < pageRect.LLY)
                        {
                            lowerY = pageRect.LLY;
                        }
                    }
                    break;
                case 90:
                case -270:
                    {
                        // At 90 degrees, rows move along X using the crop height, and columns
                        // climb Y from LLY using the crop width.
                        lowerX = pageRect.LLX + (double)(m_rowIndex * TILE_WIDTH) / pageCropBox[3] * pageRect.Width;
                        upperX = lowerX + (double)TILE_WIDTH / pageCropBox[3] * pageRect.Width;
                        if (upperX > pageRect.URX)
                        {
                            upperX = pageRect.URX;
                        }

                        lowerY = pageRect.LLY + (double)(m_colIndex * TILE_WIDTH) / pageCropBox[2] * pageRect.Height;
                        upperY = lowerY + (double)TILE_WIDTH / pageCropBox[2] * pageRect.Height;
                        if (upperY > pageRect.URY)
                        {
                            upperY = pageRect.URY;
                        }

                    }
                    break;
                case 180:
                case -180:
                    {
                        // At 180 degrees, columns move left from URX and rows climb from LLY, each
                        // clamped at the far edge.
                        upperX = pageRect.URX - (double)(m_colIndex * TILE_WIDTH) / pageCropBox[2] * pageRect.Width;
                        lowerX = upperX - (double)TILE_WIDTH / pageCropBox[2] * pageRect.Width;
                        if (lowerX < pageRect.LLX)
                        {
                            lowerX = pageRect.LLX;
                        }

                        lowerY = pageRect.LLY + (double)(m_rowIndex * TILE_WIDTH) / pageCropBox[3] * pageRect.Height;
                        upperY = lowerY + (double)TILE_WIDTH / pageCropBox[3] * pageRect.Height;

                        if (upperY > pageRect.URY)
                        {
                            upperY = pageRect.URY;
                        }
                    }
                    break;
                case 270:
                case -90:
                    {
                        // At 270 degrees, columns move down from URY using the crop width, and
                        // rows move left from URX using the crop height.
                        upperY = pageRect.URY - (double)(m_colIndex * TILE_WIDTH) / pageCropBox[2] * pageRect.Height;
                        lowerY = upperY - (double)TILE_WIDTH / pageCropBox[2] * pageRect.Height;
                        if (lowerY < pageRect.LLY)
                        {
                            lowerY = pageRect.LLY;
                        }

                        upperX = pageRect.URX - (double)(m_rowIndex * TILE_WIDTH) / pageCropBox[3] * pageRect.Width;
                        lowerX = upperX - (double)TILE_WIDTH / pageCropBox[3] * pageRect.Width;

                        if (lowerX < pageRect.LLX)
                        {
                            lowerX = pageRect.LLX;
                        }
                    }
                    break;
            }

            this.tileRect = new MivaFen.Graphics.PdfStandardRectangle(lowerX, lowerY, upperX, upperY);
        }

        public override string ToString()
        {
            // The format string comes from the string table at offset 173 and receives page, row
            // and column.
            return string.Format(StringTable.GetString(173), m_pageNo, m_rowIndex, m_colIndex);
        }

        #endregion Internal Methods
    }
}
