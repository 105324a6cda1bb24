/*
 * Describes one 512-pixel square cell of a page's rendered bitmap and the page-space rectangle it
 * covers. The constructor packs page index, row and column into Key, which TileRenderManager uses
 * to find cached bitmaps and pending jobs. Callers fill the pixel bounds, PageBounds,
 * PageRectangle and Rotation before UpdateTileRectangle and rendering use them.
 */
namespace MivaFen.View.Win;

internal class Tile
{
    internal const int TileSize = 512;

    internal const int PageIndexShift = 16;

    private PageLayout layout;

    private int key;

    private int pageIndex;

    private int row;

    private int column;

    internal bool Visible;

    internal int Left;

    internal int Top;

    internal int Right;

    internal int Bottom;

    /// <summary>
    /// Holds x, y, width and height of the whole page in pixels; TileRenderJob turns them into a
    /// bounding box.
    /// </summary>
    internal int[] PageBounds;

    internal Graphics.PdfStandardRectangle PageRectangle;

    internal int Rotation;

    internal Graphics.PdfStandardRectangle TileRectangle;

    internal PageLayout Layout
    {
        get
        {
            return layout;
        }
        set
        {
            layout = value;
        }
    }

    internal int Key => key;

    internal int PageIndex => pageIndex;

    internal int Row => row;

    internal int Column => column;

    internal Tile(PageLayout layout, byte row, byte column)
    {
        this.layout = layout;
        pageIndex = layout.VisualPage.JoinImage;
        this.row = row;
        this.column = column;
        // Row and column fill the low 16 bits, one byte each, with the page index above them. Page
        // 3, row 2, column 5 gives 196608 + 512 + 5 = 197125.
        key = (pageIndex << PageIndexShift) + (row << 8) + (int)column;
    }

    /// <summary>
    /// Converts the tile's row and column into a slice of PageRectangle, by the fraction of the
    /// page's pixel size they cover, and clamps the far edge to the page. At rotation 0, with 1224
    /// pixels across a 612-unit page, column 1 spans 256 to 512 and column 2 spans 512 to 768,
    /// clamped to 612. Rows count down from URY because page y grows upward. Angles not listed keep
    /// the whole PageRectangle.
    /// </summary>
    internal void UpdateTileRectangle(int rotation)
    {
        double llx = PageRectangle.LLX;
        double lly = PageRectangle.LLY;
        double urx = PageRectangle.URX;
        double ury = PageRectangle.URY;
        switch (rotation)
        {
            case 0:
            case 360:
                llx = PageRectangle.LLX + (double)(column * TileSize) / (double)PageBounds[2] * PageRectangle.Width;
                urx = llx + (double)TileSize / (double)PageBounds[2] * PageRectangle.Width;
                if (urx > PageRectangle.URX)
                {
                    urx = PageRectangle.URX;
                }
                ury = PageRectangle.URY - (double)(row * TileSize) / (double)PageBounds[3] * PageRectangle.Height;
                lly = ury - (double)TileSize / (double)PageBounds[3] * PageRectangle.Height;
                if (lly < PageRectangle.LLY)
                {
                    lly = PageRectangle.LLY;
                }
                break;
            case 90:
            // A quarter turn swaps the axes: rows advance along x using the pixel height, and
            // columns advance upward along y using the pixel width.
            case -270:
                llx = PageRectangle.LLX + (double)(row * TileSize) / (double)PageBounds[3] * PageRectangle.Width;
                urx = llx + (double)TileSize / (double)PageBounds[3] * PageRectangle.Width;
                if (urx > PageRectangle.URX)
                {
                    urx = PageRectangle.URX;
                }
                lly = PageRectangle.LLY + (double)(column * TileSize) / (double)PageBounds[2] * PageRectangle.Height;
                ury = lly + (double)TileSize / (double)PageBounds[2] * PageRectangle.Height;
                if (ury > PageRectangle.URY)
                {
                    ury = PageRectangle.URY;
                }
                break;
            case 180:
            case -180:
                urx = PageRectangle.URX - (double)(column * TileSize) / (double)PageBounds[2] * PageRectangle.Width;
                llx = urx - (double)TileSize / (double)PageBounds[2] * PageRectangle.Width;
                if (llx < PageRectangle.LLX)
                {
                    llx = PageRectangle.LLX;
                }
                lly = PageRectangle.LLY + (double)(row * TileSize) / (double)PageBounds[3] * PageRectangle.Height;
                ury = lly + (double)TileSize / (double)PageBounds[3] * PageRectangle.Height;
                if (ury > PageRectangle.URY)
                {
                    ury = PageRectangle.URY;
                }
                break;
            case 270:
            case -90:
                ury = PageRectangle.URY - (double)(column * TileSize) / (double)PageBounds[2] * PageRectangle.Height;
                lly = ury - (double)TileSize / (double)PageBounds[2] * PageRectangle.Height;
                if (lly < PageRectangle.LLY)
                {
                    lly = PageRectangle.LLY;
                }
                urx = PageRectangle.URX - (double)(row * TileSize) / (double)PageBounds[3] * PageRectangle.Width;
                llx = urx - (double)TileSize / (double)PageBounds[3] * PageRectangle.Width;
                if (llx < PageRectangle.LLX)
                {
                    llx = PageRectangle.LLX;
                }
                break;
        }
        TileRectangle = new Graphics.PdfStandardRectangle(llx, lly, urx, ury);
    }

    public override string ToString()
    {
        // The format string comes from the string table and receives page index, row and column.
        return string.Format(EncryptedStrings.Get(301), pageIndex, row, column);
    }
}
