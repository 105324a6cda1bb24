/*
 * Blends a run of source pixels into a destination run in place, using the difference formula for
 * premultiplied color, S + D − 2·min(S·Da, D·Sa), with alpha combined as Sa + Da − Sa·Da. Each
 * overload walks the run pixel by pixel and scales the source by an 8-bit coverage value. It skips
 * pixels whose coverage or scaled source alpha is zero, and writes the blended pixel back over the
 * destination. The int overloads hold one packed ARGB pixel per element; the byte overloads hold
 * four bytes per pixel with alpha at offset 3. In each layout, one overload reads a source array
 * and the other applies one packed color to every pixel.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
  internal class ActivatorEventArgs : TemplateScope
  {
    /// <summary>
    /// versionAvailable is the destination read from generator, handlerEnabled the source read from
    /// urlInitialized, and colorDisposed the coverage bytes read from dataInitialized. All three
    /// advance by the same pixel index, so each needs parentCaption elements past its offset, or
    /// the loop throws IndexOutOfRangeException. A parentCaption of zero or less writes nothing.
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
        // Zero coverage leaves the destination pixel untouched without reading the source.
        if (colorDisposed[dataInitialized + index] != (byte) 0)
        {
          // The & 255 mask drops the sign bits that the arithmetic right shift copies in when the
          // packed int is negative, that is, when alpha is 128 or more.
          alpha2 = (byte) ((handlerEnabled[urlInitialized + index] >> 24) & (int) byte.MaxValue);
          red2 = (byte) ((handlerEnabled[urlInitialized + index] >> 16) & (int) byte.MaxValue);
          green2 = (byte) ((handlerEnabled[urlInitialized + index] >> 8) & (int) byte.MaxValue);
          blue2 = (byte) (handlerEnabled[urlInitialized + index] & (int) byte.MaxValue);
          // Full coverage (255) keeps the source as it is. Anything lower scales all four
          // channels, so color and alpha keep the same premultiplied proportion.
          if (colorDisposed[dataInitialized + index] < (byte) byte.MaxValue)
          {
            // (c·k + 255) >> 8 approximates c·k / 255, and because + binds tighter than >>, the
            // whole sum is shifted. Example: 200 at coverage 128 gives (25600 + 255) >> 8 = 100,
            // against an exact 100.4.
            red2 = (byte) ((int) red2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
            green2 = (byte) ((int) green2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
            blue2 = (byte) ((int) blue2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
            alpha2 = (byte) ((int) alpha2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
          }
          // A source whose alpha is zero after scaling contributes nothing, so the destination
          // keeps its value.
          if (alpha2 != (byte) 0)
          {
            alpha1 = (byte) ((versionAvailable[generator + index] >> 24) & (int) byte.MaxValue);
            red1 = (byte) ((versionAvailable[generator + index] >> 16) & (int) byte.MaxValue);
            green1 = (byte) ((versionAvailable[generator + index] >> 8) & (int) byte.MaxValue);
            blue1 = (byte) (versionAvailable[generator + index] & (int) byte.MaxValue);
            // Per-channel difference. With both pixels opaque, source 200 and destination 100:
            // min(51000, 25500) = 25500, (51000 + 255) >> 8 = 200, and 200 + 100 − 200 = 100,
            // which is the absolute difference.
            red1 = (byte) ((int) red2 + (int) red1 - (2 * Math.Min((int) red2 * (int) alpha1, (int) red1 * (int) alpha2) + (int) byte.MaxValue >> 8));
            green1 = (byte) ((int) green2 + (int) green1 - (2 * Math.Min((int) green2 * (int) alpha1, (int) green1 * (int) alpha2) + (int) byte.MaxValue >> 8));
            blue1 = (byte) ((int) blue2 + (int) blue1 - (2 * Math.Min((int) blue2 * (int) alpha1, (int) blue1 * (int) alpha2) + (int) byte.MaxValue >> 8));
            // Two alphas of 128 give 128 + 128 − ((16384 + 255) >> 8) = 192. This line must stay
            // after the three color lines, because they still read the old destination alpha from
            // alpha1.
            alpha1 = (byte) ((int) alpha2 + (int) alpha1 - ((int) alpha2 * (int) alpha1 + (int) byte.MaxValue >> 8));
            // The shifted fields never overlap, so + acts like bitwise OR. An alpha of 128 or more
            // makes the stored int negative.
            versionAvailable[generator + index] = ((int) alpha1 << 24) + ((int) red1 << 16) + ((int) green1 << 8) + (int) blue1;
          }
        }
      }
    }
    /// <summary>
    /// Same blend as the array overload, but one packed ARGB color, handlerEnabled, is applied
    /// across the run. urlInitialized is the coverage array, read from offset colorDisposed.
    /// </summary>
    internal override void SplitReference(int[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
    {
      for (int index = 0; index < parentCaption; ++index)
      {
        if (urlInitialized[colorDisposed + index] != (byte) 0)
        {
          // The color is unpacked again for every pixel because the coverage scaling below
          // overwrites these locals. Unpacking once before the loop would compound the scaling
          // from one pixel to the next.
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
            byte alpha1 = (byte) ((versionAvailable[generator + index] >> 24) & (int) byte.MaxValue);
            byte red1 = (byte) ((versionAvailable[generator + index] >> 16) & (int) byte.MaxValue);
            byte green1 = (byte) ((versionAvailable[generator + index] >> 8) & (int) byte.MaxValue);
            byte blue1 = (byte) (versionAvailable[generator + index] & (int) byte.MaxValue);
            byte num5 = (byte) ((int) num2 + (int) red1 - (2 * Math.Min((int) num2 * (int) alpha1, (int) red1 * (int) num1) + (int) byte.MaxValue >> 8));
            byte num6 = (byte) ((int) num3 + (int) green1 - (2 * Math.Min((int) num3 * (int) alpha1, (int) green1 * (int) num1) + (int) byte.MaxValue >> 8));
            byte num7 = (byte) ((int) num4 + (int) blue1 - (2 * Math.Min((int) num4 * (int) alpha1, (int) blue1 * (int) num1) + (int) byte.MaxValue >> 8));
            byte num8 = (byte) ((int) num1 + (int) alpha1 - ((int) num1 * (int) alpha1 + (int) byte.MaxValue >> 8));
            versionAvailable[generator + index] = ((int) num8 << 24) + ((int) num5 << 16) + ((int) num6 << 8) + (int) num7;
          }
        }
      }
    }
    /// <summary>
    /// Byte-layout version: pixel i starts at offset + 4·i in both destination and source, while
    /// coverage stays one byte per pixel. Only the alpha position at offset 3 matters to the math,
    /// since the first three bytes all pass through the same per-channel formula and their order
    /// does not change the result.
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
            // Every color channel here uses alpha1, the destination alpha read just above. That is
            // why the alpha byte is recomputed only after all three.
            red1 = (byte) ((int) red2 + (int) red1 - (2 * Math.Min((int) red2 * (int) alpha1, (int) red1 * (int) alpha2) + (int) byte.MaxValue >> 8));
            green1 = (byte) ((int) green2 + (int) green1 - (2 * Math.Min((int) green2 * (int) alpha1, (int) green1 * (int) alpha2) + (int) byte.MaxValue >> 8));
            blue1 = (byte) ((int) blue2 + (int) blue1 - (2 * Math.Min((int) blue2 * (int) alpha1, (int) blue1 * (int) alpha2) + (int) byte.MaxValue >> 8));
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
    /// A packed color is applied to a four-byte destination. Bits 16–23 of the color blend into
    /// byte 0, bits 8–15 into byte 1, bits 0–7 into byte 2 and bits 24–31 into byte 3, so the
    /// caller's byte order must match that mapping.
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
            // Destination alpha is taken from offset 3 first, because each channel formula below
            // multiplies by it.
            byte alpha1 = (byte) ((int) versionAvailable[generator + 4 * index + 3] & (int) byte.MaxValue);
            byte red1 = (byte) ((int) versionAvailable[generator + 4 * index] & (int) byte.MaxValue);
            byte num5 = (byte) ((int) versionAvailable[generator + 4 * index + 1] & (int) byte.MaxValue);
            byte num6 = (byte) ((int) versionAvailable[generator + 4 * index + 2] & (int) byte.MaxValue);
            byte num8 = (byte) ((int) num2 + (int) red1 - (2 * Math.Min((int) num2 * (int) alpha1, (int) red1 * (int) num1) + (int) byte.MaxValue >> 8));
            byte num9 = (byte) ((int) num3 + (int) num5 - (2 * Math.Min((int) num3 * (int) alpha1, (int) num5 * (int) num1) + (int) byte.MaxValue >> 8));
            byte num10 = (byte) ((int) num4 + (int) num6 - (2 * Math.Min((int) num4 * (int) alpha1, (int) num6 * (int) num1) + (int) byte.MaxValue >> 8));
            byte num11 = (byte) ((int) num1 + (int) alpha1 - ((int) num1 * (int) alpha1 + (int) byte.MaxValue >> 8));
            versionAvailable[generator + 4 * index] = num8;
            versionAvailable[generator + 4 * index + 1] = num9;
            versionAvailable[generator + 4 * index + 2] = num10;
            versionAvailable[generator + 4 * index + 3] = num11;
          }
        }
      }
    }
  }
}
