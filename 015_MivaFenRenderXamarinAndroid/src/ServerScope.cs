/*
 * Filters a 1-bit-per-pixel image, stored eight pixels per byte with the high bit first, into
 * opaque gray pixels. For each output pixel, DeleteCommand works out how many source columns and
 * rows the kernel footprint covers. CloseProcess then unpacks that window into sampleBuffer as
 * bytes of 0 or 1, repeating edge pixels, and the samples are weighted and normalized. The base
 * index lookup is not used on this path.
 */
using UARadialGradient = Android.Graphics.RadialGradient;
using UARadialGradientDrawable = Android.Graphics.Drawables.GradientDrawable;
using UAShader = Android.Graphics.Shader;
using UAColor = Android.Graphics.Color;
using UAShaderTileMode = Android.Graphics.Shader.TileMode;
using MivaFen.Content;


namespace MivaFen.Render.Xamarin.Android
{
  internal class ServerScope : PartitionContext
  {

    #region Private fields

    int bitMask,
        pixelsPerByte,
        stride;

    /// <summary>
    /// Scratch window reused for every output pixel; sampleWidth * sampleHeight must fit in its
    /// 65536 bytes.
    /// </summary>
    byte[] sampleBuffer;

    #endregion

    #region Inernal methods
    internal ServerScope(PdfVisualImage image, NetworkToken interpolator, ReferenceLoader filter, byte[] lookup, byte alpha) :
        base(image, interpolator, filter, lookup, alpha)
    {
      namesLength = 1;

      pixelsPerByte = 8;
      bitMask = 1;
      // Rows are rounded up to whole bytes, so width 10 gives 2 bytes per row.
      stride = (messageList + 7) / 8;
      sampleBuffer = new byte[65536];
    }

    internal override int GenerateBookmark(int column, int row)
    {
      return 0;
    }

    internal override void CloseProcess(int x, int y, int width, int height, byte[] buffer)
    {
      int column, row, byteIndex, bitIndex, shift;
      byte value = 0;
      {
        int end, rowStart;
        int line = 0;
        for (; line < height; line++)
        {
          // Rows outside the image are clamped to the first or last row.
          row = y + line;
          if (row < 0)
          {
            row = 0;
          }
          else if (row >= windowHandle)
          {
            row = windowHandle - 1;
          }
          rowStart = row * stride;

          // Columns left of the image repeat the bit of column 0; a byte shifted right by 7 is
          // already 0 or 1, so no mask is needed.
          int col = 0;
          column = x + col;
          if (column < 0)
          {
            /* left edge */
            column = 0;
            byteIndex = rowStart;
            shift = 7;
            value = (byte)((wrapperSet[byteIndex] >> shift));
            buffer[line * width + col] = value;
            col++;
            for (; x + col < 0; col++)
            {
              buffer[line * width + col] = value;
            }
          }
          // Reads the columns inside the image, stopping at the buffer width or the image's right
          // edge, whichever comes first.
          for (end = System.Math.Min(width, messageList - x - col); col < end; col++)
          {
            column = x + col;
            byteIndex = row * stride + column / pixelsPerByte;
            bitIndex = column % pixelsPerByte;
            shift = 7 - bitIndex;
            value = (byte)((wrapperSet[byteIndex] >> shift) & bitMask);
            buffer[line * width + col] = value;
          }
          // Columns past the right edge repeat the last value written.
          for (; col < width; col++)
          {
            // right edge
            buffer[line * width + col] = value;
          }
        }
      }

    }

    internal override void DeleteCommand(int[] pixels, int offset, int x, int y, int length)
    {
      activeHandler.UpdateFile(x + childManager, y + filterAvailable, length);
      int value = 0;
      int sample = 0;
      int radius = (int)lockCache.ChangeAction;
      int radiusScaled = radius << 8;
      int offsetX = radius * captionSet >> 1;
      int offsetY = radius * lockCount >> 1;
      int span = (radius * captionSet + 255) >> 8;
      short[] weights = lockCache.DeletePlugin;

      do
      {
        activeHandler.SearchAssistant(ref x, ref y);
        x += nextData - offsetX;
        y += urlAvailable - offsetY;

        value = 0x2000;

        int sampleWidth, sampleHeight, sampleX, sampleY;
        int srcY = y >> 8;
        int weightY = ((255 - (y & 255)) * pathInstance) >> 8;

        int weightSum = 0;
        int srcX = x >> 8;
        int weightX = ((255 - (x & 255)) * messageDisposed) >> 8;
        int startWeightX = weightX;
        int startX = srcX;
        int startY = srcY;

        // Counts the weight positions the inner loop will visit: radiusScaled 512, start 100 and
        // step 128 give (512 - 100 + 127) / 128 = 4, for 100, 228, 356 and 484.
        sampleWidth = (radiusScaled - weightX + messageDisposed - 1) / messageDisposed;
        sampleHeight = (radiusScaled - weightY + pathInstance - 1) / pathInstance;
        // Footprint rows srcY to srcY + sampleHeight - 1 map to stored rows windowHandle - srcY -
        // 1 down to windowHandle - srcY - sampleHeight, so the window starts at the lower of
        // these.
        CloseProcess(startX, windowHandle - startY - sampleHeight, sampleWidth, sampleHeight, sampleBuffer);

        sampleY = 0;
        while (true)
        {
          int rowWeight = weights[weightY];
          weightX = startWeightX;
          sampleX = 0;

          while (true)
          {
            // Each bit becomes 0 or 255 before weighting.
            sample = 255 * sampleBuffer[sampleY * sampleWidth + sampleX];
            int weight = (rowWeight * weights[weightX] + (1 << 13)) >> parentUrl;
            value += sample * weight;
            weightSum += weight;

            weightX += messageDisposed;
            if (weightX >= radiusScaled)
            {
              break;
            }
            sampleX++;
          }
          weightY += pathInstance;
          if (weightY >= radiusScaled)
          {
            break;
          }
          sampleY++;
        }

        value /= weightSum;
        if (value < 0)
        {
          value = 0;
        }
        else if (value > 255)
        {
          value = 255;
        }

        // The value goes into all three color bytes with full alpha; namesHeader is not applied
        // here.
        pixels[offset] = unchecked((int)0xff000000) | (value << 16) | (value << 8) | value;

        offset++;
        activeHandler = NetworkToken.ProcessCommand(activeHandler);
        length--;

      } while (length > 0);
    }

    #endregion
  }
}
