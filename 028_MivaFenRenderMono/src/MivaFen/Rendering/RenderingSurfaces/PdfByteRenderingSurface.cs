/*
 * Base for surfaces that hold four bytes per pixel in one byte array; the helpers here treat byte
 * 3 of each pixel as alpha.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
namespace MivaFen.Rendering.RenderingSurfaces
{
  public class PdfByteRenderingSurface : PdfRenderingSurface
  {
    #region Fields
    protected byte[] bitmap;
    #endregion

    #region Constructors
    internal PdfByteRenderingSurface()
    {
    }
    #endregion

    #region Properties
    public byte[] Bitmap
    {
      get
      {
        return bitmap;
      }
    }
    #endregion

    #region Methods
    public override void SetColorForOpaquePixels(int argb)
    {
      byte[] color = new byte[3];
      color[0] = (byte)((argb >> 16) & 0xff);
      color[1] = (byte)((argb >> 8) & 0xff);
      color[2] = (byte)(argb & 0xff);

      // Pixels with a non-zero byte 3 get bytes 0 to 2 set to the R, G and B of the colour.
      for (int y = 0; y < this.Width * this.Height * 4; y += 4)
      {
        if (this.bitmap[y + 3] != 0)
        {
          Buffer.BlockCopy(color, 0, this.bitmap, y, 3);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void AdjustAlpha(byte alpha)
    {
      for (int y = 0; y < this.bitmap.Length; y += 4)
      {
        // Uses the same rounding as the int surfaces: (255 + a*alpha) >> 8.
        this.bitmap[y + 3] = (byte)((255 + this.bitmap[y + 3] * alpha) >> 8);
      }
    }

    internal override void DeleteNode()
    {
      // Finishing step; subclasses such as NetworkCollection supply the conversion.
      ConvertFromRgba();
    }
    #endregion
  }
}
