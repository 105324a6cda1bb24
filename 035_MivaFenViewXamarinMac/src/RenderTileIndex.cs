using System.Text;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Represents the index of the page render tiles.
    /// </summary>
    internal class RenderTileIndex
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of <see cref="RenderTileIndex"/> class.
        /// </summary>
        /// <param name="request">Page render request to add render tile for.</param>
        /// <param name="row">Number of row.</param>
        /// <param name="column">Number of column.</param>
        internal RenderTileIndex(PageRenderRequest request, byte row, byte column)
        {
            this.request = request;

            pageKey = request.visualPage.Attach;

            this.row = row;

            this.column = column;

            // Packs the page key above bit 16, the row into bits 8 to 15 and the column into bits
            // 0 to 7; row and column arrive as bytes, so each fits 8 bits. Example: page key 3,
            // row 2, column 5 gives 196608 + 512 + 5 = 197125.
            key = (pageKey << tablehexshift) + (row << 8) + column;
        }

        #endregion

        #region Public Methods

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
            // The format string comes from the string table and takes page key, row and column.
            return string.Format(StringTable.GetString(173), pageKey, row, column);
		}

        /// <summary>
        /// Updates the page region of the render tile for the specified rotation.
        /// </summary>
        /// <param name="rotation">Page rotation.</param>
        internal void UpdateTileRegion(int rotation)
        {
            // Rotations other than the listed cases keep the whole page region as the tile region.
            double lLX = this.pageRegion.LLX, lLY = this.pageRegion.LLY, uRX = this.pageRegion.URX, uRY = this.pageRegion.URY;

            switch (rotation)
            {
                case 360:
                case 0:
                    {
                        // Rotation 0: columns advance right from LLX and rows advance down from
                        // URY, each 512 media box units scaled to the region. Example: box width
                        // 1024, region width 612; column 1 starts at LLX + 306 and is 306 wide.
                        lLX = pageRegion.LLX + ((column * TILESIZE) / (double)this.pageBox[2] * pageRegion.Width);

                        uRX = lLX + (double)TILESIZE / this.pageBox[2] * pageRegion.Width;

                        // The last tile in a row or column is clipped to the region, so a partial
                        // tile never reaches past it.
                        if (uRX > pageRegion.URX)
                        {
                            uRX = pageRegion.URX;
                        }

                        uRY = pageRegion.URY - ((row * TILESIZE) / (double)this.pageBox[3] * pageRegion.Height);

                        lLY = uRY - (double)TILESIZE / this.pageBox[3] * pageRegion.Height;

                        if (lLY < pageRegion.LLY)
                        {
                            lLY = pageRegion.LLY;
                        }
                    }
                    break;
                case 90:
                case -270:
                    {
                        // Rotation 90: rows advance along x using the box height, and columns
                        // advance up from LLY using the box width.
                        lLX = pageRegion.LLX + ((row * TILESIZE) / (double)this.pageBox[3] * pageRegion.Width);

                        uRX = lLX + (double)TILESIZE / this.pageBox[3] * pageRegion.Width;

                        if (uRX > pageRegion.URX)
                        {
                            uRX = pageRegion.URX;
                        }

                        lLY = pageRegion.LLY + ((column * TILESIZE) / (double)this.pageBox[2] * pageRegion.Height);

                        uRY = lLY + (double)TILESIZE / this.pageBox[2] * pageRegion.Height;

                        if (uRY > pageRegion.URY)
                        {
                            uRY = pageRegion.URY;
                        }
                    }
                    break;
                case 180:
                case -180:
                    {
                        // Rotation 180: columns advance left from URX and rows advance up from
                        // LLY.
                        uRX = pageRegion.URX - ((column * TILESIZE) / (double)this.pageBox[2] * pageRegion.Width);

                        lLX = uRX - (double)TILESIZE / this.pageBox[2] * pageRegion.Width;

                        if (lLX < pageRegion.LLX)
                        {
                            lLX = pageRegion.LLX;
                        }

                        lLY = pageRegion.LLY + ((row * TILESIZE) / (double)this.pageBox[3] * pageRegion.Height);

                        uRY = lLY + (double)TILESIZE / this.pageBox[3] * pageRegion.Height;

                        if (uRY > pageRegion.URY)
                        {
                            uRY = pageRegion.URY;
                        }
                    }
                    break;
                case 270:
                case -90:
                    {
                        // Rotation 270: columns advance down from URY and rows advance left from
                        // URX.
                        uRY = pageRegion.URY - ((column * TILESIZE) / (double)this.pageBox[2] * pageRegion.Height);

                        lLY = uRY - (double)TILESIZE / this.pageBox[2] * pageRegion.Height;

                        if (lLY < pageRegion.LLY)
                        {
                            lLY = pageRegion.LLY;
                        }

                        uRX = pageRegion.URX - ((row * TILESIZE) / (double)this.pageBox[3] * pageRegion.Width);

                        lLX = uRX - (double)TILESIZE / this.pageBox[3] * pageRegion.Width;

                        if (lLX < pageRegion.LLX)
                        {
                            lLX = pageRegion.LLX;
                        }
                    }
                    break;
            }

            this.tileRegion = new PdfStandardRectangle(lLX, lLY, uRX, uRY);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets the visual page request to add render tile for.
        /// </summary>
        internal PageRenderRequest Request
        {
			get
			{
				return request;
			}
			set
			{
                request = value;
            }
        }

        /// <summary>
        /// Gets the key of the render tile built from the page hash code, the row and the column.
        /// </summary>
        internal int Key
        {
            get
            {
                return key;
            }
        }

        /// <summary>
        /// Gets page hash code.
        /// </summary>
        internal int PageKey
        {
            get
            {
                return pageKey;
            }
        }

        /// <summary>
        /// Gets the number of row.
        /// </summary>
        internal int Row
        {
            get
            {
                return row;
            }
        }

        /// <summary>
        /// Gets the number of column.
        /// </summary>
        internal int Column
        {
            get
            {
                return column;
            }
        }

        #endregion

        #region Privates

        /// <summary>
        /// Tile edge length in media box pixels, used for both rows and columns.
        /// </summary>
        internal const int TILESIZE = 512;
        internal const int tablehexshift = 16;
        
        /// <summary>
        /// Represents the page render request.
        /// </summary>
        private PageRenderRequest request;
        
        /// <summary>
        /// Represents the page hash code with tile row and column.
        /// </summary>
        private int key;
        
        /// <summary>
        /// Represents the page hashcode.
        /// </summary>
        private int pageKey;
        
        /// <summary>
        /// Represents the number of row.
        /// </summary>
        private int row;

        /// <summary>
        /// Represents the number of column.
        /// </summary>
        private int column;
        
        /// <summary>
        /// Represents a value indicating whether the tile is rendered without a one pixel border.
        /// </summary>
        internal bool withoutBorder;
        
        /// <summary>
        /// Represents the left edge of the render tile media box. 
        /// </summary>
        internal int left;
        
        /// <summary>
        /// Represents the top edge of the render tile media box.
        /// </summary>
        internal int top;
        
        /// <summary>
        /// Represents the right edge of the render tile media box.
        /// </summary>
        internal int right;
        
        /// <summary>
        /// Represents the bottom edge of the render tile media box.
        /// </summary>
        internal int bottom;
        
        /// <summary>
        /// Represents the page media box: X, Y, width and height.
        /// </summary>
        internal int[] pageBox;

        /// <summary>
        /// Represents the render tile page region.
        /// </summary>
        internal PdfStandardRectangle pageRegion;
        
        /// <summary>
        /// Represents the page rotation.
        /// </summary>
        internal int rotation;

        /// <summary>
        /// Represents the page region in the page media box coordinates that bounds the render tile.
        /// </summary>
        internal PdfStandardRectangle tileRegion;
        

        #endregion

    }
}
