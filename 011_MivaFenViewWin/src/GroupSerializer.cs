/*
 * Describes one tile of a page: the page index, row and column, a packed integer key, four pixel
 * bounds and the rectangles the tile renderer needs. The key packs the page index from bit 16 up,
 * the row into bits 8 to 15 and the column into the low byte. That key indexes both the image
 * cache and the running jobs. CloseMethod derives handlerToken, the slice of the valuesAvailable
 * rectangle this tile covers. It works from the row, the column, the 512-pixel tile size, the
 * pixel sizes in sessionInstance and the page rotation.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Win
{
    class GroupSerializer
    {
        /// <summary>
        /// Tile edge length in pixels.
        /// </summary>
        internal const int uriToken = 512;
        /// <summary>
        /// Shift that places the page index above the row and column bytes.
        /// </summary>
        internal const int userDataEnabled = 16;
        private ReferenceInfo referenceInfo;
        private int key;
        private int pageIndex;
        private int row;
        private int column;
        internal bool rootQuery;
        internal int nextCategory;
        internal int versionLength;
        internal int lastSession;
        internal int addressPosition;
        /// <summary>
        /// Four values read as x, y, width and height; the tile job builds its render box from
        /// them, and CloseMethod divides by the last two.
        /// </summary>
        internal int[] sessionInstance;
        internal PdfStandardRectangle valuesAvailable;
        internal int nodePosition;
        internal PdfStandardRectangle handlerToken;
        internal GroupSerializer(ReferenceInfo info, byte row, byte column)
        {
            this.referenceInfo = info;
            pageIndex = info.nextCategory.IncreaseDomain;
            this.row = row;
            this.column = column;
            // Page 3, row 2, column 5 gives 196608 + 512 + 5 = 197125. Row and column fit in a
            // byte each, and the key stays positive only for page indices below 32768.
            key = (pageIndex << userDataEnabled) + (row << 8) + column;
        }

        internal ReferenceInfo IncreaseNode
        {
            get
            {
                return referenceInfo;
            }
            set
            {
                referenceInfo = value;
            }
        }

        internal int AddStub
        {
            get
            {
                return key;
            }
        }

        internal int QuoteTemplate
        {
            get
            {
                return pageIndex;
            }
        }

        internal int AddView
        {
            get
            {
                return row;
            }
        }

        internal int OrderAction
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// A rotation other than the listed multiples of 90 leaves handlerToken equal to the whole
        /// valuesAvailable rectangle.
        /// </summary>
        internal void CloseMethod(int rotation)
        {
            PdfStandardRectangle newViewport;
            double llx = valuesAvailable.LLX, lly = valuesAvailable.LLY, urx = valuesAvailable.URX, ury = valuesAvailable.URY;
            switch (rotation)
            {
                case 0:
                case 360:
                    // With valuesAvailable 612 units wide and sessionInstance[2] at 1024, column 1
                    // gives llx 306 and urx 612. Each edge is clipped so that the last, partial
                    // tile stays inside the rectangle.
                    llx = valuesAvailable.LLX + (double)(column * uriToken) / (double)sessionInstance[2] * valuesAvailable.Width;
                    urx = llx + (double)uriToken / sessionInstance[2] * valuesAvailable.Width;
                    if (urx > valuesAvailable.URX)
                    {
                        urx = valuesAvailable.URX;
                    }

                    // Rows count down from the top edge.
                    ury = valuesAvailable.URY - (double)(row * uriToken) / (double)sessionInstance[3] * valuesAvailable.Height;
                    lly = ury - (double)uriToken / sessionInstance[3] * valuesAvailable.Height;
                    if (lly < valuesAvailable.LLY)
                    {
                        lly = valuesAvailable.LLY;
                    }

                    break;
                case 90:
                case -270:
                    // At 90 degrees the axes swap: rows advance along the width using
                    // sessionInstance[3], and columns advance up from the bottom using
                    // sessionInstance[2].
                    llx = valuesAvailable.LLX + (double)(row * uriToken) / (double)sessionInstance[3] * valuesAvailable.Width;
                    urx = llx + (double)uriToken / sessionInstance[3] * valuesAvailable.Width;
                    if (urx > valuesAvailable.URX)
                    {
                        urx = valuesAvailable.URX;
                    }

                    lly = valuesAvailable.LLY + (double)(column * uriToken) / (double)sessionInstance[2] * valuesAvailable.Height;
                    ury = lly + (double)uriToken / sessionInstance[2] * valuesAvailable.Height;
                    if (ury > valuesAvailable.URY)
                    {
                        ury = valuesAvailable.URY;
                    }

                    break;
                case 180:
                case -180:
                    // At 180 degrees, columns count leftward from the right edge and rows upward
                    // from the bottom.
                    urx = valuesAvailable.URX - (double)(column * uriToken) / (double)sessionInstance[2] * valuesAvailable.Width;
                    llx = urx - (double)uriToken / sessionInstance[2] * valuesAvailable.Width;
                    if (llx < valuesAvailable.LLX)
                    {
                        llx = valuesAvailable.LLX;
                    }

                    lly = valuesAvailable.LLY + (double)(row * uriToken) / (double)sessionInstance[3] * valuesAvailable.Height;
                    ury = lly + (double)uriToken / sessionInstance[3] * valuesAvailable.Height;
                    if (ury > valuesAvailable.URY)
                    {
                        ury = valuesAvailable.URY;
                    }

                    break;
                case 270:
                case -90:
                    // At 270 degrees, columns count down from the top along the height and rows
                    // count leftward from the right along the width.
                    ury = valuesAvailable.URY - (double)(column * uriToken) / (double)sessionInstance[2] * valuesAvailable.Height;
                    lly = ury - (double)uriToken / sessionInstance[2] * valuesAvailable.Height;
                    if (lly < valuesAvailable.LLY)
                    {
                        lly = valuesAvailable.LLY;
                    }

                    urx = valuesAvailable.URX - (double)(row * uriToken) / (double)sessionInstance[3] * valuesAvailable.Width;
                    llx = urx - (double)uriToken / sessionInstance[3] * valuesAvailable.Width;
                    if (llx < valuesAvailable.LLX)
                    {
                        llx = valuesAvailable.LLX;
                    }

                    break;
                default:
                    break;
            }

            newViewport = new PdfStandardRectangle(llx, lly, urx, ury);
            this.handlerToken = newViewport;
        }

        #region Methods and events

        public override string ToString()
        {
            // Formats the page index, row and column with a format string looked up from
            // ToolbarFactory.
            return string.Format(ToolbarFactory.IncreaseFunction(301), pageIndex, row, column);
        }

        #endregion
    }
}
