/*
 * Blends pixel spans into a destination span under a per-pixel coverage mask. Each channel adds
 * both colors and subtracts twice their product. The four overloads cover packed ARGB int spans
 * and four-byte R,G,B,A spans, each fed by either a source span or one packed color. A partial
 * mask scales red, green and blue as well as alpha, so the incoming color and alpha shrink
 * together. Pixels with a zero mask or a zero scaled alpha keep their destination value, and no
 * state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Has no fields. Every override reads the pixel, applies the mask, blends, and writes back in
  /// place.
  /// </summary>
  class OptionsSerializer : ImageSerializer
  {
    public OptionsSerializer():base()
    {
    }

    /// <summary>
    /// Packed ARGB ints in both spans, with alpha in the top byte. Index i addresses the same pixel
    /// in source, destination and mask.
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

          // Partial coverage scales all four source channels, and a mask of 255 is skipped because
          // (v*255+255)>>8 equals v for every byte v. Example: red 200 under mask 64 gives
          // (12800+255)>>8 = 50.
          if (mask[maskOffset + index] < 255)
          {
            contextRed = (byte)(((contextRed) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextGreen = (byte)(((contextGreen) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextBlue = (byte)(((contextBlue) * ((uint)mask[maskOffset + index]) + 255) >> 8);
            contextAlpha = (byte)(((contextAlpha) * ((uint)mask[maskOffset + index]) + 255) >> 8);
          }

          if (contextAlpha != 0)
          {
            backgroundAlpha = (byte)((destination[destinationOffset + index] >> 24) & 0xFF);
            backgroundRed = (byte)((destination[destinationOffset + index] >> 16) & 0xFF);
            backgroundGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xFF);
            backgroundBlue = (byte)((destination[destinationOffset + index]) & 0xFF);

            // Each layer's uncovered fraction is 255 minus its alpha.
            byte backInvAlpha = (byte)(255 - backgroundAlpha);
            byte colorMinusAlpha = (byte)(255 - contextAlpha);
            // The + operators bind tighter than >>, so the whole sum plus 255 is shifted. The
            // alpha terms cancel, since contextRed*backgroundAlpha + contextRed*backInvAlpha is
            // 255*contextRed. The sum is therefore 255*c + 255*b - 2*c*b, which is never negative
            // and at most 65025, keeping the result within 0..255. Example: source 200 and back
            // 100 give (51000+25500-40000+255)>>8 = 143.
            backgroundRed = (byte)((contextRed * backgroundAlpha) + (backgroundRed * contextAlpha) - (2 * contextRed * backgroundRed) + (contextRed * backInvAlpha) + (backgroundRed * colorMinusAlpha) + 255 >> 8);
            backgroundGreen = (byte)((contextGreen * backgroundAlpha) + (backgroundGreen * contextAlpha) - (2 * contextGreen * backgroundGreen) + (contextGreen * backInvAlpha) + (backgroundGreen * colorMinusAlpha) + 255 >> 8);
            backgroundBlue = (byte)((contextBlue * backgroundAlpha) + (backgroundBlue * contextAlpha) - (2 * contextBlue * backgroundBlue) + (contextBlue * backInvAlpha) + (backgroundBlue * colorMinusAlpha) + 255 >> 8);
            // The rounded union alpha comes after the channels, which read the old
            // backgroundAlpha.
            backgroundAlpha = (byte)((uint)contextAlpha + (uint)backgroundAlpha - ((((uint)contextAlpha * (uint)backgroundAlpha) + 255) >> 8));
            // + combines the four non-overlapping fields just as | would.
            destination[destinationOffset + index] = (backgroundAlpha << 24) + (backgroundRed << 16) + (backgroundGreen << 8) + backgroundBlue;
          }
        }
      } 
    }

    /// <summary>
    /// Performs the same blend with one packed ARGB color for every pixel. The color is unpacked
    /// inside the loop because the mask step overwrites the channel variables.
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

          // Zero here means the color's own alpha was zero, since (a*m+255)>>8 is at least 1 for
          // nonzero a and m.
          if (contextAlpha != 0)
          {
            backgroundAlpha = (byte)((destination[destinationOffset + index] >> 24) & 0xFF);
            backgroundRed = (byte)((destination[destinationOffset + index] >> 16) & 0xFF);
            backgroundGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xFF);
            backgroundBlue = (byte)((destination[destinationOffset + index]) & 0xFF);

            byte backInvAlpha = (byte)(255 - backgroundAlpha);
            byte colorMinusAlpha = (byte)(255 - contextAlpha);
            backgroundRed = (byte)((contextRed * backgroundAlpha) + (backgroundRed * contextAlpha) - (2 * contextRed * backgroundRed) + (contextRed * backInvAlpha) + (backgroundRed * colorMinusAlpha) + 255 >> 8);
            backgroundGreen = (byte)((contextGreen * backgroundAlpha) + (backgroundGreen * contextAlpha) - (2 * contextGreen * backgroundGreen) + (contextGreen * backInvAlpha) + (backgroundGreen * colorMinusAlpha) + 255 >> 8);
            backgroundBlue = (byte)((contextBlue * backgroundAlpha) + (backgroundBlue * contextAlpha) - (2 * contextBlue * backgroundBlue) + (contextBlue * backInvAlpha) + (backgroundBlue * colorMinusAlpha) + 255 >> 8);
            backgroundAlpha = (byte)((uint)contextAlpha + (uint)backgroundAlpha - ((((uint)contextAlpha * (uint)backgroundAlpha) + 255) >> 8));
            destination[destinationOffset + index] = (backgroundAlpha << 24) + (backgroundRed << 16) + (backgroundGreen << 8) + backgroundBlue;
          }
        }
      }
    }

    /// <summary>
    /// Four bytes per pixel in R,G,B,A order at index*4 in both arrays, with the mask one byte per
    /// pixel.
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
            backgroundAlpha = destination[destinationOffset + (index << 2) + 3];

            byte backInvAlpha = (byte)(255 - backgroundAlpha);
            byte colorMinusAlpha = (byte)(255 - contextAlpha);
            // This is the same cancelling formula as the int overloads, so each result stays
            // within 0..255.
            backgroundRed = (byte)((contextRed * backgroundAlpha) + (backgroundRed * contextAlpha) - (2 * contextRed * backgroundRed) + (contextRed * backInvAlpha) + (backgroundRed * colorMinusAlpha) + 255 >> 8);
            backgroundGreen = (byte)((contextGreen * backgroundAlpha) + (backgroundGreen * contextAlpha) - (2 * contextGreen * backgroundGreen) + (contextGreen * backInvAlpha) + (backgroundGreen * colorMinusAlpha) + 255 >> 8);
            backgroundBlue = (byte)((contextBlue * backgroundAlpha) + (backgroundBlue * contextAlpha) - (2 * contextBlue * backgroundBlue) + (contextBlue * backInvAlpha) + (backgroundBlue * colorMinusAlpha) + 255 >> 8);
            backgroundAlpha = (byte)((uint)contextAlpha + (uint)backgroundAlpha - ((((uint)contextAlpha * (uint)backgroundAlpha) + 255) >> 8));
            // The bytes are written back in the order they were read, overwriting the destination
            // pixel in place.
            destination[destinationOffset + (index << 2)] = backgroundRed;
            destination[destinationOffset + (index << 2) + 1] = backgroundGreen;
            destination[destinationOffset + (index << 2) + 2] = backgroundBlue;
            destination[destinationOffset + (index << 2) + 3] = backgroundAlpha;
          }
        }
      }
    }

    /// <summary>
    /// Blends one packed ARGB color into four-byte R,G,B,A destination pixels. The int's top byte
    /// lands in byte 3.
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
            // Partial coverage scales color and alpha alike, as in the span overloads.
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
            // Alpha is byte 3 here, not the top byte of an int.
            backgroundAlpha = destination[destinationOffset + (index << 2) + 3];

            byte backInvAlpha = (byte)(255 - backgroundAlpha);
            byte colorMinusAlpha = (byte)(255 - contextAlpha);
            backgroundRed = (byte)((contextRed * backgroundAlpha) + (backgroundRed * contextAlpha) - (2 * contextRed * backgroundRed) + (contextRed * backInvAlpha) + (backgroundRed * colorMinusAlpha) + 255 >> 8);
            backgroundGreen = (byte)((contextGreen * backgroundAlpha) + (backgroundGreen * contextAlpha) - (2 * contextGreen * backgroundGreen) + (contextGreen * backInvAlpha) + (backgroundGreen * colorMinusAlpha) + 255 >> 8);
            backgroundBlue = (byte)((contextBlue * backgroundAlpha) + (backgroundBlue * contextAlpha) - (2 * contextBlue * backgroundBlue) + (contextBlue * backInvAlpha) + (backgroundBlue * colorMinusAlpha) + 255 >> 8);
            backgroundAlpha = (byte)((uint)contextAlpha + (uint)backgroundAlpha - ((((uint)contextAlpha * (uint)backgroundAlpha) + 255) >> 8));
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
