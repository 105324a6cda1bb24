/*
 * Describes one square tile of a page at a given zoom. A page is cut into filterHandle-pixel (512)
 * tiles by row and column, and each tile gets an integer key that packs the page index, row and
 * column. The caller fills in the pixel rectangle (currentColor), the page edges and the view box
 * (generatorInstance). ExtractOutline then computes outputID, the part of the view box this tile
 * covers for a given rotation. PackageManager passes these values to the tile renderer.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    class DriveInvoker
    {
        /// <summary>
        /// Tile edge length in pixels. ExtractOutline uses it to size each tile's slice of the view
        /// box.
        /// </summary>
        internal const int filterHandle = 512;
        /// <summary>
        /// Shift that places the page index above the row and column bytes in the tile key.
        /// </summary>
        internal const int dataInstance = 16;

        private int tileKey;
        private int pageIndex;
        private int row;
        private int column;
        internal bool reasonCache;
        internal int reasonDisposed; // left
        internal int previousVariable; // bottom
        internal int activeWrapper; // right
        internal int nextLock; // top
        /// <summary>
        /// Index 2 (width) and index 3 (height) are the page's full pixel size, which
        /// ExtractOutline divides the tile size by.
        /// </summary>
        internal int[] currentColor; // x, y, width, height
        internal PdfStandardRectangle generatorInstance; // view box in PDF coordinates
        internal int containerCache;
        internal PdfStandardRectangle outputID;
        private ClientSite pageSite;

        /// <summary>
        /// Row and column arrive as bytes, so each fits into the 8 bits the key gives it.
        /// </summary>
        internal DriveInvoker(ClientSite site, byte row, byte column)
        {
            this.pageSite = site;

            pageIndex = site.reasonDisposed.OrderOptions;
            this.row = row;
            this.column = column;

            // For example, page 3, row 2, column 5 gives 3 << 16 + 2 << 8 + 5 = 196608 + 512 + 5 =
            // 196613. Keys for different tiles therefore differ whenever row and column stay below
            // 256.
            tileKey = (pageIndex << DriveInvoker.dataInstance) + (row << 8) + column;
        }

        internal ClientSite ReplaceMemory
        {
            get { return pageSite; }
            set { pageSite = value; }
        }

        internal int ProcessServer
        {
            get { return tileKey; }
        }

        internal int OpenServer
        {
            get { return pageIndex; }
        }

        internal int ProcessStub
        {
            get { return row; }
        }

        internal int CloseDevice
        {
            get { return column; }
        }

        /// <summary>
        /// Sets outputID to the view-box rectangle this tile covers. Each tile spans 512 / pixel
        /// size of the view box on each axis, and the far edge is clamped to the view box. For
        /// rotations other than the eight listed, outputID is the whole view box.
        /// </summary>
        internal void ExtractOutline(int rotation)
        {
            double lowerLeftX = generatorInstance.LLX;
            double lowerLeftY = generatorInstance.LLY;
            double upperRightX = generatorInstance.URX;
            double upperRightY = generatorInstance.URY;

            switch (rotation)
            {
                // At 90 degrees, rows run along X and are sized by the pixel height, while columns
                // run along Y and are sized by the pixel width, both counted from the lower-left
                // corner.
                case - 270:
                case 90:
                {
                    lowerLeftX = generatorInstance.LLX + row * DriveInvoker.filterHandle / (double) currentColor[3] * generatorInstance.Width;
                    upperRightX = lowerLeftX + DriveInvoker.filterHandle / (double) currentColor[3] * generatorInstance.Width;

                    if (upperRightX > generatorInstance.URX)
                    {
                        upperRightX = generatorInstance.URX;
                    }

                    lowerLeftY = generatorInstance.LLY + column * DriveInvoker.filterHandle / (double) currentColor[2] * generatorInstance.Height;
                    upperRightY = lowerLeftY + DriveInvoker.filterHandle / (double) currentColor[2] * generatorInstance.Height;

                    if (upperRightY > generatorInstance.URY)
                    {
                        upperRightY = generatorInstance.URY;
                    }
                }
                    break;
                // At 180 degrees, columns are counted leftward from URX and rows upward from LLY.
                case - 180:
                case 180:
                {
                    upperRightX = generatorInstance.URX - column * DriveInvoker.filterHandle / (double) currentColor[2] * generatorInstance.Width;
                    lowerLeftX = upperRightX - DriveInvoker.filterHandle / (double) currentColor[2] * generatorInstance.Width;

                    if (lowerLeftX < generatorInstance.LLX)
                    {
                        lowerLeftX = generatorInstance.LLX;
                    }

                    lowerLeftY = generatorInstance.LLY + row * DriveInvoker.filterHandle / (double) currentColor[3] * generatorInstance.Height;
                    upperRightY = lowerLeftY + DriveInvoker.filterHandle / (double) currentColor[3] * generatorInstance.Height;

                    if (upperRightY > generatorInstance.URY)
                    {
                        upperRightY = generatorInstance.URY;
                    }
                }
                    break;
                // At 270 degrees, columns are counted downward from URY and rows leftward from
                // URX.
                case - 90:
                case 270:
                {
                    upperRightY = generatorInstance.URY - column * DriveInvoker.filterHandle / (double) currentColor[2] * generatorInstance.Height;
                    lowerLeftY = upperRightY - DriveInvoker.filterHandle / (double) currentColor[2] * generatorInstance.Height;

                    if (lowerLeftY < generatorInstance.LLY)
                    {
                        lowerLeftY = generatorInstance.LLY;
                    }

                    upperRightX = generatorInstance.URX - row * DriveInvoker.filterHandle / (double) currentColor[3] * generatorInstance.Width;
                    lowerLeftX = upperRightX - DriveInvoker.filterHandle / (double) currentColor[3] * generatorInstance.Width;

                    if (lowerLeftX < generatorInstance.LLX)
                    {
                        lowerLeftX = generatorInstance.LLX;
                    }
                }
                    break;
                // With no rotation, columns go rightward from LLX and rows downward from URY. For
                // example, with a 612 x 792 view box drawn at 1224 x 1584 pixels, column 1 of row
                // 0 gives X from 256 to 512 and Y from 536 to 792.
                case 0:
                case 360:
                {
                    lowerLeftX = generatorInstance.LLX + column * DriveInvoker.filterHandle / (double) currentColor[2] * generatorInstance.Width;
                    upperRightX = lowerLeftX + DriveInvoker.filterHandle / (double) currentColor[2] * generatorInstance.Width;

                    if (upperRightX > generatorInstance.URX)
                    {
                        upperRightX = generatorInstance.URX;
                    }

                    upperRightY = generatorInstance.URY - row * DriveInvoker.filterHandle / (double) currentColor[3] * generatorInstance.Height;
                    lowerLeftY = upperRightY - DriveInvoker.filterHandle / (double) currentColor[3] * generatorInstance.Height;

                    if (lowerLeftY < generatorInstance.LLY)
                    {
                        lowerLeftY = generatorInstance.LLY;
                    }
                }
                    break;
            }

            outputID = new PdfStandardRectangle(lowerLeftX, lowerLeftY, upperRightX, upperRightY);
        }

        public override String ToString()
        {
            // The format text is read from NodeTable at offset 301 and filled with the page index,
            // row and column.
            return String.Format(NodeTable.OpenBookmark(301), pageIndex, row, column);
        }
    }
}
