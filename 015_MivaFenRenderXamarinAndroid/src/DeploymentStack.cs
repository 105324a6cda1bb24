/*
 * Extracts palette indices from images whose pixels are packed 1, 2, 4 or 8 bits each, high bits
 * first, with each row starting on a byte boundary. The constructor works out the mask, pixels per
 * byte and row stride once, so GenerateBookmark only has to index, shift and mask.
 */
using UARadialGradient = Android.Graphics.RadialGradient;
using UARadialGradientDrawable = Android.Graphics.Drawables.GradientDrawable;
using UAShader = Android.Graphics.Shader;
using UAColor = Android.Graphics.Color;
using UAShaderTileMode = Android.Graphics.Shader.TileMode;
using MivaFen.Content;
using MivaFen.Core;


namespace MivaFen.Render.Xamarin.Android
{
  internal class DeploymentStack : DialogDesigner
  {
    #region Private fields

    int bitMask, pixelsPerByte, stride,
        bitsPerComponent;

    #endregion

    internal DeploymentStack(PdfVisualImage image, NetworkToken interpolator, byte[] colorTable, byte alpha) :
        base(image, interpolator, colorTable, alpha)
    {
      namesLength = 1;

      //initialize bits per pixel values
      bitsPerComponent = image.BitsPerComponent;
      pixelsPerByte = 8 / bitsPerComponent;
      switch (bitsPerComponent)
      {
        case 1:
          bitMask = 1;
          // Rows are rounded up to whole bytes, so a 10-pixel row at 1 bit takes (10 + 7) / 8 = 2
          // bytes.
          stride = (image.Width + 7) / 8;
          break;
        case 2:
          bitMask = 3;
          stride = (image.Width + 3) / 4;
          break;
        case 4:
          bitMask = 15;
          stride = (image.Width + 1) / 2;
          break;
        default:
          bitMask = 255;
          stride = image.Width;
          break;
      }
    }

    internal override int GenerateBookmark(int column, int row)
    {
      byte[] data = (currentGenerator.ImageStream as PdfImageStream).Strips[0];

      int byteIndex = row * stride + column / pixelsPerByte;
      int pixelIndex = column % pixelsPerByte;
      // The first pixel of a byte sits in its high bits: at 2 bits, column 5 is pixel 1 of byte 1
      // and is shifted right by (4 - 1 - 1) * 2 = 4.
      int shift = ((pixelsPerByte - 1 - pixelIndex) * bitsPerComponent);

      return (data[byteIndex] >> shift) & bitMask;
    }

  }
}
