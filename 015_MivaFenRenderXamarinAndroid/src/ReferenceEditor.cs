/*
 * Bilinearly resamples an image stored as four bytes per pixel into packed ARGB output, treating
 * byte 3 as alpha and reading rows bottom-up. Samples whose alpha byte is 0 add white to the color
 * channels and nothing to alpha, so fully transparent pixels blend toward white rather than toward
 * their stored color. When an alphaSource is given, it runs first over the same span into a
 * scratch array, and after blending its low byte replaces each pixel's alpha.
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
  internal class ReferenceEditor : StreamSet
  {
    #region Private fields

    /// <summary>
    /// Optional second sampler whose output supplies the alpha channel; null keeps the blended
    /// alpha.
    /// </summary>
    StreamSet alphaSource;

    #endregion
    #region Inernal methods

    internal ReferenceEditor(PdfVisualImage image, NetworkToken interpolator, byte alpha, StreamSet alphaSource) :
        base(image, interpolator, alpha)
    {
      namesLength = 4;
      this.alphaSource = alphaSource;
    }

    internal override void DeleteCommand(int[] pixels, int offset, int x, int y, int length)
    {
      activeHandler.UpdateFile(x + childManager, y + filterAvailable, length);
      byte[] data = (currentGenerator.ImageStream as PdfImageStream).Strips[0];

      int width = currentGenerator.Width;
      int height = currentGenerator.Height;
      int[] color = new int[4];
      // Scratch span for the alphaSource output, one int per destination pixel.
      int[] alphaValues = new int[length];
      int index;
      int start = offset;

      if (alphaSource != null)
      {
        // Runs before the main loop with the same x, y and length, so alphaValues[k] lines up with
        // pixels[start + k].
        alphaSource.DeleteCommand(alphaValues, 0, x, y, length);
      }


      do
      {
        int fracX = 0;
        int fracY = 0;
        activeHandler.SearchAssistant(ref fracX, ref fracY);
        fracX -= nextData;
        fracY -= urlAvailable;

        // With 8 fractional bits, the integer part picks the top-left source pixel and the low
        // byte is the blend fraction.
        int srcX = fracX >> 8;
        int srcY = fracY >> 8;

        // 0x8000 is half of 1 << 16, so the final >> 16 rounds to nearest.
        color[0] = color[1] = color[2] = color[3] = (128 << 8);

        fracX &= 255;
        fracY &= 255;

        int weight;
        int column = srcX;
        if (column < 0)
        {
          column = 0;
        }
        if (column >= width)
        {
          column = width - 1;
        }
        int row = srcY;
        if (row < 0)
        {
          row = 0;
        }
        if (row >= height)
        {
          row = height - 1;
        }
        // Index of byte 0 of the pixel, counting rows from the bottom: in a 3-row image of width
        // 4, row 0, column 1 is at ((3 - 0 - 1) * 4 + 1) * 4 = 36.
        index = (((currentGenerator.Height - row - 1) * width + column) * namesLength);

        weight = (dataCount - fracX) * (dataCount - fracY);
        // A zero alpha byte makes this corner count as white with zero alpha.
        if (data[index + 3] == 0)
        {
          color[0] += weight * 255;
          color[1] += weight * 255;
          color[2] += weight * 255;
        }
        else
        {
          // The post-increments step through bytes 0, 1 and 2, leaving index on the alpha byte.
          color[0] += weight * data[index++];
          color[1] += weight * data[index++];
          color[2] += weight * data[index++];
          color[3] += weight * data[index];
        }
        column = srcX + 1;

        if (column < 0)
        {
          column = 0;
        }
        if (column >= width)
        {
          column = width - 1;
        }
        index = (((currentGenerator.Height - row - 1) * width + column) * namesLength);
        weight = fracX * (dataCount - fracY);
        if (data[index + 3] == 0)
        {
          color[0] += weight * 255;
          color[1] += weight * 255;
          color[2] += weight * 255;
        }
        else
        {
          color[0] += weight * data[index++];
          color[1] += weight * data[index++];
          color[2] += weight * data[index++];
          color[3] += weight * data[index];
        }


        column = srcX;
        if (column < 0)
        {
          column = 0;
        }
        if (column >= width)
        {
          column = width - 1;
        }
        row = srcY + 1;
        if (row < 0)
        {
          row = 0;
        }
        if (row >= height)
        {
          row = height - 1;
        }
        if (row >= height)
        {
          row = height - 1;
        }
        index = (((currentGenerator.Height - row - 1) * width + column) * namesLength);
        weight = (dataCount - fracX) * fracY;
        if (data[index + 3] == 0)
        {
          color[0] += weight * 255;
          color[1] += weight * 255;
          color[2] += weight * 255;
        }
        else
        {
          color[0] += weight * data[index++];
          color[1] += weight * data[index++];
          color[2] += weight * data[index++];
          color[3] += weight * data[index];
        }

        column = srcX + 1;

        if (column < 0)
        {
          column = 0;
        }
        if (column >= width)
        {
          column = width - 1;
        }
        index = (((currentGenerator.Height - row - 1) * width + column) * namesLength);
        weight = fracX * fracY;
        if (data[index + 3] == 0)
        {
          color[0] += weight * 255;
          color[1] += weight * 255;
          color[2] += weight * 255;
        }
        else
        {
          color[0] += weight * data[index++];
          color[1] += weight * data[index++];
          color[2] += weight * data[index++];
          color[3] += weight * data[index];
        }


        // Here alpha is scaled by namesHeader / 255 with truncation, while the alphaSource path
        // below uses (a * namesHeader + 255) >> 8.
        pixels[offset] = (((color[3] >> 16) * namesHeader / 255) << 24)
            + ((color[0] >> 16) << 16) + ((color[1] >> 16) << 8) + (color[2] >> 16);

        offset++;
        activeHandler = NetworkToken.ProcessCommand(activeHandler);
        length--;

      } while (length > 0);

      if (alphaSource != null)
      {
        for (int k = 0; k < alphaValues.Length; k++)
        {
          // Keeps the blended RGB and replaces the top byte with the low byte of the alphaSource
          // pixel scaled by namesHeader: 128 at 255 gives (32640 + 255) >> 8 = 128.
          pixels[start + k] = (pixels[start + k] & 0xffffff) + (((alphaValues[k] & 0xff) * namesHeader + 255) >> 8 << 24);
        }
      }
    }

    #endregion
  }
}
