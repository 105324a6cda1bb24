/*
 * Copies pixel runs into the rows of a surface kept at two bytes per pixel, gray then alpha. Each
 * run goes, with a destination row and byte offset relative to the target's Bounds, to BuildMenu
 * on the inherited currentLock member. ClearAssembly turns one packed ARGB int into (alpha << 8) |
 * gray, SplitContext converts a run of them into a private scratch row before copying, and
 * ShowReference copies rows from another surface of the same type with an optional mask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
  internal class TemplateProvider : ResourceFactory
  {
    private ActivatorResolver activeManager;
    private byte[] dataPosition;

    private const int nextFilter = 65536;

    internal TemplateProvider(ActivatorResolver activeManager)
    {
      this.activeManager = activeManager;

      // Scratch row for 65536 pixels at 2 bytes each; longer runs do not fit.
      dataPosition = new byte[nextFilter * 2];
    }

    internal override int ClearAssembly(int activeManager)
    {
      var byte3  = (byte)((activeManager >> 24) & 0xFF);
      var byte2  = (byte)((activeManager >> 16) & 0xFF);
      var byte1  = (byte)((activeManager >> 8) & 0xFF);
      var dataSet   = (byte)(activeManager & 0xFF);
      // Gray is the integer mean of the three low bytes: 0x80FF0000 gives (255 + 0 + 0) / 3 = 85,
      // so the result is 0x8055.
      var As8    = (byte)((byte2 + byte1 + dataSet) / 3);
      var result = (byte3 << 8) | As8;
      return result;
    }

    internal override void BuildPage(ConfigLayout activeManager)
    {
      var addressFlags  = activeManager.ListReference;
      var filterMax  = activeManager.SearchIcon();
      var _src = this.activeManager.Bitmap;

      for (var i = 1; i <= filterMax; i++)
      {
        var data2 = activeManager.childManager[i];

        // Column offsets are scaled by 2 for the two-byte layout.
        currentLock.BuildMenu(_src[addressFlags - this.activeManager.Bounds.Y1], (data2.activeManager - this.activeManager.Bounds.X1) * 2, data2.dataPosition, activeManager.uriDisposed, activeManager.optionsLength, data2.nextFilter);
      }
    }

    internal override void SplitContext(Int32 activeManager, Int32 dataPosition, Int32 nextFilter, Int32[] managerToken, Int32 parentVersion, Byte[] currentLock, Int32 filterHandle)
    {
      for (var i = 0; i < nextFilter; i++)
      {
        var byte4  = (byte)((managerToken[parentVersion + i] >> 24) & 0xFF);
        var byte3  = (byte)((managerToken[parentVersion + i] >> 16) & 0xFF);
        var byte2  = (byte)((managerToken[parentVersion + i] >> 8) & 0xFF);
        var byte1  = (byte)(managerToken[parentVersion + i] & 0xFF);
        var byte0  = (byte)((byte3 + byte2 + byte1) / 3);

        // In the scratch row gray comes first and alpha second, so 0x80FF0000 is stored as 55 80.
        this.dataPosition[2 * i] = byte0;
        this.dataPosition[(2 * i) + 1] = byte4;
      }

      var _src = this.activeManager.Bitmap;
      this.currentLock.BuildMenu(_src[dataPosition - this.activeManager.Bounds.Y1], (activeManager - this.activeManager.Bounds.X1) * 2, nextFilter, this.dataPosition, 0, currentLock, filterHandle);
    }

    internal override void ShowReference(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface activeManager, Int32 dataPosition, Int32 nextFilter, Int32 managerToken, Int32 parentVersion, Int32 currentLock, Int32 filterHandle, IMaskRenderingSurface dataSet, Int32 previousCaption)
    {
      var _src = (activeManager as ActivatorResolver).Bitmap;

      var _msrc = dataPosition;
      var m8b = 0;

      byte[][] _mask;

      // Without a mask, one all-255 row as wide as the source serves every row at offset 0; with
      // one, m8b = 1 picks mask row i, read from the source x.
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
        m8b = 1;
        _mask = (dataSet as PdfGray8StripRenderingSurface).Bitmap;
      }

      var dst = this.activeManager.Bitmap;
      for (var i = 0; i < parentVersion; i++)
        this.currentLock.BuildMenu(dst[i + filterHandle - this.activeManager.Bounds.Y1], (currentLock - this.activeManager.Bounds.X1) * 2, managerToken, _src[i + nextFilter - activeManager.Bounds.Y1], dataPosition * 2, _mask[i * m8b], _msrc);
    }
  }
}
