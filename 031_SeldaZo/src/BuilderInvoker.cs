/*
 * Implements a grey-with-alpha rendering surface over one flat byte array. Each pixel takes two
 * bytes, gray value then alpha, stored row after row across Bounds. Every constructor runs
 * ShowIcon, which allocates that array and sets Bounds. The fill, recolor, alpha, copy and write
 * methods then walk the array two bytes at a time.
 */
using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
  internal class BuilderInvoker : PdfByteRenderingSurface
  {
    internal BuilderInvoker(int width, int height)
      : this(0, 0, width, height)
    {
      hasAlphaChannel = true;
    }

    internal BuilderInvoker()
    {
      ShowIcon(0, 0, 0, 0);
    }

    internal BuilderInvoker(int x, int y, int width, int height)
    {
      ShowIcon(x, y, width, height);
    }

    internal override void ShowIcon(int x, int y, int width, int height)
    {
      // Reallocating discards any previous pixels; the size is width * height * 2, so a 0 by 0
      // surface gets an empty array.
      bitmap = new byte[width * height * 2];
      channelCount = 2;
      type = PdfRenderingSurfaceType.Gray8;
      Bounds = new BoundingBox(x, y, x + width, y + height);
    }

    internal override void RemoveTreeNode(int count)
    {
      BuilderInvoker surface = this;
      // Replaces activeFont with count new BuilderInfo helpers, each bound to this surface.
      BuilderInfo[] items = new BuilderInfo[count];
      surface.activeFont = items;
      for (int index = 0; index < count; index++)
      {
        activeFont[index] = new BuilderInfo(this);
      }
    }

    public override void SetColorForOpaquePixels(int argb)
    {
      byte red = (byte)(argb >> 16 & 255);
      byte green = (byte)(argb >> 8 & 255);
      byte blue = (byte)(argb & 255);
      // Gray is the plain average: argb 0xFF336699 gives (51 + 102 + 153) / 3 = 102, and only
      // pixels whose alpha byte is nonzero take it.
      byte gray = (byte)((red + green + blue) / 3);
      int index = 0;
      while (index < Width * Height * 2)
      {
        if (bitmap[index + 1] != 0)
        {
          bitmap[index] = gray;
        }

        index += 2;
      }
    }

    internal override void GenerateRegistry()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
    {
      BuilderInvoker surface = new BuilderInvoker(x, y, width, height);
      if (copyData)
      {
        for (int row = 0; row < height; row++)
        {
          // The source offset counts rows and columns from the top-left of Bounds. With X1 = 10,
          // Y1 = 20 and Width 100, a copy at x = 15, y = 22 starts row 0 at (2 * 100 + 5) * 2 =
          // 410. The requested rectangle must lie inside Bounds.
          Array.Copy(bitmap, ((y - Bounds.Y1 + row) * Width + (x - Bounds.X1)) * 2, surface.bitmap, row * width * 2, width * 2);
        }
      }

      return surface;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
    {
      byte gray = (byte)((r + g + b) / 3);
      for (int index = 0; index < bitmap.Length; index += 2)
      {
        bitmap[index] = gray;
        bitmap[index + 1] = a;
      }
    }

    internal override void FormatBuilder(Stream stream)
    {
      // Writes Width * Height * 2 bytes, the whole two-byte-per-pixel buffer.
      stream.Write(bitmap, 0, Width * Height * 2);
    }

    internal override bool RemoveTemplate(int width, int height)
    {
      // True when the current buffer already holds width * height pixels, so the surface can be
      // reused without growing.
      return width * height * 2 <= bitmap.Length;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void AdjustAlpha(byte alpha)
    {
      for (int index = 0; index < bitmap.Length; index += 2)
      {
        // Scales each alpha by alpha / 256 with a +255 bias, so full stays full: 255 with alpha
        // 255 gives (255 + 65025) >> 8 = 255, and 255 with 128 gives 128.
        bitmap[index + 1] = (byte)((255 + bitmap[index + 1] * alpha) >> 8);
      }
    }
  }
}
