/*
 * Describes one square tile of a rendered page, addressed by page, row and column, and works out
 * which part of the page box the tile covers. Key packs those three into one int, which
 * TileImageCache and TileRenderManager use as a dictionary key. Callers fill RenderBounds, PageBox
 * and the pixel edges before rendering. UpdateTileBox then turns row and column into a rectangle
 * in page units, taking the given rotation into account.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
    class PageTile
    {
        /// <summary>
        /// Edge length, in rendered pixels, of each tile. UpdateTileBox steps by this amount per
        /// row and per column.
        /// </summary>
        internal const int TileSize = 512;
        /// <summary>
        /// Number of bits the page index is shifted left within Key, leaving the low 16 bits for
        /// row and column.
        /// </summary>
        internal const int KeyShift = 16;
        private PageLayout layout;
        private int key;
        private int pageIndex;
        private int row;
        private int column;
        internal bool Borderless;
        internal int Left;
        internal int Top;
        internal int Right;
        internal int Bottom;
        /// <summary>
        /// Four ints read as origin x, origin y, width and height. TileRenderJob adds [2] and [3]
        /// to [0] and [1] to form the render box, and UpdateTileBox divides by [2] and [3].
        /// </summary>
        internal int[] RenderBounds;
        internal PdfStandardRectangle PageBox;
        internal int Rotation;
        internal PdfStandardRectangle TileBox;

        /// <summary>
        /// Row and column arrive as bytes, so each fits in 8 bits. The key is pageIndex*65536 +
        /// row*256 + column: page 3, row 1, column 2 gives 196608+256+2 = 196866. The page index
        /// comes from the visual page's ChangeStub.
        /// </summary>
        internal PageTile(PageLayout layout, byte row, byte column)
        {
            this.layout = layout;
            pageIndex = layout.VisualPage.ChangeStub;
            this.row = row;
            this.column = column;
            key = (pageIndex << KeyShift) + (row << 8) + column;
        }

        internal PageLayout Layout { get { return layout; } set { layout = value; } }

        internal int Key { get { return key; } }

        internal int PageIndex { get { return pageIndex; } }

        internal int Row { get { return row; } }

        internal int Column { get { return column; } }

        /// <summary>
        /// Each tile spans TileSize/RenderBounds of the page's extent on each axis, clamped to the
        /// page box edges. At rotation 0 with RenderBounds[2]=1024 and a page width of 612, column
        /// 1 runs from LLX+306 to LLX+612. At 90 and 270 the row runs across the page width and the
        /// column along its height, and each rotation counts from a different pair of page edges.
        /// Any other rotation value leaves TileBox equal to the whole page box.
        /// </summary>
        internal void UpdateTileBox(int rotation)
        {
            double left = PageBox.LLX;
            double bottom = PageBox.LLY;
            double right = PageBox.URX;
            double top = PageBox.URY;
            switch (rotation)
            {
                case 0:
                case 360:
                    left = PageBox.LLX + ((double)(column * TileSize) / RenderBounds[2]) * PageBox.Width;
                    right = left + (double)TileSize / RenderBounds[2] * PageBox.Width;
                    if (right > PageBox.URX)
                    {
                        right = PageBox.URX;
                    }
                    // PDF y grows upward, so row 0 sits at the top edge and later rows step down
                    // from URY.
                    top = PageBox.URY - ((double)(row * TileSize) / RenderBounds[3]) * PageBox.Height;
                    bottom = top - (double)TileSize / RenderBounds[3] * PageBox.Height;
                    if (bottom < PageBox.LLY)
                    {
                        bottom = PageBox.LLY;
                    }
                    break;
                case 90:
                case -270:
                    left = PageBox.LLX + ((double)(row * TileSize) / RenderBounds[3]) * PageBox.Width;
                    right = left + (double)TileSize / RenderBounds[3] * PageBox.Width;
                    if (right > PageBox.URX)
                    {
                        right = PageBox.URX;
                    }
                    bottom = PageBox.LLY + ((double)(column * TileSize) / RenderBounds[2]) * PageBox.Height;
                    top = bottom + (double)TileSize / RenderBounds[2] * PageBox.Height;
                    if (top > PageBox.URY)
                    {
                        top = PageBox.URY;
                    }
                    break;
                case 180:
                case -180:
                    right = PageBox.URX - ((double)(column * TileSize) / RenderBounds[2]) * PageBox.Width;
                    left = right - (double)TileSize / RenderBounds[2] * PageBox.Width;
                    if (left < PageBox.LLX)
                    {
                        left = PageBox.LLX;
                    }
                    bottom = PageBox.LLY + ((double)(row * TileSize) / RenderBounds[3]) * PageBox.Height;
                    top = bottom + (double)TileSize / RenderBounds[3] * PageBox.Height;
                    if (top > PageBox.URY)
                    {
                        top = PageBox.URY;
                    }
                    break;
                case 270:
                case -90:
                    top = PageBox.URY - ((double)(column * TileSize) / RenderBounds[2]) * PageBox.Height;
                    bottom = top - (double)TileSize / RenderBounds[2] * PageBox.Height;
                    if (bottom < PageBox.LLY)
                    {
                        bottom = PageBox.LLY;
                    }
                    right = PageBox.URX - ((double)(row * TileSize) / RenderBounds[3]) * PageBox.Width;
                    left = right - (double)TileSize / RenderBounds[3] * PageBox.Width;
                    if (left < PageBox.LLX)
                    {
                        left = PageBox.LLX;
                    }
                    break;
            }
            TileBox = new PdfStandardRectangle(left, bottom, right, top);
        }

        public override string ToString()
        {
            // Formats the page index, row and column using a format string taken from the string
            // table.
            return string.Format(StringTable.GetString(173), pageIndex, row, column);
        }
    }
}
