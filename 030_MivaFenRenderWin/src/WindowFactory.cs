/*
 * Implements a color surface backed by one flat byte array of four bytes per pixel, held in the
 * order alpha, red, green, blue once ConvertFromRgba has run. SplitDomain sizes and allocates the
 * array. ConvertFromRgba reorders bytes from red, green, blue, alpha and, when JoinPath is set,
 * flattens translucent pixels onto white. DisposeDisk and ReadProcessedImageLine both put rows
 * back into red, green, blue, alpha order as they copy them out. CreateCompatibleSurface copies a
 * sub-rectangle into a new surface.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Rendering.Core;
  using MivaFen.Rendering.RenderingSurfaces;
  using System;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.IO;

  internal class WindowFactory : PdfByteRenderingSurface
  {
    internal WindowFactory(int width, int height)
      : this(0, 0, width, height)
    {
    }

    internal WindowFactory()
    {
      this.SplitDomain(0, 0, 0, 0);
    }

    internal WindowFactory(int left, int top, int right, int bottom)
    {
      this.SplitDomain(left, top, right, bottom);
    }

    internal override void SplitDomain(int left, int top, int right, int bottom)
    {
      this.hasAlphaChannel = true;
      this.nodePosition = right;
      this.filterMap = bottom;
      // The right and bottom arguments are the width and height, at four bytes per pixel.
      this.bitmap = new byte[right * bottom * 4];
      this.channelCount = 4;
      this.type = PdfRenderingSurfaceType.ArgbByte;
      this.Bounds = new BoundingBox(left, top, left + this.nodePosition, top + this.filterMap);
    }

    internal override void CloneNetwork(int optionsInitialized)
    {
      // Creates one DeploymentService per requested slot, each bound to this surface.
      this.generatorToken = new DeploymentService[optionsInitialized];
      for (int i = 0; i < optionsInitialized; i++)
      {
        this.generatorToken[i] = new DeploymentService(this);
      }
    }

    public override void ConvertFromRgba()
    {
      byte swap;
      // Rotates each pixel's bytes by one place, so R, G, B, A becomes A, R, G, B.
      for (int i = 0; i < this.bitmap.Length; i += 4)
      {
        swap = this.bitmap[i + 3];
        this.bitmap[i + 3] = this.bitmap[i + 2];
        this.bitmap[i + 2] = this.bitmap[i + 1];
        this.bitmap[i + 1] = this.bitmap[i];
        this.bitmap[i] = swap;
      }

      if (this.JoinPath)
      {
        byte r, g, b, a;
        for (int i = 0; i < this.bitmap.Length; i += 4)
        {
          a = this.bitmap[i];
          if (a < 255)
          {
            // Fully transparent pixels become opaque white.
            if (a == 0)
            {
              this.bitmap[i] = this.bitmap[i + 1] = this.bitmap[i + 2] = this.bitmap[i + 3] = 255;
            }
            else
            {
              r = this.bitmap[i + 1];
              g = this.bitmap[i + 2];
              b = this.bitmap[i + 3];
              // Each channel becomes (a * c + (256 - a) * 255) >> 8, and alpha becomes 255. For
              // example, a = 128 and c = 100 give (12800 + 32640) >> 8 = 177.
              int alpha = ((256 - a) * 255);
              r = (byte)((a * r + alpha) >> 8);
              g = (byte)((a * g + alpha) >> 8);
              b = (byte)((a * b + alpha) >> 8);
              this.bitmap[i] = 255;
              this.bitmap[i + 1] = r;
              this.bitmap[i + 2] = g;
              this.bitmap[i + 3] = b;
            }
          }
        }
      }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override PdfRenderingSurface CreateCompatibleSurface(int left, int top, int right, int bottom, bool dataCopied)
    {
      WindowFactory surface = new WindowFactory(left, top, right, bottom);
      if (dataCopied)
      {
        for (int i = 0; i < bottom; i++)
        {
          // Row i of the new surface comes from row top - Bounds.Y1 + i, starting at column left -
          // Bounds.X1, with right * 4 bytes per row.
          Array.Copy(this.bitmap, ((top - this.Bounds.Y1 + i) * this.nodePosition + (left - this.Bounds.X1)) * 4, surface.bitmap, i * right * 4, right * 4);
        }
      }

      return surface;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
    {
      // Stores the arguments in byte order r, g, b, a for every pixel.
      for (int i = 0; i < this.bitmap.Length; i += 4)
      {
        this.bitmap[i] = r;
        this.bitmap[i + 1] = g;
        this.bitmap[i + 2] = b;
        this.bitmap[i + 3] = a;
      }
    }

    internal override void DisposeDisk(Stream destination)
    {
      int i = 0;
      // One row buffer is reused for every row.
      byte[] buffer = new byte[4 * this.nodePosition];
      int j;
      for (int row = 0; row < this.filterMap; row++)
      {
        i = 4 * row * this.nodePosition;
        for (j = 0; j < this.nodePosition; j++)
        {
          // Writes each pixel as R, G, B, A, undoing the alpha-first order.
          buffer[4 * j] = this.bitmap[i + 1];
          buffer[4 * j + 1] = this.bitmap[i + 2];
          buffer[4 * j + 2] = this.bitmap[i + 3];
          buffer[4 * j + 3] = this.bitmap[i];
          i += 4;
        }

        destination.Write(buffer, 0, buffer.Length);
      }
    }

    internal override bool BatchBuildServer(int width, int height)
    {
      // Returns true when width * height pixels fit in the array already allocated.
      return width * height * 4 <= this.bitmap.Length;
    }

    internal override void RebuildImage(object image)
    {
      // Adopts the given array as the bitmap; size and bounds are left unchanged.
      this.bitmap = (byte[])image;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
    {
      int rowBytes = this.Bounds.Width * 4;
      // Row y is counted from the start of the array and is Bounds.Width * 4 bytes long. The copy
      // is then rotated in place from A, R, G, B to R, G, B, A.
      Buffer.BlockCopy(this.Bitmap, y * rowBytes, buffer, offset, rowBytes);
      for (int i = offset; i < rowBytes + offset; i += 4)
      {
        byte alfa = buffer[i];
        buffer[i] = buffer[i + 1];
        buffer[i + 1] = buffer[i + 2];
        buffer[i + 2] = buffer[i + 3];
        buffer[i + 3] = alfa;
      }
    }
  }
}
