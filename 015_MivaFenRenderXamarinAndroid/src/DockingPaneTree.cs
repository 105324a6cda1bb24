/*
 * Blends runs of pixels into a destination buffer with a per-channel formula that brightens the
 * destination by the source. A channel saturates to the combined alpha when the source is bright
 * enough, and otherwise the destination is divided by a shrinking factor. Each override of the
 * NodeEventArgs entry points walks count pixels and reads one mask byte per pixel. It scales the
 * source alpha by that mask and leaves a pixel untouched when the mask or the source alpha is
 * zero. The overloads differ only in buffer layout: packed ARGB ints, four-byte RGBA, three-byte
 * RGB treated as opaque, and one-byte gray treated as opaque. Each layout has a form taking a
 * per-pixel source buffer and a form repeating one packed color. ChangeAssistant is not
 * overridden, so calls to it reach the base body and throw NotSupportedException.
 */
namespace MivaFen.Render.Xamarin.Android
{
  /// <summary>
  /// Declares no fields, so every method works only on the arrays and values passed in.
  /// </summary>
  internal class DockingPaneTree : NodeEventArgs
  {
    public DockingPaneTree()
    {
    }


    /// <summary>
    /// Packed-int form: alpha sits in bits 24-31, red in 16-23, green in 8-15 and blue in 0-7.
    /// Source, destination and mask each advance one element per pixel from their own offsets, so
    /// the caller must supply count elements after each offset.
    /// </summary>
    internal override void HidePackage(
      int[] destination,
      int destinationOffset,
      int count,
      int[] source,
      int sourceOffset,
      byte[] mask,
      int maskOffset)
    {
      {
        byte dstAlpha;
        byte dstRed;
        byte dstGreen;
        byte dstBlue;
        byte srcAlpha;
        byte srcRed;
        byte srcGreen;
        byte srcBlue;
        for (int index = 0; index < count; ++index)
        {
          // A zero mask byte leaves the destination pixel exactly as it was, and its source value
          // is not even read.
          if ((int) mask[maskOffset + index] != 0)
          {
            srcAlpha = (byte) (source[sourceOffset + index] >> 24 & (int) byte.MaxValue);
            srcRed = (byte) (source[sourceOffset + index] >> 16 & (int) byte.MaxValue);
            srcGreen = (byte) (source[sourceOffset + index] >> 8 & (int) byte.MaxValue);
            srcBlue = (byte) (source[sourceOffset + index] & (int) byte.MaxValue);
            // A mask below 255 scales the alpha and rounds up: alpha 200 with mask 128 gives
            // (25600 + 255) >> 8 = 100. A full mask is skipped because the same formula would
            // return the alpha unchanged, e.g. (200 * 255 + 255) >> 8 = 200. With mask and alpha
            // both at least 1 the sum is at least 256, so a nonzero alpha never scales down to
            // zero.
            if ((int) mask[maskOffset + index] < (int) byte.MaxValue)
              srcAlpha = (byte) ((int) srcAlpha * (int) mask[maskOffset + index] + 255 >> 8);
            // This test therefore only skips pixels whose stored source alpha is zero. It also
            // keeps the division by srcAlpha in the channel formulas from dividing by zero.
            if ((int) srcAlpha != 0)
            {
              dstAlpha = (byte) (destination[destinationOffset + index] >> 24 & (int) byte.MaxValue);
              dstRed = (byte) (destination[destinationOffset + index] >> 16 & (int) byte.MaxValue);
              dstGreen = (byte) (destination[destinationOffset + index] >> 8 & (int) byte.MaxValue);
              dstBlue = (byte) (destination[destinationOffset + index] & (int) byte.MaxValue);
              // The complements weight the part of each layer's color that the other layer does
              // not cover.
              byte invDstAlpha = (byte) ((uint) byte.MaxValue - (uint) dstAlpha);
              byte invSrcAlpha = (byte) ((uint) byte.MaxValue - (uint) srcAlpha);
              // These cross products, Dc*Sa and Sc*Da, are summed and compared with Sa*Da to pick
              // a branch for each channel separately.
              int dstRedScaled = (int) dstRed * (int) srcAlpha;
              int dstGreenScaled = (int) dstGreen * (int) srcAlpha;
              int dstBlueScaled = (int) dstBlue * (int) srcAlpha;
              int srcRedScaled = (int) srcRed * (int) dstAlpha;
              int srcGreenScaled = (int) srcGreen * (int) dstAlpha;
              int srcBlueScaled = (int) srcBlue * (int) dstAlpha;
              int alphaProduct = (int) srcAlpha * (int) dstAlpha;
              // First branch, when Sc*Da + Dc*Sa >= Sa*Da: the overlap saturates to Sa*Da, the
              // uncovered parts Sc*(255-Da) + Dc*(255-Sa) are added, and the total is divided by
              // 256 with +255 rounding. For example, Sa=Da=255, Sc=200, Dc=100 gives 76500 >=
              // 65025 and (65025 + 255) >> 8 = 255. Otherwise Sa=Da=255, Sc=100, Dc=50 gives 255 -
              // 25600/255 = 155, then 12750/155 = 82, so 50 brightens to 82. The second branch is
              // reached only when Da > 0 and Sc < Sa, which keeps its divisor at 1 or more.
              byte red = (byte) (srcRedScaled + dstRedScaled >= alphaProduct ? alphaProduct + (int) srcRed * (int) invDstAlpha + (int) dstRed * (int) invSrcAlpha + 255 >> 8 : dstRedScaled / (255 - (((int) srcRed << 8) / (int) srcAlpha)) + ((int) srcRed * (int) invDstAlpha + (int) dstRed * (int) invSrcAlpha + 255 >> 8));
              // Green follows the same two branches as red, choosing its branch on its own values.
              byte green = (byte) (srcGreenScaled + dstGreenScaled >= alphaProduct ? alphaProduct + (int) srcGreen * (int) invDstAlpha + (int) dstGreen * (int) invSrcAlpha + 255 >> 8 : dstGreenScaled / (255 - (((int) srcGreen << 8) / (int) srcAlpha)) + ((int) srcGreen * (int) invDstAlpha + (int) dstGreen * (int) invSrcAlpha + 255 >> 8));
              // Blue likewise picks its branch independently, so one pixel can mix saturated and
              // divided channels.
              byte blue = (byte) (srcBlueScaled + dstBlueScaled >= alphaProduct ? alphaProduct + (int) srcBlue * (int) invDstAlpha + (int) dstBlue * (int) invSrcAlpha + 255 >> 8 : dstBlueScaled / (255 - (((int) srcBlue << 8) / (int) srcAlpha)) + ((int) srcBlue * (int) invDstAlpha + (int) dstBlue * (int) invSrcAlpha + 255 >> 8));
              // The result alpha is Sa + Da minus their product over 256, rounded up. Sa = Da =
              // 128 gives 128 + 128 - ((16384 + 255) >> 8) = 192, and Sa = 255 over Da = 0 gives
              // 255.
              dstAlpha = (byte) ((int) srcAlpha + (int) dstAlpha - ((int) srcAlpha * (int) dstAlpha + (int) byte.MaxValue >> 8));
              // Each field is 0 to 255 and occupies its own byte, so addition packs the same way a
              // bitwise or would. An alpha of 128 or more sets the sign bit of the int.
              destination[destinationOffset + index] = (dstAlpha << 24) + (red << 16) + (green << 8) + blue;
            }
          }
        }
      }
    }

