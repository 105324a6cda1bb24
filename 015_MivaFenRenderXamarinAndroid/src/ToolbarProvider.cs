/*
 * Filters an image stored as three bytes per pixel, rows bottom-up, into opaque ARGB output with a
 * separable kernel walk. Footprint positions step through the weight table, each product of a row
 * weight and a column weight is applied to the three channels, and the sum is normalized and
 * clamped. Every source coordinate is clamped, so footprints that cross the image edge repeat the
 * border pixels.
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
  internal class ToolbarProvider : MenuItemQueue
  {
    #region Protected fields

    protected byte[] wrapperSet;
    protected int messageList;
    protected int windowHandle;
    /// <summary>
    /// Shift applied to each weight product; the 1 &lt;&lt; 13 added before it makes it round to
    /// nearest.
    /// </summary>
    protected int parentUrl = 14;

    #endregion

    #region Inernal methods

    internal ToolbarProvider(PdfVisualImage image, NetworkToken interpolator, ReferenceLoader filter, byte alpha) :
        base(image, interpolator, filter, alpha)
    {
      namesLength = 3;

      // simple images are stored in byte array
      messageList = image.Width;
      windowHandle = image.Height;
      wrapperSet = ((image.ImageStream as PdfImageStream)).Strips[0];
    }

    internal override void DeleteCommand(int[] pixels, int offset, int x, int y, int length)
    {
      activeHandler.UpdateFile(x + childManager, y + filterAvailable, length);
      int[] color = new int[3];
      int index = 0;
      int radius = (int)lockCache.ChangeAction;
      int radiusScaled = radius << 8;
      // Half the kernel width, subtracted from the position to center the footprint.
      int offsetX = radius * captionSet >> 1;
      int offsetY = radius * lockCount >> 1;
      int span = (radius * captionSet + 255) >> 8;
      short[] weights = lockCache.DeletePlugin;

      do
      {
        activeHandler.SearchAssistant(ref x, ref y);
        x += nextData - offsetX;
        y += urlAvailable - offsetY;

        color[0] = color[1] = color[2] = 0x2000;

        int srcY = y >> 8;
        int weightY = ((255 - (y & 255)) * pathInstance) >> 8;
        int weightSum = 0;
        int srcX = x >> 8;
        // Starting weight position from the fraction: step 256 and fraction 64 give (191 * 256) >>
        // 8 = 191.
        int weightX = ((255 - (x & 255)) * messageDisposed) >> 8;
        int startWeightX = weightX;

        int curX = srcX;
        int curY = srcY;

        int clampedX = curX;
        int clampedY = curY;

        while (true)
        {
          clampedY = curY;
          if (clampedY < 0)
          {
            clampedY = 0;
          }
          else if (clampedY >= windowHandle)
          {
            clampedY = windowHandle - 1;
          }
          int rowWeight = weights[weightY];
          weightX = startWeightX;

          while (true)
          {
            clampedX = curX;
            if (clampedX < 0)
            {
              clampedX = 0;
            }
            else if (clampedX >= messageList)
            {
              clampedX = messageList - 1;
            }
            // Byte offset of the pixel in the bottom-up rows: with width 4 and height 3, pixel (1,
            // 0) is at ((3 - 0 - 1) * 4 + 1) * 3 = 27.
            index = (((windowHandle - clampedY - 1) * messageList + clampedX) * namesLength);

            int weight = (rowWeight * weights[weightX] + (1 << 13)) >> parentUrl;
            color[0] += wrapperSet[index] * weight;
            color[1] += wrapperSet[index + 1] * weight;
            color[2] += wrapperSet[index + 2] * weight;
            weightSum += weight;


            weightX += messageDisposed;
            if (weightX >= radiusScaled)
            {
              break;
            }
            curX++;
          }
          weightY += pathInstance;
          if (weightY >= radiusScaled)
          {
            break;
          }
          curX = srcX;
          curY++;
        }

        // Dividing by the summed weights normalizes the kernel; signed weights can push a result
        // outside 0 to 255, hence the clamps.
        color[0] /= weightSum;
        color[1] /= weightSum;
        color[2] /= weightSum;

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

        // The source has no alpha channel, so alpha is 255 scaled by namesHeader.
        pixels[offset] = (((0xff * namesHeader + 255) >> 8) << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

        offset++;
        activeHandler = NetworkToken.ProcessCommand(activeHandler);
        length--;

      } while (length > 0);
    }

    #endregion
  }
}
