/*
 * Describes one square tile of a rendered page. The constructor packs the page value, row and
 * column into a single int key that the caches and render jobs use. Callers fill in the pixel
 * bounds, the tileLinks extents and rect. DirectorySerializer then sizes its bitmap from those
 * fields, and SymbolTable renders into it. FindAspect maps the tile's row and column onto rect for
 * a given page rotation and stores the page-space area the tile covers in rxRect.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class PaneCollection
    {
        /// <summary>
        /// Gets the width of the tile.
        /// </summary>
        /// <value>The width of the tile.</value>

        internal const int Width = 512;
		/// <summary>
		/// The page value sits 16 bits up in the key, above the row byte (bits 8–15) and the column
		/// byte (bits 0–7).
		/// </summary>
		internal const int Shift = 16;
		
		#region Private Fields

		private XmlFileService linkDataPagesFile;

        private int intKey;

        private int intTileColIndex;

        private int intTileRowIndex;

        private int intZOrder;

        #endregion

        #region Internal Fields

        internal bool bFrozen;
        /// <summary>
        /// containerAvailable minus addressInitialized is the tile's pixel width. variableEnabled
        /// minus timerEnabled is its pixel height.
        /// </summary>
        internal int containerAvailable;

        internal int variableEnabled;

        /// <summary>
        /// Elements 0 and 1 are the origin and elements 2 and 3 the total extent, which SymbolTable
        /// uses as the render bounding box. FindAspect divides by elements 2 and 3, so they must be
        /// non-zero.
        /// </summary>
        internal int[] tileLinks;

        /// <summary>
        /// Page-space rectangle that the whole tile grid maps onto; FindAspect reads it and clamps
        /// its results to it.
        /// </summary>
        internal PdfStandardRectangle rect;

        internal int lstrLinkPathTemplate;

        internal PdfStandardRectangle rxRect;
        internal int addressInitialized;
        internal int timerEnabled;
        #endregion

        #region Constructors

        internal PaneCollection(XmlFileService argChildObject, byte argRowIndex, byte argColIndex)
        {
            linkDataPagesFile = argChildObject;

			// intTileColIndex takes the page's DisconnectMethod value, while the row and column
			// bytes go to intTileRowIndex and intZOrder.
			intTileColIndex = argChildObject.CurrentPage.DisconnectMethod;
			intTileRowIndex = argRowIndex;
			intZOrder = argColIndex;

			// Worked example: page value 3, row 2 and column 5 give (3 << 16) + (2 << 8) + 5 =
			// 196608 + 512 + 5 = 197125. Row and column are bytes, so they cannot spill into each
			// other's bits.
			intKey = (intTileColIndex << Shift) + (argRowIndex << 8) + argColIndex;
        }

        #endregion

        #region Internal Properties

        internal XmlFileService OpenTextFile
        {
            get
            {
                return linkDataPagesFile;
            }
            set
            {
                linkDataPagesFile = value;
            }
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        internal int PublishSymbol
        {
            get
            {
                return intKey;
            }
        }

        internal int RegisterSymbol
        {
            get
            {
                return intTileColIndex;
            }
        }

        internal int ClearMenuItem
        {
            get
            {
                return intTileRowIndex;
            }
        }

        internal int OrderDatabase
        {
            get
            {
                return intZOrder;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Each branch turns the column (intZOrder) and the row into fractions of the full extent
        /// and scales them by rect's size. At 0°, columns run left to right and rows run down from
        /// URY. For example, with LLX 0, width 612, tileLinks[2] 1024 and column 1: llx = (512 /
        /// 1024) * 612 = 306, and urx = 306 + 306 = 612.
        /// </summary>
        internal void FindAspect(int intRotation)
        {
            //calculate the corrent rect from the intRotate and bused rect and tile's rect on the device

            //template rect
            double llx = this.rect.LLX;
            double lly = this.rect.LLY;
            double urx = this.rect.URX;
            double ury = this.rect.URY;

            if (intRotation == 0 || intRotation == 360)
            {
                llx = this.rect.LLX + (double)((this.intZOrder * PaneCollection.Width) / (double)this.tileLinks[2]) * (double)this.rect.Width;
                urx = llx + (PaneCollection.Width / (double)this.tileLinks[2]) * this.rect.Width;

                // The last tile in a row or column can reach past the page, so its edge is clamped
                // to rect.
                if (urx > this.rect.URX)
                {
                    urx = this.rect.URX;
                }

                ury = this.rect.URY - (double)((this.intTileRowIndex * PaneCollection.Width) / (double)this.tileLinks[3]) * (double)this.rect.Height;
                lly = ury - (PaneCollection.Width / (double)this.tileLinks[3]) * this.rect.Height;

                if (lly < this.rect.LLY)
                {
                    lly = this.rect.LLY;
                }
            }
            else if (intRotation == 90 || intRotation == -270)
            {
                llx = this.rect.LLX + (double)((this.intTileRowIndex * PaneCollection.Width) / (double)this.tileLinks[3]) * (double)this.rect.Width;
                urx = llx + (PaneCollection.Width / (double)this.tileLinks[3]) * this.rect.Width;

                if (urx > this.rect.URX)
                {
                    urx = this.rect.URX;
                }

                lly = this.rect.LLY + (double)((this.intZOrder * PaneCollection.Width) / (double)this.tileLinks[2]) * (double)this.rect.Height;
                ury = lly + (PaneCollection.Width / (double)this.tileLinks[2]) * this.rect.Height;

                if (ury > this.rect.URY)
                {
                    ury = this.rect.URY;
                }
            }
            else if (intRotation == 180 || intRotation == -180)
            {
                urx = this.rect.URX - (double)((this.intZOrder * PaneCollection.Width) / (double)this.tileLinks[2]) * (double)this.rect.Width;
                llx = urx - (PaneCollection.Width / (double)this.tileLinks[2]) * this.rect.Width;

                if (llx < this.rect.LLX)
                {
                    llx = this.rect.LLX;
                }

                lly = this.rect.LLY + (double)((this.intTileRowIndex * PaneCollection.Width) / (double)this.tileLinks[3]) * (double)this.rect.Height;
                ury = lly + (PaneCollection.Width / (double)this.tileLinks[3]) * this.rect.Height;

                if (ury > this.rect.URY)
                {
                    ury = this.rect.URY;
                }
            }
            else if (intRotation == 270 || intRotation == -90)
            {
                ury = this.rect.URY - (double)((this.intZOrder * PaneCollection.Width) / (double)this.tileLinks[2]) * (double)this.rect.Height;
                lly = ury - (PaneCollection.Width / (double)this.tileLinks[2]) * this.rect.Height;

                if (lly < this.rect.LLY)
                {
                    lly = this.rect.LLY;
                }

                urx = this.rect.URX - (double)((this.intTileRowIndex * PaneCollection.Width) / (double)this.tileLinks[3]) * (double)this.rect.Width;
                llx = urx - (PaneCollection.Width / (double)this.tileLinks[3]) * this.rect.Width;

                if (llx < this.rect.LLX)
                {
                    llx = this.rect.LLX;
                }
            }

            // A rotation value outside the listed cases leaves every coordinate at the full rect.
            this.rxRect = new PdfStandardRectangle(llx, lly, urx, ury);                        
        }

        public override string ToString()
        {
            // The page, row and column values are formatted with a format string taken from the
            // NodeOptions table at offset 301.
            return string.Format(NodeOptions.AllocateConnection(301), intTileColIndex, intTileRowIndex, intZOrder);
        }

        #endregion
    }
}