    /// <summary>
    /// Works the same way as the packed-source form, but one packed ARGB color is used for every
    /// pixel, so only the mask varies along the run.
    /// </summary>
    internal override void HidePackage(
      int[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {
      {
        byte dstAlpha;
        byte dstRed;
        byte dstGreen;
        byte dstBlue;
        byte srcAlpha;
        byte srcRed;
        byte srcGreen;
        byte srcBlue;
        for (int index = 0; index < count; ++index)
        {
          if ((int) mask[maskOffset + index] != 0)
          {
            // The color is decoded inside the loop because the mask scaling below overwrites
            // srcAlpha, and each pixel must start again from the color's own alpha.
            srcAlpha = (byte) (color >> 24 & (int) byte.MaxValue);
            srcRed = (byte) (color >> 16 & (int) byte.MaxValue);
            srcGreen = (byte) (color >> 8 & (int) byte.MaxValue);
            srcBlue = (byte) (color & (int) byte.MaxValue);
            if ((int) mask[maskOffset + index] < (int) byte.MaxValue)
              srcAlpha = (byte) ((int) srcAlpha * (int) mask[maskOffset + index] + 255 >> 8);
            // Because the mask scaling cannot turn a nonzero alpha into zero, this skips every
            // pixel when the color's alpha is zero.
            if ((int) srcAlpha != 0)
            {
              dstAlpha = (byte) (destination[destinationOffset + index] >> 24 & (int) byte.MaxValue);
              dstRed = (byte) (destination[destinationOffset + index] >> 16 & (int) byte.MaxValue);
              dstGreen = (byte) (destination[destinationOffset + index] >> 8 & (int) byte.MaxValue);
              dstBlue = (byte) (destination[destinationOffset + index] & (int) byte.MaxValue);
              byte invDstAlpha = (byte) ((uint) byte.MaxValue - (uint) dstAlpha);
              byte invSrcAlpha = (byte) ((uint) byte.MaxValue - (uint) srcAlpha);
              int dstRedScaled = (int) dstRed * (int) srcAlpha;
              int dstGreenScaled = (int) dstGreen * (int) srcAlpha;
              int dstBlueScaled = (int) dstBlue * (int) srcAlpha;
              int srcRedScaled = (int) srcRed * (int) dstAlpha;
              int srcGreenScaled = (int) srcGreen * (int) dstAlpha;
              int srcBlueScaled = (int) srcBlue * (int) dstAlpha;
              int alphaProduct = (int) srcAlpha * (int) dstAlpha;
              // The channel branches are identical to the packed-source form, so a change to the
              // formula must be made in every overload.
              byte red = (byte) (srcRedScaled + dstRedScaled >= alphaProduct ? alphaProduct + (int) srcRed * (int) invDstAlpha + (int) dstRed * (int) invSrcAlpha + 255 >> 8 : dstRedScaled / (255 - (((int) srcRed << 8) / (int) srcAlpha)) + ((int) srcRed * (int) invDstAlpha + (int) dstRed * (int) invSrcAlpha + 255 >> 8));
              byte green = (byte) (srcGreenScaled + dstGreenScaled >= alphaProduct ? alphaProduct + (int) srcGreen * (int) invDstAlpha + (int) dstGreen * (int) invSrcAlpha + 255 >> 8 : dstGreenScaled / (255 - (((int) srcGreen << 8) / (int) srcAlpha)) + ((int) srcGreen * (int) invDstAlpha + (int) dstGreen * (int) invSrcAlpha + 255 >> 8));
              byte blue = (byte) (srcBlueScaled + dstBlueScaled >= alphaProduct ? alphaProduct + (int) srcBlue * (int) invDstAlpha + (int) dstBlue * (int) invSrcAlpha + 255 >> 8 : dstBlueScaled / (255 - (((int) srcBlue << 8) / (int) srcAlpha)) + ((int) srcBlue * (int) invDstAlpha + (int) dstBlue * (int) invSrcAlpha + 255 >> 8));
              dstAlpha = (byte) ((int) srcAlpha + (int) dstAlpha - ((int) srcAlpha * (int) dstAlpha + (int) byte.MaxValue >> 8));
              destination[destinationOffset + index] = (dstAlpha << 24) + (red << 16) + (green << 8) + blue;
            }
          }
        }
      }
    }

    /// <summary>
    /// Byte form: source and destination hold four bytes per pixel in red, green, blue, alpha
    /// order, so pixel i starts at offset + 4 * i. The mask still advances one byte per pixel, so
    /// the buffers need 4 * count and count bytes after their offsets.
    /// </summary>
    internal override void HidePackage(
      byte[] destination,
      int destinationOffset,
      int count,
      byte[] source,
      int sourceOffset,
      byte[] mask,
      int maskOffset)
    {
      {
        byte dstAlpha;
        byte dstRed;
        byte dstGreen;
        byte dstBlue;
        byte srcAlpha;
        byte srcRed;
        byte srcGreen;
        byte srcBlue;
        for (int index = 0; index < count; ++index)
        {
          if ((int) mask[maskOffset + index] != 0)
          {
            // Alpha is the fourth byte here, not the top byte as in the packed ints.
            srcRed = source[sourceOffset + 4 * index];
            srcGreen = source[sourceOffset + 4 * index + 1];
            srcBlue = source[sourceOffset + 4 * index + 2];
            srcAlpha = source[sourceOffset + 4 * index + 3];
            if ((int) mask[maskOffset + index] < (int) byte.MaxValue)
              srcAlpha = (byte) ((int) srcAlpha * (int) mask[maskOffset + index] + 255 >> 8);
            if ((int) srcAlpha != 0)
            {
              dstRed = destination[destinationOffset + 4 * index];
              dstGreen = destination[destinationOffset + 4 * index + 1];
              dstBlue = destination[destinationOffset + 4 * index + 2];
              dstAlpha = destination[destinationOffset + 4 * index + 3];
              byte invDstAlpha = (byte) ((uint) byte.MaxValue - (uint) dstAlpha);
              byte invSrcAlpha = (byte) ((uint) byte.MaxValue - (uint) srcAlpha);
              int dstRedScaled = (int) dstRed * (int) srcAlpha;
              int dstGreenScaled = (int) dstGreen * (int) srcAlpha;
              int dstBlueScaled = (int) dstBlue * (int) srcAlpha;
              int srcRedScaled = (int) srcRed * (int) dstAlpha;
              int srcGreenScaled = (int) srcGreen * (int) dstAlpha;
              int srcBlueScaled = (int) srcBlue * (int) dstAlpha;
              int alphaProduct = (int) srcAlpha * (int) dstAlpha;
              // The same two branches as the packed-int form, with the same guarantee that the
              // divisor stays at least 1.
              byte red = (byte) (srcRedScaled + dstRedScaled >= alphaProduct ? alphaProduct + (int) srcRed * (int) invDstAlpha + (int) dstRed * (int) invSrcAlpha + 255 >> 8 : dstRedScaled / (255 - (((int) srcRed << 8) / (int) srcAlpha)) + ((int) srcRed * (int) invDstAlpha + (int) dstRed * (int) invSrcAlpha + 255 >> 8));
              byte green = (byte) (srcGreenScaled + dstGreenScaled >= alphaProduct ? alphaProduct + (int) srcGreen * (int) invDstAlpha + (int) dstGreen * (int) invSrcAlpha + 255 >> 8 : dstGreenScaled / (255 - (((int) srcGreen << 8) / (int) srcAlpha)) + ((int) srcGreen * (int) invDstAlpha + (int) dstGreen * (int) invSrcAlpha + 255 >> 8));
              byte blue = (byte) (srcBlueScaled + dstBlueScaled >= alphaProduct ? alphaProduct + (int) srcBlue * (int) invDstAlpha + (int) dstBlue * (int) invSrcAlpha + 255 >> 8 : dstBlueScaled / (255 - (((int) srcBlue << 8) / (int) srcAlpha)) + ((int) srcBlue * (int) invDstAlpha + (int) dstBlue * (int) invSrcAlpha + 255 >> 8));
              // The union alpha is computed only after the three channels, which still need the
              // destination's original alpha.
              dstAlpha = (byte) ((int) srcAlpha + (int) dstAlpha - ((int) srcAlpha * (int) dstAlpha + (int) byte.MaxValue >> 8));
              // All four bytes, alpha included, are written back only after every read of this
              // pixel has finished.
              destination[destinationOffset + 4 * index] = red;
              destination[destinationOffset + 4 * index + 1] = green;
              destination[destinationOffset + 4 * index + 2] = blue;
              destination[destinationOffset + 4 * index + 3] = dstAlpha;
            }
          }
        }
      }
    }

    /// <summary>
    /// Constant color with a four-byte RGBA destination: the color argument keeps packed ARGB bit
    /// positions, so its alpha is read from bits 24-31 but written as the fourth byte.
    /// </summary>
    internal override void HidePackage(
      byte[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {
      {
        byte dstAlpha;
        byte dstRed;
        byte dstGreen;
        byte dstBlue;
        byte srcAlpha;
        byte srcRed;
        byte srcGreen;
        byte srcBlue;
        for (int index = 0; index < count; ++index)
        {
          if ((int) mask[maskOffset + index] != 0)
          {
            // Decoded per pixel because the mask scaling overwrites srcAlpha.
            srcAlpha = (byte) (color >> 24 & (int) byte.MaxValue);
            srcRed = (byte) (color >> 16 & (int) byte.MaxValue);
            srcGreen = (byte) (color >> 8 & (int) byte.MaxValue);
            srcBlue = (byte) (color & (int) byte.MaxValue);
            if ((int) mask[maskOffset + index] < (int) byte.MaxValue)
              srcAlpha = (byte) ((int) srcAlpha * (int) mask[maskOffset + index] + 255 >> 8);
            if ((int) srcAlpha != 0)
            {
              // Destination bytes are read in RGBA order, so byte 3 of each pixel supplies Da.
              dstRed = destination[destinationOffset + 4 * index];
              dstGreen = destination[destinationOffset + 4 * index + 1];
              dstBlue = destination[destinationOffset + 4 * index + 2];
              dstAlpha = destination[destinationOffset + 4 * index + 3];
              byte invDstAlpha = (byte) ((uint) byte.MaxValue - (uint) dstAlpha);
              byte invSrcAlpha = (byte) ((uint) byte.MaxValue - (uint) srcAlpha);
              int dstRedScaled = (int) dstRed * (int) srcAlpha;
              int dstGreenScaled = (int) dstGreen * (int) srcAlpha;
              int dstBlueScaled = (int) dstBlue * (int) srcAlpha;
              int srcRedScaled = (int) srcRed * (int) dstAlpha;
              int srcGreenScaled = (int) srcGreen * (int) dstAlpha;
              int srcBlueScaled = (int) srcBlue * (int) dstAlpha;
              int alphaProduct = (int) srcAlpha * (int) dstAlpha;
              byte red = (byte) (srcRedScaled + dstRedScaled >= alphaProduct ? alphaProduct + (int) srcRed * (int) invDstAlpha + (int) dstRed * (int) invSrcAlpha + 255 >> 8 : dstRedScaled / (255 - (((int) srcRed << 8) / (int) srcAlpha)) + ((int) srcRed * (int) invDstAlpha + (int) dstRed * (int) invSrcAlpha + 255 >> 8));
              byte green = (byte) (srcGreenScaled + dstGreenScaled >= alphaProduct ? alphaProduct + (int) srcGreen * (int) invDstAlpha + (int) dstGreen * (int) invSrcAlpha + 255 >> 8 : dstGreenScaled / (255 - (((int) srcGreen << 8) / (int) srcAlpha)) + ((int) srcGreen * (int) invDstAlpha + (int) dstGreen * (int) invSrcAlpha + 255 >> 8));
              byte blue = (byte) (srcBlueScaled + dstBlueScaled >= alphaProduct ? alphaProduct + (int) srcBlue * (int) invDstAlpha + (int) dstBlue * (int) invSrcAlpha + 255 >> 8 : dstBlueScaled / (255 - (((int) srcBlue << 8) / (int) srcAlpha)) + ((int) srcBlue * (int) invDstAlpha + (int) dstBlue * (int) invSrcAlpha + 255 >> 8));
              dstAlpha = (byte) ((int) srcAlpha + (int) dstAlpha - ((int) srcAlpha * (int) dstAlpha + (int) byte.MaxValue >> 8));
              destination[destinationOffset + 4 * index] = red;
              destination[destinationOffset + 4 * index + 1] = green;
              destination[destinationOffset + 4 * index + 2] = blue;
              destination[destinationOffset + 4 * index + 3] = dstAlpha;
            }
          }
        }
      }
    }

    /// <summary>
    /// Blends four-byte RGBA source pixels into a three-byte RGB destination with no alpha byte,
    /// where destination pixel i starts at destinationOffset + 3 * i. The destination is treated as
    /// fully opaque throughout.
    /// </summary>
    internal override void DisconnectPage(
      byte[] destination,
      int destinationOffset,
      int count,
      byte[] source,
      int sourceOffset,
      byte[] mask,
      int maskOffset)
    {
      // Fixed at 255 for the opaque destination: invDstAlpha becomes 0, so the Sc*(255-Da) term
      // drops out and Sa*Da equals Sa*255. No result alpha is computed or stored.
      byte dstAlpha = byte.MaxValue;
      byte srcAlpha;

      for (int index = 0; index < count; ++index)
      {
        if ((int) mask[maskOffset + index] != 0)
        {
          byte srcRed = source[sourceOffset + 4 * index];
          byte srcGreen = source[sourceOffset + 4 * index + 1];
          byte srcBlue = source[sourceOffset + 4 * index + 2];
          srcAlpha = source[sourceOffset + 4 * index + 3];
          if ((int) mask[maskOffset + index] < (int) byte.MaxValue)
            srcAlpha = (byte) ((int) srcAlpha * (int) mask[maskOffset + index] + 255 >> 8);
          // Skips pixels whose source alpha is zero, as in the four-byte forms.
          if ((int) srcAlpha != 0)
          {
            byte dstRed = destination[destinationOffset + 3 * index];
            byte dstGreen = destination[destinationOffset + 3 * index + 1];
            byte dstBlue = destination[destinationOffset + 3 * index + 2];
            byte invDstAlpha = (byte) ((uint) byte.MaxValue - (uint) dstAlpha);
            byte invSrcAlpha = (byte) ((uint) byte.MaxValue - (uint) srcAlpha);
            int dstRedScaled = (int) dstRed * (int) srcAlpha;
            int dstGreenScaled = (int) dstGreen * (int) srcAlpha;
            int dstBlueScaled = (int) dstBlue * (int) srcAlpha;
            int srcRedScaled = (int) srcRed * (int) dstAlpha;
            int srcGreenScaled = (int) srcGreen * (int) dstAlpha;
            int srcBlueScaled = (int) srcBlue * (int) dstAlpha;
            int alphaProduct = (int) srcAlpha * (int) dstAlpha;
            // With Da = 255 the first branch reduces to (255*Sa + Dc*(255-Sa) + 255) >> 8. When Sa
            // = 255 that is 65280 >> 8 = 255 whatever Dc is.
            byte red = (byte) (srcRedScaled + dstRedScaled >= alphaProduct ? alphaProduct + (int) srcRed * (int) invDstAlpha + (int) dstRed * (int) invSrcAlpha + 255 >> 8 : dstRedScaled / (255 - (((int) srcRed << 8) / (int) srcAlpha)) + ((int) srcRed * (int) invDstAlpha + (int) dstRed * (int) invSrcAlpha + 255 >> 8));
            byte green = (byte) (srcGreenScaled + dstGreenScaled >= alphaProduct ? alphaProduct + (int) srcGreen * (int) invDstAlpha + (int) dstGreen * (int) invSrcAlpha + 255 >> 8 : dstGreenScaled / (255 - (((int) srcGreen << 8) / (int) srcAlpha)) + ((int) srcGreen * (int) invDstAlpha + (int) dstGreen * (int) invSrcAlpha + 255 >> 8));
            byte blue = (byte) (srcBlueScaled + dstBlueScaled >= alphaProduct ? alphaProduct + (int) srcBlue * (int) invDstAlpha + (int) dstBlue * (int) invSrcAlpha + 255 >> 8 : dstBlueScaled / (255 - (((int) srcBlue << 8) / (int) srcAlpha)) + ((int) srcBlue * (int) invDstAlpha + (int) dstBlue * (int) invSrcAlpha + 255 >> 8));
            // Only three bytes are written per pixel; the source alpha affects the colors but is
            // never stored.
            destination[destinationOffset + 3 * index] = red;
            destination[destinationOffset + 3 * index + 1] = green;
            destination[destinationOffset + 3 * index + 2] = blue;
          }
        }
      }
    }

    /// <summary>
    /// Constant-color form of the RGB blend: color is read as packed ARGB and the destination stays
    /// three bytes per pixel.
    /// </summary>
    internal override void DisconnectPage(
      byte[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {
      // Opaque destination, as in the buffer form above.
      byte dstAlpha = byte.MaxValue;

      for (int index = 0; index < count; ++index)
      {
        if ((int) mask[maskOffset + index] != 0)
        {
          // Read again per pixel because srcAlpha is overwritten by the mask scaling.
          byte srcAlpha = (byte) (color >> 24 & (int) byte.MaxValue);
          byte srcRed = (byte) (color >> 16 & (int) byte.MaxValue);
          byte srcGreen = (byte) (color >> 8 & (int) byte.MaxValue);
          byte srcBlue = (byte) (color & (int) byte.MaxValue);
          if ((int) mask[maskOffset + index] < (int) byte.MaxValue)
            srcAlpha = (byte) ((int) srcAlpha * (int) mask[maskOffset + index] + 255 >> 8);
          if ((int) srcAlpha != 0)
          {
            byte dstRed = destination[destinationOffset + 3 * index];
            byte dstGreen = destination[destinationOffset + 3 * index + 1];
            byte dstBlue = destination[destinationOffset + 3 * index + 2];
            byte invDstAlpha = (byte) ((uint) byte.MaxValue - (uint) dstAlpha);
            byte invSrcAlpha = (byte) ((uint) byte.MaxValue - (uint) srcAlpha);
            int dstRedScaled = (int) dstRed * (int) srcAlpha;
            int dstGreenScaled = (int) dstGreen * (int) srcAlpha;
            int dstBlueScaled = (int) dstBlue * (int) srcAlpha;
            int srcRedScaled = (int) srcRed * (int) dstAlpha;
            int srcGreenScaled = (int) srcGreen * (int) dstAlpha;
            int srcBlueScaled = (int) srcBlue * (int) dstAlpha;
            int alphaProduct = (int) srcAlpha * (int) dstAlpha;
            byte red = (byte) (srcRedScaled + dstRedScaled >= alphaProduct ? alphaProduct + (int) srcRed * (int) invDstAlpha + (int) dstRed * (int) invSrcAlpha + 255 >> 8 : dstRedScaled / (255 - (((int) srcRed << 8) / (int) srcAlpha)) + ((int) srcRed * (int) invDstAlpha + (int) dstRed * (int) invSrcAlpha + 255 >> 8));
            byte green = (byte) (srcGreenScaled + dstGreenScaled >= alphaProduct ? alphaProduct + (int) srcGreen * (int) invDstAlpha + (int) dstGreen * (int) invSrcAlpha + 255 >> 8 : dstGreenScaled / (255 - (((int) srcGreen << 8) / (int) srcAlpha)) + ((int) srcGreen * (int) invDstAlpha + (int) dstGreen * (int) invSrcAlpha + 255 >> 8));
            byte blue = (byte) (srcBlueScaled + dstBlueScaled >= alphaProduct ? alphaProduct + (int) srcBlue * (int) invDstAlpha + (int) dstBlue * (int) invSrcAlpha + 255 >> 8 : dstBlueScaled / (255 - (((int) srcBlue << 8) / (int) srcAlpha)) + ((int) srcBlue * (int) invDstAlpha + (int) dstBlue * (int) invSrcAlpha + 255 >> 8));
            destination[destinationOffset + 3 * index] = red;
            destination[destinationOffset + 3 * index + 1] = green;
            destination[destinationOffset + 3 * index + 2] = blue;
          }
        }
      }
    }

    /// <summary>
    /// Gray form: the source holds two bytes per pixel, gray then alpha, while the destination
    /// holds one opaque gray byte per pixel. The two buffers therefore advance at different strides
    /// from their offsets.
    /// </summary>
    internal override void CopyClient(
      byte[] destination,
      int destinationOffset,
      int count,
      byte[] source,
      int sourceOffset,
      byte[] mask,
      int maskOffset)
    {
      // Opaque destination, so the uncovered-source term Sc*(255-Da) vanishes and only the source
      // alpha decides how much of the destination remains.
      byte dstAlpha = byte.MaxValue;

      for (int index = 0; index < count; ++index)
      {
        if ((int) mask[maskOffset + index] != 0)
        {
          byte srcGray = source[sourceOffset + 2 * index];
          byte srcAlpha = source[sourceOffset + 2 * index + 1];
          if ((int) mask[maskOffset + index] < (int) byte.MaxValue)
            srcAlpha = (byte) ((int) srcAlpha * (int) mask[maskOffset + index] + 255 >> 8);
          if ((int) srcAlpha != 0)
          {
            byte dstGray = destination[destinationOffset + index];
            byte invDstAlpha = (byte) ((uint) byte.MaxValue - (uint) dstAlpha);
            byte invSrcAlpha = (byte) ((uint) byte.MaxValue - (uint) srcAlpha);
            int dstGrayScaled = (int) dstGray * (int) srcAlpha;
            int srcGrayScaled = (int) srcGray * (int) dstAlpha;
            int alphaProduct = (int) srcAlpha * (int) dstAlpha;
            // Applies the same two-branch formula as the color overloads to the single gray
            // channel.
            byte gray = (byte) (srcGrayScaled + dstGrayScaled >= alphaProduct ? alphaProduct + (int) srcGray * (int) invDstAlpha + (int) dstGray * (int) invSrcAlpha + 255 >> 8 : dstGrayScaled / (255 - (((int) srcGray << 8) / (int) srcAlpha)) + ((int) srcGray * (int) invDstAlpha + (int) dstGray * (int) invSrcAlpha + 255 >> 8));
            destination[destinationOffset + index] = gray;
          }
        }
      }
    }

    /// <summary>
    /// Constant-gray form: color packs only two bytes, alpha in bits 8-15 and gray in bits 0-7.
    /// This differs from the ARGB layout of the other constant-color overloads.
    /// </summary>
    internal override void CopyClient(
      byte[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {
      byte dstAlpha = byte.MaxValue;
      byte srcGray;

      for (int index = 0; index < count; ++index)
      {
        if ((int) mask[maskOffset + index] != 0)
        {
          // Re-read per pixel because the mask scaling below overwrites srcAlpha.
          byte srcAlpha = (byte) (color >> 8 & (int) byte.MaxValue);
          srcGray = (byte) (color & (int) byte.MaxValue);
          if ((int) mask[maskOffset + index] < (int) byte.MaxValue)
            srcAlpha = (byte) ((int) srcAlpha * (int) mask[maskOffset + index] + 255 >> 8);
          if ((int) srcAlpha != 0)
          {
            byte dstGray = destination[destinationOffset + index];
            byte invDstAlpha = (byte) ((uint) byte.MaxValue - (uint) dstAlpha);
            byte invSrcAlpha = (byte) ((uint) byte.MaxValue - (uint) srcAlpha);
            int dstGrayScaled = (int) dstGray * (int) srcAlpha;
            int srcGrayScaled = (int) srcGray * (int) dstAlpha;
            int alphaProduct = (int) srcAlpha * (int) dstAlpha;
            byte gray = (byte) (srcGrayScaled + dstGrayScaled >= alphaProduct ? alphaProduct + (int) srcGray * (int) invDstAlpha + (int) dstGray * (int) invSrcAlpha + 255 >> 8 : dstGrayScaled / (255 - (((int) srcGray << 8) / (int) srcAlpha)) + ((int) srcGray * (int) invDstAlpha + (int) dstGray * (int) invSrcAlpha + 255 >> 8));
            destination[destinationOffset + index] = gray;
          }
        }
      }
    }
  }
}
