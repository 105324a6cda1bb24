/*
 * Blends source pixels into a destination in place with the exclusion formula, S·Da + D·Sa − 2·S·D
 * + S·(255 − Da) + D·(255 − Sa), all over 255. The alpha result is Sa + Da − Sa·Da/255. The
 * control flow matches the other per-pixel blend classes: each pixel is skipped on zero coverage,
 * its source is scaled by coverage, it is skipped again on zero scaled alpha, and the blended
 * value overwrites the destination. The two SplitReference pairs differ in destination layout
 * (packed ARGB ints versus four bytes with alpha last) and in whether the source is an array or
 * one packed color.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
  internal class SelectionManager : TemplateScope
  {
    /// <summary>
    /// Destination versionAvailable from generator, source handlerEnabled from urlInitialized and
    /// coverage colorDisposed from dataInitialized are stepped together one element per pixel. All
    /// three must hold parentCaption elements past their offsets.
    /// </summary>
    internal override void SplitReference(int[] versionAvailable, int generator, int parentCaption, int[] handlerEnabled, int urlInitialized, byte[] colorDisposed, int dataInitialized)
    {
      byte alpha1;
      byte red1;
      byte green1;
      byte blue1;
      byte alpha2;
      byte red2;
      byte green2;
      byte blue2;
      for (int index = 0; index < parentCaption; ++index)
      {
        if (colorDisposed[dataInitialized + index] != (byte) 0)
        {
          // Source pixels are ARGB ints with alpha in the top byte; masking after each shift keeps
          // only that field, even for negative ints.
          alpha2 = (byte) ((handlerEnabled[urlInitialized + index] >> 24) & (int) byte.MaxValue);
          red2 = (byte) ((handlerEnabled[urlInitialized + index] >> 16) & (int) byte.MaxValue);
          green2 = (byte) ((handlerEnabled[urlInitialized + index] >> 8) & (int) byte.MaxValue);
          blue2 = (byte) (handlerEnabled[urlInitialized + index] & (int) byte.MaxValue);
          // Coverage below 255 scales color and alpha alike, keeping the source premultiplied.
          // Coverage 255 skips the multiply entirely.
          if (colorDisposed[dataInitialized + index] < (byte) byte.MaxValue)
          {
            // (x·c + 255) >> 8 stands for x·c/255. For example, 255 at coverage 255 would give
            // (65025 + 255) >> 8 = 255, which is why the full-coverage case can be skipped without
            // changing the result.
            red2 = (byte) ((int) red2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
            green2 = (byte) ((int) green2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
            blue2 = (byte) ((int) blue2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
            alpha2 = (byte) ((int) alpha2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
          }
          // Zero alpha after scaling leaves the destination pixel as it was.
          if (alpha2 != (byte) 0)
          {
            alpha1 = (byte) ((versionAvailable[generator + index] >> 24) & (int) byte.MaxValue);
            red1 = (byte) ((versionAvailable[generator + index] >> 16) & (int) byte.MaxValue);
            green1 = (byte) ((versionAvailable[generator + index] >> 8) & (int) byte.MaxValue);
            blue1 = (byte) (versionAvailable[generator + index] & (int) byte.MaxValue);
            // num1 and num2 are the uncovered weights, 255 minus each alpha, used by the two tail
            // terms of the formula.
            byte num1 = (byte) ((int) byte.MaxValue - (int) alpha1);
            byte num2 = (byte) ((int) byte.MaxValue - (int) alpha2);
            // The alpha terms cancel algebraically, leaving (255·S + 255·D − 2·S·D + 255) >> 8.
            // Opaque 255 over 255 gives 0, 255 over 0 gives 255, and 128 over 128 gives (65280 −
            // 32768 + 255) >> 8 = 127. The largest sum is 65280, so the byte cast never wraps.
            red1 = (byte) ((int) red2 * (int) alpha1 + (int) red1 * (int) alpha2 - 2 * (int) red2 * (int) red1 + (int) red2 * (int) num1 + (int) red1 * (int) num2 + (int) byte.MaxValue >> 8);
            green1 = (byte) ((int) green2 * (int) alpha1 + (int) green1 * (int) alpha2 - 2 * (int) green2 * (int) green1 + (int) green2 * (int) num1 + (int) green1 * (int) num2 + (int) byte.MaxValue >> 8);
            blue1 = (byte) ((int) blue2 * (int) alpha1 + (int) blue1 * (int) alpha2 - 2 * (int) blue2 * (int) blue1 + (int) blue2 * (int) num1 + (int) blue1 * (int) num2 + (int) byte.MaxValue >> 8);
            // Alpha is replaced only after the three channels, since they still need the original
            // destination alpha held in alpha1.
            alpha1 = (byte) ((int) alpha2 + (int) alpha1 - ((int) alpha2 * (int) alpha1 + (int) byte.MaxValue >> 8));
            // Repacks alpha into bits 24–31 and the channels below it; the fields do not overlap,
            // so + works like OR.
            versionAvailable[generator + index] = ((int) alpha1 << 24) + ((int) red1 << 16) + ((int) green1 << 8) + (int) blue1;
          }
        }
      }
    }
    /// <summary>
    /// One packed ARGB color, handlerEnabled, is blended across the run, with urlInitialized as the
    /// coverage array starting at colorDisposed.
    /// </summary>
    internal override void SplitReference(int[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
    {
      for (int index = 0; index < parentCaption; ++index)
      {
        if (urlInitialized[colorDisposed + index] != (byte) 0)
        {
          // Re-extracted for each pixel because the scaling below overwrites num1–num4 in place.
          byte num1 = (byte) ((handlerEnabled >> 24) & (int) byte.MaxValue);
          byte num2 = (byte) ((handlerEnabled >> 16) & (int) byte.MaxValue);
          byte num3 = (byte) ((handlerEnabled >> 8) & (int) byte.MaxValue);
          byte num4 = (byte) (handlerEnabled & (int) byte.MaxValue);
          if (urlInitialized[colorDisposed + index] < (byte) byte.MaxValue)
          {
            num2 = (byte) ((int) num2 * (int) urlInitialized[colorDisposed + index] + 0 + (byte) byte.MaxValue >> 8);
            num3 = (byte) ((int) num3 * (int) urlInitialized[colorDisposed + index] + 0 + (byte) byte.MaxValue >> 8);
            num4 = (byte) ((int) num4 * (int) urlInitialized[colorDisposed + index] + 0 + (byte) byte.MaxValue >> 8);
            num1 = (byte) ((int) num1 * (int) urlInitialized[colorDisposed + index] + 0 + (byte) byte.MaxValue >> 8);
          }
          if (num1 != (byte) 0)
          {
            // The destination is unpacked only once the scaled source alpha is known to be
            // nonzero.
            byte alpha1 = (byte) ((versionAvailable[generator + index] >> 24) & (int) byte.MaxValue);
            byte red1 = (byte) ((versionAvailable[generator + index] >> 16) & (int) byte.MaxValue);
            byte green1 = (byte) ((versionAvailable[generator + index] >> 8) & (int) byte.MaxValue);
            byte blue1 = (byte) (versionAvailable[generator + index] & (int) byte.MaxValue);
            byte num5 = (byte) ((int) byte.MaxValue - (int) alpha1);
            byte num6 = (byte) ((int) byte.MaxValue - (int) num1);
            // Same exclusion formula as the array overload, with num2–num4 as the scaled source
            // channels and num1 as the scaled source alpha.
            red1 = (byte) ((int) num2 * (int) alpha1 + (int) red1 * (int) num1 - 2 * (int) num2 * (int) red1 + (int) num2 * (int) num5 + (int) red1 * (int) num6 + (int) byte.MaxValue >> 8);
            green1 = (byte) ((int) num3 * (int) alpha1 + (int) green1 * (int) num1 - 2 * (int) num3 * (int) green1 + (int) num3 * (int) num5 + (int) green1 * (int) num6 + (int) byte.MaxValue >> 8);
            blue1 = (byte) ((int) num4 * (int) alpha1 + (int) blue1 * (int) num1 - 2 * (int) num4 * (int) blue1 + (int) num4 * (int) num5 + (int) blue1 * (int) num6 + (int) byte.MaxValue >> 8);
            byte num7 = (byte) ((int) num1 + (int) alpha1 - ((int) num1 * (int) alpha1 + (int) byte.MaxValue >> 8));
            versionAvailable[generator + index] = ((int) num7 << 24) + ((int) red1 << 16) + ((int) green1 << 8) + (int) blue1;
          }
        }
      }
    }
    /// <summary>
    /// Four-byte layout: pixel i occupies offsets 4·i to 4·i + 3 past each array's start, with
    /// alpha at the last offset. Coverage stays one byte per pixel at dataInitialized + i.
    /// </summary>
    internal override void SplitReference(byte[] versionAvailable, int generator, int parentCaption, byte[] handlerEnabled, int urlInitialized, byte[] colorDisposed, int dataInitialized)
    {
      byte alpha1;
      byte red1;
      byte green1;
      byte blue1;
      byte alpha2;
      byte red2;
      byte green2;
      byte blue2;
      for (int index = 0; index < parentCaption; ++index)
      {
        if (colorDisposed[dataInitialized + index] != (byte) 0)
        {
          red2 = handlerEnabled[urlInitialized + 4 * index];
          green2 = handlerEnabled[urlInitialized + 4 * index + 1];
          blue2 = handlerEnabled[urlInitialized + 4 * index + 2];
          alpha2 = handlerEnabled[urlInitialized + 4 * index + 3];
          // A coverage of 255 keeps the four source bytes unchanged; lower values shrink all four
          // toward zero.
          if (colorDisposed[dataInitialized + index] < (byte) byte.MaxValue)
          {
            red2 = (byte) ((int) red2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
            green2 = (byte) ((int) green2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
            blue2 = (byte) ((int) blue2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
            alpha2 = (byte) ((int) alpha2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
          }
          if (alpha2 != (byte) 0)
          {
            red1 = versionAvailable[generator + 4 * index];
            green1 = versionAvailable[generator + 4 * index + 1];
            blue1 = versionAvailable[generator + 4 * index + 2];
            alpha1 = versionAvailable[generator + 4 * index + 3];
            // The formula needs 255 minus each alpha, and both are computed before any channel is
            // overwritten.
            byte num1 = (byte) ((int) byte.MaxValue - (int) alpha1);
            byte num2 = (byte) ((int) byte.MaxValue - (int) alpha2);
            // Because each channel uses the same formula, the first three bytes are
            // interchangeable; only the alpha byte at offset 3 is treated differently.
            red1 = (byte) ((int) red2 * (int) alpha1 + (int) red1 * (int) alpha2 - 2 * (int) red2 * (int) red1 + (int) red2 * (int) num1 + (int) red1 * (int) num2 + (int) byte.MaxValue >> 8);
            green1 = (byte) ((int) green2 * (int) alpha1 + (int) green1 * (int) alpha2 - 2 * (int) green2 * (int) green1 + (int) green2 * (int) num1 + (int) green1 * (int) num2 + (int) byte.MaxValue >> 8);
            blue1 = (byte) ((int) blue2 * (int) alpha1 + (int) blue1 * (int) alpha2 - 2 * (int) blue2 * (int) blue1 + (int) blue2 * (int) num1 + (int) blue1 * (int) num2 + (int) byte.MaxValue >> 8);
            // The destination alpha is written last, after every channel has read its old value.
            alpha1 = (byte) ((int) alpha2 + (int) alpha1 - ((int) alpha2 * (int) alpha1 + (int) byte.MaxValue >> 8));
            versionAvailable[generator + 4 * index] = red1;
            versionAvailable[generator + 4 * index + 1] = green1;
            versionAvailable[generator + 4 * index + 2] = blue1;
            versionAvailable[generator + 4 * index + 3] = alpha1;
          }
        }
      }
    }
    /// <summary>
    /// A packed color is applied to a four-byte destination. Its bits 16–23, 8–15 and 0–7 land in
    /// bytes 0, 1 and 2, and its alpha in byte 3.
    /// </summary>
    internal override void SplitReference(byte[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
    {
      for (int index = 0; index < parentCaption; ++index)
      {
        if (urlInitialized[colorDisposed + index] != (byte) 0)
        {
          byte num1 = (byte) ((handlerEnabled >> 24) & (int) byte.MaxValue);
          byte num2 = (byte) ((handlerEnabled >> 16) & (int) byte.MaxValue);
          byte num3 = (byte) ((handlerEnabled >> 8) & (int) byte.MaxValue);
          byte num4 = (byte) (handlerEnabled & (int) byte.MaxValue);
          if (urlInitialized[colorDisposed + index] < (byte) byte.MaxValue)
          {
            num2 = (byte) ((int) num2 * (int) urlInitialized[colorDisposed + index] + 0 + (byte) byte.MaxValue >> 8);
            num3 = (byte) ((int) num3 * (int) urlInitialized[colorDisposed + index] + 0 + (byte) byte.MaxValue >> 8);
            num4 = (byte) ((int) num4 * (int) urlInitialized[colorDisposed + index] + 0 + (byte) byte.MaxValue >> 8);
            num1 = (byte) ((int) num1 * (int) urlInitialized[colorDisposed + index] + 0 + (byte) byte.MaxValue >> 8);
          }
          if (num1 != (byte) 0)
          {
            // Destination alpha sits at offset 3 and is read before the color bytes because each
            // channel formula depends on it.
            byte alpha1 = (byte) ((int) versionAvailable[generator + 4 * index + 3] & (int) byte.MaxValue);
            byte red1 = (byte) ((int) versionAvailable[generator + 4 * index] & (int) byte.MaxValue);
            byte green1 = (byte) ((int) versionAvailable[generator + 4 * index + 1] & (int) byte.MaxValue);
            byte blue1 = (byte) ((int) versionAvailable[generator + 4 * index + 2] & (int) byte.MaxValue);
            byte num6 = (byte) ((int) byte.MaxValue - (int) alpha1);
            byte num7 = (byte) ((int) byte.MaxValue - (int) num1);
            red1 = (byte) ((int) num2 * (int) alpha1 + (int) red1 * (int) num1 - 2 * (int) num2 * (int) red1 + (int) num2 * (int) num6 + (int) red1 * (int) num7 + (int) byte.MaxValue >> 8);
            green1 = (byte) ((int) num3 * (int) alpha1 + (int) green1 * (int) num1 - 2 * (int) num3 * (int) green1 + (int) num3 * (int) num6 + (int) green1 * (int) num7 + (int) byte.MaxValue >> 8);
            blue1 = (byte) ((int) num4 * (int) alpha1 + (int) blue1 * (int) num1 - 2 * (int) num4 * (int) blue1 + (int) num4 * (int) num6 + (int) blue1 * (int) num7 + (int) byte.MaxValue >> 8);
            // This is the same alpha combination as elsewhere: with destination 255 the result
            // stays 255 for any source alpha.
            byte num8 = (byte) ((int) num1 + (int) alpha1 - ((int) num1 * (int) alpha1 + (int) byte.MaxValue >> 8));
            versionAvailable[generator + 4 * index] = red1;
            versionAvailable[generator + 4 * index + 1] = green1;
            versionAvailable[generator + 4 * index + 2] = blue1;
            versionAvailable[generator + 4 * index + 3] = num8;
          }
        }
      }
    }
  }
}
