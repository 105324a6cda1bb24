/*
 * Resamples a palette image with a separable filter kernel. For each output pixel it walks the
 * source pixels under the kernel footprint, looks up each index from GenerateBookmark in the RGBA
 * table, and normalizes, clamps and packs the weighted sum as ARGB. GenerateBookmark and
 * CloseProcess are virtual hooks that return 0 or do nothing here. The image width, height and
 * first strip are cached at construction.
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
  internal class PartitionContext : MenuItemQueue
  {
    #region Protected filds
    protected byte[] wrapperSet;

    protected int messageList,
        windowHandle;

    protected byte[] nextQuery;

    /// <summary>
    /// Shift applied to each product of two kernel weights; the 1 &lt;&lt; 13 added first makes it
    /// round to nearest.
    /// </summary>
    protected int parentUrl = 14;
    #endregion

    #region Inernal methods

    internal PartitionContext(PdfVisualImage image, NetworkToken interpolator, ReferenceLoader filter, byte[] lookup, byte alpha) :
        base(image, interpolator, filter, alpha)
    {
      namesLength = 1;
      // link quary to the instance data
      nextQuery = lookup;

      // simple images are stored in byte array
      messageList = image.Width;
      windowHandle = image.Height;
      wrapperSet = ((image.ImageStream as PdfImageStream)).Strips[0];
    }

    internal virtual int GenerateBookmark(int column, int row)
    {
      return 0;
    }

    internal virtual void CloseProcess(int x, int y, int width, int height, byte[] buffer)
    {
    }

    internal override void DeleteCommand(int[] pixels, int offset, int x, int y, int length)
    {
      activeHandler.UpdateFile(x + childManager, y + filterAvailable, length);
      int[] color = new int[4];
      int index = 0;
      // Kernel radius in source pixels; the weight-table positions step by messageDisposed and
      // pathInstance in 8.8 fixed point until they reach radius << 8.
      int radius = (int)lockCache.ChangeAction;
      int radiusScaled = radius << 8;
      int offsetX = radius * captionSet >> 1;
      int offsetY = radius * lockCount >> 1;
      int span = (radius * captionSet + 255) >> 8;
      short[] weights = lockCache.DeletePlugin;

      do
      {
        activeHandler.SearchAssistant(ref x, ref y);
        // Moves the position back by half the kernel width so the footprint is centered on the
        // sample point.
        x += nextData - offsetX;
        y += urlAvailable - offsetY;

        color[0] = color[1] = color[2] = color[3] = 0x2000;

        int srcY = y >> 8;
        // The starting weight position follows the fraction: step 256 and fraction 64 give (191 *
        // 256) >> 8 = 191.
        int weightY = ((255 - (y & 255)) * pathInstance) >> 8;
        int weightSum = 0;
        int srcX = x >> 8;
        int weightX = ((255 - (x & 255)) * messageDisposed) >> 8;
        int startWeightX = weightX;
        index = GenerateBookmark(srcX, (windowHandle - srcY - 1));
        int curX = srcX;
        int curY = srcY;

        while (true)
        {
          int rowWeight = weights[weightY];
          weightX = startWeightX;
          while (true)
          {
            // Each weight is the row weight times the column weight, brought back down by 14 bits
            // with rounding.
            int weight = (rowWeight * weights[weightX] + (1 << 13)) >> parentUrl;
            color[0] += nextQuery[index * 4] * weight;
            color[1] += nextQuery[(index * 4) + 1] * weight;
            color[2] += nextQuery[(index * 4) + 2] * weight;
            color[3] += nextQuery[(index * 4) + 3] * weight;
            weightSum += weight;

            // Columns advance until the weight position reaches radiusScaled: start 191, step 256
            // and radius 2 (512) visit 191 and 447, which is two columns.
            weightX += messageDisposed;
            if (weightX >= radiusScaled)
            {
              break;
            }
            curX++;
            index = GenerateBookmark(curX, (windowHandle - curY - 1));
          }
          weightY += pathInstance;
          if (weightY >= radiusScaled)
          {
            break;
          }
          curX = srcX;
          curY++;
          index = GenerateBookmark(curX, (windowHandle - curY - 1));
        }

        // Dividing by the summed weights normalizes the kernel, so its weights need not add up to
        // a fixed total.
        color[0] /= weightSum;
        color[1] /= weightSum;
        color[2] /= weightSum;
        color[3] /= weightSum;


        // Weights are signed shorts, so sums can fall outside 0 to 255; each channel is clamped
        // into a byte.
        if (color[0] < 0)
        {
          color[0] = 0;
        }
        if (color[1] < 0)
        {
          color[1] = 0;
        }
        if (color[2] < 0)
        {
          color[2] = 0;
        }
        if (color[3] < 0)
        {
          color[3] = 0;
        }

        // Alpha is clamped before it is scaled by namesHeader, so the result stays within a byte.
        if (color[3] > 0xff)
        {
          color[3] = 0xff;
        }

        color[3] = ((color[3] * namesHeader + 255) >> 8);


        if (color[0] > 0xff)
        {
          color[0] = 0xff;
        }
        if (color[1] > 0xff)
        {
          color[1] = 0xff;
        }
        if (color[2] > 0xff)
        {
          color[2] = 0xff;
        }

        pixels[offset] = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

        offset++;
        activeHandler = NetworkToken.ProcessCommand(activeHandler);
        length--;

      } while (length > 0);
    }

    #endregion
  }
}
