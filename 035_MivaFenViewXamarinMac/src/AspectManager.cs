/*
 * Describes one square tile of a page's rendered image and works out the page-space rectangle it
 * covers. The constructor packs the page number, tile row and tile column into one integer key,
 * which the caches and the task table use as their dictionary key. Callers must fill
 * currentCancel, lastSession and the pixel-bound fields before calling UncheckControl. That method
 * maps the tile's grid cell through the page rotation into currentCancel's coordinates and stores
 * the result in lockHandle.
 */
namespace MivaFen.View.Xamarin.Mac
{
    class AspectManager
    {
        /// <summary>
        /// Tile edge in pixels; the literal 512 values in UncheckControl use the same size.
        /// </summary>
        internal const int activeContainer = 512;
        internal const int versionToken = 16;	// shift bits

		TreeNode node;

        int key, pageIndex, row, column;

        internal bool firstLock;
        internal int namesAvailable;
        internal int nodeLength;
        internal int propStoreToken;
        internal int optionsPosition;
        /// <summary>
        /// Read by index 0 to 3: [0] and [1] are an origin, [2] is the full image width in pixels
        /// and [3] its height, as the bounding box built in WindowService shows.
        /// </summary>
        internal int[] lastSession;

        internal Graphics.PdfStandardRectangle currentCancel;
		internal int timerInstance;

        internal AspectManager(TreeNode treeNode, byte tileRow, byte tileColumn)
        {
            this.node = treeNode;

            pageIndex = treeNode.namesAvailable.RemoveLine;

            row = tileRow;
            column = tileColumn;

            // Example: page 3, row 2, column 5 gives (3 << 16) + (2 << 8) + 5 = 196608 + 512 + 5 =
            // 197125. Because row and column are bytes, the three parts never overlap.
            key = (pageIndex << versionToken) + (tileRow << 8) + tileColumn;
        }

        internal TreeNode CleanFile
        {
            get
            {
                return node;
            }
            set
            {
                node = value;
            }
        }

		/// <summary>
		/// Packed tile key from the constructor, used as the dictionary key by the loader, the tile
		/// cache and the task table.
		/// </summary>
		internal int RebuildIcon
		{
			get
			{
                return key;
			}
		}

        internal int ShowReference
        {
            get
            {
                return pageIndex;
            }
        }

        internal int SortActivator
        {
            get
            {
                return row;
            }
        }

        internal int UpdateStore
        {
            get
            {
                return column;
            }
        }
		
		internal Graphics.PdfStandardRectangle lockHandle;

        /// <summary>
        /// Turns the tile's grid cell into a fraction of the full image and scales that fraction
        /// into currentCancel, so each tile gets the page-space rectangle it covers. Edges that
        /// fall past the canvas are clamped. A rotation outside the listed cases leaves lockHandle
        /// equal to currentCancel.
        /// </summary>
        internal void UncheckControl(int rotation)
        {
            double LLX = currentCancel.LLX, LLY = currentCancel.LLY, URX = currentCancel.URX, URY = currentCancel.URY;

            switch (rotation)
            {
                case 360:
                case 0:
                    // Example: column 1, image width 1280 and canvas width 600 give LLX = canvas
                    // LLX + 512/1280*600 = canvas LLX + 240, and URX = LLX + 240.
                    LLX = currentCancel.LLX + (((column * AspectManager.activeContainer) / (double)lastSession[2]) * currentCancel.Width);
                    URX = LLX + (512 / (double)lastSession[2]) * currentCancel.Width;

                    if (URX > currentCancel.URX)    // width > canvas
                    {
                        URX = currentCancel.URX;
                    }

                    URY = currentCancel.URY - (((row * AspectManager.activeContainer) / (double)lastSession[3]) * currentCancel.Height);
                    LLY = URY - (512 / (double)lastSession[3]) * currentCancel.Height;

                    if (LLY < currentCancel.LLY)    // height > canvas
                    {
                        LLY = currentCancel.LLY;
                    }
                    break;

                // At 90 degrees, rows run along x and columns along y. The divisors swap too: row
                // is divided by the image height lastSession[3] and scaled by Width, and column is
                // divided by the width lastSession[2].
                case -270:
                case 90:
                    LLX = currentCancel.LLX + (((row * AspectManager.activeContainer) / (double)lastSession[3]) * currentCancel.Width);
                    URX = LLX + (512 / (double)lastSession[3]) * currentCancel.Width;

                    if (URX > currentCancel.URX)    // width > canvas
                    {
                        URX = currentCancel.URX;
                    }

                    LLY = currentCancel.LLY + (((column * AspectManager.activeContainer) / (double)lastSession[2]) * currentCancel.Height);
                    URY = LLY + (512 / (double)lastSession[2]) * currentCancel.Height;

                    if (URY > currentCancel.URY)    // height > canvas
                    {
                        URY = currentCancel.URY;
                    }
                    break;

                // At 180 degrees both axes flip: columns count leftwards from URX and rows count
                // upwards from LLY.
                case -180:
                case 180:
                    URX = currentCancel.URX - (((column * AspectManager.activeContainer) / (double)lastSession[2]) * currentCancel.Width);
                    LLX = URX - (512 / (double)lastSession[2]) * currentCancel.Width;

                    if (LLX < currentCancel.LLX)        // width > canvas
                    {
                        LLX = currentCancel.LLX;
                    }

                    LLY = currentCancel.LLY + (((row * AspectManager.activeContainer) / (double)lastSession[3]) * currentCancel.Height);
                    URY = LLY + (512 / (double)lastSession[3]) * currentCancel.Height;

                    if (URY > currentCancel.URY)    // height > canvas
                    {
                        URY = currentCancel.URY;
                    }
                    break;

                // At 270 degrees, columns count downwards from URY along the height and rows count
                // leftwards from URX along the width.
                case -90:
                case 270:
                    URY = currentCancel.URY - (((column * AspectManager.activeContainer) / (double)lastSession[2]) * currentCancel.Height);
                    LLY = URY - (512 / (double)lastSession[2]) * currentCancel.Height;

                    if (LLY < currentCancel.LLY)        // height > canvas
                    {
                        LLY = currentCancel.LLY;
                    }

                    URX = currentCancel.URX - (((row * AspectManager.activeContainer) / (double)lastSession[3]) * currentCancel.Width);
                    LLX = URX - (512 / (double)lastSession[3]) * currentCancel.Width;

                    if (LLX < currentCancel.LLX)        // width > canvas
                    {
                        LLX = currentCancel.LLX;
                    }
                    break;
            }

            lockHandle = new Graphics.PdfStandardRectangle(LLX, LLY, URX, URY);
        }
		
		#region NUGET        
        public override string ToString()
        {
            // The format string is read from the string table at offset 173 and receives page, row
            // and column in that order.
            return string.Format(DatabaseTree.HideMenu(173), pageIndex, row, column);
        }
        #endregion
    }
}
