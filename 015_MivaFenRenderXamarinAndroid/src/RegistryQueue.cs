/*
 * Composites runs of pixels by alpha blending in double precision. Each destination channel
 * becomes dst * (1 - w) + src * w, where w is the source alpha times the mask byte as a 0..1
 * fraction. When the destination has its own alpha below 255, the union alpha Da + w - Da*w is
 * stored and w is divided by it, which gives the straight-alpha result (Cs*w + Cd*Da*(1 - w)) /
 * union. All ten NodeEventArgs entry points are overridden, covering packed ARGB ints and RGBA,
 * RGB, gray and gray-plus-alpha byte layouts. Results are truncated, not rounded, when cast back
 * to bytes.
 */
namespace MivaFen.Render.Xamarin.Android
{
  /// <summary>
  /// Holds no fields; every method reads only its arguments.
  /// </summary>
  internal class RegistryQueue : NodeEventArgs
  {
    public RegistryQueue()
    {
    }


    /// <summary>
    /// Packed ARGB form, with the same bit positions as DockingPaneTree. Unlike the byte overloads,
    /// this form does not test the mask first: a zero mask yields (0 + 255) &gt;&gt; 8 = 0, which
    /// the alpha test then skips.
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
        double weight;
        double outAlpha;
        double dstWeight;

