/*
 * Stores one int per pixel in ARGB order, with alpha in the top byte, and converts the pixels to
 * RGBA bytes, grey masks or sub-surfaces. Every constructor ends in ReduceResource, which takes a
 * given array or allocates width*height ints and sets the bounds. DeleteNode in the base class
 * calls ReplaceGroup, which blends onto white when NavigateLine is set.
 */
using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Content;

namespace MivaFen.Rendering.RenderingSurfaces
{
  public class PdfArgbIntRenderingSurface : PdfIntRenderingSurface
  {
    #region Constructors
    public PdfArgbIntRenderingSurface(int width, int height)
        : this(0, 0, width, height)
    {
    }

    public PdfArgbIntRenderingSurface()
    {
      ResolveActivity(0, 0, 0, 0);
    }

    internal PdfArgbIntRenderingSurface(int x, int y, int width, int height)
    {
      ResolveActivity(x, y, width, height);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public PdfArgbIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
    {
      ReduceResource(bitmap, x, y, width, height);
    }
    #endregion

    #region PdfRenderingSurface Members

    internal override void ResolveActivity(int x, int y, int width, int height)
    {
      ReduceResource(new Int32[width * height], x, y, width, height);
    }

    /// <summary>
    /// A supplied array is used as it is, so drawing writes straight into the caller's buffer; only
    /// a null array is replaced by a new one.
    /// </summary>
    internal void ReduceResource(int[] bitmap, int x, int y, int width, int height)
    {
      this.hasAlphaChannel = true;
      this.bitmap = bitmap;

      if (bitmap == null)
      {
        this.bitmap = new Int32[width * height];
      }

      this.channelCount = 4;
      this.type = PdfRenderingSurfaceType.ArgbInt;
      this.Bounds = new BoundingBox(x, y, x + width, y + height);
    }

    /// <summary>
    /// Only pixels with non-zero alpha change: their alpha is kept and their RGB is replaced by the
    /// low 24 bits of argb.
    /// </summary>
    public override void SetColorForOpaquePixelsInNativeFormat(int argb)
    {
      for (int i = 0; i < (this.Width * this.Height); i++)
      {
        if ((this.bitmap[i] & 0xff000000) != 0)
        {
          this.bitmap[i] = (int)((this.bitmap[i] & 0xff000000) + (argb & 0xffffff));
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void AdjustAlpha(byte alpha)
    {
      byte tempAlpha = 0;
      for (int j = 0; j < this.bitmap.Length; j++)
      {
        tempAlpha = (byte)(bitmap[j] >> 24);
        // Scales alpha by about alpha/255: a = 255 with alpha 128 gives (255 + 32640) >> 8 = 128,
        // and alpha 255 keeps 255.
        tempAlpha = (byte)((255 + tempAlpha * alpha) >> 8);
        this.bitmap[j] = ((tempAlpha << 24) + (this.bitmap[j] & 0xffffff));
      }
    }

    public override void ConvertFromBgra()
    {
      // Ints need no byte swap, so this only runs the white blending.
      ReplaceGroup();
    }

    internal override void ReplaceGroup()
    {
      if (this.NavigateLine)
      {
        byte a, r, g, b;
        int ia;
        for (int j = 0; j < this.bitmap.Length; j++)
        {
          a = (byte)(this.bitmap[j] >> 24);
          if (a < 255)
          {
            if (a == 0)
            {
              // A fully transparent pixel becomes opaque white, like the byte surface.
              this.bitmap[j] = unchecked((int)0xffffffff);
            }
            else
            {
              r = (byte)(bitmap[j] >> 16);
              g = (byte)(bitmap[j] >> 8);
              b = (byte)(bitmap[j]);
              // Each channel becomes (a*c + (256 - a)*255) >> 8; with a = 128 and c = 0 this gives
              // 32640 >> 8 = 127.
              ia = (256 - a) * 255;
              r = (byte)((a * r + ia) >> 8);
              g = (byte)((a * g + ia) >> 8);
              b = (byte)((a * b + ia) >> 8);

              this.bitmap[j] = unchecked((int)0xff000000) + (r << 16) + (g << 8) + b;
            }
          }
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
    {
      PdfArgbIntRenderingSurface rs = new PdfArgbIntRenderingSurface(x, y, width, height);

      if (copyData)
      {
        // Data is copied only when this buffer is at least as large as the new one; otherwise the
        // new surface keeps its zeroed pixels.
        if (this.bitmap.Length >= rs.Bitmap.Length)
        {
          for (int i = 0; i < height; i++)
          {
            // Source rows are offset from this surface's origin. With bounds starting at (10, 20)
            // and width 100, a request at (15, 22) starts row 0 at index 2*100 + 5 = 205.
            Array.Copy(this.bitmap, (y - Bounds.Y1 + i) * this.Width + (x - Bounds.X1), rs.bitmap, i * width, width);
          }
        }
      }

      return rs;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
    {
      // Packs the colour as a<<24, r<<16, g<<8 and b, so opaque white fills every pixel with -1.
      int color = (a << 24) + (r << 16) + (g << 8) + b;
      for (int i = 0; i < this.bitmap.Length; i++)
      {
        bitmap[i] = color;
      }
    }

    internal override void UncheckGroup(Stream imageStream)
    {
      // Writes the pixels as R, G, B, A bytes in chunks of at most 8192 pixels through one 32 KB
      // buffer. 20000 pixels go out as 8192, 8192 and 3616, and an empty bitmap writes nothing.
      int count = Math.Min(8192, this.bitmap.Length);
      int remaining = this.bitmap.Length;
      int offset = 0;
      int i = 0;
      byte[] rgba = new byte[8192 * 4];

      while (remaining > 0)
      {
        i = 0;

        for (int j = 0; j < count; j++)
        {
          rgba[4 * i + 0] = (byte)((bitmap[offset] >> 16) & 0xff);
          rgba[4 * i + 1] = (byte)((bitmap[offset] >> 8) & 0xff);
          rgba[4 * i + 2] = (byte)((bitmap[offset]) & 0xff);
          rgba[4 * i + 3] = (byte)((bitmap[offset] >> 24) & 0xff);
          offset += 1;
          i += 1;
        }

        imageStream.Write(rgba, 0, i * 4);
        remaining -= count;
        count = Math.Min(8192, remaining);
      }
    }

    internal override bool FindPlugin(int width, int height)
    {
      // True when a width by height pixel area fits in the current array.
      return (width * height) <= this.bitmap.Length;
    }

    internal override void DisableDevice(object data)
    {
      // Replaces the pixel array only and leaves the bounds unchanged; data must be an int array
      // for the cast to succeed.
      this.bitmap = (int[])data;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
    {
      PdfGray8RenderingSurface s = new PdfGray8RenderingSurface(this.X, this.Y, this.Width, this.Height);

      // Luminosity uses the plain mean of R, G and B, so pure red gives 255/3 = 85; otherwise the
      // mask takes each pixel's alpha.
      if (luminosity)
      {
        for (int i = 0; i < s.Bitmap.Length; i++)
        {
          s.Bitmap[i] = (byte)((((bitmap[i] >> 16) & 0xff) + ((bitmap[i] >> 8) & 0xff) + ((bitmap[i]) & 0xff)) / 3);
        }
      }
      else
      {
        for (int i = 0; i < s.Bitmap.Length; i++)
        {
          s.Bitmap[i] = (byte)((bitmap[i] >> 24) & 0xff);
        }
      }

      return s;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
    {
      int wb = this.Bounds.Width * 4;

      // Row y is counted from the start of the array. Buffer.BlockCopy copies raw memory, so on a
      // little-endian machine each pixel arrives as B, G, R, A; swapping the first and third bytes
      // gives R, G, B, A.
      Buffer.BlockCopy(Bitmap, (y * wb), buffer, offset, wb);

      byte t;

      for (int j = offset; j < (wb + offset); j += 4)
      {
        t = buffer[j + 2];
        buffer[j + 2] = buffer[j];
        buffer[j] = t;
      }
    }
    #endregion
  }
}
