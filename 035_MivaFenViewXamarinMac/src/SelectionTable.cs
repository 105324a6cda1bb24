/*
 * Describes one tile of a rendered page. It holds the page, row and column, a packed integer key
 * used by the cache and the job table, the pixel bounds of its render buffer, and the page-space
 * rectangle it covers. SearchTreeNode fills that rectangle from the page rectangle, the page's
 * pixel size in parentCancel and the page rotation. The buffer bounds and lastTimer tell
 * DialogToken how large the pixel buffer is and whether a one-pixel margin must be trimmed.
 */
using System;
using CoreGraphics;
using Foundation;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
    internal class SelectionTable
    {
        #region Constructors

        internal SelectionTable(FormHelper pageLayout, byte row, byte column)
        {
            this.pageLayout = pageLayout;

            this.pageIndex = pageLayout.childPropStore.ExtractControl;
            this.row = row;
            this.column = column;
            // The page index takes bit 16 and up, and row and column take one byte each; page 3,
            // row 2, column 5 gives 196608 + 512 + 5 = 197125.
            this.key = (this.pageIndex << 16) + (row << 8) + column;
        }

        #endregion

        #region Properties

        internal FormHelper DetachTeltanex
        {
            get { return this.pageLayout; }
            set { this.pageLayout = value; }
        }

        internal int DetachProcess
        { get { return this.key; } }

        internal int ConnectView
        { get { return this.pageIndex; } }

        internal int InsertDatabase
        { get { return this.row; } }

        internal int DisconnectMenu
        { get { return this.column; } }


        #endregion

        #region Methods

        /// <summary>
        /// Each tile spans 0x200 pixels, which becomes page units as 512 over the pixel width or
        /// height in parentCancel, times the page rectangle's size; the far edge is then clamped to
        /// the rectangle. The rotation decides which of row and column walks which axis and from
        /// which corner, and any other rotation value leaves the full page rectangle.
        /// </summary>
        internal void SearchTreeNode(int rotation)
        {
            double lX = pathList.LLX;
            double lY = pathList.LLY;
            double rX = pathList.URX;
            double rY = pathList.URY;

            switch (rotation)
            {
                case 90:
                case -270:
                    lX = pathList.LLX + this.row * 0x200 / (double)this.parentCancel[3] * pathList.Width;
                    rX = lX + 0x200 / (double)this.parentCancel[3] * pathList.Width;
                    if (rX > pathList.URX) rX = pathList.URX;
                    lY = pathList.LLY + this.column * 0x200 / (double)this.parentCancel[2] * pathList.Height;
                    rY = lY + 0x200 / (double)this.parentCancel[2] * pathList.Height;
                    if (rY > pathList.URY) rY = pathList.URY;
                    break;
                case 180:
                case -180:
                    rX = pathList.URX - this.column * 0x200 / (double)this.parentCancel[2] * pathList.Width;
                    lX = rX - 0x200 / (double)this.parentCancel[2] * pathList.Width;
                    if (lX < pathList.LLX) lX = pathList.LLX;
                    lY = pathList.LLY + this.row * 0x200 / (double)this.parentCancel[3] * pathList.Height;
                    rY = lY + 0x200 / (double)this.parentCancel[3] * pathList.Height;
                    if (rY > pathList.URY) rY = pathList.URY;
                    break;
                case 270:
                case -90:
                    rY = pathList.URY - this.column * 0x200 / (double)this.parentCancel[2] * pathList.Height;
                    lY = rY - 0x200 / (double)this.parentCancel[2] * pathList.Height;
                    if (lY < pathList.LLY) lY = pathList.LLY;
                    rX = pathList.URX - this.row * 0x200 / (double)this.parentCancel[3] * pathList.Width;
                    lX = rX - 0x200 / (double)this.parentCancel[3] * pathList.Width;
                    if (lX < pathList.LLX) lX = pathList.LLX;
                    break;
                case 360:
                case 0:
                    // Unrotated, columns run right from LLX and rows run down from URY. With a
                    // width of 1024 pixels over a 612-unit rectangle starting at 0, column 1 spans
                    // 306 to 612.
                    lX = pathList.LLX + this.column * 0x200 / (double)this.parentCancel[2] * pathList.Width;
                    rX = lX + 0x200 / (double)this.parentCancel[2] * pathList.Width;
                    if (rX > pathList.URX) rX = pathList.URX;
                    rY = pathList.URY - this.row * 0x200 / (double)this.parentCancel[3] * pathList.Height;
                    lY = rY - 0x200 / (double)this.parentCancel[3] * pathList.Height;
                    if (lY < pathList.LLY) lY = pathList.LLY;
                    break;
            }

            this.userDataEnabled = new PdfStandardRectangle(lX, lY, rX, rY);
        }

        public override string ToString()
        {
            return String.Format(DiskSite.OpenPath(173), this.pageIndex, this.row, this.column);
        }

        #endregion

        #region Constants 

        /// <summary>
        /// Equals the 0x200 tile step used in SearchTreeNode.
        /// </summary>
        internal const int nextData = 512;

        #endregion

        #region Constants

        internal const int pathCache = 16;

        #endregion

        #region Fields

        private FormHelper pageLayout;
        private int key;
        private int pageIndex;
        private int row;
        private int column;
        #endregion

        internal bool lastTimer;
        internal int childPropStore;
        internal int timerHandle;
        internal int idHeader;
        internal int filterHeader;
        /// <summary>
        /// Indexes 0 and 1 are an origin and indexes 2 and 3 a width and height, since
        /// ServerResolver builds its BoundingBox from x, y, x+w and y+h.
        /// </summary>
        internal int[] parentCancel;
        internal PdfStandardRectangle pathList;
        internal int activeFont;
        internal PdfStandardRectangle userDataEnabled;
    }
}
