/*
 * Overrides five ProcessHelper methods that blend a span of pixels onto a destination with the
 * soft light mode, each pixel weighted by one byte of a mask. The source is either a per-pixel
 * array or one packed ARGB color. The destination is packed ARGB ints, four bytes with alpha last,
 * or three opaque bytes. Every method walks count pixels from the given offsets and skips pixels
 * whose mask byte or scaled source alpha is zero. It blends each channel in floating point with
 * the same three-case formula, then rounds back to bytes. The methods share no state and write
 * only the destination span they are given.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Jbig2;
using MivaFen.Core.Primitives;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>Blends pixels onto the destination pixels with the soft light blend mode.</summary>
  class ClientSettings : ProcessHelper
  {
    /// <summary>Blends packed ARGB source pixels onto packed ARGB destination pixels.</summary>
    internal override void ResolveVector(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      // Pixel i reads mask[maskOffset + i], source[sourceOffset + i] and
      // destination[destinationOffset + i], so the caller must make all three ranges hold count
      // entries; a count of zero or less leaves the destination untouched.
      for (int i = 0; i < count; ++i)
      {
        // A zero mask byte means the pixel is not covered, so the destination pixel is left
        // exactly as it was.
        byte coverage = mask[maskOffset + i];
        if (coverage != 0)
        {
          // A packed int is negative when alpha is 128 or more, and >> is arithmetic, so every
          // shifted value is masked with 0xff: for 0x80FF0000 the red shift gives 0xFFFF80FF and
          // the mask leaves 0xFF.
          int sourcePixel = source[sourceOffset + i];
          byte sourceAlpha = (byte)((sourcePixel >> 24) & 0xff);
          // Dividing by 65025 (255 * 255) scales the channel byte and the mask byte to 0..1 in one
          // step: red 200 under mask 128 gives 200 * 128 / 65025, about 0.394. The channels are
          // scaled by coverage but not by source alpha.
          double sourceRed = ((sourcePixel >> 16) & 0xff) * coverage / 65025.0;
          double sourceGreen = ((sourcePixel >> 8) & 0xff) * coverage / 65025.0;
          double sourceBlue = (sourcePixel & 0xff) * coverage / 65025.0;
          // effectiveAlpha is the source alpha times coverage in 0..1, and it takes the place of
          // source alpha in every blend formula below.
          double effectiveAlpha = sourceAlpha * coverage / 65025.0;
          // A source pixel with alpha byte 0 gives zero here and leaves the destination unchanged,
          // just as a zero mask byte does.
          if (effectiveAlpha > 0)
          {
            int destinationPixel = destination[destinationOffset + i];
            byte destinationAlpha = (byte)((destinationPixel >> 24) & 0xff);
            // Destination channels are only divided by 255; coverage does not touch them.
            double destinationRed = ((destinationPixel >> 16) & 0xff) / 255.0;
            double destinationGreen = ((destinationPixel >> 8) & 0xff) / 255.0;
            double destinationBlue = (destinationPixel & 0xff) / 255.0;
            // alphaFactor is destination alpha in 0..1 and is used as a divisor below; a
            // destination alpha of 0 is replaced by 1/255 so that destinationRed / alphaFactor
            // never divides by zero.
            double alphaFactor = 1 / 255.0;
            if (destinationAlpha != 0)
              alphaFactor = destinationAlpha / 255.0;
            // The byte source alpha is reduced by coverage with a shift instead of a division,
            // adding 255 before >> 8: alpha 255 under mask 128 gives (32640 + 255) >> 8 = 128. At
            // full coverage it is left as is. This byte feeds only the alpha result at the end,
            // while the color formulas use effectiveAlpha.
            if (coverage < 255)
              sourceAlpha = (byte)(((sourceAlpha * coverage) + 255) >> 8);
            // The source value picks the first of three soft light cases: when twice the source
            // channel is below effectiveAlpha, the destination is darkened. With source red 0.2,
            // effectiveAlpha 1, destination red 0.5 and alphaFactor 1 this gives 0.5 * (1 + 0.5 *
            // (0.4 - 1)) = 0.35. Every case ends with sourceRed * (1 - alphaFactor) +
            // destinationRed * (1 - effectiveAlpha), the parts of each side not covered by the
            // other.
            if (2.0 * sourceRed < effectiveAlpha)
              destinationRed = destinationRed * (effectiveAlpha + (1 - destinationRed / alphaFactor) * (2.0 * sourceRed - effectiveAlpha)) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            else if (8.0 * destinationRed <= alphaFactor)
              destinationRed = destinationRed * (effectiveAlpha + (1 - destinationRed / alphaFactor) * (2.0 * sourceRed - effectiveAlpha) * (3 - 8.0 * destinationRed / alphaFactor)) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            else
              destinationRed = destinationRed * effectiveAlpha + (Math.Sqrt(destinationRed / alphaFactor) * alphaFactor - destinationRed) * (2.0 * sourceRed - effectiveAlpha) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            // Green repeats the red cases on its own values, so the channels of one pixel can take
            // different branches. In the second case, a dark destination (8 * destination at most
            // alphaFactor) takes the polynomial branch: source 0.8, destination 0.1 and both
            // alphas 1 give 0.1 * (1 + 0.9 * 0.6 * 2.2), about 0.219. A brighter destination takes
            // the square root branch: destination 0.25 gives 0.25 + (0.5 - 0.25) * 0.6 = 0.4.
            if (2.0 * sourceGreen < effectiveAlpha)
              destinationGreen = destinationGreen * (effectiveAlpha + (1 - destinationGreen / alphaFactor) * (2.0 * sourceGreen - effectiveAlpha)) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            else if (8.0 * destinationGreen <= alphaFactor)
              destinationGreen = destinationGreen * (effectiveAlpha + (1 - destinationGreen / alphaFactor) * (2.0 * sourceGreen - effectiveAlpha) * (3 - 8.0 * destinationGreen / alphaFactor)) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            else
              destinationGreen = destinationGreen * effectiveAlpha + (Math.Sqrt(destinationGreen / alphaFactor) * alphaFactor - destinationGreen) * (2.0 * sourceGreen - effectiveAlpha) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            // Each channel block reads only its own source and destination value plus the two
            // shared alphas, so the order of the three blocks does not change the result.
            if (2.0 * sourceBlue < effectiveAlpha)
              destinationBlue = destinationBlue * (effectiveAlpha + (1 - destinationBlue / alphaFactor) * (2.0 * sourceBlue - effectiveAlpha)) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            else if (8.0 * destinationBlue <= alphaFactor)
              destinationBlue = destinationBlue * (effectiveAlpha + (1 - destinationBlue / alphaFactor) * (2.0 * sourceBlue - effectiveAlpha) * (3 - 8.0 * destinationBlue / alphaFactor)) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            else
              destinationBlue = destinationBlue * effectiveAlpha + (Math.Sqrt(destinationBlue / alphaFactor) * alphaFactor - destinationBlue) * (2.0 * sourceBlue - effectiveAlpha) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            // Adding 0.5 before the truncating cast rounds a non-negative value to the nearest
            // byte: 0.35 * 255 = 89.25 becomes 89, and 0.4 * 255 = 102 stays 102.
            byte red = (byte)(destinationRed * 255 + 0.5);
            byte green = (byte)(destinationGreen * 255 + 0.5);
            byte blue = (byte)(destinationBlue * 255 + 0.5);
            // The new alpha is the union Sa + Da - Sa * Da / 255, with the product rounded by the
            // +255 >> 8 shift. Source 128 over destination 200 gives 328 - (25855 >> 8) = 228, and
            // a destination alpha of 255 stays 255 (128 + 255 - 128).
            destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
            // Alpha goes back into the top byte; alpha 128 or more makes the int negative, which
            // is the same bit pattern the unpacking above reads.
            destination[destinationOffset + i] = (destinationAlpha << 24) + (red << 16) + (green << 8) + blue;
          }
        }
      }
    }

    /// <summary>Blends a packed ARGB color onto packed ARGB destination pixels.</summary>
    internal override void ResolveVector(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      // The color is constant for the whole span, so it is unpacked once before the loop and only
      // the mask byte varies per pixel.
      byte colorAlpha = (byte)((color >> 24) & 0xff);
      byte colorRed = (byte)((color >> 16) & 0xff);
      byte colorGreen = (byte)((color >> 8) & 0xff);
      byte colorBlue = (byte)(color & 0xff);
      for (int i = 0; i < count; ++i)
      {
        byte coverage = mask[maskOffset + i];
        if (coverage != 0)
        {
          // The scaling matches the per-pixel overload: each color channel times coverage over
          // 65025, so mask 255 gives channel / 255 and a smaller mask dims it in proportion.
          double sourceRed = colorRed * coverage / 65025.0;
          double sourceGreen = colorGreen * coverage / 65025.0;
          double sourceBlue = colorBlue * coverage / 65025.0;
          double effectiveAlpha = colorAlpha * coverage / 65025.0;
          if (effectiveAlpha > 0)
          {
            // Destination unpacking, the zero-alpha guard and the three soft light cases below
            // work as in the per-pixel int[] overload.
            int destinationPixel = destination[destinationOffset + i];
            byte destinationAlpha = (byte)((destinationPixel >> 24) & 0xff);
            double destinationRed = ((destinationPixel >> 16) & 0xff) / 255.0;
            double destinationGreen = ((destinationPixel >> 8) & 0xff) / 255.0;
            double destinationBlue = (destinationPixel & 0xff) / 255.0;
            double alphaFactor = 1 / 255.0;
            if (destinationAlpha != 0)
              alphaFactor = destinationAlpha / 255.0;
            // sourceAlpha is reset from colorAlpha on every pixel, so one pixel's coverage
            // reduction never carries over into the next pixel.
            byte sourceAlpha = colorAlpha;
            if (coverage < 255)
              sourceAlpha = (byte)(((colorAlpha * coverage) + 255) >> 8);
            if (2.0 * sourceRed < effectiveAlpha)
              destinationRed = destinationRed * (effectiveAlpha + (1 - destinationRed / alphaFactor) * (2.0 * sourceRed - effectiveAlpha)) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            else if (8.0 * destinationRed <= alphaFactor)
              destinationRed = destinationRed * (effectiveAlpha + (1 - destinationRed / alphaFactor) * (2.0 * sourceRed - effectiveAlpha) * (3 - 8.0 * destinationRed / alphaFactor)) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            else
              destinationRed = destinationRed * effectiveAlpha + (Math.Sqrt(destinationRed / alphaFactor) * alphaFactor - destinationRed) * (2.0 * sourceRed - effectiveAlpha) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            if (2.0 * sourceGreen < effectiveAlpha)
              destinationGreen = destinationGreen * (effectiveAlpha + (1 - destinationGreen / alphaFactor) * (2.0 * sourceGreen - effectiveAlpha)) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            else if (8.0 * destinationGreen <= alphaFactor)
              destinationGreen = destinationGreen * (effectiveAlpha + (1 - destinationGreen / alphaFactor) * (2.0 * sourceGreen - effectiveAlpha) * (3 - 8.0 * destinationGreen / alphaFactor)) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            else
              destinationGreen = destinationGreen * effectiveAlpha + (Math.Sqrt(destinationGreen / alphaFactor) * alphaFactor - destinationGreen) * (2.0 * sourceGreen - effectiveAlpha) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            if (2.0 * sourceBlue < effectiveAlpha)
              destinationBlue = destinationBlue * (effectiveAlpha + (1 - destinationBlue / alphaFactor) * (2.0 * sourceBlue - effectiveAlpha)) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            else if (8.0 * destinationBlue <= alphaFactor)
              destinationBlue = destinationBlue * (effectiveAlpha + (1 - destinationBlue / alphaFactor) * (2.0 * sourceBlue - effectiveAlpha) * (3 - 8.0 * destinationBlue / alphaFactor)) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            else
              destinationBlue = destinationBlue * effectiveAlpha + (Math.Sqrt(destinationBlue / alphaFactor) * alphaFactor - destinationBlue) * (2.0 * sourceBlue - effectiveAlpha) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            byte red = (byte)(destinationRed * 255 + 0.5);
            byte green = (byte)(destinationGreen * 255 + 0.5);
            byte blue = (byte)(destinationBlue * 255 + 0.5);
            // This is the alpha union from the per-pixel overload; a pixel with mask byte 0 never
            // reaches this line and keeps its old alpha.
            destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
            destination[destinationOffset + i] = (destinationAlpha << 24) + (red << 16) + (green << 8) + blue;
          }
        }
      }
    }

    /// <summary>Blends four-byte source pixels with alpha last onto four-byte destination pixels with alpha last.</summary>
    internal override void ResolveVector(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      for (int i = 0; i < count; ++i)
      {
        byte coverage = mask[maskOffset + i];
        if (coverage != 0)
        {
          // Source pixels are four bytes each in red, green, blue, alpha order, so pixel i starts
          // at sourceOffset + 4 * i while the mask is still indexed by i; the source span must
          // hold 4 * count bytes.
          int sourceIndex = sourceOffset + 4 * i;
          byte sourceAlpha = source[sourceIndex + 3];
          double sourceRed = source[sourceIndex] * coverage / 65025.0;
          double sourceGreen = source[sourceIndex + 1] * coverage / 65025.0;
          double sourceBlue = source[sourceIndex + 2] * coverage / 65025.0;
          double effectiveAlpha = sourceAlpha * coverage / 65025.0;
          if (effectiveAlpha > 0)
          {
            // The destination uses the same four-byte layout and stride as the source.
            int destinationIndex = destinationOffset + 4 * i;
            byte destinationAlpha = destination[destinationIndex + 3];
            double destinationRed = destination[destinationIndex] / 255.0;
            double destinationGreen = destination[destinationIndex + 1] / 255.0;
            double destinationBlue = destination[destinationIndex + 2] / 255.0;
            // A zero destination alpha becomes 1/255 for the divisions, as in the packed
            // overloads.
            double alphaFactor = 1 / 255.0;
            if (destinationAlpha != 0)
              alphaFactor = destinationAlpha / 255.0;
            // This is the same shift-based coverage reduction as in the packed overloads, and it
            // is used only for the final alpha byte.
            if (coverage < 255)
              sourceAlpha = (byte)(((sourceAlpha * coverage) + 255) >> 8);
            if (2.0 * sourceRed < effectiveAlpha)
              destinationRed = destinationRed * (effectiveAlpha + (1 - destinationRed / alphaFactor) * (2.0 * sourceRed - effectiveAlpha)) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            else if (8.0 * destinationRed <= alphaFactor)
              destinationRed = destinationRed * (effectiveAlpha + (1 - destinationRed / alphaFactor) * (2.0 * sourceRed - effectiveAlpha) * (3 - 8.0 * destinationRed / alphaFactor)) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            else
              destinationRed = destinationRed * effectiveAlpha + (Math.Sqrt(destinationRed / alphaFactor) * alphaFactor - destinationRed) * (2.0 * sourceRed - effectiveAlpha) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            if (2.0 * sourceGreen < effectiveAlpha)
              destinationGreen = destinationGreen * (effectiveAlpha + (1 - destinationGreen / alphaFactor) * (2.0 * sourceGreen - effectiveAlpha)) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            else if (8.0 * destinationGreen <= alphaFactor)
              destinationGreen = destinationGreen * (effectiveAlpha + (1 - destinationGreen / alphaFactor) * (2.0 * sourceGreen - effectiveAlpha) * (3 - 8.0 * destinationGreen / alphaFactor)) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            else
              destinationGreen = destinationGreen * effectiveAlpha + (Math.Sqrt(destinationGreen / alphaFactor) * alphaFactor - destinationGreen) * (2.0 * sourceGreen - effectiveAlpha) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            if (2.0 * sourceBlue < effectiveAlpha)
              destinationBlue = destinationBlue * (effectiveAlpha + (1 - destinationBlue / alphaFactor) * (2.0 * sourceBlue - effectiveAlpha)) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            else if (8.0 * destinationBlue <= alphaFactor)
              destinationBlue = destinationBlue * (effectiveAlpha + (1 - destinationBlue / alphaFactor) * (2.0 * sourceBlue - effectiveAlpha) * (3 - 8.0 * destinationBlue / alphaFactor)) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            else
              destinationBlue = destinationBlue * effectiveAlpha + (Math.Sqrt(destinationBlue / alphaFactor) * alphaFactor - destinationBlue) * (2.0 * sourceBlue - effectiveAlpha) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            // This is the alpha union from the packed overloads; here each channel is stored as
            // its own byte instead of being packed into an int.
            destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
            // Each channel is rounded to the nearest byte by adding 0.5 before truncating, and
            // alpha goes into the fourth byte.
            destination[destinationIndex] = (byte)(destinationRed * 255 + 0.5);
            destination[destinationIndex + 1] = (byte)(destinationGreen * 255 + 0.5);
            destination[destinationIndex + 2] = (byte)(destinationBlue * 255 + 0.5);
            destination[destinationIndex + 3] = destinationAlpha;
          }
        }
      }
    }

    /// <summary>Blends a packed ARGB color onto four-byte destination pixels with alpha last.</summary>
    internal override void ResolveVector(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      // The color is packed ARGB even though the destination is bytes with alpha last; it is split
      // once here, and the per-pixel work then follows the byte layout.
      byte colorAlpha = (byte)((color >> 24) & 0xff);
      byte colorRed = (byte)((color >> 16) & 0xff);
      byte colorGreen = (byte)((color >> 8) & 0xff);
      byte colorBlue = (byte)(color & 0xff);
      for (int i = 0; i < count; ++i)
      {
        byte coverage = mask[maskOffset + i];
        if (coverage != 0)
        {
          double sourceRed = colorRed * coverage / 65025.0;
          double sourceGreen = colorGreen * coverage / 65025.0;
          double sourceBlue = colorBlue * coverage / 65025.0;
          double effectiveAlpha = colorAlpha * coverage / 65025.0;
          if (effectiveAlpha > 0)
          {
            // Only the destination strides by four, since there is no source array, and the mask
            // is indexed by i.
            int destinationIndex = destinationOffset + 4 * i;
            byte destinationAlpha = destination[destinationIndex + 3];
            double destinationRed = destination[destinationIndex] / 255.0;
            double destinationGreen = destination[destinationIndex + 1] / 255.0;
            double destinationBlue = destination[destinationIndex + 2] / 255.0;
            double alphaFactor = 1 / 255.0;
            if (destinationAlpha != 0)
              alphaFactor = destinationAlpha / 255.0;
            // A fresh copy of colorAlpha is taken for each pixel, as in the packed color overload,
            // so the coverage reduction does not build up across the span.
            byte sourceAlpha = colorAlpha;
            if (coverage < 255)
              sourceAlpha = (byte)(((colorAlpha * coverage) + 255) >> 8);
            if (2.0 * sourceRed < effectiveAlpha)
              destinationRed = destinationRed * (effectiveAlpha + (1 - destinationRed / alphaFactor) * (2.0 * sourceRed - effectiveAlpha)) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            else if (8.0 * destinationRed <= alphaFactor)
              destinationRed = destinationRed * (effectiveAlpha + (1 - destinationRed / alphaFactor) * (2.0 * sourceRed - effectiveAlpha) * (3 - 8.0 * destinationRed / alphaFactor)) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            else
              destinationRed = destinationRed * effectiveAlpha + (Math.Sqrt(destinationRed / alphaFactor) * alphaFactor - destinationRed) * (2.0 * sourceRed - effectiveAlpha) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            if (2.0 * sourceGreen < effectiveAlpha)
              destinationGreen = destinationGreen * (effectiveAlpha + (1 - destinationGreen / alphaFactor) * (2.0 * sourceGreen - effectiveAlpha)) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            else if (8.0 * destinationGreen <= alphaFactor)
              destinationGreen = destinationGreen * (effectiveAlpha + (1 - destinationGreen / alphaFactor) * (2.0 * sourceGreen - effectiveAlpha) * (3 - 8.0 * destinationGreen / alphaFactor)) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            else
              destinationGreen = destinationGreen * effectiveAlpha + (Math.Sqrt(destinationGreen / alphaFactor) * alphaFactor - destinationGreen) * (2.0 * sourceGreen - effectiveAlpha) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            if (2.0 * sourceBlue < effectiveAlpha)
              destinationBlue = destinationBlue * (effectiveAlpha + (1 - destinationBlue / alphaFactor) * (2.0 * sourceBlue - effectiveAlpha)) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            else if (8.0 * destinationBlue <= alphaFactor)
              destinationBlue = destinationBlue * (effectiveAlpha + (1 - destinationBlue / alphaFactor) * (2.0 * sourceBlue - effectiveAlpha) * (3 - 8.0 * destinationBlue / alphaFactor)) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            else
              destinationBlue = destinationBlue * effectiveAlpha + (Math.Sqrt(destinationBlue / alphaFactor) * alphaFactor - destinationBlue) * (2.0 * sourceBlue - effectiveAlpha) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            // The alpha union rounds the same way as in the other overloads; mask 255 with color
            // alpha 255 always yields 255.
            destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
            destination[destinationIndex] = (byte)(destinationRed * 255 + 0.5);
            destination[destinationIndex + 1] = (byte)(destinationGreen * 255 + 0.5);
            destination[destinationIndex + 2] = (byte)(destinationBlue * 255 + 0.5);
            destination[destinationIndex + 3] = destinationAlpha;
          }
        }
      }
    }

    /// <summary>Blends four-byte source pixels with alpha last onto opaque three-byte destination pixels.</summary>
    internal override void ProcessAction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      for (int i = 0; i < count; ++i)
      {
        byte coverage = mask[maskOffset + i];
        if (coverage != 0)
        {
          int sourceIndex = sourceOffset + 4 * i;
          byte sourceAlpha = source[sourceIndex + 3];
          double sourceRed = source[sourceIndex] * coverage / 65025.0;
          double sourceGreen = source[sourceIndex + 1] * coverage / 65025.0;
          double sourceBlue = source[sourceIndex + 2] * coverage / 65025.0;
          double effectiveAlpha = sourceAlpha * coverage / 65025.0;
          if (effectiveAlpha > 0)
          {
            // Destination pixels are three bytes (red, green, blue) with no alpha, so pixel i
            // starts at destinationOffset + 3 * i while the source still strides by four.
            int destinationIndex = destinationOffset + 3 * i;
            double destinationRed = destination[destinationIndex] / 255.0;
            double destinationGreen = destination[destinationIndex + 1] / 255.0;
            double destinationBlue = destination[destinationIndex + 2] / 255.0;
            // The destination counts as opaque: alphaFactor 1 makes destinationRed / alphaFactor
            // just the channel and zeroes the sourceRed * (1 - alphaFactor) term, leaving the
            // blend term plus destinationRed * (1 - effectiveAlpha).
            double alphaFactor = 1.0;
            // With alphaFactor 1, the second-case test 8 * destination <= 1 holds for destination
            // bytes up to 31.
            if (2.0 * sourceRed < effectiveAlpha)
              destinationRed = destinationRed * (effectiveAlpha + (1 - destinationRed / alphaFactor) * (2.0 * sourceRed - effectiveAlpha)) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            else if (8.0 * destinationRed <= alphaFactor)
              destinationRed = destinationRed * (effectiveAlpha + (1 - destinationRed / alphaFactor) * (2.0 * sourceRed - effectiveAlpha) * (3 - 8.0 * destinationRed / alphaFactor)) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            else
              destinationRed = destinationRed * effectiveAlpha + (Math.Sqrt(destinationRed / alphaFactor) * alphaFactor - destinationRed) * (2.0 * sourceRed - effectiveAlpha) + sourceRed * (1 - alphaFactor) + destinationRed * (1 - effectiveAlpha);
            if (2.0 * sourceGreen < effectiveAlpha)
              destinationGreen = destinationGreen * (effectiveAlpha + (1 - destinationGreen / alphaFactor) * (2.0 * sourceGreen - effectiveAlpha)) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            else if (8.0 * destinationGreen <= alphaFactor)
              destinationGreen = destinationGreen * (effectiveAlpha + (1 - destinationGreen / alphaFactor) * (2.0 * sourceGreen - effectiveAlpha) * (3 - 8.0 * destinationGreen / alphaFactor)) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            else
              destinationGreen = destinationGreen * effectiveAlpha + (Math.Sqrt(destinationGreen / alphaFactor) * alphaFactor - destinationGreen) * (2.0 * sourceGreen - effectiveAlpha) + sourceGreen * (1 - alphaFactor) + destinationGreen * (1 - effectiveAlpha);
            if (2.0 * sourceBlue < effectiveAlpha)
              destinationBlue = destinationBlue * (effectiveAlpha + (1 - destinationBlue / alphaFactor) * (2.0 * sourceBlue - effectiveAlpha)) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            else if (8.0 * destinationBlue <= alphaFactor)
              destinationBlue = destinationBlue * (effectiveAlpha + (1 - destinationBlue / alphaFactor) * (2.0 * sourceBlue - effectiveAlpha) * (3 - 8.0 * destinationBlue / alphaFactor)) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            else
              destinationBlue = destinationBlue * effectiveAlpha + (Math.Sqrt(destinationBlue / alphaFactor) * alphaFactor - destinationBlue) * (2.0 * sourceBlue - effectiveAlpha) + sourceBlue * (1 - alphaFactor) + destinationBlue * (1 - effectiveAlpha);
            // Only three bytes per pixel are written; the source alpha byte affects the result
            // only through effectiveAlpha, which already includes coverage.
            destination[destinationIndex] = (byte)(destinationRed * 255 + 0.5);
            destination[destinationIndex + 1] = (byte)(destinationGreen * 255 + 0.5);
            destination[destinationIndex + 2] = (byte)(destinationBlue * 255 + 0.5);
          }
        }
      }
    }
  }
}
