using System;

namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Defines byte based rendering surface with raw data that can be exposed and modified.
  /// </summary>
  internal class ProjectService : Rendering.RenderingSurfaces.PdfByteRenderingSurface
  {
    /// <summary>
    /// Create new instance of rendering surface.
    /// </summary>
    /// <param name="width">Output bitmap width.</param>
    /// <param name="height">Output bitmap height.</param>
    internal ProjectService(int width, int height)
      : this(0, 0, width, height)
    {
    }

    /// <summary>
    /// Creates instance of rendering surface.
    /// </summary>
    internal ProjectService()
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
    internal ProjectService(int x, int y, int width, int height)
    {
      CheckCommand(x, y, width, height);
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
      hasAlphaChannel = true;

      bitmap = new byte[width * height * 4];
      channelCount = 4;
      type = Rendering.RenderingSurfaces.PdfRenderingSurfaceType.ArgbByte;

      Bounds = new Rendering.Core.BoundingBox(x, y, x + width, y + height);
    }

    /// <summary>
    /// Builds one AspectFactory per partition, each bound to this surface; any earlier array is
    /// replaced, not extended.
    /// </summary>
    internal override void CopyPartition(int count)
    {
      previousVersion = new AspectFactory[count];

      for (int i = 0; i < count; i++)
      {
        previousVersion[i] = new AspectFactory(this);
      }
    }
    /// <summary>
    /// Converts bitmap data from RGBA to ARGB format.
    /// </summary>
    /// <remarks>
    /// Adjusts transparency if the rendering surface is split.
    /// </remarks>
    public override void ConvertFromRgba()
    {
      byte temp;

      // Rotates each 4-byte pixel right by one byte, so bytes R,G,B,A become A,R,G,B; alpha ends
      // up at index 0.
      for (int i = 0; i < bitmap.Length; i += 4)
      {
        temp = bitmap[i + 3];
        bitmap[i + 3] = bitmap[i + 2];
        bitmap[i + 2] = bitmap[i + 1];
        bitmap[i + 1] = bitmap[i];
        bitmap[i] = temp;
      }

      // Runs after the rotation, so the alpha checked below is byte 0 of each pixel.
      if (SplitLine)
      {
        byte temp1, temp2, temp3;
        int temp4;

        for (int i = 0; i < bitmap.Length; i += 4)
        {
          temp3 = bitmap[i];
          if (temp3 < 255)
          {
            // Fully transparent pixels become opaque white.
            if (temp3 == 0)
            {
              bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
            }
            else
            {
              temp1 = bitmap[i + 1];
              temp2 = bitmap[i + 2];
              temp = bitmap[i + 3];
              // Blends each channel over white: c' = (a*c + (256-a)*255) >> 8. For a=128, c=0 this
              // gives (0 + 128*255) >> 8 = 127.
              temp4 = (256 - temp3) * 255;

              temp1 = (byte)((temp3 * temp1 + temp4) >> 8);
              temp2 = (byte)((temp3 * temp2 + temp4) >> 8);
              temp = (byte)((temp3 * temp + temp4) >> 8);

              // Every pixel handled here comes out fully opaque.
              bitmap[i] = 255;
              bitmap[i + 1] = temp1;
              bitmap[i + 2] = temp2;
              bitmap[i + 3] = temp;
            }
          }
        }
      }
    }
    /// <summary>
    /// Creates new instance of <see cref="Rendering.RenderingSurfaces.PdfByteRenderingSurface"/>.
    /// </summary>
    /// <param name="x">X coordinate of new instance of <see cref="Rendering.RenderingSurfaces.PdfByteRenderingSurface"/>.</param>
    /// <param name="y">Y coordinate of new instance of <see cref="Rendering.RenderingSurfaces.PdfByteRenderingSurface"/>.</param>
    /// <param name="width">Width of new instance of <see cref="Rendering.RenderingSurfaces.PdfByteRenderingSurface"/>.</param>
    /// <param name="height">Height of new instance of <see cref="Rendering.RenderingSurfaces.PdfByteRenderingSurface"/>.</param>
    /// <param name="copyData">Flag to indicate whether to copy surface data.</param>
    /// <returns>Returns new instance of <see cref="Rendering.RenderingSurfaces.PdfByteRenderingSurface"/>.</returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
    {
      var result = new ProjectService(x, y, width, height);

      if (copyData)
      {
        for (int i = 0; i < height; i++)
        {
          // Source offsets are relative to this surface's Bounds and row width, times 4 bytes per
          // pixel; the requested rectangle must lie inside Bounds or Array.Copy throws.
          Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 4, result.bitmap, i * width * 4, width * 4);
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
      for (int i = 0; i < bitmap.Length; i += 4)
      {
        bitmap[i] = r;
        bitmap[i + 1] = g;
        bitmap[i + 2] = b;
        bitmap[i + 3] = a;
      }
    }

    /// <summary>
    /// Writes row by row, rotating each stored A,R,G,B pixel to R,G,B,A; one row buffer of 4*Width
    /// bytes is reused for all rows.
    /// </summary>
    internal override void CheckSelection(System.IO.Stream stream)
    {
      int temp = 0;
      byte[] temp1 = new byte[4 * Width];
      int x;

      for (int y = 0; y < Height; y++)
      {
        temp = 4 * y * Width;
        for (x = 0; x < Width; x++)
        {
          temp1[4 * x] = bitmap[temp + 1];
          temp1[4 * x + 1] = bitmap[temp + 2];
          temp1[4 * x + 2] = bitmap[temp + 3];
          temp1[4 * x + 3] = bitmap[temp];
          temp += 4;
        }
        stream.Write(temp1, 0, temp1.Length);
      }
    }

    /// <summary>
    /// True when a width x height ARGB image fits in the current buffer at 4 bytes per pixel; a
    /// larger buffer also passes.
    /// </summary>
    internal override bool RemoveDatabase(int width, int height)
    {
      return ((width * height * 4) <= bitmap.Length);
    }

    /// <summary>
    /// Replaces the pixel buffer with the given object, which must be a byte[] or the cast throws;
    /// no size check is made.
    /// </summary>
    internal override void AttachDialog(object count)
    {
      bitmap = (byte[])count;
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
      // Copies a full row of Bounds.Width pixels from row y; count is not used, so buffer needs
      // room for Width*4 bytes past offset.
      int length = Bounds.Width * 4;
      Buffer.BlockCopy(Bitmap, y * length, buffer, offset, length);

      // Rotates each pixel left by one byte, from A,R,G,B to R,G,B,A.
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
