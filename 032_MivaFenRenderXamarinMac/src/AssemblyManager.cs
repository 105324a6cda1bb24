/*
 * Writes pixel runs into a PdfByteRenderingSurface at three bytes per pixel, handing every row
 * segment to variableInitialized.ReduceResource with a byte offset of ((y - Bounds.Y1) *
 * versionHeader + (x - Bounds.X1)) * 3, so versionHeader acts as the row length in pixels.
 * ClearImage takes its runs from a TreeNodeSite, TestActivator from packed 32-bit colors, and
 * ResolveProcess from rows of another byte surface read at four bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class AssemblyManager : OptionsConverter
  {
    private PdfByteRenderingSurface surface;
    private byte[] buffer;
    private const int PixelCount = 16384;

    internal AssemblyManager(PdfByteRenderingSurface surface)
    {
      this.surface = surface;
      // 65536 bytes is PixelCount (16384) pixels at four bytes each, the most TestActivator can
      // unpack in one call.
      this.buffer = new byte[65536];
    }

    internal override void ClearImage(TreeNodeSite span)
    {
      int y = span.NavigateAssembly;
      int count = span.SaveFile();
      // Runs are read from rootData at indexes 1 through SaveFile(), not from 0.
      for (int i = 1; i <= count; i++)
      {
        ToolboxOptions run = span.rootData[i];

        variableInitialized.ReduceResource(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.versionHeader + (run.idLength - this.surface.Bounds.X1)) * 3, run.windowID, span.managerList, span.generatorDisposed, run.messageLength);
      }
    }

    internal override void TestActivator(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
    {
      for (int i = 0; i < count; i++)
      {
        // Each packed color is stored as red, green, blue, alpha: 0x80FF2010 becomes 0xFF, 0x20,
        // 0x10, 0x80.
        this.buffer[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xff);
        this.buffer[4 * i] = (byte)((pixels[offset + i] >> 16) & 0xff);
        this.buffer[4 * i + 1] = (byte)((pixels[offset + i] >> 8) & 0xff);
        this.buffer[4 * i + 2] = (byte)(pixels[offset + i] & 0xff);
      }

      this.variableInitialized.ReduceResource(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.versionHeader + (x - this.surface.Bounds.X1)) * 3, count, this.buffer, 0, mask, maskOffset);
    }

    internal override void ResolveProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskY)
    {
      byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
      int maskX = sourceX, maskStride = source.versionHeader;
      byte[] maskBitmap;
      if (maskSurface == null)
      {
        maskY = 0;
        maskX = 0;
        maskStride = 0;
        // Without a mask surface, one all-0xff row with stride 0 and offset 0 is read for every
        // row.
        maskBitmap = new byte[source.versionHeader];

        for (int i = 0; i < source.versionHeader; i++)
        {
          maskBitmap[i] = 0xff;
        }
      }
      else
      {
        maskBitmap = (maskSurface as PdfGray8RenderingSurface).Bitmap;
      }

      for (int i = 0; i < height; i++)
      {
        // Example: destX 5, destY 10, bounds origin (0, 0), versionHeader 100 and i 0 give
        // destination offset (10 * 100 + 5) * 3 = 3015.
        this.variableInitialized.ReduceResource(this.surface.Bitmap, ((i + destY - this.surface.Bounds.Y1) * this.surface.versionHeader + (destX - this.surface.Bounds.X1)) * 3, width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.versionHeader + sourceX) * 4, maskBitmap, i * maskStride + maskX);
      }
    }
  }
}
