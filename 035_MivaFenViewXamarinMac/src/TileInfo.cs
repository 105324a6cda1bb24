/*
 * Describes one square tile of a laid-out page: which page, row and column it covers, its pixel
 * bounds, and the matching rectangle in page space. The key packs page index, row and column into
 * one int, which TileCache and TileRenderManager use. ComputeTileRectangle maps the tile's grid
 * cell onto the page rectangle for rotations of 0, 90, 180 and 270 degrees. It uses the size
 * entries of pageBounds to turn TileSize steps into page units, and clamps the last row and column
 * to the page edge.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
  internal class TileInfo
  {
    /// <summary>
    /// The edge length of a tile, in the units of pageBounds; column c starts at c * 512.
    /// </summary>
    internal const int TileSize = 512;
    internal const int PageIndexShift = 16;
    private PageLayout pageLayout;
    private int key;
    private int pageIndex;
    private int row;
    private int column;
    internal bool noBorder;
    internal int left;
    internal int top;
    internal int right;
    internal int bottom;
    /// <summary>
    /// Holds origin x, origin y, width and height. ComputeTileRectangle uses entries 2 and 3, and
    /// TileRenderJob builds a bounding box from all four.
    /// </summary>
    internal int[] pageBounds;
    internal PdfStandardRectangle pageRectangle;
    internal int pageRotation;
    internal PdfStandardRectangle tileRectangle;

    internal TileInfo(PageLayout site, byte row, byte col)
    {
      this.pageLayout = site;
      this.pageIndex = site.visualPage.ReduceIcon;
      this.row = row;
      this.column = col;

      // Example: page 3, row 2, column 5 gives (3 << 16) + (2 << 8) + 5 = 196608 + 512 + 5 =
      // 197125. Row and column are bytes, so each fits its 8-bit slot.
      this.key = (this.pageIndex << PageIndexShift) + (row << 8) + col;
    }

    internal PageLayout Layout
    {
      get { return this.pageLayout; }
      set { this.pageLayout = value; }
    }

    internal int Key
    {
      get { return key; }
    }

    internal int PageIndex
    {
      get { return pageIndex; }
    }

    internal int Row
    {
      get { return row; }
    }

    internal int Column
    {
      get { return column; }
    }

    internal void ComputeTileRectangle(int rotation)
    {
      double llx = this.pageRectangle.LLX;
      double lly = this.pageRectangle.LLY;
      double urx = this.pageRectangle.URX;
      double ury = this.pageRectangle.URY;

      // Any other rotation value leaves the whole page rectangle as the tile rectangle.
      switch (rotation)
      {
        case 0:
        case 360:
          // Example: with pageBounds width 1024 and a page 612 units wide starting at 0, column 1
          // gives llx = 512 / 1024 * 612 = 306 and urx = 612. Rows count down from URY.
          llx = this.pageRectangle.LLX + (double)(this.column * TileSize) / (double)this.pageBounds[2] * this.pageRectangle.Width;
          urx = llx + (double)TileSize / (double)this.pageBounds[2] * this.pageRectangle.Width;
          if (urx > this.pageRectangle.URX)
            urx = this.pageRectangle.URX;

          ury = this.pageRectangle.URY - (double)(this.row * TileSize) / (double)this.pageBounds[3] * this.pageRectangle.Height;
          lly = ury - (double)TileSize / (double)this.pageBounds[3] * this.pageRectangle.Height;
          if (lly < this.pageRectangle.LLY)
            lly = this.pageRectangle.LLY;
          break;
        case 90:
        case -270:
          // At 90 degrees, the tile's row advances along page x and its column along page y from
          // LLY. The pixel height pageBounds[3] scales the page width.
          llx = this.pageRectangle.LLX + (double)(this.row * TileSize) / (double)this.pageBounds[3] * this.pageRectangle.Width;
          urx = llx + (double)TileSize / (double)this.pageBounds[3] * this.pageRectangle.Width;
          if (urx > this.pageRectangle.URX)
            urx = this.pageRectangle.URX;

          lly = this.pageRectangle.LLY + (double)(this.column * TileSize) / (double)this.pageBounds[2] * this.pageRectangle.Height;
          ury = lly + (double)TileSize / (double)this.pageBounds[2] * this.pageRectangle.Height;
          if (ury > this.pageRectangle.URY)
            ury = this.pageRectangle.URY;
          break;
        case 180:
        case -180:
          // At 180 degrees, columns run leftward from URX and rows run upward from LLY.
          urx = this.pageRectangle.URX - (double)(this.column * TileSize) / (double)this.pageBounds[2] * this.pageRectangle.Width;
          llx = urx - (double)TileSize / (double)this.pageBounds[2] * this.pageRectangle.Width;
          if (llx < this.pageRectangle.LLX)
            llx = this.pageRectangle.LLX;

          lly = this.pageRectangle.LLY + (double)(this.row * TileSize) / (double)this.pageBounds[3] * this.pageRectangle.Height;
          ury = lly + (double)TileSize / (double)this.pageBounds[3] * this.pageRectangle.Height;
          if (ury > this.pageRectangle.URY)
            ury = this.pageRectangle.URY;
          break;
        case 270:
        case -90:
          // At 270 degrees, columns run downward from URY and rows run leftward from URX.
          ury = this.pageRectangle.URY - (double)(this.column * TileSize) / (double)this.pageBounds[2] * this.pageRectangle.Height;
          lly = ury - (double)TileSize / (double)this.pageBounds[2] * this.pageRectangle.Height;
          if (lly < this.pageRectangle.LLY)
            lly = this.pageRectangle.LLY;

          urx = this.pageRectangle.URX - (double)(this.row * TileSize) / (double)this.pageBounds[3] * this.pageRectangle.Width;
          llx = urx - (double)TileSize / (double)this.pageBounds[3] * this.pageRectangle.Width;
          if (llx < this.pageRectangle.LLX)
            llx = this.pageRectangle.LLX;
          break;
      }

      this.tileRectangle = new PdfStandardRectangle(llx, lly, urx, ury);
    }

    public override string ToString()
    {
      // The format string comes from the string table at offset 173 and receives the page index,
      // row and column.
      return string.Format(StringResources.GetString(173), this.pageIndex, this.row, this.column);
    }
  }
}
