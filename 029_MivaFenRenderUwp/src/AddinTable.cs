/*
 * Paints into a strip surface whose rows are indexed from its Bounds origin, so every device
 * coordinate is shifted by Bounds.X1 and Bounds.Y1 before indexing. The spans, colour data and
 * mask bytes all go to childFilter.SelectNode, which gets the destination row, a column offset, a
 * width and the source buffers with their offsets.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
  internal class AddinTable : DomainContext
  {
    #region Fields

    PdfStripRenderingSurface<int> surface;

    #endregion

    #region Constructor
    internal AddinTable(PdfStripRenderingSurface<int> target)
    {
      surface = target;
    }

    #endregion

    #region methods

    internal override void JoinDomain(ClientLayout layout)
    {
      int row = layout.RegisterComponent;
      int max = layout.SelectFile();
      // Entries are read from urlMap index 1 through max inclusive, so index 0 is never used. With
      // Bounds.Y1 = 100 and row 105, every span writes into Bitmap[5].
      for (int i = 1; i <= max; i++)
      {
        SymbolDictionary command = layout.urlMap[i];
        childFilter.SelectNode(surface.Bitmap[row - surface.Bounds.Y1],
                                command.lockInstance - surface.Bounds.X1, command.firstCancel,
                                layout.currentFilter, layout.childName, command.childSession);
      }
    }

    internal override void PrintDeployment(int x, int y, int width, int[] rgb, int rgbOffset, byte[] mask,
                                           int maskOffset)
    {
      childFilter.SelectNode(surface.Bitmap[y - surface.Bounds.Y1], x - surface.Bounds.X1, width, rgb,
                             rgbOffset, mask, maskOffset);
    }

    internal override void ExtractDrive(PdfRenderingSurface source, int sourceX, int sourceY, int width,
                                        int height, int x, int y, IMaskRenderingSurface mask,
                                        int maskY)
    {
      // The source is expected to be an int strip surface; its rows are read directly through
      // Bitmap.
      var q = source as PdfStripRenderingSurface<int>;
      int[][] w = q.Bitmap;

      // mask
      int fi = sourceX;
      int p = 0;
      byte[][] mw;
      // With no mask, one row of 255s as wide as the source window stands in, and p = 0 makes
      // every output row use that row. With a mask, p = 1 selects mask row i, read from column
      // sourceX.
      if (mask == null)
      {
        maskY = 0;
        fi = 0;
        mw = new byte[1][];
        mw[0] = new byte[source.windowInstance];
        for (int j = 0; j < source.windowInstance; j++) mw[0][j] = 255;
      }
      else
      {
        p = 1;
        mw = (mask as PdfGray8StripRenderingSurface).Bitmap;
      }

      // Destination and source rows are both shifted by their own surface's Y1 origin. Source
      // columns start at sourceX less the source's X1.
      for (int i = 0; i < height; i++)
        childFilter.SelectNode(surface.Bitmap[i + y - surface.Bounds.Y1], x - surface.Bounds.X1, width,
                      w[i + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, mw[i * p], fi);
    }

    #endregion
  }
}
