/*
 * Blends pixel spans into a destination span under a per-pixel coverage mask. Each channel adds
 * both colors and subtracts twice the smaller of the two cross products, each color times the
 * other layer's alpha. The four overloads take packed ARGB ints or four-byte R,G,B,A pixels, from
 * either a source span or one packed color. A partial mask scales all four source channels, pixels
 * with a zero mask or a zero scaled alpha are skipped, and nothing is kept between calls.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Has no fields. Each override reads the pixel, applies the mask, blends, and writes back in
  /// place.
  /// </summary>
  class StoreStack : ImageSerializer
  {
    public StoreStack():base()
    {
    }

    /// <summary>
    /// Packed ARGB ints with alpha in bits 24-31. Source, destination and mask each advance one
    /// element per pixel.
    /// </summary>
    internal override void GenerateContext(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      int index;
      byte backgroundAlpha, backgroundRed, backgroundGreen, backgroundBlue;
      byte contextAlpha, contextRed, contextGreen, contextBlue;

      for (index = 0; index < count; index++)
      {
        if (mask[maskOffset + index] != 0)
        {
          contextAlpha = (byte)((source[sourceOffset + index] >> 24) & 0xFF);
          contextRed = (byte)((source[sourceOffset + index] >> 16) & 0xFF);
          contextGreen = (byte)((source[sourceOffset + index] >> 8) & 0xFF);
          contextBlue = (byte)((source[sourceOffset + index]) & 0xFF);

          // Every channel is scaled as (v*m+255)>>8, and a mask of 255 is skipped since it would
          // return v unchanged. Example: alpha 255 under mask 128 gives 128.
          if (mask[maskOffset + index] < 255)
          {
            contextRed = (byte)(((contextRed) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextGreen = (byte)(((contextGreen) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextBlue = (byte)(((contextBlue) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextAlpha = (byte)(((contextAlpha) * ((uint)mask[maskOffset + index]) + 255) >> 8);
          }

          // Scaled alpha is zero only when the source alpha was zero, so transparent source pixels
          // leave the destination as it is.
          if (contextAlpha != 0)
          {
            backgroundAlpha = (byte)((destination[destinationOffset + index] >> 24) & 0xFF);
            backgroundRed = (byte)((destination[destinationOffset + index] >> 16) & 0xFF);
            backgroundGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xFF);
            backgroundBlue = (byte)((destination[destinationOffset + index]) & 0xFF);

            // With both alphas 255 this is c + b - 2*min(c,b) rounded, which is the absolute
            // difference. Example: source 200 and back 100 give min(51000,25500) = 25500, then
            // (51000+255)>>8 = 200, and 200+100-200 = 100. Math.Min works on ints here, and the
            // doubled product is at most 130050.
            backgroundRed = (byte)(contextRed + backgroundRed - ((2 * System.Math.Min(contextRed * backgroundAlpha, backgroundRed * contextAlpha) + 255) >> 8));
            backgroundGreen = (byte)(contextGreen + backgroundGreen - ((2 * System.Math.Min(contextGreen * backgroundAlpha, backgroundGreen * contextAlpha) + 255) >> 8));
            backgroundBlue = (byte)(contextBlue + backgroundBlue - ((2 * System.Math.Min(contextBlue * backgroundAlpha, backgroundBlue * contextAlpha) + 255) >> 8));
            // The rounded union alpha is computed in int and placed last because the channel lines
            // read the old backgroundAlpha.
            backgroundAlpha = (byte)(contextAlpha + backgroundAlpha - ((contextAlpha * backgroundAlpha + 255) >> 8));
            // The fields do not overlap, so adding them equals a bitwise or.
            destination[destinationOffset + index] = (backgroundAlpha << 24) + (backgroundRed << 16) + (backgroundGreen << 8) + backgroundBlue;
          }
        }
      }
    }

    /// <summary>
    /// Applies one packed ARGB color to every covered pixel of a packed-int span, using the same
    /// difference rule.
    /// </summary>
    internal override void GenerateContext(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      int index;
      byte backgroundAlpha, backgroundRed, backgroundGreen, backgroundBlue;
      byte contextAlpha, contextRed, contextGreen, contextBlue;

      for (index = 0; index < count; index++)
      {
        if (mask[maskOffset + index] != 0)
        {
          // The color is unpacked per pixel because the mask step overwrites these variables.
          contextAlpha = (byte)((color >> 24) & 0xFF);
          contextRed = (byte)((color >> 16) & 0xFF);
          contextGreen = (byte)((color >> 8) & 0xFF);
          contextBlue = (byte)((color) & 0xFF);

          if (mask[maskOffset + index] < 255)
          {
            contextRed = (byte)(((contextRed) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextGreen = (byte)(((contextGreen) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextBlue = (byte)(((contextBlue) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextAlpha = (byte)(((contextAlpha) * ((uint)mask[maskOffset + index]) + 255) >> 8);
          }

          // This is zero only when the color's own alpha is zero, since (a*m+255)>>8 is at least 1
          // for nonzero a and m.
          if (contextAlpha != 0)
          {
            backgroundAlpha = (byte)((destination[destinationOffset + index] >> 24) & 0xFF);
            backgroundRed = (byte)((destination[destinationOffset + index] >> 16) & 0xFF);
            backgroundGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xFF);
            backgroundBlue = (byte)((destination[destinationOffset + index]) & 0xFF);

            backgroundRed = (byte)(contextRed + backgroundRed - ((2 * System.Math.Min(contextRed * backgroundAlpha, backgroundRed * contextAlpha) + 255) >> 8));
            backgroundGreen = (byte)(contextGreen + backgroundGreen - ((2 * System.Math.Min(contextGreen * backgroundAlpha, backgroundGreen * contextAlpha) + 255) >> 8));
            backgroundBlue = (byte)(contextBlue + backgroundBlue - ((2 * System.Math.Min(contextBlue * backgroundAlpha, backgroundBlue * contextAlpha) + 255) >> 8));
            backgroundAlpha = (byte)(contextAlpha + backgroundAlpha - ((contextAlpha * backgroundAlpha + 255) >> 8));
            destination[destinationOffset + index] = (backgroundAlpha << 24) + (backgroundRed << 16) + (backgroundGreen << 8) + backgroundBlue;
          }
        }
      }
    }

    /// <summary>
    /// Four bytes per pixel, R,G,B,A, at index*4 in both arrays, with the mask one byte per pixel.
    /// </summary>
    internal override void GenerateContext(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      int index;
      byte backgroundAlpha, backgroundRed, backgroundGreen, backgroundBlue;
      byte contextAlpha, contextRed, contextGreen, contextBlue;

      for (index = 0; index < count; index++)
      {
        if (mask[maskOffset + index] != 0)
        {
          contextRed = source[sourceOffset + (index << 2)];
          contextGreen = source[sourceOffset + (index << 2) + 1];
          contextBlue = source[sourceOffset + (index << 2) + 2];
          contextAlpha = source[sourceOffset + (index << 2) + 3];

          if (mask[maskOffset + index] < 255)
          {
            contextRed = (byte)(((contextRed) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextGreen = (byte)(((contextGreen) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextBlue = (byte)(((contextBlue) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextAlpha = (byte)(((contextAlpha) * ((uint)mask[maskOffset + index]) + 255) >> 8);
          }

          if (contextAlpha != 0)
          {
            backgroundRed = destination[destinationOffset + (index << 2)];
            backgroundGreen = destination[destinationOffset + (index << 2) + 1];
            backgroundBlue = destination[destinationOffset + (index << 2) + 2];
            // Alpha is byte 3 here rather than the top byte of an int.
            backgroundAlpha = destination[destinationOffset + (index << 2) + 3];

            backgroundRed = (byte)(contextRed + backgroundRed - ((2 * System.Math.Min(contextRed * backgroundAlpha, backgroundRed * contextAlpha) + 255) >> 8));
            backgroundGreen = (byte)(contextGreen + backgroundGreen - ((2 * System.Math.Min(contextGreen * backgroundAlpha, backgroundGreen * contextAlpha) + 255) >> 8));
            backgroundBlue = (byte)(contextBlue + backgroundBlue - ((2 * System.Math.Min(contextBlue * backgroundAlpha, backgroundBlue * contextAlpha) + 255) >> 8));
            backgroundAlpha = (byte)(contextAlpha + backgroundAlpha - ((contextAlpha * backgroundAlpha + 255) >> 8));
            // The pixel is written back in the same order, overwriting the destination in place.
            destination[destinationOffset + (index << 2)] = backgroundRed;
            destination[destinationOffset + (index << 2) + 1] = backgroundGreen;
            destination[destinationOffset + (index << 2) + 2] = backgroundBlue;
            destination[destinationOffset + (index << 2) + 3] = backgroundAlpha;
          }
        }
      }
    }

    /// <summary>
    /// Blends a packed ARGB color, whose top byte is alpha, into four-byte R,G,B,A pixels.
    /// </summary>
    internal override void GenerateContext(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      int index;
      byte backgroundAlpha, backgroundRed, backgroundGreen, backgroundBlue;
      byte contextAlpha, contextRed, contextGreen, contextBlue;

      for (index = 0; index < count; index++)
      {
        if (mask[maskOffset + index] != 0)
        {
          contextAlpha = (byte)((color >> 24) & 0xFF);
          contextRed = (byte)((color >> 16) & 0xFF);
          contextGreen = (byte)((color >> 8) & 0xFF);
          contextBlue = (byte)((color) & 0xFF);

          if (mask[maskOffset + index] < 255)
          {
            contextRed = (byte)(((contextRed) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextGreen = (byte)(((contextGreen) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextBlue = (byte)(((contextBlue) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextAlpha = (byte)(((contextAlpha) * ((uint)mask[maskOffset + index]) + 255) >> 8);
          }

          if (contextAlpha != 0)
          {
            backgroundRed = destination[destinationOffset + (index << 2)];
            backgroundGreen = destination[destinationOffset + (index << 2) + 1];
            backgroundBlue = destination[destinationOffset + (index << 2) + 2];
            backgroundAlpha = destination[destinationOffset + (index << 2) + 3];

            // Applies the same difference rule per channel as the span overloads, driven by the
            // masked color.
            backgroundRed = (byte)(contextRed + backgroundRed - ((2 * System.Math.Min(contextRed * backgroundAlpha, backgroundRed * contextAlpha) + 255) >> 8));
            backgroundGreen = (byte)(contextGreen + backgroundGreen - ((2 * System.Math.Min(contextGreen * backgroundAlpha, backgroundGreen * contextAlpha) + 255) >> 8));
            backgroundBlue = (byte)(contextBlue + backgroundBlue - ((2 * System.Math.Min(contextBlue * backgroundAlpha, backgroundBlue * contextAlpha) + 255) >> 8));
            backgroundAlpha = (byte)(contextAlpha + backgroundAlpha - ((contextAlpha * backgroundAlpha + 255) >> 8));
            destination[destinationOffset + (index << 2)] = backgroundRed;
            destination[destinationOffset + (index << 2) + 1] = backgroundGreen;
            destination[destinationOffset + (index << 2) + 2] = backgroundBlue;
            destination[destinationOffset + (index << 2) + 3] = backgroundAlpha;
          }
        }
      }
    }
  }
}
