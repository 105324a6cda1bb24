/*
 * Renders a span of destination pixels by bilinear sampling of a palette image. For each pixel it
 * takes a fixed-point source position from the interpolator, reads the four surrounding indices
 * through the overridable GenerateBookmark, and blends their colorTable entries. Subclasses supply
 * the index lookup for their bit depth; the base lookup returns 0, so without an override every
 * pixel takes palette entry 0.
 */
using UARadialGradient = Android.Graphics.RadialGradient;
using UARadialGradientDrawable = Android.Graphics.Drawables.GradientDrawable;
using UAShader = Android.Graphics.Shader;
using UAColor = Android.Graphics.Color;
using UAShaderTileMode = Android.Graphics.Shader.TileMode;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
  internal class DialogDesigner : StreamSet
  {
    #region Private fields

    /// <summary>
    /// Four bytes per palette entry, read at 4 * index; byte 3 is alpha, and bytes 0 to 2 go to
    /// bits 16, 8 and 0 of the output.
    /// </summary>
    byte[] colorTable;

    #endregion

    #region Constructors

    internal DialogDesigner(PdfVisualImage image, NetworkToken interpolator, byte[] colorTable, byte alpha) :
        base(image, interpolator, alpha)
    {
      namesLength = 1;
      this.colorTable = colorTable;
    }

    #endregion

    #region Inernal methods

    internal virtual int GenerateBookmark(int column, int row)
    {
      return 0;
    }

    internal override void DeleteCommand(int[] pixels, int offset, int x, int y, int length)
    {
      // Positions the interpolator at the span start, shifted by the childManager and
      // filterAvailable offsets, for length pixels.
      activeHandler.UpdateFile(x + childManager, y + filterAvailable, length);
      int width = currentGenerator.Width;
      int height = currentGenerator.Height;
      int[] color = new int[4];

      do
      {
        int index;
        int fracX = 0;
        int fracY = 0;
        activeHandler.SearchAssistant(ref fracX, ref fracY);
        fracX -= nextData;
        fracY -= urlAvailable;

        // Coordinates carry 8 fractional bits, so 0x0380 means source pixel 3 with a fraction of
        // 128 out of 256.
        int srcX = fracX >> 8;
        int srcY = fracY >> 8;

        // 0x8000 is half of 1 << 16, so the final >> 16 rounds to nearest.
        color[0] = color[1] = color[2] = color[3] = (128 << 8);

        fracX &= 255;
        fracY &= 255;

        int weight;
        int column = srcX;
        // Coordinates are clamped to the image, so samples outside it repeat the border pixel.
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
        // Source rows are stored bottom-up: in a 10-row image, row 0 reads stored row 9.
        index = GenerateBookmark(column, (currentGenerator.Height - row - 1));
        // The four corner weights (dataCount - fx)(dataCount - fy), fx(dataCount - fy), (dataCount
        // - fx)fy and fx fy are the bilinear blend factors.
        weight = (dataCount - fracX) * (dataCount - fracY);
        color[0] += weight * colorTable[(4 * index) + 0];
        color[1] += weight * colorTable[(4 * index) + 1];
        color[2] += weight * colorTable[(4 * index) + 2];
        color[3] += weight * colorTable[(4 * index) + 3];

        column = srcX + 1;

        if (column < 0)
        {
          column = 0;
        }
        if (column >= width)
        {
          column = width - 1;
        }
        index = GenerateBookmark(column, (currentGenerator.Height - row - 1));
        weight = fracX * (dataCount - fracY);
        color[0] += weight * colorTable[(4 * index) + 0];
        color[1] += weight * colorTable[(4 * index) + 1];
        color[2] += weight * colorTable[(4 * index) + 2];
        color[3] += weight * colorTable[(4 * index) + 3];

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
        index = GenerateBookmark(column, (currentGenerator.Height - row - 1));
        weight = (dataCount - fracX) * fracY;
        color[0] += weight * colorTable[(4 * index) + 0];
        color[1] += weight * colorTable[(4 * index) + 1];
        color[2] += weight * colorTable[(4 * index) + 2];
        color[3] += weight * colorTable[(4 * index) + 3];
        column = srcX + 1;
        if (column < 0)
        {
          column = 0;
        }
        if (column >= width)
        {
          column = width - 1;
        }
        index = GenerateBookmark(column, (currentGenerator.Height - row - 1));
        weight = fracX * fracY;
        color[0] += weight * colorTable[(4 * index) + 0];
        color[1] += weight * colorTable[(4 * index) + 1];
        color[2] += weight * colorTable[(4 * index) + 2];
        color[3] += weight * colorTable[(4 * index) + 3];

        // Alpha is scaled by namesHeader: an alpha of 255 with namesHeader 255 gives (65025 + 255)
        // >> 8 = 255.
        pixels[offset] = (((color[3] >> 16) * namesHeader + 255) >> 8) << 24 | (color[0] >> 16) << 16 | (color[1] >> 16) << 8 | color[2] >> 16;

        offset++;
        // The handler is replaced by its advanced successor for each pixel; the do-while runs at
        // least once, so length should be positive.
        activeHandler = NetworkToken.ProcessCommand(activeHandler);
        length--;

      } while (length > 0);
    }

    #endregion
  }
}
