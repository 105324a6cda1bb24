/*
 * Implements a gray surface backed by one flat byte array that stores two interleaved bytes per
 * pixel, gray then alpha. SplitDomain sets the size and bounds and allocates the array. The other
 * methods step through the array two bytes at a time to fill it, recolor visible pixels, scale
 * alpha, copy a sub-rectangle into a new surface, or write the raw bytes to a stream. CloneNetwork
 * creates the requested number of TemplateInvoker objects, each bound to this surface.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Rendering.Core;
  using MivaFen.Rendering.RenderingSurfaces;
  using System;
  using System.Drawing.Imaging;
  using System.IO;

  internal class MemoryTree : PdfByteRenderingSurface
  {
    internal MemoryTree(int width, int height)
      : this(0, 0, width, height)
    {
      // Only this constructor marks the surface as having alpha.
      this.hasAlphaChannel = true;
    }

    internal MemoryTree()
    {
      this.SplitDomain(0, 0, 0, 0);
    }

    internal MemoryTree(int left, int top, int right, int bottom)
    {
      this.SplitDomain(left, top, right, bottom);
    }

    internal override void SplitDomain(int left, int top, int right, int bottom)
    {
      // The right and bottom arguments are the width and height, so Bounds runs from (left, top)
      // to (left + right, top + bottom).
      this.nodePosition = right;
      this.filterMap = bottom;
      this.bitmap = new byte[right * bottom * 2];
      this.channelCount = 2;
      this.type = PdfRenderingSurfaceType.Gray8;
      this.Bounds = new BoundingBox(left, top, left + this.nodePosition, top + this.filterMap);
    }

    internal override void CloneNetwork(int maximumArrayLength)
    {
      this.generatorToken = new TemplateInvoker[maximumArrayLength];
      for (int i = 0; i < maximumArrayLength; i++)
      {
        this.generatorToken[i] = new TemplateInvoker(this);
      }
    }


    public override void SetColorForOpaquePixels(int argb)
    {
      byte red = (byte)((argb >> 16) & 0xFF);
      byte g = (byte)((argb >> 8) & 0xFF);
      byte b = (byte)(argb & 0xFF);
      // Gray is the plain average of the three components: 0xFF3060 gives (255 + 48 + 96) / 3 =
      // 133.
      byte i8 = (byte)((red + g + b) / 3);
      for (int i = 0; i < this.nodePosition * this.filterMap * 2; i += 2)
      {
        // Only pixels with a non-zero alpha byte take the new gray, and their alpha is kept.
        if (this.bitmap[i + 1] != 0)
        {
          this.bitmap[i] = i8;
        }
      }
    }

    internal override void SplitDockingPane()
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override PdfRenderingSurface CreateCompatibleSurface(int left, int top, int right, int bottom, bool dataCopied)
    {
      MemoryTree surface = new MemoryTree(left, top, right, bottom);
      if (dataCopied)
      {
        for (int i = 0; i < bottom; i++)
        {
          // Row i of the copy starts at the matching row and column of this surface, offset by
          // this surface's Bounds. The region must lie within this surface.
          Array.Copy(this.bitmap, ((top - this.Bounds.Y1 + i) * this.nodePosition + (left - this.Bounds.X1)) * 2, surface.bitmap, i * right * 2, right * 2);
        }
      }

      return surface;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
    {
      byte i8 = (byte)((r + g + b) / 3);
      for (int i = 0; i < this.bitmap.Length; i += 2)
      {
        this.bitmap[i] = i8;
        this.bitmap[i + 1] = a;
      }
    }

    internal override void DisposeDisk(Stream destination)
    {
      // Writes width*height*2 bytes, the whole interleaved gray/alpha array.
      destination.Write(this.bitmap, 0, this.nodePosition * this.filterMap * 2);
    }

    internal override bool BatchBuildServer(int width, int height)
    {
      // Returns true when a width by height image fits in the array already allocated.
      return width * height * 2 <= this.bitmap.Length;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void AdjustAlpha(byte alpha)
    {
      for (int i = 0; i < this.bitmap.Length; i += 2)
      {
        // Alpha becomes (255 + old * alpha) >> 8. For example, 255 and 255 stay 255, while 128 and
        // 128 give 64.
        this.bitmap[i + 1] = (byte)((255 + this.bitmap[i + 1] * alpha) >> 8);
      }
    }
  }
}
