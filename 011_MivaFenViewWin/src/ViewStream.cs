/*
 * Describes one square tile of a page at a given zoom. It holds the tile's page, row and column, a
 * key that packs all three, its pixel bounds and the page rectangle it renders from. ReplaceAddin
 * works out which part of that rectangle the tile covers for a given rotation and stores it in
 * containerCount. BitmapService and DirectoryEventArgs use the key to find cached bitmaps and
 * running renders.
 */
using MivaFen.Graphics;
using System;

namespace MivaFen.View.Win
{
    internal class ViewStream
    {
        /// <summary>
        /// Tile edge length in pixels, used as the step between rows and columns in ReplaceAddin.
        /// </summary>
        internal const int filterInstance = 512;
        /// <summary>
        /// Shift that places the page index above the row and column bytes in the key.
        /// </summary>
        internal const int queryList = 16;
        private DirectoryService visualPage;
        private int key;
        private int pageIndex;
        private int row;
        private int column;
        internal bool generatorDisposed;
        /// <summary>
        /// nextManager and nextGenerator are the tile's left and top in pixels, and firstCaption
        /// and previousOutput are its right and bottom; width and height are the differences.
        /// </summary>
        internal int nextManager;
        internal int nextGenerator;
        internal int firstCaption;
        internal int previousOutput;
        /// <summary>
        /// Read as x, y, width and height in pixels: ReplaceAddin divides by elements 2 and 3, and
        /// ClientSerializer builds its bounding box from all four.
        /// </summary>
        internal int[] filterHeader;
        internal PdfStandardRectangle managerToken;
        internal int previousId;
        internal PdfStandardRectangle containerCount;

        internal ViewStream(DirectoryService visualPage, byte row, byte column)
        {
            this.visualPage = visualPage;
            this.pageIndex = visualPage.nextManager.EnableDialog;
            this.row = row;
            this.column = column;
            // row and column arrive as bytes, so each fits in 8 bits. For example, page 3, row 2,
            // column 5 give 196608 + 512 + 5 = 197125.
            this.key = (pageIndex << ViewStream.queryList) + (row << 8) + column;
        }

        internal DirectoryService ProcessPackage
        {
            get
            {
                return visualPage;
            }
            set
            {
                visualPage = value;
            }
        }

        internal int PrintOutline
        {
            get
            {
                return key;
            }
        }

        internal int ProcessTeltanex
        {
            get
            {
                return pageIndex;
            }
        }

        internal int CleanAction
        {
            get
            {
                return row;
            }
        }

        internal int DisconnectForm
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// Each case maps the column along one axis and the row along the other, starting from a
        /// different corner per rotation. The last, partial tile is clamped to managerToken. Any
        /// other rotation leaves containerCount equal to managerToken's corners.
        /// </summary>
        internal void ReplaceAddin(int rotation)
        {
            double left = managerToken.LLX;
            double bot = managerToken.LLY;
            double right = managerToken.URX;
            double top = managerToken.URY;
            switch (rotation)
            {
                case 0:
                case 360:
                    // Example: filterHeader[2] of 1024 and a width of 612 give each column 306
                    // units, so column 1 spans LLX+306 to LLX+612.
                    left = managerToken.LLX + (double)(this.column * ViewStream.filterInstance) / filterHeader[2] * managerToken.Width;
                    right = left + (double)ViewStream.filterInstance / filterHeader[2] * managerToken.Width;
                    if (right > managerToken.URX)
                        right = managerToken.URX;
                    top = managerToken.URY - (double)(row * ViewStream.filterInstance) / filterHeader[3] * managerToken.Height;
                    bot = top - (double)ViewStream.filterInstance / filterHeader[3] * managerToken.Height;
                    if (bot < managerToken.LLY)
                        bot = managerToken.LLY;
                    break;
                case 90:
                case -270:
                    // At 90 degrees, rows advance along x from LLX using the height
                    // filterHeader[3], and columns advance along y upward from LLY.
                    left = managerToken.LLX + (double)(row * ViewStream.filterInstance) / filterHeader[3] * managerToken.Width;
                    right = left + (double)ViewStream.filterInstance / filterHeader[3] * managerToken.Width;
                    if (right > managerToken.URX)
                        right = managerToken.URX;
                    bot = managerToken.LLY + (double)(this.column * ViewStream.filterInstance) / filterHeader[2] * managerToken.Height;
                    top = bot + (double)ViewStream.filterInstance / filterHeader[2] * managerToken.Height;
                    if (top > managerToken.URY)
                        top = managerToken.URY;
                    break;
                case 180:
                case -180:
                    // At 180 degrees, columns run leftward from URX and rows run upward from LLY.
                    right = managerToken.URX - (double)(this.column * ViewStream.filterInstance) / filterHeader[2] * managerToken.Width;
                    left = right - (double)ViewStream.filterInstance / filterHeader[2] * managerToken.Width;
                    if (left < managerToken.LLX)
                        left = managerToken.LLX;
                    bot = managerToken.LLY + (double)(row * ViewStream.filterInstance) / filterHeader[3] * managerToken.Height;
                    top = bot + (double)ViewStream.filterInstance / filterHeader[3] * managerToken.Height;
                    if (top > managerToken.URY)
                        top = managerToken.URY;
                    break;
                case 270:
                case -90:
                    // At 270 degrees, columns run downward from URY and rows run leftward from
                    // URX.
                    top = managerToken.URY - (double)(this.column * ViewStream.filterInstance) / filterHeader[2] * managerToken.Height;
                    bot = top - (double)ViewStream.filterInstance / filterHeader[2] * managerToken.Height;
                    if (bot < managerToken.LLY)
                        bot = managerToken.LLY;
                    right = managerToken.URX - (double)(row * ViewStream.filterInstance) / filterHeader[3] * managerToken.Width;
                    left = right - (double)ViewStream.filterInstance / filterHeader[3] * managerToken.Width;
                    if (left < managerToken.LLX)
                        left = managerToken.LLX;
                    break;
            }
            containerCount = new PdfStandardRectangle(left, bot, right, top);
        }

        public override string ToString()
        {
            return String.Format(DiskDictionary.OrderActivator(301), pageIndex, row, column);
        }
    }
}
