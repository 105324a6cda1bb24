/*
 * Identifies one square tile of a rendered page by page, row and column, and packs these into a
 * single integer key. It also carries the geometry needed to render the tile. ToggleDevice maps
 * the tile's row and column onto the part of the page rectangle it covers, taking the page
 * rotation into account, and stores the result in nextSyncObject. The pixel bound fields give the
 * tile's width and height, which BitmapOptions and LineInfo use for the buffer and the render
 * call.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class MemoryToken
    {
        /// <summary>
        /// Tile edge size, in the same units as nodeInstance[2] and nodeInstance[3], that
        /// ToggleDevice steps through the page by.
        /// </summary>
        internal const int activeVersion = 512;
        internal DockingPane InsertMethod { get { return pane; } set { pane = value; } }
        /// <summary>
        /// Bit shift that places the page index above the row and column bytes in the key.
        /// </summary>
        internal const int currentUri = 16;
        private DockingPane pane;
        private int key;
        internal int SelectDeployment { get { return key; } }
        private int pageIndex;
        internal int ListDeployment { get { return pageIndex; } }
        private int row;
        internal int RebuildPlugin { get { return row; } }
        private int column;
        internal int SearchNetwork { get { return column; } }
        internal bool nextVersion;
        /// <summary>
        /// Pixel bounds of the tile: firstVariable minus outputHeader is its width, and currentLock
        /// minus namesInstance is its height.
        /// </summary>
        internal int outputHeader;
        internal int namesInstance;
        internal int firstVariable;
        internal int currentLock;
        /// <summary>
        /// Read as x, y, width and height; ToggleDevice divides by the width and height entries as
        /// the full rendered extent of the page.
        /// </summary>
        internal int[] nodeInstance;
        /// <summary>
        /// Page rectangle in page units that ToggleDevice subdivides into tiles.
        /// </summary>
        internal PdfStandardRectangle currentUserData;
        internal int dataEnabled;
        /// <summary>
        /// Set by ToggleDevice to the part of currentUserData covered by this tile.
        /// </summary>
        internal PdfStandardRectangle nextSyncObject;
        /// <summary>
        /// Row and column are bytes, so each fits in eight bits and the key is distinct for every
        /// tile of a page. For example, page 3, row 2, column 5 gives 196608 + 512 + 5 = 197125.
        /// </summary>
        internal MemoryToken(DockingPane pane, byte row, byte column)
        {
            this.pane = pane;
            pageIndex = pane.outputHeader.SearchPage;
            this.row = row;
            this.column = column;
            key = (pageIndex << MemoryToken.currentUri) + (row << 8) + column;
        }
        /// <summary>
        /// Rotation decides which page axis the row and column run along and which edge they count
        /// from. 360 behaves like 0, -270 like 90, -180 like 180 and -90 like 270. Any other value
        /// matches no case and leaves the whole page rectangle.
        /// </summary>
        internal void ToggleDevice(int rotation)
        {
            double x1 = currentUserData.LLX;
            double y1 = currentUserData.LLY;
            double x2 = currentUserData.URX;
            double y2 = currentUserData.URY;

            switch (rotation)
            {
                case (0):
                    {
                        // Columns count from the left edge. With Width 612 and nodeInstance[2]
                        // 1224, each tile spans 512/1224*612 = 256 units, so column 1 covers
                        // LLX+256 to LLX+512. The last tile is clipped at the page edge.
                        x1 = currentUserData.LLX + (((double)column * MemoryToken.activeVersion) / (double)nodeInstance[2]) * currentUserData.Width;
                        x2 = x1 + ((double)MemoryToken.activeVersion / (double)nodeInstance[2]) * currentUserData.Width;
                        if (x2 > currentUserData.URX)
                        {
                            x2 = currentUserData.URX;
                        }
                        // Rows count down from the top edge, because page y grows upward.
                        y2 = currentUserData.URY - (((double)row * MemoryToken.activeVersion) / (double)nodeInstance[3]) * currentUserData.Height;
                        y1 = y2 - ((double)MemoryToken.activeVersion / (double)nodeInstance[3]) * currentUserData.Height;
                        if (y1 < currentUserData.LLY)
                        {
                            y1 = currentUserData.LLY;
                        }
                        break;
                    }

                case (90):
                    {
                        // For a quarter turn, rows step along x by the vertical pixel extent
                        // nodeInstance[3], and columns step up from the bottom along y.
                        x1 = currentUserData.LLX + (((double)row * MemoryToken.activeVersion) / (double)nodeInstance[3]) * currentUserData.Width;
                        x2 = x1 + ((double)MemoryToken.activeVersion / (double)nodeInstance[3]) * currentUserData.Width;
                        if (x2 > currentUserData.URX)
                        {
                            x2 = currentUserData.URX;
                        }
                        y1 = currentUserData.LLY + (((double)column * MemoryToken.activeVersion) / (double)nodeInstance[2]) * currentUserData.Height;
                        y2 = y1 + ((double)MemoryToken.activeVersion / (double)nodeInstance[2]) * currentUserData.Height;
                        if (y2 > currentUserData.URY)
                        {
                            y2 = currentUserData.URY;
                        }
                        break;
                    }

                case (180):
                    {
                        // For a half turn, columns count from the right edge and rows from the
                        // bottom, each clipped at the opposite edge.
                        x2 = currentUserData.URX - (((double)column * MemoryToken.activeVersion) / (double)nodeInstance[2]) * currentUserData.Width;
                        x1 = x2 - ((double)MemoryToken.activeVersion / (double)nodeInstance[2]) * currentUserData.Width;
                        if (x1 < currentUserData.LLX)
                        {
                            x1 = currentUserData.LLX;
                        }
                        y1 = currentUserData.LLY + (((double)row * MemoryToken.activeVersion) / (double)nodeInstance[3]) * currentUserData.Height;
                        y2 = y1 + ((double)MemoryToken.activeVersion / (double)nodeInstance[3]) * currentUserData.Height;
                        if (y2 > currentUserData.URY)
                        {
                            y2 = currentUserData.URY;
                        }

                        break;
                    }

                case (270):
                    {
                        // For a three-quarter turn, columns count down from the top along y and
                        // rows count in from the right along x.
                        y2 = currentUserData.URY - (((double)column * MemoryToken.activeVersion) / (double)nodeInstance[2]) * currentUserData.Height;
                        y1 = y2 - ((double)MemoryToken.activeVersion / (double)nodeInstance[2]) * currentUserData.Height;
                        if (y1 < currentUserData.LLY)
                        {
                            y1 = currentUserData.LLY;
                        }

                        x2 = currentUserData.URX - (((double)row * MemoryToken.activeVersion) / (double)nodeInstance[3]) * currentUserData.Width;
                        x1 = x2 - ((double)MemoryToken.activeVersion / (double)nodeInstance[3]) * currentUserData.Width;
                        if (x1 < currentUserData.LLX)
                        {
                            x1 = currentUserData.LLX;
                        }
                        break;
                    }

                case (360):
                    {
                        x1 = currentUserData.LLX + (((double)column * MemoryToken.activeVersion) / (double)nodeInstance[2]) * currentUserData.Width;
                        x2 = x1 + ((double)MemoryToken.activeVersion / (double)nodeInstance[2]) * currentUserData.Width;
                        if (x2 > currentUserData.URX)
                        {
                            x2 = currentUserData.URX;
                        }
                        y2 = currentUserData.URY - (((double)row * MemoryToken.activeVersion) / (double)nodeInstance[3]) * currentUserData.Height;
                        y1 = y2 - ((double)MemoryToken.activeVersion / (double)nodeInstance[3]) * currentUserData.Height;
                        if (y1 < currentUserData.LLY)
                        {
                            y1 = currentUserData.LLY;
                        }
                        break;
                    }
                case (-270):
                    {
                        x1 = currentUserData.LLX + (((double)row * MemoryToken.activeVersion) / (double)nodeInstance[3]) * currentUserData.Width;
                        x2 = x1 + ((double)MemoryToken.activeVersion / (double)nodeInstance[3]) * currentUserData.Width;
                        if (x2 > currentUserData.URX)
                        {
                            x2 = currentUserData.URX;
                        }
                        y1 = currentUserData.LLY + (((double)column * MemoryToken.activeVersion) / (double)nodeInstance[2]) * currentUserData.Height;
                        y2 = y1 + ((double)MemoryToken.activeVersion / (double)nodeInstance[2]) * currentUserData.Height;
                        if (y2 > currentUserData.URY)
                        {
                            y2 = currentUserData.URY;
                        }
                        break;
                    }
                case (-180):
                    {
                        x2 = currentUserData.URX - (((double)column * MemoryToken.activeVersion) / (double)nodeInstance[2]) * currentUserData.Width;
                        x1 = x2 - ((double)MemoryToken.activeVersion / (double)nodeInstance[2]) * currentUserData.Width;
                        if (x1 < currentUserData.LLX)
                        {
                            x1 = currentUserData.LLX;
                        }
                        y1 = currentUserData.LLY + (((double)row * MemoryToken.activeVersion) / (double)nodeInstance[3]) * currentUserData.Height;
                        y2 = y1 + ((double)MemoryToken.activeVersion / (double)nodeInstance[3]) * currentUserData.Height;
                        if (y2 > currentUserData.URY)
                        {
                            y2 = currentUserData.URY;
                        }
                        break;
                    }
                case (-90):
                    {
                        y2 = currentUserData.URY - (((double)column * MemoryToken.activeVersion) / (double)nodeInstance[2]) * currentUserData.Height;
                        y1 = y2 - ((double)MemoryToken.activeVersion / (double)nodeInstance[2]) * currentUserData.Height;
                        if (y1 < currentUserData.LLY)
                        {
                            y1 = currentUserData.LLY;
                        }

                        x2 = currentUserData.URX - (((double)row * MemoryToken.activeVersion) / (double)nodeInstance[3]) * currentUserData.Width;
                        x1 = x2 - ((double)MemoryToken.activeVersion / (double)nodeInstance[3]) * currentUserData.Width;
                        if (x1 < currentUserData.LLX)
                        {
                            x1 = currentUserData.LLX;
                        }
                        break;
                    }


            }
            nextSyncObject = new PdfStandardRectangle(x1, y1, x2, y2);

        }


        /// <summary>
        /// Formats page, row and column through a format string obtained from
        /// NetworkDesigner.EnableVector.
        /// </summary>
        public override string ToString()
        {
            return String.Format(NetworkDesigner.EnableVector(237), pageIndex, row, column);
        }
    }
}
