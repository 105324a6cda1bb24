/*
 * Describes one square tile of a page, identified by page index, row and column. From these it
 * derives the tile's rectangle in page coordinates for a given rotation. The caller must set
 * frame, the page rectangle, and dimensions, the page's pixel geometry, before calling ScaleTo,
 * which writes bounds. areaXmin to areaYmax give the tile's pixel area, which sizes its bitmap and
 * CGImage.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using MivaFen;
    using MivaFen.Graphics;

    /// <summary>
    /// Represents visual page section.
    /// </summary>
    internal class OptionsStream
    {
        /// <summary>
        /// Tile edge in pixels; each row or column step covers 512 pixels of the page image.
        /// </summary>
        internal const int areaMax = 512;
        /// <summary>
        /// Shift that places the page index above the row and column bytes in the section key.
        /// </summary>
        internal const int rectangleBits = 16;

        private FunctionTable page;

        private int hash;
        private int pageId;
        private int rowId;
        private int columnId;
        
        internal bool isMono;
        internal int areaXmin;
        internal int areaYmin;
        internal int areaXmax;
        internal int areaYmax;

        /// <summary>
        /// Read as pixel offset x, offset y, width and height of the page image; ScaleTo uses
        /// elements 2 and 3, and QueueResolver uses all four.
        /// </summary>
        internal int[] dimensions;
        internal PdfStandardRectangle frame;
        internal int quality;
        internal PdfStandardRectangle bounds;

        internal OptionsStream(FunctionTable page, byte rowId, byte columnId)
        {
            this.page = page;
            this.pageId = page.parent.PageIndex;
            this.rowId = rowId;
            this.columnId = columnId;

            // Packs page, row and column into one key: page 2, row 3, column 4 gives 131072 + 768
            // + 4 = 131844. Row and column are bytes, so they never reach the page field; page
            // indexes from 32768 up would overflow int.
            this.hash = (this.pageId << OptionsStream.rectangleBits) + (rowId << 8) + columnId;
        }

        /// <summary>
        /// Page bitmap.
        /// </summary>
        internal FunctionTable Page
        {
            get
            {
                return this.page;
            }
            set
            {
                this.page = value;
            }
        }

        /// <summary>
        /// Section ID.
        /// </summary>
        internal int sectionId
        {
            get
            {
                return this.hash;
            }
        }

        /// <summary>
        /// Page ID.
        /// </summary>
        internal int PageId
        {
            get
            {
                return this.pageId;
            }
        }

        /// <summary>
        /// Section row ID.
        /// </summary>
        internal int rowIndex
        {
            get
            {
                return this.rowId;
            }
        }

        /// <summary>
        /// Section column ID.
        /// </summary>
        internal int columnIndex
        {
            get
            {
                return this.columnId;
            }
        }

        /// <summary>
        /// For angle 0, column steps go right from LLX and row steps go down from URY; for 90, rows
        /// run along x and columns along y; 180 and 270 start from the opposite edges. Each edge is
        /// clamped to frame, so the last tile may be smaller, and any other angle leaves bounds
        /// equal to frame.
        /// </summary>
        internal void ScaleTo(int angle)
        {
            double llx = this.frame.LLX;
            double lly = this.frame.LLY;
            double urx = this.frame.URX;
            double ury = this.frame.URY;

            if ((angle == 360) || (angle == 0))
            {
                // Column 1 of a 1024-pixel-wide page with a frame width of 600 starts at LLX +
                // 512/1024*600 = LLX+300 and ends at LLX+600.
                llx = this.frame.LLX + (this.columnId * OptionsStream.areaMax) / (double)this.dimensions[2] * this.frame.Width;
                urx = llx + OptionsStream.areaMax / (double)this.dimensions[2] * this.frame.Width;

                if (urx > this.frame.URX)
                {
                    urx = this.frame.URX;
                }

                ury = this.frame.URY - (this.rowId * OptionsStream.areaMax) / (double)this.dimensions[3] * this.frame.Height;
                lly = ury - OptionsStream.areaMax / (double)this.dimensions[3] * this.frame.Height;

                if (lly < this.frame.LLY)
                {
                    lly = this.frame.LLY;
                }
            }
            else if ((angle == 90) || (angle == -270))
            {
                llx = this.frame.LLX + (this.rowId * OptionsStream.areaMax) / (double)this.dimensions[3] * this.frame.Width;
                urx = llx + OptionsStream.areaMax / (double)this.dimensions[3] * this.frame.Width;

                if (urx > this.frame.URX)
                {
                    urx = this.frame.URX;
                }

                lly = this.frame.LLY + (this.columnId * OptionsStream.areaMax) / (double)this.dimensions[2] * this.frame.Height;
                ury = lly + OptionsStream.areaMax / (double)this.dimensions[2] * this.frame.Height;

                if (ury > this.frame.URY)
                {
                    ury = this.frame.URY;
                }
            }
            else if ((angle == 180) || (angle == -180))
            {
                urx = this.frame.URX - (this.columnId * OptionsStream.areaMax) / (double)this.dimensions[2] * this.frame.Width;
                llx = urx - OptionsStream.areaMax / (double)this.dimensions[2] * this.frame.Width;

                if (llx < this.frame.LLX)
                {
                    llx = this.frame.LLX;
                }

                lly = this.frame.LLY + (this.rowId * OptionsStream.areaMax) / (double)this.dimensions[3] * this.frame.Height;
                ury = lly + OptionsStream.areaMax / (double)this.dimensions[3] * this.frame.Height;

                if (ury > this.frame.URY)
                {
                    ury = this.frame.URY;
                }
            }
            else if ((angle == 270) || (angle == -90))
            {
                ury = this.frame.URY - (this.columnId * OptionsStream.areaMax) / (double)this.dimensions[2] * this.frame.Height;
                lly = ury - OptionsStream.areaMax / (double)this.dimensions[2] * this.frame.Height;

                if (lly < this.frame.LLY)
                {
                    lly = this.frame.LLY;
                }

                urx = this.frame.URX - (this.rowId * OptionsStream.areaMax) / (double)this.dimensions[3] * this.frame.Width;
                llx = urx - OptionsStream.areaMax / (double)this.dimensions[3] * this.frame.Width;

                if (llx < this.frame.LLX)
                {
                    llx = this.frame.LLX;
                }
            }

            this.bounds = new PdfStandardRectangle(llx, lly, urx, ury);
        }
        public override string ToString()
        {
            // Formats the tile as page:row:column, e.g. "2:3:4".
            return string.Format("{0}:{1}:{2}", this.pageId, this.rowId, this.columnId);
        }
    }
}
