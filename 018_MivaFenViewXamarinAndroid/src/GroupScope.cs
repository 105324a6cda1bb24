/*
 * Describes one 512-pixel square tile of a laid-out page: its page index, row and column, a packed
 * integer key, its pixel bounds, and the page rectangle it covers. The tile cache and the
 * render-job table both identify tiles by that key. RemoveFunction turns the row and column into a
 * sub-rectangle of handlerAvailable in page units, taking page rotation into account, and stores
 * it in messageID. versionSet and handlerAvailable must be set before RemoveFunction is called.
 */
namespace MivaFen.View.Xamarin.Android
{
  using MivaFen.Graphics;

  internal class GroupScope
  {
    /// <summary>
    /// Tile edge length in pixels, used for both columns and rows in RemoveFunction.
    /// </summary>
    internal const int handlerID = 512;
    /// <summary>
    /// Bit shift that places the page index above the row and column bytes in the key.
    /// </summary>
    internal const int wrapperHandle = 16;

    QueueProvider pageLayout;

    int tileKey;
    int pageIndex;
    int tileRow;
    int tileColumn;

    internal bool sessionDisposed;
    /// <summary>
    /// Pixel bounds of the tile. Width is filterToken minus keywordsSet and height is childReason
    /// minus dataList; these also size the pixel buffer and the rendered area.
    /// </summary>
    internal int keywordsSet;
    internal int dataList;
    internal int filterToken;
    internal int childReason;
    /// <summary>
    /// Elements 0 and 1 are an origin, and elements 2 and 3 are the pixel width and height of the
    /// rendered page area; RemoveFunction divides the tile size by that width and height.
    /// </summary>
    internal int[] versionSet;
    internal PdfStandardRectangle handlerAvailable;
    internal int activeReason;
    internal PdfStandardRectangle messageID;

    internal GroupScope(QueueProvider pageLayout, byte row, byte column)
    {
      this.pageLayout = pageLayout;
      this.pageIndex = pageLayout.keywordsSet.ProcessVector;
      this.tileRow  = row;
      this.tileColumn = column;
      // Row and column are bytes, so each fits in 8 bits. For example, page 3, row 2, column 5
      // gives (3 << 16) + (2 << 8) + 5 = 197125. Distinct tiles get distinct keys while the page
      // index stays below 32768.
      this.tileKey = (this.pageIndex << GroupScope.wrapperHandle) + (row << 8) + column;
    }

    internal QueueProvider BatchBuildPane
    {
      get { return pageLayout; }
      set { pageLayout = value; }
    }

    internal int RemoveDrive
    {
      get { return tileKey; }
    }

    internal int GenerateDevice
    {
      get { return pageIndex; }
    }

    internal int InsertStub
    {
      get { return tileRow; }
    }

    internal int FreeDomain
    {
      get { return tileColumn; }
    }

    /// <summary>
    /// Each tile covers 512 divided by the page's pixel extent of the page rectangle, clamped at
    /// the rectangle's far edge. At rotation 0, columns run from the left and rows run down from
    /// the top. With versionSet[2] at 1024 and a rectangle 612 units wide, column 1 spans LLX + 306
    /// to LLX + 612. A rotation not listed in the switch leaves messageID equal to the whole
    /// rectangle.
    /// </summary>
    internal void RemoveFunction(int rotation)
    {
      double x1 = handlerAvailable.LLX;
      double y1 = handlerAvailable.LLY;
      double x2 = handlerAvailable.URX;
      double y2 = handlerAvailable.URY;

      switch(rotation)
      {
        case 0:
        case 360:
        {
          x1 = handlerAvailable.LLX + ((double) (tileColumn * GroupScope.handlerID) / (double)versionSet[2]) * handlerAvailable.Width;
          x2 = x1 + ((double)GroupScope.handlerID / (double)versionSet[2]) * handlerAvailable.Width;
          if(x2 > handlerAvailable.URX)
          {
            x2 = handlerAvailable.URX;
          }

          y2 = handlerAvailable.URY - ((double) (tileRow * GroupScope.handlerID) / (double)versionSet[3]) * handlerAvailable.Height;
          y1 = y2 - ((double)GroupScope.handlerID / (double)versionSet[3]) * handlerAvailable.Height;
          if(y1 < handlerAvailable.LLY)
          {
            y1 = handlerAvailable.LLY;
          }
          break;
        }

        // Turned a quarter, rows advance from the left edge along x and columns run up from the
        // bottom along y.
        case 90:
        case -270:
        {
          x1 = handlerAvailable.LLX + ((double) (tileRow * GroupScope.handlerID) / (double)versionSet[3]) * handlerAvailable.Width;
          x2 = x1 + ((double)GroupScope.handlerID / (double)versionSet[3]) * handlerAvailable.Width;
          if(x2 > handlerAvailable.URX)
          {
            x2 = handlerAvailable.URX;
          }

          y1 = handlerAvailable.LLY + ((double) (tileColumn * GroupScope.handlerID) / (double)versionSet[2]) * handlerAvailable.Height;
          y2 = y1 + ((double)GroupScope.handlerID / (double)versionSet[2]) * handlerAvailable.Height;
          if(y2 > handlerAvailable.URY)
          {
            y2 = handlerAvailable.URY;
          }
          break;
        }

        // Upside down, columns count back from the right and rows run up from the bottom.
        case 180:
        case -180:
        {
          x2 = handlerAvailable.URX - ((double) (tileColumn * GroupScope.handlerID) / (double)versionSet[2]) * handlerAvailable.Width;
          x1 = x2 - ((double)GroupScope.handlerID / (double)versionSet[2]) * handlerAvailable.Width;
          if(x1 < handlerAvailable.LLX)
          {
            x1 = handlerAvailable.LLX;
          }

          y1 = handlerAvailable.LLY + ((double) (tileRow * GroupScope.handlerID) / (double)versionSet[3]) * handlerAvailable.Height;
          y2 = y1 + ((double)GroupScope.handlerID / (double)versionSet[3]) * handlerAvailable.Height;
          if(y2 > handlerAvailable.URY)
          {
            y2 = handlerAvailable.URY;
          }
          break;
        }

        // At three quarters, columns count down from the top along y and rows count back from the
        // right along x.
        case 270:
        case -90:
        {
          y2 = handlerAvailable.URY - ((double) (tileColumn * GroupScope.handlerID) / (double)versionSet[2]) * handlerAvailable.Height;
          y1 = y2 - ((double)GroupScope.handlerID / (double)versionSet[2]) * handlerAvailable.Height;
          if(y1 < handlerAvailable.LLY)
          {
            y1 = handlerAvailable.LLY;
          }

          x2 = handlerAvailable.URX - ((double) (tileRow * GroupScope.handlerID) / (double)versionSet[3]) * handlerAvailable.Width;
          x1 = x2 - ((double)GroupScope.handlerID / (double)versionSet[3]) * handlerAvailable.Width;
          if(x1 < handlerAvailable.LLX)
          {
            x1 = handlerAvailable.LLX;
          }
          break;
        }
      }

      this.messageID = new PdfStandardRectangle(x1, y1, x2, y2);
    }

    public override string ToString()
    {
      return string.Format ("[Tile: row={0} column={1} span={2}]", pageIndex, tileRow, tileColumn);
    }
  }
}
