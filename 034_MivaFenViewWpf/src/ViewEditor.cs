/*
 * Describes one square tile of a rendered page and works out which part of the page it shows. The
 * constructor packs page index, row and column into one integer key. ConnectPage then turns row
 * and column into a page-space rectangle in childGenerator, allowing for the page rotation.
 * messageLength and containerHeader must be set before ConnectPage runs.
 * AssemblyLayout.DeployImage reads these fields and the other bounds when it renders the tile.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class ViewEditor
    {
        /// <summary>
        /// Tile edge in pixels; ConnectPage steps across the page in units of this size.
        /// </summary>
        internal const int nextPath = 512;
        /// <summary>
        /// Bit shift that places the page index above the row and column bytes in the tile key.
        /// </summary>
        internal const int userDataHeader = 16;

        PageSettings pageSettings;
        int tileKey;
        int pageIndex;
        int row;
        int column;
        internal bool versionMap;
        internal int messageMap;
        internal int activeGenerator;
        internal int userDataList;
        internal int nextLock;
        /// <summary>
        /// Pixel x, y, width and height of the rendered page; ConnectPage divides by indices 2 and
        /// 3 as width and height.
        /// </summary>
        internal int[] messageLength;
        /// <summary>
        /// Page-space rectangle that ConnectPage divides into tiles.
        /// </summary>
        internal PdfStandardRectangle containerHeader;
        internal int versionHeader;
        /// <summary>
        /// Result of ConnectPage: the part of containerHeader that this tile covers.
        /// </summary>
        internal PdfStandardRectangle childGenerator;

        internal ViewEditor(PageSettings settings, byte tileRow, byte tileColumn)
        {
            this.pageSettings = settings;
            this.pageIndex = settings.messageMap.HideSelection;
            this.row = tileRow;
            this.column = tileColumn;
            // Row and column are bytes, so each fits in eight bits. Page 3, row 2, column 5 gives
            // (3 << 16) + (2 << 8) + 5 = 197125. Page indices up to 32767 keep the key positive.
            this.tileKey = this.pageIndex << ViewEditor.userDataHeader;
            this.tileKey += tileRow << 8;
            this.tileKey += tileColumn;
        }

        internal PageSettings DeployImage
        {
            get
            {
                return this.pageSettings;
            }
            set
            {
                this.pageSettings = value;
            }
        }

        internal int ReplaceLine
        {
            get
            {
                return this.tileKey;
            }
        }

        internal int ReduceContext
        {
            get
            {
                return this.pageIndex;
            }
        }

        internal int BuildBitmap
        {
            get
            {
                return this.row;
            }
        }

        internal int ProcessNetwork
        {
            get
            {
                return this.column;
            }
        }

        internal void ConnectPage(int rotation)
        {
            double left, bottom, right, top;

            left = this.containerHeader.LLX;
            bottom = this.containerHeader.LLY;
            right = this.containerHeader.URX;
            top = this.containerHeader.URY;

            // Each case maps the tile's share of the pixel grid onto the rectangle and clamps only
            // the far edge, since the last row or column may be partial. Any other rotation leaves
            // childGenerator equal to containerHeader.
            switch (rotation)
            {
                case 0:
                case 360:

                    // Unrotated, columns run left to right along x. With LLX 0, width 612, pixel
                    // width 1224 and column 1, left = 512 / 1224 * 612 = 256 and right = 512.
                    left = this.containerHeader.LLX + ((this.column * ViewEditor.nextPath) / (double)this.messageLength[2]) * this.containerHeader.Width;
                    right = left + (ViewEditor.nextPath / (double)this.messageLength[2]) * this.containerHeader.Width;

                    if (right > this.containerHeader.URX)
                    {
                        right = this.containerHeader.URX;
                    }

                    // Rows count down from URY, because pixel rows grow downward while page y
                    // grows upward.
                    top = this.containerHeader.URY - (this.row * ViewEditor.nextPath / (double)this.messageLength[3]) * this.containerHeader.Height;
                    bottom = top - (ViewEditor.nextPath / (double)this.messageLength[3]) * this.containerHeader.Height;

                    if (bottom < this.containerHeader.LLY)
                    {
                        bottom = this.containerHeader.LLY;
                    }

                    break;

                case 90:
                case -270:

                    // Quarter turn: rows run along x from the left, measured against pixel height,
                    // and columns run up along y from the bottom.
                    left = this.containerHeader.LLX + ((this.row * ViewEditor.nextPath) / (double)this.messageLength[3]) * this.containerHeader.Width;
                    right = left + (ViewEditor.nextPath / (double)this.messageLength[3]) * this.containerHeader.Width;

                    if (right > this.containerHeader.URX)
                    {
                        right = this.containerHeader.URX;
                    }

                    bottom = this.containerHeader.LLY + (this.column * ViewEditor.nextPath / (double)this.messageLength[2]) * this.containerHeader.Height;
                    top = bottom + (ViewEditor.nextPath / (double)this.messageLength[2]) * this.containerHeader.Height;

                    if (top > this.containerHeader.URY)
                    {
                        top = this.containerHeader.URY;
                    }

                    break;

                case 180:
                case -180:

                    // Half turn: columns run leftward from the right edge, and rows run upward
                    // from the bottom.
                    right = this.containerHeader.URX - ((this.column * ViewEditor.nextPath) / (double)this.messageLength[2]) * this.containerHeader.Width;
                    left = right - (ViewEditor.nextPath / (double)this.messageLength[2]) * this.containerHeader.Width;

                    if (left < this.containerHeader.LLX)
                    {
                        left = this.containerHeader.LLX;
                    }

                    bottom = this.containerHeader.LLY + (this.row * ViewEditor.nextPath / (double)this.messageLength[3]) * this.containerHeader.Height;
                    top = bottom + (ViewEditor.nextPath / (double)this.messageLength[3]) * this.containerHeader.Height;

                    if (top > this.containerHeader.URY)
                    {
                        top = this.containerHeader.URY;
                    }

                    break;

                case 270:
                case -90:

                    // Three-quarter turn: columns run down along y from the top, and rows run
                    // leftward along x from the right edge.
                    top = this.containerHeader.URY - (this.column * ViewEditor.nextPath / (double)this.messageLength[2]) * this.containerHeader.Height;
                    bottom = top - (ViewEditor.nextPath / (double)this.messageLength[2]) * this.containerHeader.Height;

                    if (bottom < this.containerHeader.LLY)
                    {
                        bottom = this.containerHeader.LLY;
                    }

                    right = this.containerHeader.URX - (this.row * ViewEditor.nextPath / (double)this.messageLength[3]) * this.containerHeader.Width;
                    left = right - (ViewEditor.nextPath / (double)this.messageLength[3]) * this.containerHeader.Width;

                    if (left < this.containerHeader.LLX)
                    {
                        left = this.containerHeader.LLX;
                    }

                    break;
            }

            this.childGenerator = new PdfStandardRectangle(left, bottom, right, top);
        }

        public override string ToString()
        {
            // Passes page index, row and column as arguments 0, 1 and 2 to the format string that
            // RegistryLoader.BatchBuildDisk(237) returns.
            return string.Format(RegistryLoader.BatchBuildDisk(237), pageIndex, row, column);
        }
    }
}
