/*
 * Copies pixel runs into the rows of a strip surface kept at four bytes per pixel. Each run goes,
 * with a destination row and byte offset, to SearchAction on the inherited currentLock member.
 * BuildPage takes runs from a layout's child entries, SplitContext first unpacks packed ints into
 * a private scratch row, and ShowReference copies rows from another strip surface with an optional
 * mask. Target rows and columns are made relative to Bounds.Y1 and Bounds.X1.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
  internal class ComponentQueue : ResourceFactory
  {
    private PdfStripRenderingSurface<byte> activeManager;
    private byte[] dataPosition;

    private const int nextFilter = 65536;

    internal ComponentQueue(PdfStripRenderingSurface<byte> activeManager)
    {
      this.activeManager = activeManager;

      // Scratch row of 65536 pixels at 4 bytes each; SplitContext fills it from index 0, so a run
      // must not exceed 65536 pixels.
      dataPosition = new byte[nextFilter * 2 * 2];
    }

    internal override void BuildPage(ConfigLayout activeManager)
    {
      var addressFlags = activeManager.ListReference;

      var filterMax = activeManager.SearchIcon();

      // Children run from index 1 through the SearchIcon count inclusive. The column becomes a
      // byte offset: x = X1 + 3 gives 12.
      for (var i = 1; i <= filterMax; i++)
      {
        var data7 = activeManager.childManager[i];
        currentLock.SearchAction(this.activeManager.Bitmap[addressFlags - this.activeManager.Bounds.Y1], (data7.activeManager - this.activeManager.Bounds.X1) * 4, data7.dataPosition, activeManager.uriDisposed, activeManager.optionsLength, data7.nextFilter);
      }
    }

    internal override void SplitContext(Int32 activeManager, Int32 dataPosition, Int32 nextFilter, Int32[] managerToken, Int32 parentVersion, Byte[] currentLock, Int32 filterHandle)
    {
      // Each packed int (A<<24 | R<<16 | G<<8 | B) is unpacked into bytes in R,G,B,A order. For
      // example, 0x80FF0000 becomes FF 00 00 80.
      for (var i = 0; i < nextFilter; i++)
      {
        this.dataPosition[(4 * i) + 3] = (byte)((managerToken[parentVersion + i] >> 24) & 0xFF);
        this.dataPosition[4 * i] = (byte)((managerToken[parentVersion + i] >> 16) & 0xFF);
        this.dataPosition[(4 * i) + 1] = (byte)((managerToken[parentVersion + i] >> 8) & 0xFF);
        this.dataPosition[(4 * i) + 2] = (byte)(managerToken[parentVersion + i] & 0xFF);
      }

      // The scratch row is filled from index 0, so it is read from source offset 0.
      this.currentLock.SearchAction(this.activeManager.Bitmap[dataPosition - this.activeManager.Bounds.Y1], (activeManager - this.activeManager.Bounds.X1) * 4, nextFilter, this.dataPosition, 0, currentLock, filterHandle);
    }

    internal override void ShowReference(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface activeManager, Int32 dataPosition, Int32 nextFilter, Int32 managerToken, Int32 parentVersion, Int32 currentLock, Int32 filterHandle, IMaskRenderingSurface dataSet, Int32 previousCaption)
    {
      var _src = (activeManager as PdfStripRenderingSurface<byte>).Bitmap;
      var _msrc = dataPosition;
      var m8b = 0;

      byte[][] _mask;

      // Without a mask, one all-255 row as wide as the source serves every row: m8b = 0 makes
      // _mask[i * m8b] row 0, read from offset 0.
      if (dataSet == null)
      {
        previousCaption = 0;
        _msrc = 0;
        _mask = new byte[1][];
        _mask[0] = new byte[activeManager.filterHandle];

        for (var i = 0; i < activeManager.filterHandle; i++)
          _mask[0][i] = 255;
      }
      else
      {
        // With a mask, m8b = 1 picks mask row i for output row i, read from the source x; the as
        // cast gives null for any other surface type.
        m8b = 1;
        _mask = (dataSet as PdfGray8StripRenderingSurface).Bitmap;
      }

      // Output row i goes to filterHandle + i and reads source row nextFilter + i, each relative
      // to its own surface's Y1; source bytes start at dataPosition * 4.
      for (var i = 0; i < parentVersion; i++)
        this.currentLock.SearchAction(this.activeManager.Bitmap[i + filterHandle - this.activeManager.Bounds.Y1], (currentLock - this.activeManager.Bounds.X1) * 4, managerToken, _src[i + nextFilter - activeManager.Bounds.Y1], dataPosition * 4, _mask[i * m8b], _msrc );
    }
  }
}
