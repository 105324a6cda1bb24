/*
 * Identifies one 512-pixel tile of a page by page index, row and column, and packs them into the
 * integer Key. The caches and the executor dictionary use that Key. Callers fill
 * Left/Top/Right/Bottom, Bounds, PageBox and Rotation before calling ComputeTileBox, which derives
 * TileBox, the page area the tile covers. TileRenderExecutor reads these same fields.
 */
namespace MivaFen.View.Xamarin.Android
{
    internal class TilePosition
    {
        internal const int TileSize = 512; internal const int PageIndexShift = 16;
        internal TilePosition(MivaFen.View.Xamarin.Android.PageDisplayPosition pageDisplayPosition, byte row, byte column)
        {
            // The page index shifts 16 bits left, the row 8 bits and the column none. Row and
            // column are bytes, so the fields never overlap. Example: page 3, row 2, column 5
            // gives 196608 + 512 + 5 = 197125.
            this.displayPosition = pageDisplayPosition; this.pageIndex = pageDisplayPosition.VisualPage.AddProcess; this.row = row; this.column = column; this.key = (this.pageIndex << TilePosition.PageIndexShift) + (row << 8) + column;
        }

        internal MivaFen.View.Xamarin.Android.PageDisplayPosition DisplayPosition
        {
            get
            {
                return displayPosition;
            }

            set
            {
                displayPosition = value;
            }
        }

        internal int Key
        {
            get
            {
                return key;
            }
        }

        internal int PageIndex
        {
            get
            {
                return pageIndex;
            }
        }

        internal int Row
        {
            get
            {
                return row;
            }
        }

        internal int Column
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// Bounds[2] and Bounds[3] act as the rendered page's pixel width and height, so each tile
        /// covers TileSize / Bounds of the PageBox. Example at rotation 0: LLX 0, page width 612,
        /// Bounds[2] 1224, column 1. Then x1 = (512 / 1224) * 612 = 256, x2 = 256 + 256 = 512. At
        /// 90 and 270 degrees, row and column swap axes. At 180 and 270 degrees, counting starts
        /// from the upper or right edge. An unlisted rotation leaves TileBox equal to PageBox.
        /// </summary>
        internal void ComputeTileBox(int rotation)
        {
            double x1 = this.PageBox.LLX; double y1 = this.PageBox.LLY; double x2 = this.PageBox.URX; double y2 = this.PageBox.URY; switch (rotation) { case 0: case 360: x1 = this.PageBox.LLX + ((double)(this.column * TilePosition.TileSize) / this.Bounds[2]) * this.PageBox.Width; x2 = x1 + ((double)TilePosition.TileSize / this.Bounds[2]) * this.PageBox.Width; if (x2 > this.PageBox.URX) { x2 = this.PageBox.URX; } y2 = this.PageBox.URY - ((double)(this.row * TilePosition.TileSize) / this.Bounds[3]) * this.PageBox.Height; y1 = y2 - ((double)TilePosition.TileSize / this.Bounds[3]) * this.PageBox.Height; if (y1 < this.PageBox.LLY) { y1 = this.PageBox.LLY; } break; case 90: case -270: x1 = this.PageBox.LLX + ((double)(this.row * TilePosition.TileSize) / this.Bounds[3]) * this.PageBox.Width; x2 = x1 + ((double)TilePosition.TileSize / this.Bounds[3]) * this.PageBox.Width; if (x2 > this.PageBox.URX) { x2 = this.PageBox.URX; } y1 = this.PageBox.LLY + ((double)(this.column * TilePosition.TileSize) / this.Bounds[2]) * this.PageBox.Height; y2 = y1 + ((double)TilePosition.TileSize / this.Bounds[2]) * this.PageBox.Height; if (y2 > this.PageBox.URY) { y2 = this.PageBox.URY; } break; case 180: case -180: x2 = this.PageBox.URX - ((double)(this.column * TilePosition.TileSize) / this.Bounds[2]) * this.PageBox.Width; x1 = x2 - ((double)TilePosition.TileSize / this.Bounds[2]) * this.PageBox.Width; if (x1 < this.PageBox.LLX) { x1 = this.PageBox.LLX; } y1 = this.PageBox.LLY + ((double)(this.row * TilePosition.TileSize) / this.Bounds[3]) * this.PageBox.Height; y2 = y1 + ((double)TilePosition.TileSize / this.Bounds[3]) * this.PageBox.Height; if (y2 > this.PageBox.URY) { y2 = this.PageBox.URY; } break; case 270: case -90: y2 = this.PageBox.URY - ((double)(this.column * TilePosition.TileSize) / this.Bounds[2]) * this.PageBox.Height; y1 = y2 - ((double)TilePosition.TileSize / this.Bounds[2]) * this.PageBox.Height; if (y1 < this.PageBox.LLY) { y1 = this.PageBox.LLY; } x2 = this.PageBox.URX - ((double)(this.row * TilePosition.TileSize) / this.Bounds[3]) * this.PageBox.Width; x1 = x2 - ((double)TilePosition.TileSize / this.Bounds[3]) * this.PageBox.Width; if (x1 < this.PageBox.LLX) { x1 = this.PageBox.LLX; } break; } this.TileBox = new MivaFen.Graphics.PdfStandardRectangle(x1, y1, x2, y2);
        }

        public override string ToString()
        {
            // The format string comes from the string resources at offset 276 and is filled with
            // the page index, row and column.
            return string.Format(StringResources.GetString(276), this.pageIndex, this.row, this.column);
        }

        private MivaFen.View.Xamarin.Android.PageDisplayPosition displayPosition; private int key; private int pageIndex; private int row; private int column;
        /// <summary>
        /// Left, Top, Right and Bottom are the tile's pixel rectangle, so its width is Right -
        /// Left.
        /// </summary>
        internal bool IsVisible; internal int Left; internal int Top; internal int Right; internal int Bottom;
        internal int[] Bounds; internal MivaFen.Graphics.PdfStandardRectangle PageBox; internal int Rotation; internal MivaFen.Graphics.PdfStandardRectangle TileBox;
    }
}
