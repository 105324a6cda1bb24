/*
 * Implements a gray strip surface whose rows are separate byte arrays holding two bytes per pixel,
 * gray then alpha. The constructors chain down to the one that takes an existing row array. When
 * that array is null, SplitDomain allocates new rows through the base class. The other methods
 * walk every row two bytes at a time to fill, recolor, scale alpha or copy a sub-rectangle into a
 * new surface. CloneNetwork makes the requested number of ImageHelper objects, each bound to this
 * surface.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Rendering.Core;
  using MivaFen.Rendering.RenderingSurfaces;
  using System;
  using System.Drawing;
  using System.Drawing.Imaging;

  internal class WindowDesigner : PdfStripRenderingSurface<byte>
  {
    internal WindowDesigner(int width, int height)
      : this(0, 0, width, height)
    {
    }

    internal WindowDesigner()
      : this(0, 0, 0, 0)
    {
    }

    internal WindowDesigner(int left, int top, int right, int bottom)
      : this(null, left, top, right, bottom)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal WindowDesigner(byte[][] image, int left, int top, int right, int bottom)
      : base(image, left, top, right, bottom)
    {
      this.type = PdfRenderingSurfaceType.Gray8;
      // pixelSize is the byte step per pixel used when walking each row.
      this.pixelSize = 2;
      // A supplied row array is used as given; only a null one leads to allocation.
      if (image == null)
      {
        this.SplitDomain(left, top, right, bottom);
      }

      this.hasAlphaChannel = true;
      this.channelCount = 1;
    }

    internal override void CloneNetwork(int maximumArrayLength)
    {
      this.generatorToken = new ImageHelper[maximumArrayLength];
      for (int i = 0; i < maximumArrayLength; i++)
      {
        this.generatorToken[i] = new ImageHelper(this);
      }
    }

    internal override void SplitDomain(int left, int top, int right, int bottom)
    {
      base.SplitDomain(left, top, right, bottom);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
    {
      // Gray is the average of the three components, so 255, 48 and 96 give 133. Every pixel gets
      // that gray and the alpha a.
      byte i8 = (byte)((r + g + b) / 3);
      foreach (byte[] arr in this.Bitmap)
      {
        for (int i = 0; i < arr.Length; i += this.pixelSize)
        {
          arr[i] = i8;
          arr[i + 1] = a;
        }
      }
    }

    public override void SetColorForOpaquePixels(int argb)
    {
      byte red = (byte)((argb >> 16) & 0xFF);
      byte g = (byte)((argb >> 8) & 0xFF);
      byte b = (byte)(argb & 0xFF);
      // Gray is the same average that Clear uses.
      byte i8 = (byte)((red + g + b) / 3);
      for (int s = 0; s < this.nodePosition * this.filterMap * 2; s += 2)
      {
        foreach (byte[] arr in this.Bitmap)
        {
          for (int i = 0; i < arr.Length; i += this.pixelSize)
          {
            // Only pixels with a non-zero alpha byte are recolored, and their alpha is kept.
            if (arr[i + 1] != 0)
            {
              arr[i] = i8;
            }
          }
        }
      }
    }

    internal override void SplitDockingPane()
    {
    }

    internal override bool BatchBuildServer(int width, int height)
    {
      byte[][] image = this.Bitmap;
      // Returns true when there are at least height rows and the first row holds width pixels of
      // pixelSize bytes. Only the first row is measured.
      return image.Length >= height && !(image[0].Length < width * this.pixelSize);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override PdfRenderingSurface CreateCompatibleSurface(int left, int top, int right, int bottom, bool dataCopied)
    {
      WindowDesigner surface = new WindowDesigner(left, top, right, bottom);
      if (dataCopied)
      {
        byte[][] image = this.Bitmap;
        byte[][] newimage = surface.Bitmap;
        for (int i = 0; i < bottom; i++)
        {
          // Row i of the new surface copies right pixels from row top - Bounds.Y1 + i, starting at
          // column left - Bounds.X1.
          Array.Copy(image[top - this.Bounds.Y1 + i], (left - this.Bounds.X1) * 2, newimage[i], 0, right * 2);
        }
      }

      return surface;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void AdjustAlpha(byte alpha)
    {
      foreach (byte[] arr in this.Bitmap)
      {
        for (int i = 0; i < arr.Length; i += 2)
        {
          // Alpha becomes (255 + old * alpha) >> 8. For example, 128 and 128 give 64, while 255
          // and 255 stay 255.
          arr[i + 1] = (byte)((255 + arr[i + 1] * alpha) >> 8);
        }
      }
    }
  }
}
