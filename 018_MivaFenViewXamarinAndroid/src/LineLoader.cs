/*
 * Identifies one tile of a page grid and computes the part of the page it covers. A tile is
 * addressed by page index, row and column, packed into one integer key used by the tile cache and
 * the job table. Callers fill the public fields with the tile's pixel bounds (containerPosition,
 * messageHandle, rootCancel, rootReason), the rendered page's pixel rectangle in currentCategory
 * and the page rectangle in previousTimer. ViewLine then turns row and column into windowPosition,
 * the page-space rectangle of the tile for a given rotation.
 */
namespace MivaFen.View.Xamarin.Android
{
    using MivaFen.Graphics;

    class LineLoader
    {
        /// <summary>
        /// Tile edge length used by ViewLine: each row or column step covers 512 pixels of the
        /// rendered page.
        /// </summary>
        internal const int versionCache = 512;
        /// <summary>
        /// Bit shift for the page index within the key; the row takes the next 8 bits and the
        /// column the lowest 8.
        /// </summary>
        internal const int currentHandler = 16;
        private ReferenceSite site;
        private int key;
        private int pageIndex;
        private int row;
        private int column;
        internal bool lineDisposed;
        internal int containerPosition;
        internal int messageHandle;
        internal int rootCancel;
        internal int rootReason;
        internal int[] currentCategory;
        internal PdfStandardRectangle previousTimer;
        internal int idPosition;
        internal PdfStandardRectangle windowPosition;

        internal LineLoader(ReferenceSite itemDoc, byte row, byte column)
        {
            site = itemDoc;
            pageIndex = itemDoc.containerPosition.ConnectServer;
            this.row = row;
            this.column = column;
            // Example: page 3, row 2, column 5 gives 196608 + 512 + 5 = 197125. Row and column are
            // bytes, so they never spill into each other's bits. Keys stay distinct and
            // non-negative while the page index is below 32768.
            key = (pageIndex << currentHandler) + (row << 8) + column;
        }

        internal ReferenceSite SplitXmlFile
        {
            get { return site; }
            set { site = value; }
        }

        internal int UncheckPane
        {
            get { return this.key; }
        }

        internal int SortResource
        {
            get { return this.pageIndex; }
        }

        internal int CleanMethod
        {
            get { return this.row; }
        }

        internal int ReduceIcon
        {
            get { return this.column; }
        }

        /// <summary>
        /// rotation is matched against multiples of 90 from -270 to 360; any other value leaves
        /// windowPosition equal to the page rectangle. Each case scales the row and column offsets
        /// by 512 over the rendered page size in pixels and clamps the far edge to the page.
        /// </summary>
        internal void ViewLine(int rotation)
        {
            PdfStandardRectangle entryRect = previousTimer;

            double llx = entryRect.LLX;
            double lly = entryRect.LLY;
            double urx = entryRect.URX;
            double ury = entryRect.URY;

            switch (rotation)
            {
                case 0:
                case 360:
                {
                    // Unrotated, columns run right from LLX and rows run down from URY. Example:
                    // page width 600 and rendered width 1200; column 1 gives llx 256 and urx 512,
                    // and column 2 gives llx 512 with urx 768 clamped to 600.
                    llx = entryRect.LLX + (this.column * versionCache) / (double)currentCategory[2] * entryRect.Width;
                    urx = llx + (versionCache / (double)currentCategory[2] * entryRect.Width);
                    if (urx > entryRect.URX)
                    {
                        urx = entryRect.URX;
                    }

                    ury = entryRect.URY - (this.row * versionCache) / (double)currentCategory[3] * entryRect.Height;
                    lly = ury - (versionCache / (double)currentCategory[3] * entryRect.Height);
                    if (lly < entryRect.LLY)
                    {
                        lly = entryRect.LLY;
                    }

                    break;
                }

                case 90:
                case -270:
                {
                    // At 90 degrees, rows advance along x from LLX using the rendered height, and
                    // columns advance up from LLY using the rendered width.
                    llx = entryRect.LLX + (this.row * versionCache) / (double)currentCategory[3] * entryRect.Width;
                    urx = llx + (versionCache / (double)currentCategory[3] * entryRect.Width);
                    if (urx > entryRect.URX)
                    {
                        urx = entryRect.URX;
                    }

                    lly = entryRect.LLY + (this.column * versionCache) / (double)currentCategory[2] * entryRect.Height;
                    ury = lly + (versionCache / (double)currentCategory[2] * entryRect.Height);
                    if (ury > entryRect.URY)
                    {
                        ury = entryRect.URY;
                    }

                    break;
                }

                case 180:
                case -180:
                {
                    // At 180 degrees, columns run left from URX and rows run up from LLY.
                    urx = entryRect.URX - (this.column * versionCache) / (double)currentCategory[2] * entryRect.Width;
                    llx = urx - (versionCache / (double)currentCategory[2] * entryRect.Width);
                    if (llx < entryRect.LLX)
                    {
                        llx = entryRect.LLX;
                    }

                    lly = entryRect.LLY + (this.row * versionCache) / (double)currentCategory[3] * entryRect.Height;
                    ury = lly + (versionCache / (double)currentCategory[3] * entryRect.Height);
                    if (ury > entryRect.URY)
                    {
                        ury = entryRect.URY;
                    }

                    break;
                }

                case 270:
                case -90:
                {
                    // At 270 degrees, columns run down from URY along the page height, and rows
                    // run left from URX along the page width.
                    ury = entryRect.URY - (this.column * versionCache) / (double)currentCategory[2] * entryRect.Height;
                    lly = ury - (versionCache / (double)currentCategory[2] * entryRect.Height);
                    if (lly < entryRect.LLY)
                    {
                        lly = entryRect.LLY;
                    }

                    urx = entryRect.URX - (this.row * versionCache) / (double)currentCategory[3] * entryRect.Width;
                    llx = urx - (versionCache / (double)currentCategory[3] * entryRect.Width);
                    if (llx < entryRect.LLX)
                    {
                        llx = entryRect.LLX;
                    }

                    break;
                }
            }

            windowPosition = new PdfStandardRectangle(llx, lly, urx, ury);
        }

        public override string ToString()
        {
            // The format string comes from the resource string table at offset 276 and is filled
            // with the page index, row and column.
            return string.Format(OptionsDictionary.ShowDomain(276), pageIndex, row, column);
        }
    }
}
