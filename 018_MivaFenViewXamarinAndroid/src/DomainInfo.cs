/*
 * Describes one square tile of a page on screen: the page it belongs to, its row and column in a
 * 512-pixel grid, its pixel bounds, and a packed integer key. The tile caches and the renderer
 * dictionary look tiles up by that key. CloneContext maps the tile back to the region of the PDF
 * page it covers, taking page rotation into account, and stores that region. The page rectangle
 * and the size array must be filled before CloneContext is called.
 */
using System;
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    class DomainInfo
    {
        /// <summary>
        /// Tile edge length in pixels; row and column count in steps of this size.
        /// </summary>
        internal const int windowCount = 512;
        /// <summary>
        /// Bit shift that places the page index above the row and column bytes in the key.
        /// </summary>
        internal const int logSet = 16;

        SelectionInvoker  partition;
        int key;

        int pageIndex;
        int row;
        int column;

        internal bool nameCount;

        /// <summary>
        /// Horizontal start of the tile in pixels; the tile width is reasonList minus this value.
        /// </summary>
        internal int rootGenerator;
        /// <summary>
        /// Vertical start of the tile in pixels; the tile height is filterCollection minus this
        /// value.
        /// </summary>
        internal int timerCache;

        internal int reasonList;
        internal int filterCollection;

        /// <summary>
        /// Only entries 2 and 3 are read here: the pixel extents that column and row offsets are
        /// divided by, with entry 2 paired with columns and entry 3 with rows.
        /// </summary>
        internal int[] addressAvailable;

        /// <summary>
        /// Page rectangle in PDF units that the tile grid covers.
        /// </summary>
        internal PdfStandardRectangle cancelEnabled;
        internal int childSession;

        /// <summary>
        /// Set by CloneContext: the part of the page rectangle this tile shows.
        /// </summary>
        internal PdfStandardRectangle syncObjectHeader;

        internal DomainInfo (SelectionInvoker  partition, byte row, byte column)
        {
            this.partition = partition;

            // The page index is taken from the partition's page at construction; setting
            // ConnectAssembly later changes neither it nor the key.
            this.pageIndex = partition.rootGenerator.DisableFunction;
            this.row = row;
            this.column = column;

            // Row and column are bytes, so each fills at most 8 bits: page 3, row 2, column 5
            // packs to 0x030205, which is 197125.
            this.key = (this.pageIndex << DomainInfo.logSet) | ((int)row << 8) | column;
        }

        internal SelectionInvoker  ConnectAssembly
        {
            get
            {
                return partition;
            }

            set
            {
                partition = value;
            }
        }

        internal int DeletePage
        {
            get
            {
                return key;
            }
        }

        internal int HidePane
        {
            get
            {
                return pageIndex;
            }
        }

        internal int OpenStub
        {
            get
            {
                return row;
            }
        }

        internal int NavigateDatabase
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// Only the listed rotations are handled; any other value leaves the whole page rectangle
        /// as the result.
        /// </summary>
        internal void CloneContext(int rotation)
        {
            double sourcePageLeft = this.cancelEnabled.LLX;
            double sourcePageBottom = this.cancelEnabled.LLY;
            double sourcePageRight = this.cancelEnabled.URX;
            double sourcePageTop = this.cancelEnabled.URY;

            switch (rotation)
            {
                case 0:
                case 360:
                    {
                        // Unrotated, columns run left to right from LLX. With a page 612 units
                        // wide and entry 2 equal to 1224, column 1 spans 256 to 512, and column 2
                        // starts at 512 with its right edge of 768 clamped to 612.
                        sourcePageLeft = this.cancelEnabled.LLX + (double)(this.column * DomainInfo.windowCount) /
                            this.addressAvailable[2] * this.cancelEnabled.Width;
                        sourcePageRight = sourcePageLeft + ((double)DomainInfo.windowCount / this.addressAvailable[2] *
                            this.cancelEnabled.Width);

                        // The last tile in a row or column can reach past the page edge, so its
                        // far side is clamped to the page rectangle; the other cases clamp the
                        // same way.
                        if (sourcePageRight > this.cancelEnabled.URX)
                        {
                            sourcePageRight = this.cancelEnabled.URX;
                        }

                        // Rows run downward from URY because PDF y grows upward.
                        sourcePageTop = this.cancelEnabled.URY - (double)(this.row * DomainInfo.windowCount) /
                            this.addressAvailable[3] * this.cancelEnabled.Height;
                        sourcePageBottom = sourcePageTop - ((double)DomainInfo.windowCount / this.addressAvailable[3] *
                            this.cancelEnabled.Height);

                        if (sourcePageBottom < this.cancelEnabled.LLY)
                        {
                            sourcePageBottom = this.cancelEnabled.LLY;
                        }
                    }
                    break;
                case 90:
                case -270:
                    {
                        // At 90 degrees the axes swap: rows step across the page width from the
                        // left, and columns step up the page height from the bottom, each still
                        // divided by its own size entry.
                        sourcePageLeft = this.cancelEnabled.LLX + (double)(this.row * DomainInfo.windowCount) /
                            this.addressAvailable[3] * this.cancelEnabled.Width;
                        sourcePageRight = sourcePageLeft + ((double)DomainInfo.windowCount / this.addressAvailable[3] *
                            this.cancelEnabled.Width);

                        if (sourcePageRight > this.cancelEnabled.URX)
                        {
                            sourcePageRight = this.cancelEnabled.URX;
                        }

                        sourcePageBottom = this.cancelEnabled.LLY + (double)(this.column * DomainInfo.windowCount) /
                            this.addressAvailable[2] * this.cancelEnabled.Height;
                        sourcePageTop = sourcePageBottom + ((double)DomainInfo.windowCount / this.addressAvailable[2] *
                            this.cancelEnabled.Height);

                        if (sourcePageTop > this.cancelEnabled.URY)
                        {
                            sourcePageTop = this.cancelEnabled.URY;
                        }
                    }
                    break;
                case 180:
                case -180:
                    {
                        // At 180 degrees, columns run right to left from URX and rows run bottom
                        // to top from LLY.
                        sourcePageRight = this.cancelEnabled.URX - (double)(this.column * DomainInfo.windowCount) /
                            this.addressAvailable[2] * this.cancelEnabled.Width;
                        sourcePageLeft = sourcePageRight - ((double)DomainInfo.windowCount / this.addressAvailable[2] *
                            this.cancelEnabled.Width);

                        if (sourcePageLeft < this.cancelEnabled.LLX)
                        {
                            sourcePageLeft = this.cancelEnabled.LLX;
                        }

                        sourcePageBottom = this.cancelEnabled.LLY + (double)(this.row * DomainInfo.windowCount) /
                            this.addressAvailable[3] * this.cancelEnabled.Height;
                        sourcePageTop = sourcePageBottom + ((double)DomainInfo.windowCount / this.addressAvailable[3] *
                            this.cancelEnabled.Height);

                        if (sourcePageTop > this.cancelEnabled.URY)
                        {
                            sourcePageTop = this.cancelEnabled.URY;
                        }
                    }
                    break;
                case 270:
                case -90:
                    {
                        // At 270 degrees, columns step down the page height from URY and rows step
                        // leftward across the width from URX.
                        sourcePageTop = this.cancelEnabled.URY - (double)(this.column * DomainInfo.windowCount) /
                            this.addressAvailable[2] * this.cancelEnabled.Height;
                        sourcePageBottom = sourcePageTop - ((double)DomainInfo.windowCount / this.addressAvailable[2] *
                            this.cancelEnabled.Height);

                        if (sourcePageBottom < this.cancelEnabled.LLY)
                        {
                            sourcePageBottom = this.cancelEnabled.LLY;
                        }

                        sourcePageRight = this.cancelEnabled.URX - (double)(this.row * DomainInfo.windowCount) /
                            this.addressAvailable[3] * this.cancelEnabled.Width;
                        sourcePageLeft = sourcePageRight - ((double)DomainInfo.windowCount / this.addressAvailable[3] *
                            this.cancelEnabled.Width);

                        if (sourcePageLeft < this.cancelEnabled.LLX)
                        {
                            sourcePageLeft = this.cancelEnabled.LLX;
                        }
                    }
                    break;
                default:
                    break;
            }

            this.syncObjectHeader = new PdfStandardRectangle(sourcePageLeft, sourcePageBottom, sourcePageRight, sourcePageTop);
        }

        public override string ToString()
        {
            // Formats page index, row and column with a format string read from the embedded
            // string table at offset 276.
            return String.Format(OptionsList.PrintDevice(276), this.pageIndex, this.row, this.column);
        }
    }
}
