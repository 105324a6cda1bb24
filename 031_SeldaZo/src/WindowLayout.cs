/*
 * A grey-with-alpha surface stored as strips, one byte array per row, with two bytes per pixel:
 * gray then alpha. The constructors chain to one that either wraps given strips or allocates them
 * through ShowIcon. Fill, recolor and alpha methods walk every strip in pixelSize steps, and
 * CreateCompatibleSurface copies a sub-rectangle row by row.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;

namespace SeldaZo
{
  internal class WindowLayout : PdfStripRenderingSurface<byte>
  {
    internal WindowLayout(int width, int height)
      : this(0, 0, width, height)
    {
    }

    internal WindowLayout()
      : this(0, 0, 0, 0)
    {
    }

    internal WindowLayout(int x, int y, int width, int height)
      : this(null, x, y, width, height)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal WindowLayout(byte[][] strips, int x, int y, int width, int height)
      : base(strips, x, y, width, height)
    {
      type = PdfRenderingSurfaceType.Gray8;
      pixelSize = 2;
      // Allocates only when no strips were supplied; given strips are used as they are.
      if (strips == null)
      {
        ShowIcon(x, y, width, height);
      }

      hasAlphaChannel = true;
      channelCount = 1;
    }

    internal override void RemoveTreeNode(int count)
    {
      WindowLayout surface = this;
      LineStream[] items = new LineStream[count];
      surface.activeFont = items;
      for (int index = 0; index < count; index++)
      {
        activeFont[index] = new LineStream(this);
      }
    }

    internal override void ShowIcon(int x, int y, int width, int height)
    {
      base.ShowIcon(x, y, width, height);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
    {
      // Gray is the plain average: r 0, g 128, b 255 give 383 / 3 = 127, written into every pixel
      // with alpha a.
      byte gray = (byte)((r + g + b) / 3);
      foreach (byte[] strip in Bitmap)
      {
        int index = 0;
        while (index < strip.Length)
        {
          strip[index] = gray;
          strip[index + 1] = a;
          index += pixelSize;
        }
      }
    }

    public override void SetColorForOpaquePixels(int argb)
    {
      byte red = (byte)(argb >> 16 & 255);
      byte green = (byte)(argb >> 8 & 255);
      byte blue = (byte)(argb & 255);
      byte gray = (byte)((red + green + blue) / 3);
      foreach (byte[] strip in Bitmap)
      {
        int index = 0;
        while (index < strip.Length)
        {
          // Only pixels with a nonzero alpha byte take the new gray.
          if (strip[index + 1] != 0)
          {
            strip[index] = gray;
          }

          index += pixelSize;
        }
      }
    }

    internal override void GenerateRegistry()
    {
    }

    internal override bool RemoveTemplate(int width, int height)
    {
      byte[][] strips = Bitmap;
      // Reusable only if there are at least height strips and the first strip holds width pixels
      // of pixelSize bytes.
      if (strips.Length < height)
      {
        return false;
      }

      if (strips[0].Length < width * pixelSize)
      {
        return false;
      }

      return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
    {
      WindowLayout surface = new WindowLayout(x, y, width, height);
      if (copyData)
      {
        byte[][] source = Bitmap;
        byte[][] target = surface.Bitmap;
        for (int row = 0; row < height; row++)
        {
          // Source strip and byte offset count from the top-left of Bounds: with X1 = 10 and Y1 =
          // 20, x = 15, y = 22 copies from strip 2 at byte 10.
          Array.Copy(source[y - Bounds.Y1 + row], (x - Bounds.X1) * 2, target[row], 0, width * 2);
        }
      }

      return surface;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void AdjustAlpha(byte alpha)
    {
      foreach (byte[] strip in Bitmap)
      {
        for (int index = 0; index < strip.Length; index += 2)
        {
          // Scales each alpha by alpha / 256 with a +255 bias, so 255 with alpha 255 stays 255.
          strip[index + 1] = (byte)((255 + strip[index + 1] * alpha) >> 8);
        }
      }
    }
  }
}
