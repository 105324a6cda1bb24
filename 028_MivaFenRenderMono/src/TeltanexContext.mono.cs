using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Converts BGRA pixels to gray and alpha and writes them into a gray strip rendering surface.
  /// </summary>
  internal class TeltanexContext : PageEventArgs
  {
    private PdfGray8StripRenderingSurface	surface;
    private byte[]                        buffer;

    private const int										  MaxPixels	= 0x10000;

    /// <summary>
    /// Initializes new instance of TeltanexContext class using a PdfGray8StripRenderingSurface as destination.
    /// </summary>
    /// <param name="destination">
    /// The destination PdfGray8StripRenderingSurface.
    /// </param>
    internal TeltanexContext(PdfGray8StripRenderingSurface destination)
    {
      surface	= destination;

      // Holds two bytes (gray, alpha) per pixel, so 131072 bytes fit MaxPixels (65536) pixels.
      buffer	= new byte[131072];
    }

    internal override int JoinNode(int rgbaBGRA)
    {
      byte alpha  = (byte)((rgbaBGRA >> 24) & 0xFF);
      byte red    = (byte)((rgbaBGRA >> 16) & 0xFF);
      byte green  = (byte)((rgbaBGRA >> 8) & 0xFF);
      byte blue   = (byte)(rgbaBGRA & 0xFF);

      // Plain mean of the three channels, not a weighted luma. Example: (255, 0, 0) gives 85.
      byte gray = (byte)((red + green + blue) / 3);

      // Packs alpha into bits 8 to 15 and gray into bits 0 to 7. Example: alpha 0x80 with gray
      // 0x55 gives 0x8055.
      return alpha << 8 | gray;
    }

    internal override void UpdateBuilder(WindowEventArgs data)
    {
      int logBrush  = data.DeployAssembly;
      int queue     = data.TogglePlugin();

      // Entries of lastSession are read from index 1 up to the count, inclusive, so index 0 is
      // never used.
      for (int i = 1; i <= queue; i++)
      {
        ViewStack tuple = data.lastSession[i];

        // Surface rows and columns are stored relative to Bounds, so page coordinates are shifted
        // by Y1 and X1.
        currentId.AllocateControl(surface.Bitmap[logBrush - surface.Bounds.Y1], tuple.lineLength - surface.Bounds.X1, tuple.windowCache, data.lineList, data.outputLength, tuple.lastLog);
      }
    }

    internal override void ExitTreeNode(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
    {
      // The buffer is filled from index 0 for each call, and count above 65536 would run past its
      // end.
      for (int sp = 0; sp < count; sp++)
      {
        byte alpha  = (byte)((pixels[offset + sp] >> 24) & 0xFF);
        byte red    = (byte)((pixels[offset + sp] >> 16) & 0xFF);
        byte green  = (byte)((pixels[offset + sp] >> 8) & 0xFF);
        byte blue   = (byte)(pixels[offset + sp] & 0xFF);

        buffer[2 * sp + 0]	= (byte)((red + green + blue) / 3);
        buffer[2 * sp + 1]	= alpha;
      }

      byte[][] destination = surface.Bitmap;

      // The loop above wrote from index 0, so the source start is 0.
      this.currentId.AllocateControl(destination[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, buffer, 0, mask, maskOffset);
    }

    internal override void TestTeltanex(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface maskSurface, int maskX)
    {
      byte[][] sourceBitmap = (source as MemorySettings).Bitmap;

      int maskOffset = sourceX;

      int maskPixelRowLength = 0;

      byte[][] screenMask;

      // With no mask a single all-255 row stands in as full coverage, and the row step 0 reuses it
      // for every line.
      if (maskSurface == null)
      {
        maskOffset = 0;

        screenMask = new byte[1][];

        screenMask[0] = new byte[source.handlerMap];

        for (int k = 0; k < source.handlerMap; k++)
        {
          screenMask[0][k] = 255;
        }
      }
      else
      {
        // With a mask surface the row step is 1, so row i of the mask goes with row i of the copy.
        maskPixelRowLength = 1;

        screenMask = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
      }

      byte[][] destination = surface.Bitmap;

      for (int i = 0; i < height; i++)
      {
        // Source rows are indexed relative to the source bounds and hold two bytes per pixel,
        // hence sourceX * 2.
        currentId.AllocateControl(destination[i + destinationY - surface.Bounds.Y1], destinationX - surface.Bounds.X1, width, sourceBitmap[i + sourceY - source.Bounds.Y1], sourceX * 2, screenMask[i * maskPixelRowLength], maskOffset);
      }
    }
  }

  /// <summary>
  /// Represents a resource stack item.
  /// </summary>
  internal class ResourceStack
  {
    /// <summary>
    /// The source pixel rows offsete.
    /// </summary>
    internal int		src;

    /// <summary>
    /// The destination pixel rows offset.
    /// </summary>
    internal int		dst;

    /// <summary>
    /// The count of pixel rows.
    /// </summary>
    internal int		length;

    /// <summary>
    /// The destination pixel rows starting offset.
    /// </summary>
    internal int		offset;

    /// <summary>
    /// The previous item in the stack.
    /// </summary>
    internal ResourceStack		prev;

    /// <summary>
    /// The next item in the stack.
    /// </summary>
    internal ResourceStack		next;

    /// <summary>
    /// The next item in the list.
    /// </summary>
    internal ResourceStack		list;

    /// <summary>
    /// Initializes new instance of ResourceStack class.
    /// </summary>
    internal ResourceStack(int src, int dst, int length, int offset)
    {
      this.src = src;
      this.dst = dst;

      this.offset = offset;
      this.length = length;
    }

    internal void ExitTreeNode(int src, int dst, int length, int offset)
    {
      this.src = src;
      this.dst = dst;

      this.offset = offset;
      this.length = length;
    }

    internal void TestTeltanex(int src, int dst)
    {
      this.src = src;
      this.dst = dst;
    }

    internal void JoinNode(int src, int dst)
    {
      this.offset = dst;
      this.length = src;
    }

    internal void FormatOutline(int src, int dst)
    {
      this.offset += dst;
      this.length += src;
    }
  }

  internal class PageEventArgs
  {
    internal LineTable currentId;

    public PageEventArgs()
    {
    }

    internal virtual void UpdateBuilder(WindowEventArgs data)
    {
    }

    internal virtual void ExitTreeNode(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
    {
    }

    internal virtual void TestTeltanex(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface maskSurface, int maskX)
    {
    }

    internal virtual IMaskRenderingSurface FormatOutline()
    {
      return null;
    }

    internal virtual int JoinNode(int rgbaBGRA)
    {
      return rgbaBGRA;
    }
  }
}