        for (int index = 0; index < count; ++index)
        {
          // Multiplies source alpha by the mask with +255 rounding: 255 with mask 255 gives 65280
          // >> 8 = 255, and mask 254 gives 254.
          srcAlpha = (byte)((source[sourceOffset + index] >> 24 & (int)byte.MaxValue) * mask[maskOffset + index] + 255 >> 8);
          if ((int)srcAlpha != 0)
          {
            // Reaching 255 requires both the source alpha and the mask to be 255. That pixel
            // copies the source int whole and skips the floating-point blend.
            if ((int)srcAlpha == (int)byte.MaxValue)
            {
              destination[destinationOffset + index] = source[sourceOffset + index];
            }
            else
            {
              srcRed = (byte)(source[sourceOffset + index] >> 16 & (int)byte.MaxValue);
              srcGreen = (byte)(source[sourceOffset + index] >> 8 & (int)byte.MaxValue);
              srcBlue = (byte)(source[sourceOffset + index] & (int)byte.MaxValue);
              dstAlpha = (byte)(destination[destinationOffset + index] >> 24 & (int)byte.MaxValue);
              dstRed = (byte)(destination[destinationOffset + index] >> 16 & (int)byte.MaxValue);
              dstGreen = (byte)(destination[destinationOffset + index] >> 8 & (int)byte.MaxValue);
              dstBlue = (byte)(destination[destinationOffset + index] & (int)byte.MaxValue);
              // The scaled alpha as a fraction, e.g. 128 becomes 0.50196.
              weight = (double)srcAlpha / (double)byte.MaxValue;
              // An opaque destination keeps alpha 255 and uses the weight as it is. Otherwise,
              // with Da = 0 and Sa = 128, outAlpha equals w, the stored alpha is 128, and w /
              // outAlpha = 1, so the pixel takes the source color exactly. outAlpha is never below
              // w, and w is above zero here, so the division cannot divide by zero.
              if ((int)dstAlpha != (int)byte.MaxValue)
              {
                dstWeight = (double)dstAlpha / (double)byte.MaxValue;
                outAlpha = dstWeight + weight - dstWeight * weight;
                // The cast truncates: Sa = Da = 128 gives outAlpha 0.75196, times 255 = 191.75,
                // stored as 191.
                dstAlpha = (byte)(outAlpha * (double)byte.MaxValue);
                weight /= outAlpha;
              }
              // w never exceeds 1 after the division, so each channel is a convex mix of two byte
              // values and stays within 0..255 before truncation.
              double inverse = 1.0 - weight;
              byte blue = (byte)((double)dstBlue * inverse + (double)srcBlue * weight);
              byte green = (byte)((double)dstGreen * inverse + (double)srcGreen * weight);
              byte red = (byte)((double)dstRed * inverse + (double)srcRed * weight);
              // The result is packed in the same ARGB order it was read.
              destination[destinationOffset + index] = (dstAlpha << 24) + (red << 16) + (green << 8) + blue;
            }
          }
        }
      }
    }

    /// <summary>
    /// Constant-color form: the color's channels and alpha are decoded once before the loop because
    /// nothing in the loop changes them. Only the mask-scaled alpha varies per pixel.
    /// </summary>
    internal override void HidePackage(
      int[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {
      byte dstAlpha;
      byte dstRed;
      byte dstGreen;
      byte dstBlue;

      byte colorAlpha = (byte) (color >> 24 & (int) byte.MaxValue);
      byte srcAlpha;
      byte srcRed = (byte) (color >> 16 & (int) byte.MaxValue);
      byte srcGreen = (byte) (color >> 8 & (int) byte.MaxValue);
      byte srcBlue = (byte) (color & (int) byte.MaxValue);

      {
        double weight;
        double outAlpha;
        double dstWeight;

        for (int index = 0; index < count; ++index)
        {
          // A zero mask or a zero color alpha gives 0 here, so no separate mask test is needed.
          srcAlpha = (byte) ((int) colorAlpha * (int) mask[maskOffset + index] + 255 >> 8);
          if ((int) srcAlpha != 0)
          {
            // Full coverage stores color unchanged, alpha byte included.
            if ((int) srcAlpha == (int) byte.MaxValue)
              destination[destinationOffset + index] = color;
            else
            {
              dstAlpha = (byte) (destination[destinationOffset + index] >> 24 & (int) byte.MaxValue);
              dstRed = (byte) (destination[destinationOffset + index] >> 16 & (int) byte.MaxValue);
              dstGreen = (byte) (destination[destinationOffset + index] >> 8 & (int) byte.MaxValue);
              dstBlue = (byte) (destination[destinationOffset + index] & (int) byte.MaxValue);
              weight = (double) srcAlpha / (double) byte.MaxValue;
              // Same union alpha and weight division as the packed-source form.
              if ((int) dstAlpha != (int) byte.MaxValue)
              {
                dstWeight = (double) dstAlpha / (double) byte.MaxValue;
                outAlpha = dstWeight + weight - dstWeight * weight;
                dstAlpha = (byte) (outAlpha * (double) byte.MaxValue);
                weight /= outAlpha;
              }
              double inverse = 1.0 - weight;
              byte blue = (byte) ((double) dstBlue * inverse + (double) srcBlue * weight);
              byte green = (byte) ((double) dstGreen * inverse + (double) srcGreen * weight);
              byte red = (byte) ((double) dstRed * inverse + (double) srcRed * weight);
              destination[destinationOffset + index] = (dstAlpha << 24) + (red << 16) + (green << 8) + blue;
            }
          }
        }
      }
    }

    /// <summary>
    /// RGBA byte form: source and destination are four bytes per pixel, red first and alpha last,
    /// with one mask byte per pixel.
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
        double weight;
        double outAlpha;
        double dstWeight;

        for (int index = 0; index < count; ++index)
        {
          // Mask and source alpha are tested separately, and the mask is folded into the weight as
          // a double. There is no opaque copy shortcut, so mask 255 with alpha 255 still blends,
          // giving w = 1 and the source color.
          if ((int) mask[maskOffset + index] != 0)
          {
            srcAlpha = source[sourceOffset + 4 * index + 3];
            if ((int) srcAlpha != 0)
            {
              srcRed = source[sourceOffset + 4 * index];
              srcGreen = source[sourceOffset + 4 * index + 1];
              srcBlue = source[sourceOffset + 4 * index + 2];
              dstRed = destination[destinationOffset + 4 * index];
              dstGreen = destination[destinationOffset + 4 * index + 1];
              dstBlue = destination[destinationOffset + 4 * index + 2];
              dstAlpha = destination[destinationOffset + 4 * index + 3];
              // Mask times alpha over 255 squared: mask 255 with alpha 128 gives 0.50196, and mask
              // 128 with alpha 128 gives about 0.2520.
              weight = (double) mask[maskOffset + index] * (double) srcAlpha / (double) byte.MaxValue / (double) byte.MaxValue;
              if ((int) dstAlpha != (int) byte.MaxValue)
              {
                dstWeight = (double) dstAlpha / (double) byte.MaxValue;
                outAlpha = dstWeight + weight - dstWeight * weight;
                dstAlpha = (byte) (outAlpha * (double) byte.MaxValue);
                weight /= outAlpha;
              }
              double inverse = 1.0 - weight;
              dstBlue = (byte) ((double) dstBlue * inverse + (double) srcBlue * weight);
              dstGreen = (byte) ((double) dstGreen * inverse + (double) srcGreen * weight);
              // The channels are overwritten in their local variables and then stored in RGBA
              // order.
              dstRed = (byte) ((double) dstRed * inverse + (double) srcRed * weight);
              destination[destinationOffset + 4 * index] = dstRed;
              destination[destinationOffset + 4 * index + 1] = dstGreen;
              destination[destinationOffset + 4 * index + 2] = dstBlue;
              destination[destinationOffset + 4 * index + 3] = dstAlpha;
            }
          }
        }
      }
    }

    /// <summary>
    /// Constant-color RGBA form: color is packed ARGB and is written out in RGBA byte order.
    /// </summary>
    internal override void HidePackage(
      byte[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {
      byte dstAlpha;

      byte srcRed = (byte) (color >> 16 & (int) byte.MaxValue);
      byte srcGreen = (byte) (color >> 8 & (int) byte.MaxValue);
      byte srcBlue = (byte) (color & (int) byte.MaxValue);

      {
        double weight;
        double outAlpha;
        double dstWeight;

        for (int index = 0; index < count; ++index)
        {
          if ((int) mask[maskOffset + index] != 0)
          {
            // Decoded per pixel; a zero color alpha leaves every pixel unchanged.
            byte colorAlpha = (byte) (color >> 24 & (int) byte.MaxValue);
            if ((int) colorAlpha != 0)
            {
              // Rounds the same way as the packed form, so 255 is reached only when the color
              // alpha and the mask are both 255.
              byte srcAlpha = (byte) ((int) colorAlpha * (int) mask[maskOffset + index] + 255 >> 8);
              // Full coverage writes the color's channels and an alpha of 255 directly.
              if ((int) srcAlpha == (int) byte.MaxValue)
              {
                destination[destinationOffset + 4 * index] = srcRed;
                destination[destinationOffset + 4 * index + 1] = srcGreen;
                destination[destinationOffset + 4 * index + 2] = srcBlue;
                destination[destinationOffset + 4 * index + 3] = srcAlpha;
              }
              else
              {
                byte dstRed = destination[destinationOffset + 4 * index];
                byte dstGreen = destination[destinationOffset + 4 * index + 1];
                byte dstBlue = destination[destinationOffset + 4 * index + 2];
                dstAlpha = destination[destinationOffset + 4 * index + 3];
                weight = (double) srcAlpha / (double) byte.MaxValue;
                // Same union alpha as the packed forms, applied to the byte destination's fourth
                // byte.
                if ((int) dstAlpha != (int) byte.MaxValue)
                {
                  dstWeight = (double) dstAlpha / (double) byte.MaxValue;
                  outAlpha = dstWeight + weight - dstWeight * weight;
                  dstAlpha = (byte) (outAlpha * (double) byte.MaxValue);
                  weight /= outAlpha;
                }
                double inverse = 1.0 - weight;
                byte blue = (byte) ((double) dstBlue * inverse + (double) srcBlue * weight);
                byte green = (byte) ((double) dstGreen * inverse + (double) srcGreen * weight);
                byte red = (byte) ((double) dstRed * inverse + (double) srcRed * weight);
                destination[destinationOffset + 4 * index] = red;
                destination[destinationOffset + 4 * index + 1] = green;
                destination[destinationOffset + 4 * index + 2] = blue;
                destination[destinationOffset + 4 * index + 3] = dstAlpha;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Gray source of two bytes per pixel, gray then alpha, blended into a one-byte gray
    /// destination with no alpha. This is a plain weighted mix with no union alpha.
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
      {
        byte dstGray;
        byte srcAlpha;
        byte srcGray;
        double weight;
        double inverse;

        for (int index = 0; index < count; ++index)
        {
          if ((int) mask[maskOffset + index] != 0)
          {
            srcAlpha = source[sourceOffset + 2 * index + 1];
            if ((int) srcAlpha != 0)
            {
              srcGray = source[sourceOffset + 2 * index];
              dstGray = destination[destinationOffset + index];
              // Example: mask 255, alpha 128, source gray 255 and destination 0 give w = 0.50196
              // and 128.0, stored as 128.
              weight = (double) mask[maskOffset + index] * (double) srcAlpha / (double) byte.MaxValue / (double) byte.MaxValue;
              inverse = 1.0 - weight;
              dstGray = (byte) ((double) dstGray * inverse + (double) srcGray * weight);
              destination[destinationOffset + index] = dstGray;
            }
          }
        }
      }
    }

    /// <summary>
    /// Constant-gray form: color holds alpha in bits 8-15 and gray in bits 0-7.
    /// </summary>
    internal override void CopyClient(
      byte[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {

      byte dstGray;

      byte srcAlpha = (byte) (color >> 8 & (int) byte.MaxValue);
      byte srcGray = (byte) (color & (int) byte.MaxValue);

      {
        double weight;
        double inverse;

        for (int index = 0; index < count; ++index)
        {
          // The combined test skips pixels with a zero mask, and skips every pixel when the
          // color's alpha is zero.
          if ((int) mask[maskOffset + index] != 0 && (int) srcAlpha != 0)
          {
            dstGray = destination[destinationOffset + index];
            weight = (double) mask[maskOffset + index] * (double) srcAlpha / (double) byte.MaxValue / (double) byte.MaxValue;
            inverse = 1.0 - weight;
            dstGray = (byte) ((double) dstGray * inverse + (double) srcGray * weight);
            destination[destinationOffset + index] = dstGray;
          }
        }
      }
    }

    /// <summary>
    /// Gray-plus-alpha blend where both buffers hold two bytes per pixel, gray then alpha, so the
    /// destination alpha takes part as in the ARGB forms.
    /// </summary>
    internal override void ChangeAssistant(
      byte[] destination,
      int destinationOffset,
      int count,
      byte[] source,
      int sourceOffset,
      byte[] mask,
      int maskOffset)
    {
      {
        byte dstGray;
        byte dstAlpha;
        byte srcAlpha;
        double weight;
        double outAlpha;
        double dstWeight;

        for (int index = 0; index < count; ++index)
        {
          if ((int) mask[maskOffset + index] != 0)
          {
            srcAlpha = source[sourceOffset + 2 * index + 1];
            if ((int) srcAlpha != 0)
            {
              byte srcGray = source[sourceOffset + 2 * index];
              dstGray = destination[destinationOffset + 2 * index];
              dstAlpha = destination[destinationOffset + 2 * index + 1];
              weight = (double) mask[maskOffset + index] * (double) srcAlpha / (double) byte.MaxValue / (double) byte.MaxValue;
              // Same union alpha and weight division as the color overloads, applied to the one
              // gray channel; an opaque destination keeps 255.
              if ((int) dstAlpha != (int) byte.MaxValue)
              {
                dstWeight = (double) dstAlpha / (double) byte.MaxValue;
                outAlpha = dstWeight + weight - dstWeight * weight;
                dstAlpha = (byte) (outAlpha * (double) byte.MaxValue);
                weight /= outAlpha;
              }
              double inverse = 1.0 - weight;
              byte gray = (byte) ((double) dstGray * inverse + (double) srcGray * weight);
              destination[destinationOffset + 2 * index] = gray;
              // The updated alpha is stored alongside the gray byte, so later blends onto this
              // pixel see the new coverage.
              destination[destinationOffset + 2 * index + 1] = dstAlpha;
            }
          }
        }
      }
    }

    /// <summary>
    /// Constant gray-plus-alpha form: color holds alpha in bits 8-15 and gray in bits 0-7, decoded
    /// once before the loop.
    /// </summary>
    internal override void ChangeAssistant(
      byte[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {
      byte dstGray;

      byte srcAlpha = (byte) (color >> 8 & (int) byte.MaxValue);
      byte srcGray = (byte) (color & (int) byte.MaxValue);

      {
        double weight;
        double outAlpha;
        double dstWeight;

        for (int index = 0; index < count; ++index)
        {
          if ((int) mask[maskOffset + index] != 0 && (int) srcAlpha != 0)
          {
            dstGray = destination[destinationOffset + 2 * index];
            byte dstAlpha = destination[destinationOffset + 2 * index + 1];
            weight = (double) mask[maskOffset + index] * (double) srcAlpha / (double) byte.MaxValue / (double) byte.MaxValue;
            // When the destination is not opaque, its alpha grows toward 255 and the weight is
            // divided by the union.
            if ((int) dstAlpha != (int) byte.MaxValue)
            {
              dstWeight = (double) dstAlpha / (double) byte.MaxValue;
              outAlpha = dstWeight + weight - dstWeight * weight;
              dstAlpha = (byte) (outAlpha * (double) byte.MaxValue);
              weight /= outAlpha;
            }
            double inverse = 1.0 - weight;
            byte gray = (byte) ((double) dstGray * inverse + (double) srcGray * weight);
            destination[destinationOffset + 2 * index] = gray;
            destination[destinationOffset + 2 * index + 1] = dstAlpha;
          }
        }
      }
    }

    /// <summary>
    /// RGBA source into a three-byte RGB destination with no alpha. The destination is treated as
    /// opaque, so no union alpha is computed and only three bytes are written.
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
      {
        byte dstRed;
        byte dstGreen;
        byte dstBlue;
        byte srcAlpha;
        double weight;
        double inverse;

        for (int index = 0; index < count; ++index)
        {
          if ((int) mask[maskOffset + index] != 0)
          {
            srcAlpha = source[sourceOffset + 4 * index + 3];
            if ((int) srcAlpha != 0)
            {
              byte srcRed = source[sourceOffset + 4 * index];
              byte srcGreen = source[sourceOffset + 4 * index + 1];
              byte srcBlue = source[sourceOffset + 4 * index + 2];
              dstRed = destination[destinationOffset + 3 * index];
              dstGreen = destination[destinationOffset + 3 * index + 1];
              dstBlue = destination[destinationOffset + 3 * index + 2];
              // The weight combines the mask and the source alpha as in the four-byte form.
              weight = (double) mask[maskOffset + index] * (double) srcAlpha / (double) byte.MaxValue / (double) byte.MaxValue;
              inverse = 1.0 - weight;
              dstBlue = (byte) ((double) dstBlue * inverse + (double) srcBlue * weight);
              dstGreen = (byte) ((double) dstGreen * inverse + (double) srcGreen * weight);
              dstRed = (byte) ((double) dstRed * inverse + (double) srcRed * weight);
              destination[destinationOffset + 3 * index] = dstRed;
              destination[destinationOffset + 3 * index + 1] = dstGreen;
              destination[destinationOffset + 3 * index + 2] = dstBlue;
            }
          }
        }
      }
    }

    /// <summary>
    /// Constant-color RGB form: color is packed ARGB, and its alpha is decoded once outside the
    /// loop, so a zero alpha changes nothing.
    /// </summary>
    internal override void DisconnectPage(
      byte[] destination,
      int destinationOffset,
      int count,
      int color,
      byte[] mask,
      int maskOffset)
    {
      byte srcAlpha = (byte) (color >> 24 & (int) byte.MaxValue);
      byte srcRed = (byte) (color >> 16 & (int) byte.MaxValue);
      byte srcGreen = (byte) (color >> 8 & (int) byte.MaxValue);
      byte srcBlue = (byte) (color & (int) byte.MaxValue);

      {
        double weight;
        double inverse;

        for (int index = 0; index < count; ++index)
        {
          if ((int) mask[maskOffset + index] != 0 && (int) srcAlpha != 0)
          {
            byte dstRed = destination[destinationOffset + 3 * index];
            byte dstGreen = destination[destinationOffset + 3 * index + 1];
            byte dstBlue = destination[destinationOffset + 3 * index + 2];
            // The weight depends on the mask only, since the color alpha is fixed for the whole
            // run.
            weight = (double) mask[maskOffset + index] * (double) srcAlpha / (double) byte.MaxValue / (double) byte.MaxValue;
            inverse = 1.0 - weight;
            dstBlue = (byte) ((double) dstBlue * inverse + (double) srcBlue * weight);
            dstGreen = (byte) ((double) dstGreen * inverse + (double) srcGreen * weight);
            dstRed = (byte) ((double) dstRed * inverse + (double) srcRed * weight);
            destination[destinationOffset + 3 * index] = dstRed;
            destination[destinationOffset + 3 * index + 1] = dstGreen;
            destination[destinationOffset + 3 * index + 2] = dstBlue;
          }
        }
      }
    }
  }
}
