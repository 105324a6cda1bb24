/*
 * Describes one 512-unit tile of a page grid: its owner, page index, row and column, a packed key,
 * and pixel and page-space bounds that other code fills in. The key identifies the tile in
 * EmulatorInfo's job map and in the LineStack cache. BatchBuildTemplate maps row and column to the
 * part of the page rectangle the tile covers for a given rotation, storing it in lineToken.
 */
namespace MivaFen.View.Xamarin.Android
{
    using MivaFen.Graphics;

    internal class TreeNodeService
    {
        /// <summary>
        /// 512 matches the tile size used in BatchBuildTemplate; 16 is the shift that places the
        /// page index in the key.
        /// </summary>
        internal const int firstWindow = 512;
        internal const int currentSession = 16;

        private FileStack owner;
        private int key, pageIndex, row, column;
        internal bool childColor;


        /// <summary>
        /// Pixel bounds: ConnectionCollection and ProcessTable use previousUrl - nameEnabled as
        /// width and containerAvailable - managerHeader as height.
        /// </summary>
        internal int nameEnabled;

        internal int managerHeader;

        internal int previousUrl;

        internal int containerAvailable;

        /// <summary>
        /// Read as x, y, width, height. BatchBuildTemplate divides by [2] and [3] as the full
        /// rendered page size in pixels.
        /// </summary>
        internal int[] activeAddress;

        internal PdfStandardRectangle colorSet;

        internal int uriDisposed;

        /// <summary>
        /// Output of BatchBuildTemplate.
        /// </summary>
        internal PdfStandardRectangle lineToken;

        internal TreeNodeService(FileStack owner, byte row, byte column)
        {
            this.owner = owner;
            this.pageIndex = owner.nameEnabled.QuoteDockingPane;
            this.row = row;
            this.column = column;
            // Row and column are bytes, so they fit below bit 16: page 3, row 2, column 5 give
            // 196608 + 512 + 5 = 197125.
            this.key = (this.pageIndex << TreeNodeService.currentSession) + (row << 8) + column;
        }

        internal FileStack GenerateOptions
        {
            get
            {
                return this.owner;
            }

            set
            {
                this.owner = value;
            }
        }

        internal int ResolveDirectory
        {
            get
            {
                return this.key;
            }
        }

        internal int DisconnectNode
        {
            get
            {
                return this.pageIndex;
            }
        }

        internal int ExtractBuilder
        {
            get
            {
                return this.row;
            }
        }

        internal int ResolveTreeNode
        {
            get
            {
                return this.column;
            }
        }

        /// <summary>
        /// At rotation 0, column sets x from the left and row sets y downward from the top. With
        /// activeAddress[2] 1024, Width 612, LLX 0 and column 1, llx = 306 and urx = 612. At 90,
        /// row sets x and column sets y from the bottom. At 180, column runs from the right and row
        /// from the bottom. At 270, column runs down from the top and row from the right. Edge
        /// tiles are clamped to the rectangle. Any other rotation leaves lineToken as the whole
        /// colorSet.
        /// </summary>
        internal void BatchBuildTemplate(int rotation)
        {
            double llx = this.colorSet.LLX, lly = this.colorSet.LLY, urx = this.colorSet.URX, ury = this.colorSet.URY;
            switch (rotation)
            {
                case 0:
                case 360:
                    llx = this.colorSet.LLX + ((this.column * 512) / (double)this.activeAddress[2]) * this.colorSet.Width;
                    urx = llx + 512d / this.activeAddress[2] * this.colorSet.Width;
                    if (urx > this.colorSet.URX)
                    {
                        urx = this.colorSet.URX;
                    }

                    ury = this.colorSet.URY - ((this.row * 512) / (double)this.activeAddress[3]) * this.colorSet.Height;
                    lly = ury - 512d / this.activeAddress[3] * this.colorSet.Height;
                    if (lly < this.colorSet.LLY)
                    {
                        lly = this.colorSet.LLY;
                    }

                    break;

                case 90:
                case -270:
                    llx = this.colorSet.LLX + ((this.row * 512) / (double)this.activeAddress[3]) * this.colorSet.Width;
                    urx = llx + 512d / this.activeAddress[3] * this.colorSet.Width;
                    if (urx > this.colorSet.URX)
                    {
                        urx = this.colorSet.URX;
                    }

                    lly = this.colorSet.LLY + ((this.column * 512) / (double)this.activeAddress[2]) * this.colorSet.Height;
                    ury = lly + 512d / this.activeAddress[2] * this.colorSet.Height;
                    if (ury > this.colorSet.URY)
                    {
                        ury = this.colorSet.URY;
                    }

                    break;

                case 180:
                case -180:
                    urx = this.colorSet.URX - ((this.column * 512) / (double)this.activeAddress[2]) * this.colorSet.Width;
                    llx = urx - 512d / this.activeAddress[2] * this.colorSet.Width;
                    if (llx < this.colorSet.LLX)
                    {
                        llx = this.colorSet.LLX;
                    }

                    lly = this.colorSet.LLY + ((this.row * 512) / (double)this.activeAddress[3]) * this.colorSet.Height;
                    ury = lly + 512d / this.activeAddress[3] * this.colorSet.Height;
                    if (ury > this.colorSet.URY)
                    {
                        ury = this.colorSet.URY;
                    }

                    break;

                case 270:
                case -90:
                    ury = this.colorSet.URY - ((this.column * 512) / (double)this.activeAddress[2]) * this.colorSet.Height;
                    lly = ury - 512d / this.activeAddress[2] * this.colorSet.Height;
                    if (lly < this.colorSet.LLY)
                    {
                        lly = this.colorSet.LLY;
                    }

                    urx = this.colorSet.URX - ((this.row * 512) / (double)this.activeAddress[3]) * this.colorSet.Width;
                    llx = urx - 512d / this.activeAddress[3] * this.colorSet.Width;
                    if (llx < this.colorSet.LLX)
                    {
                        llx = this.colorSet.LLX;
                    }

                    break;
            }

            this.lineToken = new PdfStandardRectangle(llx, lly, urx, ury);
        }

        public override string ToString()
        {
            // The format string comes from the ReferenceDesigner table at offset 276, filled with
            // page index, row and column.
            return string.Format(ReferenceDesigner.OpenDisk(276), this.pageIndex, this.row, this.column);
        }
    }
}
