/*
 * Supplies palette indices from an image stored one byte per pixel, and passes the image's own
 * palette to the FileTree base.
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
  internal class ConditionScope : FileTree
  {

    internal ConditionScope(PdfVisualImage image, NetworkToken interpolator, byte alpha) :
        base(image, interpolator, image.Palette, alpha)
    {
      namesLength = 1;
    }

    internal override int GenerateBookmark(int column, int row)
    {
      byte[] data = (currentGenerator.ImageStream as PdfImageStream).Strips[0];
      // Rows are Width bytes long with no padding, so pixel (3, 2) in a 10-wide image is byte 23.
      return data[row * currentGenerator.Width + column];
    }

  }
}
