/*
 * Implements the same set of masked span operations, but it merges source and destination by
 * keeping the lighter color. The arithmetic is premultiplied and done in 8-bit integers, and it
 * does not halve the source alpha. For each pixel the mask scales the source alpha, and source and
 * destination are premultiplied by their alphas. Each channel then becomes max(Sc·Da, Dc·Sa) plus
 * the parts only one layer covers, which is the separable lighten blend. Targets that store alpha
 * get the union alpha and divide the channels back by it. Targets without alpha (3-byte R,G,B and
 * 1-byte gray) are treated as alpha 255 and written straight, with no division.
 */
using System.Windows;
using System;


namespace SeldaZo
{
  /// <summary>
  /// All byte math uses `(x*y+255)&gt;&gt;8` as a fast, rounded-up approximation of x*y/255.
  /// </summary>
  internal class XmlFileContext : MenuItemContext
  {
    public XmlFileContext()
    {

    }

    /// <summary>
    /// Lighten-blends packed ARGB source ints onto packed ARGB destination ints, with one mask byte
    /// per pixel.
    /// </summary>
    internal override void QuoteSymbol(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset) {
      byte destAlpha;
      byte destRed;
      byte destGreen;
      byte destBlue;
      byte destRedPremul;
      byte destGreenPremul;
      byte destBluePremul;
      byte srcAlpha;
      byte srcRed;
      byte srcGreen;
      byte srcBlue;
      byte srcRedPremul;
      byte srcGreenPremul;
      byte srcBluePremul;

      int i = 0;
      while (i < count)
      {
        // A zero mask byte leaves the destination pixel untouched and skips all unpacking.
        if (mask[maskOffset + i] != 0)
        {
          srcAlpha = (byte)((source[sourceOffset + i] >> 24) & 255);
          srcRed = (byte)((source[sourceOffset + i] >> 16) & 255);
          srcGreen = (byte)((source[sourceOffset + i] >> 8) & 255);
          srcBlue = (byte)(source[sourceOffset + i] & 255);
          // At mask 255 the scale formula would give back the same alpha, since (a*255+255)>>8
          // equals a for every byte, so skipping it only saves work.
          if (mask[maskOffset + i] < 255)
          {
            srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
          }
          // A fully transparent source changes nothing. Filtering it out here also guarantees that
          // the union alpha computed below is at least 1.
          if (srcAlpha != 0)
          {
            // Premultiplies each source channel. For example, red 200 at alpha 128 gives
            // (25600+255)>>8 = 100.
            srcRedPremul = (byte)((srcRed * srcAlpha + 255) >> 8);
            srcGreenPremul = (byte)((srcGreen * srcAlpha + 255) >> 8);
            srcBluePremul = (byte)((srcBlue * srcAlpha + 255) >> 8);
            destAlpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
            destRed = (byte)((destination[destinationOffset + i] >> 16) & 255);
            destGreen = (byte)((destination[destinationOffset + i] >> 8) & 255);
            destBlue = (byte)(destination[destinationOffset + i] & 255);
            destRedPremul = (byte)((destRed * destAlpha + 255) >> 8);
            destGreenPremul = (byte)((destGreen * destAlpha + 255) >> 8);
            destBluePremul = (byte)((destBlue * destAlpha + 255) >> 8);
            // Complements of each alpha. They weight the regions where only the other layer covers
            // the pixel.
            byte destInverse = (byte)(255 - destAlpha);
            byte srcInverse = (byte)(255 - srcAlpha);
            // Each product is at most 255 * 255, and the three terms plus 255 stay within int
            // range. Since sa*da + sa*(255-da) + da*(255-sa) ≤ 255², the sum shifted right by 8
            // fits in a byte. The result is premultiplied here and is divided back by alpha below.
            destRed = (byte)((Math.Max(srcRedPremul * destAlpha, destRedPremul * srcAlpha) +
                  srcRedPremul * destInverse +
                  destRedPremul * srcInverse + 255) >> 8);
            // Green and blue repeat the red formula. In the Max term each premultiplied color is
            // weighted by the other layer's alpha, and the larger one wins where both layers
            // overlap.
            destGreen = (byte)((Math.Max(srcGreenPremul * destAlpha, destGreenPremul * srcAlpha) +
                  srcGreenPremul * destInverse +
                  destGreenPremul * srcInverse + 255) >> 8);
            destBlue = (byte)((Math.Max(srcBluePremul * destAlpha, destBluePremul * srcAlpha) +
                  srcBluePremul * destInverse +
                  destBluePremul * srcInverse + 255) >> 8);
            // Union alpha, a + b - a*b in byte form. It cannot drop below the source alpha,
            // because (sa*da+255)>>8 never exceeds da. Since the source alpha is at least 1, the
            // divisions on the next lines cannot divide by zero.
            destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
            // Un-premultiplies with rounding to nearest, clamped because rounded premultiplied
            // values can exceed the alpha. For example, source red 200 at alpha 128 over opaque
            // red 100 gives blended 150 with alpha 255, and (150*255+127)/255 = 150.
            destRed = (byte)Math.Min(255, (destRed * 255 + destAlpha / 2) / destAlpha);
            destGreen = (byte)Math.Min(255, (destGreen * 255 + destAlpha / 2) / destAlpha);
            destBlue = (byte)Math.Min(255, (destBlue * 255 + destAlpha / 2) / destAlpha);
            // Repacks as ARGB. An alpha of 128 or more makes the int negative, but the bits are as
            // intended.
            destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// Same lighten blend, painting one packed ARGB color. The color channels are unpacked once
    /// before the loop.
    /// </summary>
    internal override void QuoteSymbol(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
      byte destAlpha;
      byte destRed;
      byte destGreen;
      byte destBlue;
      byte destRedPremul;
      byte destGreenPremul;
      byte destBluePremul;
      byte alpha;
      byte colorRed = (byte)((color >> 16) & 255);
      byte colorGreen = (byte)((color >> 8) & 255);
      byte colorBlue = (byte)(color & 255);
      byte colorRedPremul;
      byte colorGreenPremul;
      byte colorBluePremul;

      int i = 0;
      while (i < count)
      {
        if (mask[maskOffset + i] != 0)
        {
          // The color alpha is re-read for every pixel, because the mask scaling below overwrites
          // `alpha` in place.
          alpha = (byte)((color >> 24) & 255);
          if (mask[maskOffset + i] < 255)
          {
            alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);
          }
          if (alpha != 0)
          {
            colorRedPremul = (byte)((colorRed * alpha + 255) >> 8);
            colorGreenPremul = (byte)((colorGreen * alpha + 255) >> 8);
            colorBluePremul = (byte)((colorBlue * alpha + 255) >> 8);
            destAlpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
            destRed = (byte)((destination[destinationOffset + i] >> 16) & 255);
            destGreen = (byte)((destination[destinationOffset + i] >> 8) & 255);
            destBlue = (byte)(destination[destinationOffset + i] & 255);
            destRedPremul = (byte)((destRed * destAlpha + 255) >> 8);
            destGreenPremul = (byte)((destGreen * destAlpha + 255) >> 8);
            destBluePremul = (byte)((destBlue * destAlpha + 255) >> 8);
            byte destInverse = (byte)(255 - destAlpha);
            byte srcInverse = (byte)(255 - alpha);
            destRed = (byte)((Math.Max(colorRedPremul * destAlpha, destRedPremul * alpha) +
                  colorRedPremul * destInverse +
                  destRedPremul * srcInverse + 255) >> 8);
            destGreen = (byte)((Math.Max(colorGreenPremul * destAlpha, destGreenPremul * alpha) +
                  colorGreenPremul * destInverse +
                  destGreenPremul * srcInverse + 255) >> 8);
            destBlue = (byte)((Math.Max(colorBluePremul * destAlpha, destBluePremul * alpha) +
                  colorBluePremul * destInverse +
                  destBluePremul * srcInverse + 255) >> 8);
            destAlpha = (byte)(alpha + destAlpha - ((alpha * destAlpha + 255) >> 8));
            destRed = (byte)Math.Min(255, (destRed * 255 + destAlpha / 2) / destAlpha);
            destGreen = (byte)Math.Min(255, (destGreen * 255 + destAlpha / 2) / destAlpha);
            destBlue = (byte)Math.Min(255, (destBlue * 255 + destAlpha / 2) / destAlpha);
            destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// Lighten-blends 4-byte R,G,B,A source pixels into 4-byte R,G,B,A destination pixels. Channel
    /// bytes sit at 4*i from each offset, while the mask stays at one byte per pixel.
    /// </summary>
    internal override void QuoteSymbol(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
      byte destAlpha;
      byte destRed;
      byte destGreen;
      byte destBlue;
      byte destRedPremul;
      byte destGreenPremul;
      byte destBluePremul;
      byte srcAlpha;
      byte srcRed;
      byte srcGreen;
      byte srcBlue;
      byte srcRedPremul;
      byte srcGreenPremul;
      byte srcBluePremul;

      int i = 0;
      while (i < count)
      {
        if (mask[maskOffset + i] != 0)
        {
          srcRed = source[sourceOffset + 4 * i];
          srcGreen = source[sourceOffset + 4 * i + 1];
          srcBlue = source[sourceOffset + 4 * i + 2];
          srcAlpha = source[sourceOffset + 4 * i + 3];
          if (mask[maskOffset + i] < 255)
          {
            srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
          }
          if (srcAlpha != 0)
          {
            srcRedPremul = (byte)((srcRed * srcAlpha + 255) >> 8);
            srcGreenPremul = (byte)((srcGreen * srcAlpha + 255) >> 8);
            srcBluePremul = (byte)((srcBlue * srcAlpha + 255) >> 8);
            destRed = destination[destinationOffset + 4 * i];
            destGreen = destination[destinationOffset + 4 * i + 1];
            destBlue = destination[destinationOffset + 4 * i + 2];
            destAlpha = destination[destinationOffset + 4 * i + 3];
            destRedPremul = (byte)((destRed * destAlpha + 255) >> 8);
            destGreenPremul = (byte)((destGreen * destAlpha + 255) >> 8);
            destBluePremul = (byte)((destBlue * destAlpha + 255) >> 8);
            byte destInverse = (byte)(255 - destAlpha);
            byte srcInverse = (byte)(255 - srcAlpha);
            destRed = (byte)((Math.Max(srcRedPremul * destAlpha, destRedPremul * srcAlpha) +
                  srcRedPremul * destInverse +
                  destRedPremul * srcInverse + 255) >> 8);
            destGreen = (byte)((Math.Max(srcGreenPremul * destAlpha, destGreenPremul * srcAlpha) +
                  srcGreenPremul * destInverse +
                  destGreenPremul * srcInverse + 255) >> 8);
            destBlue = (byte)((Math.Max(srcBluePremul * destAlpha, destBluePremul * srcAlpha) +
                  srcBluePremul * destInverse +
                  destBluePremul * srcInverse + 255) >> 8);
            destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
            destRed = (byte)Math.Min(255, (destRed * 255 + destAlpha / 2) / destAlpha);
            destGreen = (byte)Math.Min(255, (destGreen * 255 + destAlpha / 2) / destAlpha);
            destBlue = (byte)Math.Min(255, (destBlue * 255 + destAlpha / 2) / destAlpha);
            // Writes back in the same R,G,B,A order that was read.
            destination[destinationOffset + 4 * i] = destRed;
            destination[destinationOffset + 4 * i + 1] = destGreen;
            destination[destinationOffset + 4 * i + 2] = destBlue;
            destination[destinationOffset + 4 * i + 3] = destAlpha;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// Paints a packed ARGB color into 4-byte R,G,B,A pixels, with the same per-pixel alpha,
    /// premultiply, lighten and un-premultiply steps as the int overload.
    /// </summary>
    internal override void QuoteSymbol(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
      byte destAlpha;
      byte destRed;
      byte destGreen;
      byte destBlue;
      byte destRedPremul;
      byte destGreenPremul;
      byte destBluePremul;
      byte alpha;
      byte colorRed = (byte)((color >> 16) & 255);
      byte colorGreen = (byte)((color >> 8) & 255);
      byte colorBlue = (byte)(color & 255);
      byte colorRedPremul;
      byte colorGreenPremul;
      byte colorBluePremul;

      int i = 0;
      while (i < count)
      {
        if (mask[maskOffset + i] != 0)
        {
          alpha = (byte)((color >> 24) & 255);
          if (mask[maskOffset + i] < 255)
          {
            alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);
          }
          if (alpha != 0)
          {
            colorRedPremul = (byte)((colorRed * alpha + 255) >> 8);
            colorGreenPremul = (byte)((colorGreen * alpha + 255) >> 8);
            colorBluePremul = (byte)((colorBlue * alpha + 255) >> 8);
            destRed = destination[destinationOffset + 4 * i];
            destGreen = destination[destinationOffset + 4 * i + 1];
            destBlue = destination[destinationOffset + 4 * i + 2];
            destAlpha = destination[destinationOffset + 4 * i + 3];
            destRedPremul = (byte)((destRed * destAlpha + 255) >> 8);
            destGreenPremul = (byte)((destGreen * destAlpha + 255) >> 8);
            destBluePremul = (byte)((destBlue * destAlpha + 255) >> 8);
            byte destInverse = (byte)(255 - destAlpha);
            byte srcInverse = (byte)(255 - alpha);
            destRed = (byte)((Math.Max(colorRedPremul * destAlpha, destRedPremul * alpha) +
                  colorRedPremul * destInverse +
                  destRedPremul * srcInverse + 255) >> 8);
            destGreen = (byte)((Math.Max(colorGreenPremul * destAlpha, destGreenPremul * alpha) +
                  colorGreenPremul * destInverse +
                  destGreenPremul * srcInverse + 255) >> 8);
            destBlue = (byte)((Math.Max(colorBluePremul * destAlpha, destBluePremul * alpha) +
                  colorBluePremul * destInverse +
                  destBluePremul * srcInverse + 255) >> 8);
            destAlpha = (byte)(alpha + destAlpha - ((alpha * destAlpha + 255) >> 8));
            destRed = (byte)Math.Min(255, (destRed * 255 + destAlpha / 2) / destAlpha);
            destGreen = (byte)Math.Min(255, (destGreen * 255 + destAlpha / 2) / destAlpha);
            destBlue = (byte)Math.Min(255, (destBlue * 255 + destAlpha / 2) / destAlpha);
            destination[destinationOffset + 4 * i] = destRed;
            destination[destinationOffset + 4 * i + 1] = destGreen;
            destination[destinationOffset + 4 * i + 2] = destBlue;
            destination[destinationOffset + 4 * i + 3] = destAlpha;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// The destination is 3-byte R,G,B with no alpha, so `destAlpha` is fixed at 255 for the whole
    /// span and the destination is treated as opaque.
    /// </summary>
    internal override void SortOutline(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
      byte destAlpha = 255;
      byte destRed;
      byte destGreen;
      byte destBlue;
      byte destRedPremul;
      byte destGreenPremul;
      byte destBluePremul;
      byte srcAlpha;
      byte srcRed;
      byte srcGreen;
      byte srcBlue;
      byte srcRedPremul;
      byte srcGreenPremul;
      byte srcBluePremul;

      int i = 0;
      while (i < count)
      {
        if (mask[maskOffset + i] != 0)
        {
          srcRed = source[sourceOffset + 4 * i];
          srcGreen = source[sourceOffset + 4 * i + 1];
          srcBlue = source[sourceOffset + 4 * i + 2];
          srcAlpha = source[sourceOffset + 4 * i + 3];
          if (mask[maskOffset + i] < 255)
          {
            srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
          }
          if (srcAlpha != 0)
          {
            srcRedPremul = (byte)((srcRed * srcAlpha + 255) >> 8);
            srcGreenPremul = (byte)((srcGreen * srcAlpha + 255) >> 8);
            srcBluePremul = (byte)((srcBlue * srcAlpha + 255) >> 8);
            destRed = destination[destinationOffset + 3 * i];
            destGreen = destination[destinationOffset + 3 * i + 1];
            destBlue = destination[destinationOffset + 3 * i + 2];
            // With alpha 255 the premultiply returns the channel unchanged, because (d*255+255)>>8
            // equals d.
            destRedPremul = (byte)((destRed * destAlpha + 255) >> 8);
            destGreenPremul = (byte)((destGreen * destAlpha + 255) >> 8);
            destBluePremul = (byte)((destBlue * destAlpha + 255) >> 8);
            // `destInverse` is 0, so the source-only term drops out. The result alpha would also
            // be 255, so there is no union alpha or divide-back step. For example, source red 200
            // at alpha 128 over red 100 gives (max(25500, 12800) + 100*127 + 255)>>8 = 150.
            byte destInverse = (byte)(255 - destAlpha);
            byte srcInverse = (byte)(255 - srcAlpha);
            destRed = (byte)((Math.Max(srcRedPremul * destAlpha, destRedPremul * srcAlpha) +
                  srcRedPremul * destInverse +
                  destRedPremul * srcInverse + 255) >> 8);
            destGreen = (byte)((Math.Max(srcGreenPremul * destAlpha, destGreenPremul * srcAlpha) +
                  srcGreenPremul * destInverse +
                  destGreenPremul * srcInverse + 255) >> 8);
            destBlue = (byte)((Math.Max(srcBluePremul * destAlpha, destBluePremul * srcAlpha) +
                  srcBluePremul * destInverse +
                  destBluePremul * srcInverse + 255) >> 8);
            // Only the three color bytes are written, since this layout has no alpha byte.
            destination[destinationOffset + 3 * i] = destRed;
            destination[destinationOffset + 3 * i + 1] = destGreen;
            destination[destinationOffset + 3 * i + 2] = destBlue;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// Paints a packed ARGB color into 3-byte R,G,B pixels, treated as opaque in the same way as
    /// the source overload.
    /// </summary>
    internal override void SortOutline(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
      byte destAlpha = 255;
      byte destRed;
      byte destGreen;
      byte destBlue;
      byte destRedPremul;
      byte destGreenPremul;
      byte destBluePremul;
      byte alpha;
      byte colorRed = (byte)((color >> 16) & 255);
      byte colorGreen = (byte)((color >> 8) & 255);
      byte colorBlue = (byte)(color & 255);
      byte colorRedPremul;
      byte colorGreenPremul;
      byte colorBluePremul;

      int i = 0;
      while (i < count)
      {
        if (mask[maskOffset + i] != 0)
        {
          alpha = (byte)((color >> 24) & 255);
          if (mask[maskOffset + i] < 255)
          {
            alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);
          }
          if (alpha != 0)
          {
            colorRedPremul = (byte)((colorRed * alpha + 255) >> 8);
            colorGreenPremul = (byte)((colorGreen * alpha + 255) >> 8);
            colorBluePremul = (byte)((colorBlue * alpha + 255) >> 8);
            destRed = destination[destinationOffset + 3 * i];
            destGreen = destination[destinationOffset + 3 * i + 1];
            destBlue = destination[destinationOffset + 3 * i + 2];
            destRedPremul = (byte)((destRed * destAlpha + 255) >> 8);
            destGreenPremul = (byte)((destGreen * destAlpha + 255) >> 8);
            destBluePremul = (byte)((destBlue * destAlpha + 255) >> 8);
            byte destInverse = (byte)(255 - destAlpha);
            byte srcInverse = (byte)(255 - alpha);
            destRed = (byte)((Math.Max(colorRedPremul * destAlpha, destRedPremul * alpha) +
                  colorRedPremul * destInverse +
                  destRedPremul * srcInverse + 255) >> 8);
            destGreen = (byte)((Math.Max(colorGreenPremul * destAlpha, destGreenPremul * alpha) +
                  colorGreenPremul * destInverse +
                  destGreenPremul * srcInverse + 255) >> 8);
            destBlue = (byte)((Math.Max(colorBluePremul * destAlpha, destBluePremul * alpha) +
                  colorBluePremul * destInverse +
                  destBluePremul * srcInverse + 255) >> 8);
            destination[destinationOffset + 3 * i] = destRed;
            destination[destinationOffset + 3 * i + 1] = destGreen;
            destination[destinationOffset + 3 * i + 2] = destBlue;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// Lighten-blends gray and alpha source pairs into a 1-byte gray destination. The destination
    /// is treated as opaque (alpha 255), so the result is written without any division by alpha.
    /// </summary>
    internal override void CloneMenu(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
      byte destAlpha = 255;
      byte destGray;
      byte destGrayPremul;
      byte srcAlpha;
      byte srcGray;
      byte srcGrayPremul;

      int i = 0;
      while (i < count)
      {
        if (mask[maskOffset + i] != 0)
        {
          srcGray = source[sourceOffset + 2 * i];
          srcAlpha = source[sourceOffset + 2 * i + 1];
          if (mask[maskOffset + i] < 255)
          {
            srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
          }
          if (srcAlpha != 0)
          {
            srcGrayPremul = (byte)((srcGray * srcAlpha + 255) >> 8);
            destGray = destination[destinationOffset + i];
            // With destination alpha 255 this leaves the gray value unchanged, and the
            // destination-only term below is zero.
            destGrayPremul = (byte)((destGray * destAlpha + 255) >> 8);
            byte destInverse = (byte)(255 - destAlpha);
            byte srcInverse = (byte)(255 - srcAlpha);
            destGray = (byte)((Math.Max(srcGrayPremul * destAlpha, destGrayPremul * srcAlpha) +
                  srcGrayPremul * destInverse +
                  destGrayPremul * srcInverse + 255) >> 8);
            destination[destinationOffset + i] = destGray;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// Paints a packed gray color into 1-byte gray pixels. The color carries alpha in bits 8-15 and
    /// gray in bits 0-7.
    /// </summary>
    internal override void CloneMenu(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
      byte destAlpha = 255;
      byte destGray;
      byte destGrayPremul;
      byte alpha;
      byte colorGray = (byte)(color & 255);
      byte colorGrayPremul;

      int i = 0;
      while (i < count)
      {
        if (mask[maskOffset + i] != 0)
        {
          // Re-reads the color alpha for each pixel before the mask scales it.
          alpha = (byte)((color >> 8) & 255);
          if (mask[maskOffset + i] < 255)
          {
            alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);
          }
          if (alpha != 0)
          {
            colorGrayPremul = (byte)((colorGray * alpha + 255) >> 8);
            destGray = destination[destinationOffset + i];
            destGrayPremul = (byte)((destGray * destAlpha + 255) >> 8);
            byte destInverse = (byte)(255 - destAlpha);
            byte srcInverse = (byte)(255 - alpha);
            destGray = (byte)((Math.Max(colorGrayPremul * destAlpha, destGrayPremul * alpha) +
                  colorGrayPremul * destInverse +
                  destGrayPremul * srcInverse + 255) >> 8);
            destination[destinationOffset + i] = destGray;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// Lighten-blends gray and alpha pairs into gray and alpha pairs. Both sides carry alpha, so
    /// the union alpha and the divide-back step apply just as they do for the RGBA layouts.
    /// </summary>
    internal override void BatchBuild(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
      byte destAlpha;
      byte destGray;
      byte destGrayPremul;
      byte srcAlpha;
      byte srcGray;
      byte srcGrayPremul;

      int i = 0;
      while (i < count)
      {
        if (mask[maskOffset + i] != 0)
        {
          srcGray = source[sourceOffset + 2 * i];
          srcAlpha = source[sourceOffset + 2 * i + 1];
          if (mask[maskOffset + i] < 255)
          {
            srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
          }
          if (srcAlpha != 0)
          {
            srcGrayPremul = (byte)((srcGray * srcAlpha + 255) >> 8);
            destGray = destination[destinationOffset + 2 * i];
            destAlpha = destination[destinationOffset + 2 * i + 1];
            destGrayPremul = (byte)((destGray * destAlpha + 255) >> 8);
            byte destInverse = (byte)(255 - destAlpha);
            byte srcInverse = (byte)(255 - srcAlpha);
            destGray = (byte)((Math.Max(srcGrayPremul * destAlpha, destGrayPremul * srcAlpha) +
                  srcGrayPremul * destInverse +
                  destGrayPremul * srcInverse + 255) >> 8);
            // The union alpha is at least the source alpha, which is nonzero here, so the rounded
            // divide on the next line is defined.
            destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
            destGray = (byte)Math.Min(255, (destGray * 255 + destAlpha / 2) / destAlpha);
            destination[destinationOffset + 2 * i] = destGray;
            destination[destinationOffset + 2 * i + 1] = destAlpha;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// Paints a packed gray color (alpha in bits 8-15, gray in bits 0-7) into gray and alpha pairs,
    /// using the same premultiplied lighten, union alpha and rounded divide-back.
    /// </summary>
    internal override void BatchBuild(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
      byte destAlpha;
      byte destGray;
      byte destGrayPremul;
      byte alpha;
      byte colorGray = (byte)(color & 255);
      byte colorGrayPremul;

      int i = 0;
      while (i < count)
      {
        if (mask[maskOffset + i] != 0)
        {
          alpha = (byte)((color >> 8) & 255);
          if (mask[maskOffset + i] < 255)
          {
            alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);
          }
          if (alpha != 0)
          {
            colorGrayPremul = (byte)((colorGray * alpha + 255) >> 8);
            destGray = destination[destinationOffset + 2 * i];
            destAlpha = destination[destinationOffset + 2 * i + 1];
            destGrayPremul = (byte)((destGray * destAlpha + 255) >> 8);
            byte destInverse = (byte)(255 - destAlpha);
            byte srcInverse = (byte)(255 - alpha);
            destGray = (byte)((Math.Max(colorGrayPremul * destAlpha, destGrayPremul * alpha) +
                  colorGrayPremul * destInverse +
                  destGrayPremul * srcInverse + 255) >> 8);
            // As in the source overload, the new alpha is never below the scaled color alpha,
            // which keeps the divisor positive.
            destAlpha = (byte)(alpha + destAlpha - ((alpha * destAlpha + 255) >> 8));
            destGray = (byte)Math.Min(255, (destGray * 255 + destAlpha / 2) / destAlpha);
            destination[destinationOffset + 2 * i] = destGray;
            destination[destinationOffset + 2 * i + 1] = destAlpha;
          }
        }
        i++;
      }
    }
  }
}
