/*
 * Describes one 512-pixel square tile of a visible page, identified by page index, row and column
 * packed into one integer key. The pixel rectangle (left, top, right, bottom), pageRect and
 * pageBox must be set before ComputeTileBox runs. ComputeTileBox maps the tile's row and column
 * back to a PDF-space rectangle for a rotation, and the tile renderer reads that rectangle
 * together with those fields.
 */
using System.Text;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.View.Xamarin.Android;

namespace MivaFen.View.Xamarin.Android {
    internal class PageTile {

        internal const int TileSize = 512;
        internal const int PageIndexShift = 16;

        private VisiblePage page;
        private int key;
        private int pageIndex;
        private int row;
        private int column;

        internal bool isVisible;

        internal int left;
        internal int top;
        internal int right;
        internal int bottom;
        /// <summary>
        /// Holds the whole page's x, y, width and height in pixels; ComputeTileBox divides by the
        /// width and height, so both must be non-zero.
        /// </summary>
        internal int[] pageRect;
        internal PdfStandardRectangle pageBox;

        internal int rotation;
        internal PdfStandardRectangle tileBox;


        internal PageTile(VisiblePage page, byte row, byte column) {
            this.page = page;
            pageIndex = page.visualPage.ProcessAssistant;
            this.row = row;
            this.column = column;
            // Row and column get eight bits each and the page index sits from bit 16 up, so the
            // parts cannot overlap. Example: page 3, row 2, column 5 gives 3*65536 + 512 + 5 =
            // 197125.
            key = (pageIndex << PageTile.PageIndexShift) + (row << 8) + column;
        }

        internal VisiblePage Page {
            get { return page; }
            set { page = value; }
        }

        internal int Key {
            get { return key; }
        }

        internal int PageIndex {
            get { return pageIndex; }
        }

        internal int Row {
            get { return row; }
        }

        internal int Column {
            get { return column; }
        }

        /// <summary>
        /// Uses the rotation argument, not the rotation field. Each case steps rows and columns
        /// from the PDF corner shown at top-left, sizes the tile by 512 pixels' share of the page,
        /// and clamps the far edge to the page box so edge tiles shrink. A rotation not listed here
        /// leaves tileBox equal to the whole page box.
        /// </summary>
        internal void ComputeTileBox(int rotation) {
            double x1 = pageBox.LLX;
            double y1 = pageBox.LLY;
            double x2 = pageBox.URX;
            double y2 = pageBox.URY;
            switch (rotation) {
                case 0:
                case 360:
                    // Example: with LLX 0, a width of 612 and pageRect[2] of 1224, column 1 spans
                    // 256 to 512, and column 2 spans 512 to 768, clamped to 612.
                    x1 = pageBox.LLX + ((column * 512) / (double)pageRect[2]) * pageBox.Width;
                    x2 = x1 + (512 / (double)pageRect[2]) * pageBox.Width;
                    if (x2 > pageBox.URX) { x2 = pageBox.URX; }
                    y2 = pageBox.URY - ((row * 512) / (double)pageRect[3]) * pageBox.Height;
                    y1 = y2 - (512 / (double)pageRect[3]) * pageBox.Height;
                    if (y1 < pageBox.LLY) { y1 = pageBox.LLY; }
                    break;
                case 90:
                // At 90 degrees, screen rows advance along PDF x from LLX and screen columns along
                // PDF y from LLY, so the pixel height pairs with the page width.
                case -270:
                    x1 = pageBox.LLX + ((row * 512) / (double)pageRect[3]) * pageBox.Width;
                    x2 = x1 + (512 / (double)pageRect[3]) * pageBox.Width;
                    if (x2 > pageBox.URX) { x2 = pageBox.URX; }
                    y1 = pageBox.LLY + ((column * 512) / (double)pageRect[2]) * pageBox.Height;
                    y2 = y1 + (512 / (double)pageRect[2]) * pageBox.Height;
                    if (y2 > pageBox.URY) { y2 = pageBox.URY; }
                    break;
                case 180:
                // Upside down, columns advance leftward from URX and rows advance upward from LLY.
                case -180:
                    x2 = pageBox.URX - ((column * 512) / (double)pageRect[2]) * pageBox.Width;
                    x1 = x2 - (512 / (double)pageRect[2]) * pageBox.Width;
                    if (x1 < pageBox.LLX) { x1 = pageBox.LLX; }
                    y1 = pageBox.LLY + ((row * 512) / (double)pageRect[3]) * pageBox.Height;
                    y2 = y1 + (512 / (double)pageRect[3]) * pageBox.Height;
                    if (y2 > pageBox.URY) { y2 = pageBox.URY; }
                    break;
                case 270:
                // Columns advance downward from URY and rows advance leftward from URX.
                case -90:
                    y2 = pageBox.URY - ((column * 512) / (double)pageRect[2]) * pageBox.Height;
                    y1 = y2 - (512 / (double)pageRect[2]) * pageBox.Height;
                    if (y1 < pageBox.LLY) { y1 = pageBox.LLY; }
                    x2 = pageBox.URX - ((row * 512) / (double)pageRect[3]) * pageBox.Width;
                    x1 = x2 - (512 / (double)pageRect[3]) * pageBox.Width;
                    if (x1 < pageBox.LLX) { x1 = pageBox.LLX; }
                    break;
            }
            tileBox = new PdfStandardRectangle(x1, y1, x2, y2);
        }

        public override string ToString() {
            // The format string comes from the string table and receives page index, row and
            // column in that order.
            return string.Format(StringTable.GetString(276), pageIndex, row, column);
        }
    }
}
