using System;

namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Defines RGBA int based rendering surface with raw data that can be exposed and modified.
  /// </summary>
  internal class StubSite : MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface
  {
    /// <summary>
    /// Create new instance of rendering surface.
    /// </summary>
    /// <param name="width">Output bitmap width.</param>
    /// <param name="height">Output bitmap height.</param>
    internal StubSite(int width, int height)
      : this(0, 0, width, height)
    {

    }

    /// <summary>
    /// Creates instance of rendering surface.
    /// </summary>
    internal StubSite()
    {
      CheckCommand(0, 0, 0, 0);
    }

    /// <summary>
    /// Create new instance of rendering surface.
    /// </summary>
    /// <param name="x">X coordinate of output bitmap.</param>
    /// <param name="y">Y coordinate of output bitmap.</param>
    /// <param name="width">Output bitmap width.</param>
    /// <param name="height">Output bitmap height.</param>
    internal StubSite(int x, int y, int width, int height)
    {
      CheckCommand(x, y, width, height);
    }

    /// <summary>
    /// Creates new instance with existing bitmap data. Used for image nodes.
    /// </summary>
    /// <param name="bitmapSource">Bitmap data.</param>
    /// <param name="x">X coordinate of output image.</param>
    /// <param name="y">Y coordinate of output image.</param>
    /// <param name="width">Width of output image.</param>
    /// <param name="height">Height of output image.</param>
    internal StubSite(int[] bitmapSource, int x, int y, int width, int height)
    {
      // Wraps the given array without copying it, so changes made by either side are seen by both.
      DeployPackage(bitmapSource, x, y, width, height);
    }

    /// <summary>
    /// Allocates bitmap.
    /// </summary>
    /// <param name="x">X coordinate of output bitmap.</param>
    /// <param name="y">Y coordinate of output bitmap.</param>
    /// <param name="width">Output bitmap width.</param>
    /// <param name="height">Output bitmap height.</param>
    internal override void CheckCommand(int x, int y, int width, int height)
    {
      DeployPackage(null, x, y, width, height);
    }

    /// <summary>
    /// A null bitmapSource allocates width*height ints; otherwise the array is used as is and its
    /// length is not checked against the size.
    /// </summary>
    internal void DeployPackage(int[] bitmapSource, int x, int y, int width, int height)
    {
      hasAlphaChannel = true;

      bitmap = bitmapSource;
      if (bitmapSource == null)
        bitmap = new int[width * height];
      channelCount = 4;
      type = Rendering.RenderingSurfaces.PdfRenderingSurfaceType.BgraInt;

      Bounds = new Rendering.Core.BoundingBox(x, y, x + width, y + height);
    }

    internal override void IncreaseEmulator()
    {
      byte red, green, blue, alpha;

      // The split path blends pixels over white and forces them opaque; the other path only
      // reorders channels.
      if (SplitLine)
      {
        int temp1;

        for (int i = 0; i < bitmap.Length; i++)
        {
          // Pixels are read as 0xAARRGGBB ints.
          red = (byte)((bitmap[i] >> 16) & 0xFF);
          green = (byte)((bitmap[i] >> 8) & 0xFF);
          blue = (byte)((bitmap[i]) & 0xFF);
          alpha = (byte)(bitmap[i] >> 24);
          if (alpha < 255)
          {
            if (alpha == 0)
            {
              red = green = blue = 255;
            }
            else
            {
              // Same blend over white as the byte surface: c' = (a*c + (256-a)*255) >> 8; alpha 0
              // goes straight to white.
              temp1 = (256 - alpha) * 255;
              red = (byte)((alpha * red + temp1) >> 8);
              green = (byte)((alpha * green + temp1) >> 8);
              blue = (byte)((alpha * blue + temp1) >> 8);
            }
          }
          // Repacks as 0xBBGGRRAA with alpha 255, so each int now holds B,G,R,A from the high byte
          // down.
          bitmap[i] = ((blue << 24) + (green << 16) + (red << 8) + 0xFF);
        }

        return;
      }

      for (int i = 0; i < bitmap.Length; i++)
      {
        alpha = (byte)((bitmap[i] >> 24) & 0xFF);
        red = (byte)((bitmap[i] >> 16) & 0xFF);
        green = (byte)((bitmap[i] >> 8) & 0xFF);
        blue = (byte)((bitmap[i]) & 0xFF);
        // Same repack without blending, so original alpha is kept in the low byte.
        bitmap[i] = ((blue << 24) + (green << 16) + (red << 8) + alpha);
      }
    }
    /// <summary>
    /// Creates new instance of <see cref="Rendering.RenderingSurfaces.PdfIntRenderingSurface"/>.
    /// </summary>
    /// <param name="x">X coordinate of new instance of <see cref="Rendering.RenderingSurfaces.PdfIntRenderingSurface"/>.</param>
    /// <param name="y">Y coordinate of new instance of <see cref="Rendering.RenderingSurfaces.PdfIntRenderingSurface"/>.</param>
    /// <param name="width">Width of new instance of <see cref="Rendering.RenderingSurfaces.PdfIntRenderingSurface"/>.</param>
    /// <param name="height">Height of new instance of <see cref="Rendering.RenderingSurfaces.PdfIntRenderingSurface"/>.</param>
    /// <param name="copyData">Flag to indicate whether to copy surface data.</param>
    /// <returns>Returns new instance of <see cref="Rendering.RenderingSurfaces.PdfIntRenderingSurface"/>.</returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
    {
      var result = new StubSite(x, y, width, height);

      if (copyData)
      {
        for (int i = 0; i < height; i++)
        {
          // Offsets count in ints, one per pixel; the rectangle must lie inside Bounds.
          Array.Copy(bitmap, (y - Bounds.Y1 + i) * Width + (x - Bounds.X1), result.bitmap, i * width, width);
        }
      }

      return result;
    }
    /// <summary>
    /// Clears bitmap data with specified color.
    /// </summary>
    /// <param name="r">Color red component.</param>
    /// <param name="g">Color green component.</param>
    /// <param name="b">Color blue component.</param>
    /// <param name="a">Color alpha component.</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
    {
      // Packs as 0xAARRGGBB, the layout IncreaseEmulator expects before repacking.
      int color = (a << 24) + (r << 16) + (g << 8) + b;
      for (int i = 0; i < bitmap.Length; i++)
      {
        bitmap[i] = color;
      }
    }

    internal override void CheckSelection(System.IO.Stream stream)
    {
      // Works in chunks of up to 0x2000 pixels, which fills the 0x8000-byte buffer exactly at 4
      // bytes each.
      int length = Math.Min(0x2000, bitmap.Length);
      int bitmapLength = bitmap.Length;
      int index = 0;
      int index1 = 0;
      var buffer = new byte[0x8000];

      while (bitmapLength > 0)
      {
        index1 = 0;
        for (int i = 0; i < length; i++)
        {
          // Takes bytes 1, 2, 3 and then 0 of each int, counting from the low byte.
          buffer[4 * index1 + 0] = (byte)((bitmap[index] >> 8) & 0xFF);
          buffer[4 * index1 + 1] = (byte)((bitmap[index] >> 16) & 0xFF);
          buffer[4 * index1 + 2] = (byte)((bitmap[index] >> 24) & 0xFF);
          buffer[4 * index1 + 3] = (byte)(bitmap[index] & 0xFF);
          index++;
          index1++;
        }

        stream.Write(buffer, 0, index1 * 4);

        bitmapLength -= length;
        // The last chunk may be shorter; when bitmapLength reaches 0 the loop ends, and an empty
        // bitmap writes nothing.
        length = Math.Min(0x2000, bitmapLength);
      }
    }

    internal override bool RemoveDatabase(int width, int height)
    {
      // Fit check in pixels, one int each.
      return ((width * height) <= bitmap.Length);
    }

    internal override void AttachDialog(object count)
    {
      bitmap = (int[])count;
    }

    /// <summary>
    /// Reads image line data into specified buffer.
    /// </summary>
    /// <param name="y">Y coordinate of image line.</param>
    /// <param name="buffer">Buffer where data will be written.</param>
    /// <param name="offset">Offset in buffer.</param>
    /// <param name="count">Number of bytes to read.</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
    {
      // Copies Width*4 bytes of row y straight from the int array's memory, so the byte order
      // follows the machine's int layout; count is not used.
      int length = Bounds.Width * 4;
      Buffer.BlockCopy(Bitmap, y * length, buffer, offset, length);

      for (int i = offset; i < length + offset; i += 4)
      {
        byte temp = buffer[i];
        buffer[i] = buffer[i + 1];
        buffer[i + 1] = buffer[i + 2];
        buffer[i + 2] = buffer[i + 3];
        buffer[i + 3] = temp;
      }
    }
  }
}
