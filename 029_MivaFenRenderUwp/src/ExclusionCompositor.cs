/*
 * Blends a run of source pixels, or one solid color, into a destination in place under an 8-bit
 * coverage mask, using an exclusion formula whose color result is close to s + d − 2·s·d/255 per
 * channel. Each overload skips pixels with mask 0, scales all four source channels by partial
 * coverage, and skips pixels whose scaled alpha is 0. It then computes the three color channels
 * and merges the alphas. The overloads differ only in layout: packed 32-bit ints or 4-byte RGBA
 * arrays, each with either a source array or a single packed color.
 */
using MivaFen.Drawing;

namespace MivaFen.Render.Uwp
{
  internal class ExclusionCompositor : OutlineManager
  {
    public ExclusionCompositor()
    {
    }

    /// <summary>
    /// Packed-int layout: alpha in bits 24–31, then red, green and blue. Source, destination and
    /// mask are each indexed from their own offset by i, so all three must hold count entries past
    /// those offsets.
    /// </summary>
    internal override void ProcessPartition(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          var sourceAlpha = (byte)(source[sourceOffset + i] >> 24 & 255);
          var sourceRed = (byte)(source[sourceOffset + i] >> 16 & 255);
          var sourceGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
          var sourceBlue = (byte)(source[sourceOffset + i] & 255);
          // All four source channels are scaled by coverage here, not only alpha, using (x·m +
          // 255) >> 8 as a quick x·m/255. For example, red 200 under mask 64 gives (12800 + 255)
          // >> 8 = 50.
          if (mask[maskOffset + i] < 255)
          {
            sourceRed = (byte)(((int)sourceRed * (int)mask[maskOffset + i] + 255) >> 8);
            sourceGreen = (byte)(((int)sourceGreen * (int)mask[maskOffset + i] + 255) >> 8);
            sourceBlue = (byte)(((int)sourceBlue * (int)mask[maskOffset + i] + 255) >> 8);
            sourceAlpha = (byte)(((int)sourceAlpha * (int)mask[maskOffset + i] + 255) >> 8);
          }
          // Scaled alpha is 0 only when the source alpha was 0, since a nonzero product plus 255
          // reaches 256; such pixels keep their old value.
          if (sourceAlpha != 0)
          {
            var destinationAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
            var destinationRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
            var destinationGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
            var destinationBlue = (byte)(destination[destinationOffset + i] & 255);
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            // The whole sum is taken before the shift, because + binds tighter than >>. The alpha
            // terms cancel: sR·dA + sR·(255 − dA) is 255·sR, and likewise for the destination,
            // leaving 255·sR + 255·dR − 2·sR·dR + 255. That core lies between 0 and 65025 for byte
            // inputs, so the result fits a byte. Examples: 255 over 0 gives 65280 >> 8 = 255; 255
            // over 255 gives 255 >> 8 = 0; 128 over 128 gives (65280 − 32768 + 255) >> 8 = 127.
            destinationRed = (byte)((int)sourceRed * (int)destinationAlpha + (int)destinationRed * (int)sourceAlpha - 2 * (int)sourceRed * (int)destinationRed + (int)sourceRed * (int)inverseDestinationAlpha + (int)destinationRed * (int)inverseSourceAlpha + 255 >> 8);
            destinationGreen = (byte)((int)sourceGreen * (int)destinationAlpha + (int)destinationGreen * (int)sourceAlpha - 2 * (int)sourceGreen * (int)destinationGreen + (int)sourceGreen * (int)inverseDestinationAlpha + (int)destinationGreen * (int)inverseSourceAlpha + 255 >> 8);
            destinationBlue = (byte)((int)sourceBlue * (int)destinationAlpha + (int)destinationBlue * (int)sourceAlpha - 2 * (int)sourceBlue * (int)destinationBlue + (int)sourceBlue * (int)inverseDestinationAlpha + (int)destinationBlue * (int)inverseSourceAlpha + 255 >> 8);
            // Alpha merges as sA + dA − sA·dA/255, rounded by +255 >> 8; for example, 128 with 128
            // gives 256 − 64 = 192.
            destinationAlpha = (byte)((int)sourceAlpha + (int)destinationAlpha - (((int)sourceAlpha * (int)destinationAlpha + 255) >> 8));
            // Alpha of 128 or more sets the sign bit, giving a negative int with the intended
            // bits. The fields do not overlap, so the additions act as a bitwise or.
            destination[destinationOffset + i] = ((int)destinationAlpha << 24) + ((int)destinationRed << 16) + ((int)destinationGreen << 8) + (int)destinationBlue;
          }
        }
      }
    }

    /// <summary>
    /// Solid color, packed like the pixels. All four channels are taken out inside the loop because
    /// coverage scaling overwrites them for each pixel.
    /// </summary>
    internal override void ProcessPartition(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          var sourceAlpha = (byte)(color >> 24 & 255);
          var sourceRed = (byte)(color >> 16 & 255);
          var sourceGreen = (byte)(color >> 8 & 255);
          var sourceBlue = (byte)(color & 255);
          if (mask[maskOffset + i] < 255)
          {
            sourceRed = (byte)(((int)sourceRed * (int)mask[maskOffset + i] + 255) >> 8);
            sourceGreen = (byte)(((int)sourceGreen * (int)mask[maskOffset + i] + 255) >> 8);
            sourceBlue = (byte)(((int)sourceBlue * (int)mask[maskOffset + i] + 255) >> 8);
            sourceAlpha = (byte)(((int)sourceAlpha * (int)mask[maskOffset + i] + 255) >> 8);
          }
          if (sourceAlpha != 0)
          {
            var destinationAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
            var destinationRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
            var destinationGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
            var destinationBlue = (byte)(destination[destinationOffset + i] & 255);
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            destinationRed = (byte)((int)sourceRed * (int)destinationAlpha + (int)destinationRed * (int)sourceAlpha - 2 * (int)sourceRed * (int)destinationRed + (int)sourceRed * (int)inverseDestinationAlpha + (int)destinationRed * (int)inverseSourceAlpha + 255 >> 8);
            destinationGreen = (byte)((int)sourceGreen * (int)destinationAlpha + (int)destinationGreen * (int)sourceAlpha - 2 * (int)sourceGreen * (int)destinationGreen + (int)sourceGreen * (int)inverseDestinationAlpha + (int)destinationGreen * (int)inverseSourceAlpha + 255 >> 8);
            destinationBlue = (byte)((int)sourceBlue * (int)destinationAlpha + (int)destinationBlue * (int)sourceAlpha - 2 * (int)sourceBlue * (int)destinationBlue + (int)sourceBlue * (int)inverseDestinationAlpha + (int)destinationBlue * (int)inverseSourceAlpha + 255 >> 8);
            destinationAlpha = (byte)((int)sourceAlpha + (int)destinationAlpha - (((int)sourceAlpha * (int)destinationAlpha + 255) >> 8));
            destination[destinationOffset + i] = ((int)destinationAlpha << 24) + ((int)destinationRed << 16) + ((int)destinationGreen << 8) + (int)destinationBlue;
          }
        }
      }
    }

    /// <summary>
    /// RGBA byte layout for both arrays: red, green, blue, alpha, so pixel i starts at offset +
    /// 4·i, while the mask stays at one byte per pixel.
    /// </summary>
    internal override void ProcessPartition(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          var sourceRed = source[sourceOffset + 4 * i];
          var sourceGreen = source[sourceOffset + 4 * i + 1];
          var sourceBlue = source[sourceOffset + 4 * i + 2];
          var sourceAlpha = source[sourceOffset + 4 * i + 3];
          if (mask[maskOffset + i] < 255)
          {
            sourceRed = (byte)(((int)sourceRed * (int)mask[maskOffset + i] + 255) >> 8);
            sourceGreen = (byte)(((int)sourceGreen * (int)mask[maskOffset + i] + 255) >> 8);
            sourceBlue = (byte)(((int)sourceBlue * (int)mask[maskOffset + i] + 255) >> 8);
            sourceAlpha = (byte)(((int)sourceAlpha * (int)mask[maskOffset + i] + 255) >> 8);
          }
          if (sourceAlpha != 0)
          {
            var destinationRed = destination[destinationOffset + 4 * i];
            var destinationGreen = destination[destinationOffset + 4 * i + 1];
            var destinationBlue = destination[destinationOffset + 4 * i + 2];
            var destinationAlpha = destination[destinationOffset + 4 * i + 3];
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            destinationRed = (byte)((int)sourceRed * (int)destinationAlpha + (int)destinationRed * (int)sourceAlpha - 2 * (int)sourceRed * (int)destinationRed + (int)sourceRed * (int)inverseDestinationAlpha + (int)destinationRed * (int)inverseSourceAlpha + 255 >> 8);
            destinationGreen = (byte)((int)sourceGreen * (int)destinationAlpha + (int)destinationGreen * (int)sourceAlpha - 2 * (int)sourceGreen * (int)destinationGreen + (int)sourceGreen * (int)inverseDestinationAlpha + (int)destinationGreen * (int)inverseSourceAlpha + 255 >> 8);
            destinationBlue = (byte)((int)sourceBlue * (int)destinationAlpha + (int)destinationBlue * (int)sourceAlpha - 2 * (int)sourceBlue * (int)destinationBlue + (int)sourceBlue * (int)inverseDestinationAlpha + (int)destinationBlue * (int)inverseSourceAlpha + 255 >> 8);
            destinationAlpha = (byte)((int)sourceAlpha + (int)destinationAlpha - (((int)sourceAlpha * (int)destinationAlpha + 255) >> 8));
            destination[destinationOffset + 4 * i] = destinationRed;
            destination[destinationOffset + 4 * i + 1] = destinationGreen;
            destination[destinationOffset + 4 * i + 2] = destinationBlue;
            destination[destinationOffset + 4 * i + 3] = destinationAlpha;
          }
        }
      }
    }

    /// <summary>
    /// The color is read as packed alpha-red-green-blue but blended into RGBA byte pixels, so
    /// results are written in red, green, blue, alpha byte order.
    /// </summary>
    internal override void ProcessPartition(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          var sourceAlpha = (byte)(color >> 24 & 255);
          var sourceRed = (byte)(color >> 16 & 255);
          var sourceGreen = (byte)(color >> 8 & 255);
          var sourceBlue = (byte)(color & 255);
          if (mask[maskOffset + i] < 255)
          {
            sourceRed = (byte)(((int)sourceRed * (int)mask[maskOffset + i] + 255) >> 8);
            sourceGreen = (byte)(((int)sourceGreen * (int)mask[maskOffset + i] + 255) >> 8);
            sourceBlue = (byte)(((int)sourceBlue * (int)mask[maskOffset + i] + 255) >> 8);
            sourceAlpha = (byte)(((int)sourceAlpha * (int)mask[maskOffset + i] + 255) >> 8);
          }
          if (sourceAlpha != 0)
          {
            var destinationRed = destination[destinationOffset + 4 * i];
            var destinationGreen = destination[destinationOffset + 4 * i + 1];
            var destinationBlue = destination[destinationOffset + 4 * i + 2];
            var destinationAlpha = destination[destinationOffset + 4 * i + 3];
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            destinationRed = (byte)((int)sourceRed * (int)destinationAlpha + (int)destinationRed * (int)sourceAlpha - 2 * (int)sourceRed * (int)destinationRed + (int)sourceRed * (int)inverseDestinationAlpha + (int)destinationRed * (int)inverseSourceAlpha + 255 >> 8);
            destinationGreen = (byte)((int)sourceGreen * (int)destinationAlpha + (int)destinationGreen * (int)sourceAlpha - 2 * (int)sourceGreen * (int)destinationGreen + (int)sourceGreen * (int)inverseDestinationAlpha + (int)destinationGreen * (int)inverseSourceAlpha + 255 >> 8);
            destinationBlue = (byte)((int)sourceBlue * (int)destinationAlpha + (int)destinationBlue * (int)sourceAlpha - 2 * (int)sourceBlue * (int)destinationBlue + (int)sourceBlue * (int)inverseDestinationAlpha + (int)destinationBlue * (int)inverseSourceAlpha + 255 >> 8);
            destinationAlpha = (byte)((int)sourceAlpha + (int)destinationAlpha - (((int)sourceAlpha * (int)destinationAlpha + 255) >> 8));
            destination[destinationOffset + 4 * i] = destinationRed;
            destination[destinationOffset + 4 * i + 1] = destinationGreen;
            destination[destinationOffset + 4 * i + 2] = destinationBlue;
            destination[destinationOffset + 4 * i + 3] = destinationAlpha;
          }
        }
      }
    }
  }
}
