/*
 * Blends pixels onto a destination with the soft-light blend mode, scaled per pixel by an 8-bit
 * coverage mask. Four overloads take packed 32-bit ARGB ints or 4-byte RGBA runs as the
 * destination, each with either a per-pixel source or one solid color. LoadPlugin draws 4-byte
 * source pixels onto a 3-byte destination that has no alpha. Each path converts channels to 0..1
 * doubles, passes them through SoftLight and rounds back with ToByte, and alpha is combined
 * separately in integer math where the destination stores it.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac {
internal class ConnectionContext : VectorDesigner {
    public ConnectionContext(){
    }
    /// <summary>
    /// Reads packed ARGB ints from source, with alpha in bits 24-31, and writes results back in the
    /// same packing. Mask, source and destination advance one element per pixel, so each array
    /// needs count elements past its offset.
    /// </summary>
    internal override void InsertComponent(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      for (int n = 0; n < count; n++)
      {
        byte coverage = mask[maskOffset + n];
        if (coverage != 0)
        {
          int sourcePixel = source[sourceOffset + n];
          // Shift binds tighter than &, so this is (pixel >> 24) & 255, and the mask strips the
          // sign bits that an arithmetic shift copies in for alphas of 128 and up.
          byte sourceAlpha = (byte)(sourcePixel >> 24 & 255);
          byte sourceRed = (byte)(sourcePixel >> 16 & 255);
          byte sourceGreen = (byte)(sourcePixel >> 8 & 255);
          byte sourceBlue = (byte)(sourcePixel & 255);
          // Dividing by 65025 (255*255) scales both the channel and the coverage to 0..1 in one
          // step; for example, red 255 at coverage 128 gives 0.502.
          double red = sourceRed * coverage / 65025d;
          double green = sourceGreen * coverage / 65025d;
          double blue = sourceBlue * coverage / 65025d;
          double alpha = sourceAlpha * coverage / 65025d;
          // Coverage is nonzero here, so this test fails only when the source alpha is 0, and then
          // the destination pixel is left as it was.
          if (alpha > 0d)
          { // if foreground pixel is not transparent
            int destinationPixel = destination[destinationOffset + n];
            byte destinationAlpha = (byte)(destinationPixel >> 24 & 255);
            double backdropRed = (byte)(destinationPixel >> 16 & 255) / 255d;
            double backdropGreen = (byte)(destinationPixel >> 8 & 255) / 255d;
            double backdropBlue = (byte)(destinationPixel & 255) / 255d;
            // A zero destination alpha is read as 1/255 so that SoftLight's backdrop /
            // backdropAlpha never divides by zero.
            double backdropAlpha = (destinationAlpha == 0 ? 1 : destinationAlpha) / 255d;

            if (coverage < 255)
            {
              // Integer form of alpha*coverage/255, because + binds tighter than >>. For example,
              // alpha 255 at coverage 128 gives (32640 + 255) >> 8 = 128. At full coverage the
              // original alpha is kept.
              sourceAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
            }

            byte resultRed = ToByte(SoftLight(backdropRed, red, alpha, backdropAlpha));
            byte resultGreen = ToByte(SoftLight(backdropGreen, green, alpha, backdropAlpha));
            byte resultBlue = ToByte(SoftLight(backdropBlue, blue, alpha, backdropAlpha));
            // Union of the two alphas, a + b - a*b/255. For example, source 128 over destination
            // 255 gives 128 + 255 - 128 = 255, so an opaque destination stays opaque.
            byte resultAlpha = (byte)(sourceAlpha + destinationAlpha - (sourceAlpha * destinationAlpha + 255 >> 8));

            // Here + acts like | because the four bytes occupy separate bits. An alpha of 128 or
            // more makes the int negative, but the bit pattern is unchanged.
            destination[destinationOffset + n] = (resultAlpha << 24) + (resultRed << 16) + (resultGreen << 8) + resultBlue;
          }
        }
      }
    }
    /// <summary>
    /// Same blend as the per-pixel overload, except the color is unpacked once before the loop and
    /// only the mask varies per pixel.
    /// </summary>
    internal override void InsertComponent (int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte colorAlpha = (byte)(color >> 24 & 255);
      byte colorRed = (byte)(color >> 16 & 255);
      byte colorGreen = (byte)(color >> 8 & 255);
      byte colorBlue = (byte)(color & 255);

      for (int n = 0; n < count; n++)
      {
        byte coverage = mask[maskOffset + n];
        if (coverage != 0)
        {
          double red = colorRed * coverage / 65025d;
          double green = colorGreen * coverage / 65025d;
          double blue = colorBlue * coverage / 65025d;
          double alpha = colorAlpha * coverage / 65025d;

          if (alpha > 0d)
          { // if foreground pixel is not transparent
            int destinationPixel = destination[destinationOffset + n];
            byte destinationAlpha = (byte)(destinationPixel >> 24 & 255);
            double backdropRed = (byte)(destinationPixel >> 16 & 255) / 255d;
            double backdropGreen = (byte)(destinationPixel >> 8 & 255) / 255d;
            double backdropBlue = (byte)(destinationPixel & 255) / 255d;
            double backdropAlpha = (destinationAlpha == 0 ? 1 : destinationAlpha) / 255d;

            // This is kept apart from colorAlpha so that the coverage scaling of one pixel does
            // not carry into the next.
            byte sourceAlpha = colorAlpha;
            if (coverage < 255)
            {
              sourceAlpha = (byte)(colorAlpha * coverage + 255 >> 8);
            }

            byte resultRed = ToByte(SoftLight(backdropRed, red, alpha, backdropAlpha));
            byte resultGreen = ToByte(SoftLight(backdropGreen, green, alpha, backdropAlpha));
            byte resultBlue = ToByte(SoftLight(backdropBlue, blue, alpha, backdropAlpha));
            byte resultAlpha = (byte)(sourceAlpha + destinationAlpha - (sourceAlpha * destinationAlpha + 255 >> 8));

            destination[destinationOffset + n] = (resultAlpha << 24) + (resultRed << 16) + (resultGreen << 8) + resultBlue;
          }
        }
      }
    }
    /// <summary>
    /// In this byte-array variant each pixel is four bytes in R, G, B, A order at offset + 4*n,
    /// while the mask still has one byte per pixel.
    /// </summary>
    internal override void InsertComponent (byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      for (int n = 0; n < count; n++)
      {
        byte coverage = mask[maskOffset + n];
        if (coverage != 0)
        {
          byte sourceRed = source[sourceOffset + 4 * n];
          byte sourceGreen = source[sourceOffset + 4 * n + 1];
          byte sourceBlue = source[sourceOffset + 4 * n + 2];
          byte sourceAlpha = source[sourceOffset + 4 * n + 3];
          double red = sourceRed * coverage / 65025d;
          double green = sourceGreen * coverage / 65025d;
          double blue = sourceBlue * coverage / 65025d;
          double alpha = sourceAlpha * coverage / 65025d;
          if (alpha > 0d)
          { // if foreground pixel is not transparent
            double backdropRed = destination[destinationOffset + 4 * n] / 255d;
            double backdropGreen = destination[destinationOffset + 4 * n + 1] / 255d;
            double backdropBlue = destination[destinationOffset + 4 * n + 2] / 255d;
            byte destinationAlpha = destination[destinationOffset + 4 * n + 3];
            double backdropAlpha = (destinationAlpha == 0 ? 1 : destinationAlpha) / 255d;

            if (coverage < 255)
            {
              sourceAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
            }

            destination[destinationOffset + 4 * n] = ToByte(SoftLight(backdropRed, red, alpha, backdropAlpha));
            destination[destinationOffset + 4 * n + 1] = ToByte(SoftLight(backdropGreen, green, alpha, backdropAlpha));
            destination[destinationOffset + 4 * n + 2] = ToByte(SoftLight(backdropBlue, blue, alpha, backdropAlpha));
            destination[destinationOffset + 4 * n + 3] = (byte)(sourceAlpha + destinationAlpha - (sourceAlpha * destinationAlpha + 255 >> 8));
          }
        }
      }
    }
    internal override void InsertComponent (byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte colorAlpha = (byte)(color >> 24 & 255);
      byte colorRed = (byte)(color >> 16 & 255);
      byte colorGreen = (byte)(color >> 8 & 255);
      byte colorBlue = (byte)(color & 255);

      for (int n = 0; n < count; n++)
      {
        byte coverage = mask[maskOffset + n];
        if (coverage != 0)
        {
          double red = colorRed * coverage / 65025d;
          double green = colorGreen * coverage / 65025d;
          double blue = colorBlue * coverage / 65025d;
          double alpha = colorAlpha * coverage / 65025d;

          if (alpha > 0d)
          { // if foreground pixel is not transparent
            double backdropRed = destination[destinationOffset + 4 * n] / 255d;
            double backdropGreen = destination[destinationOffset + 4 * n + 1] / 255d;
            double backdropBlue = destination[destinationOffset + 4 * n + 2] / 255d;
            byte destinationAlpha = destination[destinationOffset + 4 * n + 3];
            double backdropAlpha = (destinationAlpha == 0 ? 1 : destinationAlpha) / 255d;

            byte sourceAlpha = colorAlpha;
            if (coverage < 255)
            {
              sourceAlpha = (byte)(colorAlpha * coverage + 255 >> 8);
            }

            destination[destinationOffset + 4 * n] = ToByte(SoftLight(backdropRed, red, alpha, backdropAlpha));
            destination[destinationOffset + 4 * n + 1] = ToByte(SoftLight(backdropGreen, green, alpha, backdropAlpha));
            destination[destinationOffset + 4 * n + 2] = ToByte(SoftLight(backdropBlue, blue, alpha, backdropAlpha));
            destination[destinationOffset + 4 * n + 3] = (byte)(sourceAlpha + destinationAlpha - (sourceAlpha * destinationAlpha + 255 >> 8));
          }
        }
      }
    }
    /// <summary>
    /// Destination pixels are three bytes at offset + 3*n with no alpha, so the backdrop counts as
    /// opaque and only color is written. Source pixels are still four bytes with alpha.
    /// </summary>
    internal override void LoadPlugin (byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      for (int n = 0; n < count; n++)
      {
        byte coverage = mask[maskOffset + n];
        if (coverage != 0)
        {
          byte sourceRed = source[sourceOffset + 4 * n];
          byte sourceGreen = source[sourceOffset + 4 * n + 1];
          byte sourceBlue = source[sourceOffset + 4 * n + 2];
          byte sourceAlpha = source[sourceOffset + 4 * n + 3];
          double red = sourceRed * coverage / 65025d;
          double green = sourceGreen * coverage / 65025d;
          double blue = sourceBlue * coverage / 65025d;
          double alpha = sourceAlpha * coverage / 65025d;
          if (alpha > 0d)
          { // if foreground pixel is not transparent
            double backdropRed = destination[destinationOffset + 3 * n] / 255d;
            double backdropGreen = destination[destinationOffset + 3 * n + 1] / 255d;
            double backdropBlue = destination[destinationOffset + 3 * n + 2] / 255d;
            // Because backdropAlpha is 1, the source * (1 - backdropAlpha) term inside SoftLight
            // drops out.
            double backdropAlpha = 255 / 255d;

            destination[destinationOffset + 3 * n] = ToByte(SoftLight(backdropRed, red, alpha, backdropAlpha));
            destination[destinationOffset + 3 * n + 1] = ToByte(SoftLight(backdropGreen, green, alpha, backdropAlpha));
            destination[destinationOffset + 3 * n + 2] = ToByte(SoftLight(backdropBlue, blue, alpha, backdropAlpha));
          }
        }
      }
    }
    /// <summary>
    /// Soft-light blend in premultiplied form over 0..1 values; every branch adds source*(1 -
    /// backdropAlpha) + backdrop*(1 - sourceAlpha). For example, with source 0.5, backdrop 0.25 and
    /// both alphas 1, the last branch applies and returns 0.25, so a mid source leaves the backdrop
    /// unchanged.
    /// </summary>
    private static double SoftLight(double backdrop, double source, double sourceAlpha, double backdropAlpha)
    {
      if (2d * source < sourceAlpha)
      {
        return backdrop * (sourceAlpha + (1d - backdrop / backdropAlpha) * (2d * source - sourceAlpha)) + source * (1d - backdropAlpha) + backdrop * (1d - sourceAlpha);
      }
      // This is reached when the source is at least half its alpha. Backdrops up to one eighth of
      // their alpha use the polynomial, and brighter ones use the square root.
      if (8d * backdrop <= backdropAlpha)
      {
        return backdrop * (sourceAlpha + (1d - backdrop / backdropAlpha) * (2d * source - sourceAlpha) * (3d - 8d * backdrop / backdropAlpha)) + source * (1d - backdropAlpha) + backdrop * (1d - sourceAlpha);
      }
      return backdrop * sourceAlpha + (Math.Sqrt(backdrop / backdropAlpha) * backdropAlpha - backdrop) * (2d * source - sourceAlpha) + source * (1d - backdropAlpha) + backdrop * (1d - sourceAlpha);
    }
    /// <summary>
    /// Scales 0..1 to 0..255 and adds 0.5 so that the truncating cast rounds to nearest; for
    /// example, 0.5 gives 127.5 + 0.5 = 128.
    /// </summary>
    private static byte ToByte(double value)
    {
      return (byte)(value * 255d + 0.5);
    }
  }
}
