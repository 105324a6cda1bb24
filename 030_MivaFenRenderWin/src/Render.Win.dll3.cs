/*
 * Blends source pixels into a destination in place with the hard-light formula. Per channel, it
 * picks a multiply-like branch when twice the source value is below the source alpha and a
 * screen-like branch otherwise, each with the uncovered terms S·(255 − Da) + D·(255 − Sa).
 * SplitReference handles packed ARGB ints and four-byte pixels. IncreaseXmlFile writes three-byte
 * destinations that have no alpha, and DeployAspect writes one-byte destinations from two-byte
 * value-and-alpha sources. Each comes in an array-source and a single-color form, and in this
 * class coverage scales only the source alpha. Destinations with alpha get Sa + Da − Sa·Da/255;
 * the three-byte and one-byte forms treat destination alpha as 255 and store none.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
  internal class Component : TemplateScope
  {
    /// <summary>
    /// versionAvailable is the destination from generator, handlerEnabled the source from
    /// urlInitialized, and colorDisposed the coverage from dataInitialized. All three are indexed
    /// by the same pixel number up to parentCaption.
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
        // Zero coverage skips the pixel before the source is even unpacked.
        if (colorDisposed[dataInitialized + index] != (byte) 0)
        {
          alpha2 = (byte) ((handlerEnabled[urlInitialized + index] >> 24) & (int) byte.MaxValue);
          red2 = (byte) ((handlerEnabled[urlInitialized + index] >> 16) & (int) byte.MaxValue);
          green2 = (byte) ((handlerEnabled[urlInitialized + index] >> 8) & (int) byte.MaxValue);
          blue2 = (byte) (handlerEnabled[urlInitialized + index] & (int) byte.MaxValue);
          // Only the source alpha is multiplied by coverage here. The color channels keep their
          // unscaled values, and both the branch test and the tail terms use them as they are.
          if (colorDisposed[dataInitialized + index] < (byte) byte.MaxValue)
            alpha2 = (byte) ((int) alpha2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
          // A scaled alpha of zero leaves the destination pixel unchanged.
          if (alpha2 != (byte) 0)
          {
            alpha1 = (byte) ((versionAvailable[generator + index] >> 24) & (int) byte.MaxValue);
            red1 = (byte) ((versionAvailable[generator + index] >> 16) & (int) byte.MaxValue);
            green1 = (byte) ((versionAvailable[generator + index] >> 8) & (int) byte.MaxValue);
            blue1 = (byte) (versionAvailable[generator + index] & (int) byte.MaxValue);
            // num1 and num2 are 255 minus the destination and source alphas, weighting the parts
            // of each pixel the other does not cover.
            byte num1 = (byte) ((int) byte.MaxValue - (int) alpha1);
            byte num2 = (byte) ((int) byte.MaxValue - (int) alpha2);
            // num3 is Sa·Da, the product the screen-like branch starts from.
            int num3 = (int) alpha2 * (int) alpha1;
            // With both pixels opaque, source 64 and destination 100: 128 < 255 picks the first
            // branch, and 2·64·100 = 12800 >> 8 = 50. With source 200: 65025 − 2·155·55 = 47975,
            // and (47975 + 255) >> 8 = 188. Only the second branch adds 255 before the shift, so
            // the first one truncates.
            red1 = (byte) ((2 * (int) red2 < (int) alpha2 ? 2 * (int) red2 * (int) red1 + (int) red2 * (int) num1 + (int) red1 * (int) num2 : num3 - 2 * ((int) alpha1 - (int) red1) * ((int) alpha2 - (int) red2) + (int) red2 * (int) num1 + (int) red1 * (int) num2 + (int) byte.MaxValue) >> 8);
            green1 = (byte) ((2 * (int) green2 < (int) alpha2 ? 2 * (int) green2 * (int) green1 + (int) green2 * (int) num1 + (int) green1 * (int) num2 : num3 - 2 * ((int) alpha1 - (int) green1) * ((int) alpha2 - (int) green2) + (int) green2 * (int) num1 + (int) green1 * (int) num2 + (int) byte.MaxValue) >> 8);
            blue1 = (byte) ((2 * (int) blue2 < (int) alpha2 ? 2 * (int) blue2 * (int) blue1 + (int) blue2 * (int) num1 + (int) blue1 * (int) num2 : num3 - 2 * ((int) alpha1 - (int) blue1) * ((int) alpha2 - (int) blue2) + (int) blue2 * (int) num1 + (int) blue1 * (int) num2 + (int) byte.MaxValue) >> 8);
            // This runs after the channels because they read the old destination alpha from
            // alpha1. Example: 255 over any destination alpha stays 255.
            alpha1 = (byte) ((int) alpha2 + (int) alpha1 - ((int) alpha2 * (int) alpha1 + (int) byte.MaxValue >> 8));
            // Packs alpha into bits 24–31 and the channels below it; an alpha of 128 or more
            // yields a negative int.
            versionAvailable[generator + index] = ((int) alpha1 << 24) + ((int) red1 << 16) + ((int) green1 << 8) + (int) blue1;
          }
        }
      }
    }
    /// <summary>
    /// The color form takes one packed ARGB value, handlerEnabled, and a coverage array,
    /// urlInitialized, starting at colorDisposed.
    /// </summary>
    internal override void SplitReference(int[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
    {
      for (int index = 0; index < parentCaption; ++index)
      {
        if (urlInitialized[colorDisposed + index] != (byte) 0)
        {
          // Unpacked per pixel because the coverage step below overwrites num1.
          byte num1 = (byte) ((handlerEnabled >> 24) & (int) byte.MaxValue);
          byte num2 = (byte) ((handlerEnabled >> 16) & (int) byte.MaxValue);
          byte num3 = (byte) ((handlerEnabled >> 8) & (int) byte.MaxValue);
          byte num4 = (byte) (handlerEnabled & (int) byte.MaxValue);
          // As in the array form, coverage scales the alpha num1 and leaves num2–num4 as given.
          if (urlInitialized[colorDisposed + index] < (byte) byte.MaxValue)
            num1 = (byte) ((int) num1 * (int) urlInitialized[colorDisposed + index] + 0 + (byte) byte.MaxValue >> 8);
          if (num1 != (byte) 0)
          {
            byte alpha1 = (byte) ((versionAvailable[generator + index] >> 24) & (int) byte.MaxValue);
            byte red1 = (byte) ((versionAvailable[generator + index] >> 16) & (int) byte.MaxValue);
            byte green1 = (byte) ((versionAvailable[generator + index] >> 8) & (int) byte.MaxValue);
            byte blue1 = (byte) (versionAvailable[generator + index] & (int) byte.MaxValue);
            byte num5 = (byte) ((int) byte.MaxValue - (int) alpha1);
            byte num6 = (byte) ((int) byte.MaxValue - (int) num1);
            // num7 is Sa·Da for the screen-like branch.
            int num7 = (int) num1 * (int) alpha1;
            // The branch is chosen per channel, so one color can take the multiply-like path for
            // one channel and the screen-like path for another.
            red1 = (byte) ((2 * (int) num2 < (int) num1 ? 2 * (int) num2 * (int) red1 + (int) num2 * (int) num5 + (int) red1 * (int) num6 : num7 - 2 * ((int) alpha1 - (int) red1) * ((int) num1 - (int) num2) + (int) num2 * (int) num5 + (int) red1 * (int) num6 + (int) byte.MaxValue) >> 8);
            green1 = (byte) ((2 * (int) num3 < (int) num1 ? 2 * (int) num3 * (int) green1 + (int) num3 * (int) num5 + (int) green1 * (int) num6 : num7 - 2 * ((int) alpha1 - (int) green1) * ((int) num1 - (int) num3) + (int) num3 * (int) num5 + (int) green1 * (int) num6 + (int) byte.MaxValue) >> 8);
            blue1 = (byte) ((2 * (int) num4 < (int) num1 ? 2 * (int) num4 * (int) blue1 + (int) num4 * (int) num5 + (int) blue1 * (int) num6 : num7 - 2 * ((int) alpha1 - (int) blue1) * ((int) num1 - (int) num4) + (int) num4 * (int) num5 + (int) blue1 * (int) num6 + (int) byte.MaxValue) >> 8);
            byte num8 = (byte) ((int) num1 + (int) alpha1 - ((int) num1 * (int) alpha1 + (int) byte.MaxValue >> 8));
            versionAvailable[generator + index] = ((int) num8 << 24) + ((int) red1 << 16) + ((int) green1 << 8) + (int) blue1;
          }
        }
      }
    }
    /// <summary>
    /// Four-byte layout with alpha at offset 3. Pixel i sits at offset + 4·i in destination and
    /// source, and coverage is one byte per pixel.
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
          // Only the alpha byte is scaled by partial coverage.
          if (colorDisposed[dataInitialized + index] < (byte) byte.MaxValue)
            alpha2 = (byte) ((int) alpha2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
          if (alpha2 != (byte) 0)
          {
            red1 = versionAvailable[generator + 4 * index];
            green1 = versionAvailable[generator + 4 * index + 1];
            blue1 = versionAvailable[generator + 4 * index + 2];
            // Destination alpha comes from the fourth byte and feeds every channel's formula
            // below.
            alpha1 = versionAvailable[generator + 4 * index + 3];
            byte num1 = (byte) ((int) byte.MaxValue - (int) alpha1);
            byte num2 = (byte) ((int) byte.MaxValue - (int) alpha2);
            int num3 = (int) alpha2 * (int) alpha1;
            // Same hard-light branch test as the packed form. Only the alpha position matters to
            // the math, so the first three bytes may be in any channel order.
            red1 = (byte) ((2 * (int) red2 < (int) alpha2 ? 2 * (int) red2 * (int) red1 + (int) red2 * (int) num1 + (int) red1 * (int) num2 : num3 - 2 * ((int) alpha1 - (int) red1) * ((int) alpha2 - (int) red2) + (int) red2 * (int) num1 + (int) red1 * (int) num2 + (int) byte.MaxValue) >> 8);
            green1 = (byte) ((2 * (int) green2 < (int) alpha2 ? 2 * (int) green2 * (int) green1 + (int) green2 * (int) num1 + (int) green1 * (int) num2 : num3 - 2 * ((int) alpha1 - (int) green1) * ((int) alpha2 - (int) green2) + (int) green2 * (int) num1 + (int) green1 * (int) num2 + (int) byte.MaxValue) >> 8);
            blue1 = (byte) ((2 * (int) blue2 < (int) alpha2 ? 2 * (int) blue2 * (int) blue1 + (int) blue2 * (int) num1 + (int) blue1 * (int) num2 : num3 - 2 * ((int) alpha1 - (int) blue1) * ((int) alpha2 - (int) blue2) + (int) blue2 * (int) num1 + (int) blue1 * (int) num2 + (int) byte.MaxValue) >> 8);
            // The alpha byte is updated last, after all channels have used its old value.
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
    /// A packed color is applied to a four-byte destination. Bits 16–23, 8–15 and 0–7 go to bytes
    /// 0, 1 and 2, and bits 24–31 to byte 3.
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
            num1 = (byte) ((int) num1 * (int) urlInitialized[colorDisposed + index] + 0 + (byte) byte.MaxValue >> 8);
          if (num1 != (byte) 0)
          {
            // Alpha is read from offset 3 ahead of the color bytes, since each channel formula
            // needs it.
            byte alpha1 = (byte) ((int) versionAvailable[generator + 4 * index + 3] & (int) byte.MaxValue);
            byte red1 = (byte) ((int) versionAvailable[generator + 4 * index] & (int) byte.MaxValue);
            byte green1 = (byte) ((int) versionAvailable[generator + 4 * index + 1] & (int) byte.MaxValue);
            byte blue1 = (byte) ((int) versionAvailable[generator + 4 * index + 2] & (int) byte.MaxValue);
            byte num5 = (byte) ((int) byte.MaxValue - (int) alpha1);
            byte num6 = (byte) ((int) byte.MaxValue - (int) num1);
            int num7 = (int) num1 * (int) alpha1;
            red1 = (byte) ((2 * (int) num2 < (int) num1 ? 2 * (int) num2 * (int) red1 + (int) num2 * (int) num5 + (int) red1 * (int) num6 : num7 - 2 * ((int) alpha1 - (int) red1) * ((int) num1 - (int) num2) + (int) num2 * (int) num5 + (int) red1 * (int) num6 + (int) byte.MaxValue) >> 8);
            green1 = (byte) ((2 * (int) num3 < (int) num1 ? 2 * (int) num3 * (int) green1 + (int) num3 * (int) num5 + (int) green1 * (int) num6 : num7 - 2 * ((int) alpha1 - (int) green1) * ((int) num1 - (int) num3) + (int) num3 * (int) num5 + (int) green1 * (int) num6 + (int) byte.MaxValue) >> 8);
            blue1 = (byte) ((2 * (int) num4 < (int) num1 ? 2 * (int) num4 * (int) blue1 + (int) num4 * (int) num5 + (int) blue1 * (int) num6 : num7 - 2 * ((int) alpha1 - (int) blue1) * ((int) num1 - (int) num4) + (int) num4 * (int) num5 + (int) blue1 * (int) num6 + (int) byte.MaxValue) >> 8);
            // Combined alpha goes to byte 3, after the three color bytes are computed from the old
            // value.
            byte num8 = (byte) ((int) num1 + (int) alpha1 - ((int) num1 * (int) alpha1 + (int) byte.MaxValue >> 8));
            versionAvailable[generator + 4 * index] = red1;
            versionAvailable[generator + 4 * index + 1] = green1;
            versionAvailable[generator + 4 * index + 2] = blue1;
            versionAvailable[generator + 4 * index + 3] = num8;
          }
        }
      }
    }
    /// <summary>
    /// Writes to a three-byte-per-pixel destination that carries no alpha. The source is still four
    /// bytes per pixel with alpha at offset 3, and coverage is one byte per pixel. The destination
    /// is treated as opaque, and only its three color bytes are rewritten.
    /// </summary>
    internal override void IncreaseXmlFile(byte[] versionAvailable, int generator, int parentCaption, byte[] handlerEnabled, int urlInitialized, byte[] colorDisposed, int dataInitialized)
    {
      // A fixed destination alpha of 255 stands in for the missing channel, so the formula can be
      // shared with the four-byte form.
      byte alpha = (byte) byte.MaxValue;
      for (int index = 0; index < parentCaption; ++index)
      {
        if (colorDisposed[dataInitialized + index] != (byte) 0)
        {
          byte red2 = handlerEnabled[urlInitialized + 4 * index];
          byte green2 = handlerEnabled[urlInitialized + 4 * index + 1];
          byte blue2 = handlerEnabled[urlInitialized + 4 * index + 2];
          // The source alpha at offset 3 is the only source byte scaled by partial coverage.
          byte alpha2 = handlerEnabled[urlInitialized + 4 * index + 3];
          if (colorDisposed[dataInitialized + index] < (byte) byte.MaxValue)
            alpha2 = (byte) ((int) alpha2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
          if (alpha2 != (byte) 0)
          {
            // The destination stride is 3, so pixel i starts at generator + 3·i, while the source
            // stride stays 4.
            byte red1 = versionAvailable[generator + 3 * index];
            byte green1 = versionAvailable[generator + 3 * index + 1];
            byte blue1 = versionAvailable[generator + 3 * index + 2];
            // With the destination alpha fixed at 255, num1 is always 0 and the S·(255 − Da) term
            // drops out.
            byte num1 = (byte) ((int) byte.MaxValue - (int) alpha);
            byte num2 = (byte) ((int) byte.MaxValue - (int) alpha2);
            // num3 is Sa·255, the screen-like branch's starting product.
            int num3 = (int) alpha2 * (int) alpha;
            // Example with source opaque: value 200 over destination 100 gives 65025 − 2·155·55 =
            // 47975, and (47975 + 255) >> 8 = 188.
            red1 = (byte) ((2 * (int) red2 < (int) alpha2 ? 2 * (int) red2 * (int) red1 + (int) red2 * (int) num1 + (int) red1 * (int) num2 : num3 - 2 * ((int) alpha - (int) red1) * ((int) alpha2 - (int) red2) + (int) red2 * (int) num1 + (int) red1 * (int) num2 + (int) byte.MaxValue) >> 8);
            green1 = (byte) ((2 * (int) green2 < (int) alpha2 ? 2 * (int) green2 * (int) green1 + (int) green2 * (int) num1 + (int) green1 * (int) num2 : num3 - 2 * ((int) alpha - (int) green1) * ((int) alpha2 - (int) green2) + (int) green2 * (int) num1 + (int) green1 * (int) num2 + (int) byte.MaxValue) >> 8);
            blue1 = (byte) ((2 * (int) blue2 < (int) alpha2 ? 2 * (int) blue2 * (int) blue1 + (int) blue2 * (int) num1 + (int) blue1 * (int) num2 : num3 - 2 * ((int) alpha - (int) blue1) * ((int) alpha2 - (int) blue2) + (int) blue2 * (int) num1 + (int) blue1 * (int) num2 + (int) byte.MaxValue) >> 8);
            // No alpha is written, because this destination layout has no alpha byte.
            versionAvailable[generator + 3 * index] = red1;
            versionAvailable[generator + 3 * index + 1] = green1;
            versionAvailable[generator + 3 * index + 2] = blue1;
          }
        }
      }
    }
    /// <summary>
    /// Packed-color form for three-byte destinations. The color's alpha comes from bits 24–31 and
    /// is scaled by the coverage array urlInitialized, starting at colorDisposed.
    /// </summary>
    internal override void IncreaseXmlFile(byte[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
    {
      // The destination is treated as fully opaque, as in the array form above.
      byte alpha = (byte) byte.MaxValue;
      for (int index = 0; index < parentCaption; ++index)
      {
        if (urlInitialized[colorDisposed + index] != (byte) 0)
        {
          byte num1 = (byte) ((handlerEnabled >> 24) & (int) byte.MaxValue);
          byte num2 = (byte) ((handlerEnabled >> 16) & (int) byte.MaxValue);
          byte num3 = (byte) ((handlerEnabled >> 8) & (int) byte.MaxValue);
          byte num4 = (byte) (handlerEnabled & (int) byte.MaxValue);
          if (urlInitialized[colorDisposed + index] < (byte) byte.MaxValue)
            num1 = (byte) ((int) num1 * (int) urlInitialized[colorDisposed + index] + 0 + (byte) byte.MaxValue >> 8);
          if (num1 != (byte) 0)
          {
            // Three consecutive bytes per destination pixel, starting at generator + 3·i.
            byte red1 = versionAvailable[generator + 3 * index];
            byte green1 = versionAvailable[generator + 3 * index + 1];
            byte blue1 = versionAvailable[generator + 3 * index + 2];
            byte num5 = (byte) ((int) byte.MaxValue - (int) alpha);
            byte num6 = (byte) ((int) byte.MaxValue - (int) num1);
            int num7 = (int) num1 * (int) alpha;
            // Bits 16–23 of the color blend into byte 0, bits 8–15 into byte 1 and bits 0–7 into
            // byte 2.
            red1 = (byte) ((2 * (int) num2 < (int) num1 ? 2 * (int) num2 * (int) red1 + (int) num2 * (int) num5 + (int) red1 * (int) num6 : num7 - 2 * ((int) alpha - (int) red1) * ((int) num1 - (int) num2) + (int) num2 * (int) num5 + (int) red1 * (int) num6 + (int) byte.MaxValue) >> 8);
            green1 = (byte) ((2 * (int) num3 < (int) num1 ? 2 * (int) num3 * (int) green1 + (int) num3 * (int) num5 + (int) green1 * (int) num6 : num7 - 2 * ((int) alpha - (int) green1) * ((int) num1 - (int) num3) + (int) num3 * (int) num5 + (int) green1 * (int) num6 + (int) byte.MaxValue) >> 8);
            blue1 = (byte) ((2 * (int) num4 < (int) num1 ? 2 * (int) num4 * (int) blue1 + (int) num4 * (int) num5 + (int) blue1 * (int) num6 : num7 - 2 * ((int) alpha - (int) blue1) * ((int) num1 - (int) num4) + (int) num4 * (int) num5 + (int) blue1 * (int) num6 + (int) byte.MaxValue) >> 8);
            versionAvailable[generator + 3 * index] = red1;
            versionAvailable[generator + 3 * index + 1] = green1;
            versionAvailable[generator + 3 * index + 2] = blue1;
          }
        }
      }
    }
    /// <summary>
    /// Writes a one-byte-per-pixel destination, with the destination alpha treated as 255. The
    /// source is two bytes per pixel, a value at offset 0 and its alpha at offset 1, read from
    /// urlInitialized + 2·i. Coverage is one byte per pixel from dataInitialized.
    /// </summary>
    internal override void DeployAspect(byte[] versionAvailable, int generator, int parentCaption, byte[] handlerEnabled, int urlInitialized, byte[] colorDisposed, int dataInitialized)
    {
      // num1 is the fixed destination alpha; there is no destination alpha to read.
      byte num1 = (byte) byte.MaxValue;
      for (int index = 0; index < parentCaption; ++index)
      {
        if (colorDisposed[dataInitialized + index] != (byte) 0)
        {
          byte red2 = handlerEnabled[urlInitialized + 2 * index];
          byte alpha2 = handlerEnabled[urlInitialized + 2 * index + 1];
          // Partial coverage scales only the source alpha, not the source value.
          if (colorDisposed[dataInitialized + index] < (byte) byte.MaxValue)
            alpha2 = (byte) ((int) alpha2 * (int) colorDisposed[dataInitialized + index] + 0 + (byte) byte.MaxValue >> 8);
          if (alpha2 != (byte) 0)
          {
            // The destination has one byte per pixel, so its index advances by 1 while the source
            // index advances by 2.
            byte red1 = versionAvailable[generator + index];
            // num2 is 255 − 255 = 0, so the source-only term contributes nothing.
            byte num2 = (byte) ((int) byte.MaxValue - (int) num1);
            byte num3 = (byte) ((int) byte.MaxValue - (int) alpha2);
            int num4 = (int) alpha2 * (int) num1;
            // Opaque source 64 over destination 100 takes the first branch, since 128 < 255:
            // 2·64·100 = 12800, and 12800 >> 8 = 50.
            red1 = (byte) ((2 * (int) red2 < (int) alpha2 ? 2 * (int) red2 * (int) red1 + (int) red2 * (int) num2 + (int) red1 * (int) num3 : num4 - 2 * ((int) num1 - (int) red1) * ((int) alpha2 - (int) red2) + (int) red2 * (int) num2 + (int) red1 * (int) num3 + (int) byte.MaxValue) >> 8);
            versionAvailable[generator + index] = red1;
          }
        }
      }
    }
    /// <summary>
    /// Single-color form for one-byte destinations. The value comes from bits 0–7 of handlerEnabled
    /// and its alpha from bits 8–15, and the higher bits are ignored.
    /// </summary>
    internal override void DeployAspect(byte[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
    {
      byte num1 = (byte) byte.MaxValue;
      for (int index = 0; index < parentCaption; ++index)
      {
        if (urlInitialized[colorDisposed + index] != (byte) 0)
        {
          // Re-extracted for each pixel because the coverage step below overwrites alpha2.
          byte alpha2 = (byte) ((handlerEnabled >> 8) & (int) byte.MaxValue);
          byte red2 = (byte) (handlerEnabled & (int) byte.MaxValue);
          if (urlInitialized[colorDisposed + index] < (byte) byte.MaxValue)
            alpha2 = (byte) ((int) alpha2 * (int) urlInitialized[colorDisposed + index] + 0 + (byte) byte.MaxValue >> 8);
          if (alpha2 != (byte) 0)
          {
            // The destination value is read only when the scaled alpha is nonzero.
            byte red1 = versionAvailable[generator + index];
            byte num2 = (byte) ((int) byte.MaxValue - (int) num1);
            byte num3 = (byte) ((int) byte.MaxValue - (int) alpha2);
            int num4 = (int) alpha2 * (int) num1;
            red1 = (byte) ((2 * (int) red2 < (int) alpha2 ? 2 * (int) red2 * (int) red1 + (int) red2 * (int) num2 + (int) red1 * (int) num3 : num4 - 2 * ((int) num1 - (int) red1) * ((int) alpha2 - (int) red2) + (int) red2 * (int) num2 + (int) red1 * (int) num3 + (int) byte.MaxValue) >> 8);
            // Only the single destination byte is rewritten; no alpha is stored.
            versionAvailable[generator + index] = red1;
          }
        }
      }
    }
  }
}
