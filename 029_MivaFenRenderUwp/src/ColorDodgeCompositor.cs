
/*
 * Blends a run of source pixels, or one solid color, into a destination buffer in place, one pixel
 * at a time under an 8-bit coverage mask, using a per-channel formula that divides by the source
 * channel once a threshold is passed. Every overload takes the same steps: it skips pixels whose
 * mask byte is 0, scales the source alpha by partial coverage, and skips pixels whose scaled alpha
 * is 0. It then computes each color channel from products of color and alpha and, where the
 * destination stores alpha, merges the two alphas. The overloads differ only in pixel layout:
 * packed 32-bit ints, 4-byte RGBA, 3-byte RGB, 1-byte gray or 2-byte gray-alpha.
 */
namespace MivaFen.Render.Uwp
{
  /// <summary>
  /// Keeps no fields of its own; every overload works only on the arrays and offsets passed in, and
  /// a count of 0 or less leaves the destination untouched.
  /// </summary>
  internal class ColorDodgeCompositor : BlendCompositor
  {
    public ColorDodgeCompositor()
    {
    }

    /// <summary>
    /// Packed-int variant: each element of source and destination holds one pixel, with alpha in
    /// bits 24–31, red in 16–23, green in 8–15 and blue in 0–7. The mask gives one byte per pixel,
    /// so source, destination and mask must each hold count entries past their offsets, or indexing
    /// throws.
    /// </summary>
    internal override void BlendRgba(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      for (var i = 0; i < count; i++)
      {
        // A mask byte of 0 means no coverage, so the destination pixel, alpha included, is left
        // exactly as it was.
        if (mask[maskOffset + i] != 0)
        {
          // Pixels with alpha of 128 or more are negative ints; the right shift carries the sign
          // bit in, and masking with 255 strips it so the byte cast gets the plain channel.
          var sourceAlpha = (byte)(source[sourceOffset + i] >> 24 & 255);
          var sourceRed = (byte)(source[sourceOffset + i] >> 16 & 255);
          var sourceGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
          var sourceBlue = (byte)(source[sourceOffset + i] & 255);
          // Partial coverage scales only the source alpha here, not its colors, using (a·m + 255)
          // >> 8 as a quick a·m/255. Example: alpha 255 under mask 128 gives (32640 + 255) >> 8 =
          // 128. Full coverage skips the multiply so alpha stays exact. When a and m are both
          // nonzero, a·m + 255 is at least 256, so the scaled alpha never drops to 0.
          if (mask[maskOffset + i] < 255)
          {
            sourceAlpha = (byte)(((int)sourceAlpha * (int)mask[maskOffset + i] + 255) >> 8);
          }
          // With a nonzero mask, alpha is 0 here only when the source pixel itself had alpha 0,
          // and such pixels leave the destination untouched.
          if (sourceAlpha != 0)
          {
            var destinationAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
            var destinationRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
            var destinationGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
            var destinationBlue = (byte)(destination[destinationOffset + i] & 255);
            // These complements act as the (1 − alpha) weights in the channel formula below; both
            // stay in 0..255 because the alphas are bytes.
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            // Each cross product pairs a color with the other side's alpha, and the last pairs the
            // two alphas. Each is at most 255 · 255 = 65025, so the sums below fit easily in an
            // int.
            var destinationRedProduct = (int)destinationRed * (int)sourceAlpha;
            var destinationGreenProduct = (int)destinationGreen * (int)sourceAlpha;
            var destinationBlueProduct = (int)destinationBlue * (int)sourceAlpha;
            var sourceRedProduct = (int)sourceRed * (int)destinationAlpha;
            var sourceGreenProduct = (int)sourceGreen * (int)destinationAlpha;
            var sourceBlueProduct = (int)sourceBlue * (int)destinationAlpha;
            var alphaProduct = (int)sourceAlpha * (int)destinationAlpha;
            // The sum of the two cross products is tested against the alpha product. When it is at
            // or below that product, or when the source channel is 0, the result is source times
            // destination complement plus destination times source complement. Above it, source
            // alpha times the excess is divided by the source channel, and the same two weighted
            // terms plus 255 are added. The zero test must come first: with dR 200, dA 100, sA 255
            // and sR 0, the sum 51000 exceeds 25500 and the division would be by zero.
            destinationRed = (byte)((sourceRed == 0 || sourceRedProduct + destinationRedProduct <= alphaProduct ? sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceRedProduct + destinationRedProduct - alphaProduct) / (int)sourceRed + (int)sourceRed * (int)inverseDestinationAlpha + (int)destinationRed * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            // Green and blue repeat the red step. Worked case for the first branch: over a
            // transparent pixel (dA 0, dG 0) with sA 128 and sG 200, the cross sum 0 does not
            // exceed the alpha product 0. The result is then (200 · 255) >> 8 = 199, close to the
            // source value.
            destinationGreen = (byte)((sourceGreen == 0 || sourceGreenProduct + destinationGreenProduct <= alphaProduct ? sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceGreenProduct + destinationGreenProduct - alphaProduct) / (int)sourceGreen + (int)sourceGreen * (int)inverseDestinationAlpha + (int)destinationGreen * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            destinationBlue = (byte)((sourceBlue == 0 || sourceBlueProduct + destinationBlueProduct <= alphaProduct ? sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceBlueProduct + destinationBlueProduct - alphaProduct) / (int)sourceBlue + (int)sourceBlue * (int)inverseDestinationAlpha + (int)destinationBlue * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            // Alphas merge as sA + dA − sA·dA/255, rounded by the same +255 >> 8 step. Example:
            // 128 with 128 gives 256 − ((16384 + 255) >> 8) = 256 − 64 = 192. A source alpha of
            // 255 gives 255 whatever the destination alpha.
            destinationAlpha = (byte)((int)sourceAlpha + (int)destinationAlpha - (((int)sourceAlpha * (int)destinationAlpha + 255) >> 8));
            // The shift puts alpha in the top byte, so alpha of 128 or more gives a negative int
            // that still has the intended bits. The four fields do not overlap, so the additions
            // act as a bitwise or and cannot overflow.
            destination[destinationOffset + i] = ((int)destinationAlpha << 24) + ((int)destinationRed << 16) + ((int)destinationGreen << 8) + (int)destinationBlue;
          }
        }
      }
    }

    /// <summary>
    /// Solid-color variant: color uses the same packed layout, and its red, green and blue are
    /// pulled out once before the loop because they never change.
    /// </summary>
    internal override void BlendRgba(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      var sourceRed = (byte)(color >> 16 & 255);
      var sourceGreen = (byte)(color >> 8 & 255);
      var sourceBlue = (byte)(color & 255);
      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          // Alpha is reread from color for each pixel because mask scaling overwrites it; keeping
          // it outside the loop would let one pixel's coverage carry into the next.
          var sourceAlpha = (byte)(color >> 24 & 255);
          if (mask[maskOffset + i] < 255)
          {
            sourceAlpha = (byte)(((int)sourceAlpha * (int)mask[maskOffset + i] + 255) >> 8);
          }
          if (sourceAlpha != 0)
          {
            var destinationAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
            var destinationRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
            var destinationGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
            var destinationBlue = (byte)(destination[destinationOffset + i] & 255);
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            var destinationRedProduct = (int)destinationRed * (int)sourceAlpha;
            var destinationGreenProduct = (int)destinationGreen * (int)sourceAlpha;
            var destinationBlueProduct = (int)destinationBlue * (int)sourceAlpha;
            var sourceRedProduct = (int)sourceRed * (int)destinationAlpha;
            var sourceGreenProduct = (int)sourceGreen * (int)destinationAlpha;
            var sourceBlueProduct = (int)sourceBlue * (int)destinationAlpha;
            var alphaProduct = (int)sourceAlpha * (int)destinationAlpha;
            // This is the same per-channel rule as the packed-source overload; results go to
            // separate locals, and the destination channels above are only read.
            var resultRed = (byte)((sourceRed == 0 || sourceRedProduct + destinationRedProduct <= alphaProduct ? sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceRedProduct + destinationRedProduct - alphaProduct) / (int)sourceRed + (int)sourceRed * (int)inverseDestinationAlpha + (int)destinationRed * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            var resultGreen = (byte)((sourceGreen == 0 || sourceGreenProduct + destinationGreenProduct <= alphaProduct ? sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceGreenProduct + destinationGreenProduct - alphaProduct) / (int)sourceGreen + (int)sourceGreen * (int)inverseDestinationAlpha + (int)destinationGreen * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            var resultBlue = (byte)((sourceBlue == 0 || sourceBlueProduct + destinationBlueProduct <= alphaProduct ? sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceBlueProduct + destinationBlueProduct - alphaProduct) / (int)sourceBlue + (int)sourceBlue * (int)inverseDestinationAlpha + (int)destinationBlue * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            // Alpha is merged after the three channels because their products and complements need
            // the old destination alpha.
            destinationAlpha = (byte)((int)sourceAlpha + (int)destinationAlpha - (((int)sourceAlpha * (int)destinationAlpha + 255) >> 8));
            destination[destinationOffset + i] = ((int)destinationAlpha << 24) + ((int)resultRed << 16) + ((int)resultGreen << 8) + (int)resultBlue;
          }
        }
      }
    }

    /// <summary>
    /// Byte-array variant: both source and destination store four consecutive bytes per pixel in
    /// red, green, blue, alpha order, so pixel i starts at offset + 4·i. The mask stays at one byte
    /// per pixel, at maskOffset + i.
    /// </summary>
    internal override void BlendRgba(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          var sourceRed = source[sourceOffset + 4 * i];
          var sourceGreen = source[sourceOffset + 4 * i + 1];
          var sourceBlue = source[sourceOffset + 4 * i + 2];
          var sourceAlpha = source[sourceOffset + 4 * i + 3];
          if (mask[maskOffset + i] < 255)
          {
            sourceAlpha = (byte)(((int)sourceAlpha * (int)mask[maskOffset + i] + 255) >> 8);
          }
          if (sourceAlpha != 0)
          {
            var destinationRed = destination[destinationOffset + 4 * i];
            var destinationGreen = destination[destinationOffset + 4 * i + 1];
            var destinationBlue = destination[destinationOffset + 4 * i + 2];
            var destinationAlpha = destination[destinationOffset + 4 * i + 3];
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            var destinationRedProduct = (int)destinationRed * (int)sourceAlpha;
            var destinationGreenProduct = (int)destinationGreen * (int)sourceAlpha;
            var destinationBlueProduct = (int)destinationBlue * (int)sourceAlpha;
            var sourceRedProduct = (int)sourceRed * (int)destinationAlpha;
            var sourceGreenProduct = (int)sourceGreen * (int)destinationAlpha;
            var sourceBlueProduct = (int)sourceBlue * (int)destinationAlpha;
            var alphaProduct = (int)sourceAlpha * (int)destinationAlpha;
            // Clamp example for the division branch: sR 1, dR 255, sA 255, dA 1 give an excess of
            // 1 + 65025 − 255 = 64771. The product 255 · 64771 / 1 alone is far past 16 bits, so
            // Math.Min caps the sum at 0xffff and the shift yields 255 instead of a wrapped byte.
            destinationRed = (byte)((sourceRed == 0 || sourceRedProduct + destinationRedProduct <= alphaProduct ? sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceRedProduct + destinationRedProduct - alphaProduct) / (int)sourceRed + (int)sourceRed * (int)inverseDestinationAlpha + (int)destinationRed * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            destinationGreen = (byte)((sourceGreen == 0 || sourceGreenProduct + destinationGreenProduct <= alphaProduct ? sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceGreenProduct + destinationGreenProduct - alphaProduct) / (int)sourceGreen + (int)sourceGreen * (int)inverseDestinationAlpha + (int)destinationGreen * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            destinationBlue = (byte)((sourceBlue == 0 || sourceBlueProduct + destinationBlueProduct <= alphaProduct ? sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceBlueProduct + destinationBlueProduct - alphaProduct) / (int)sourceBlue + (int)sourceBlue * (int)inverseDestinationAlpha + (int)destinationBlue * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            // Alpha comes after the colors here too, since they read the old destination alpha
            // through the products and complements.
            destinationAlpha = (byte)((int)sourceAlpha + (int)destinationAlpha - (((int)sourceAlpha * (int)destinationAlpha + 255) >> 8));
            destination[destinationOffset + 4 * i] = destinationRed;
            destination[destinationOffset + 4 * i + 1] = destinationGreen;
            destination[destinationOffset + 4 * i + 2] = destinationBlue;
            destination[destinationOffset + 4 * i + 3] = destinationAlpha;
          }
        }
      }
    }

    /// <summary>
    /// The solid color is still read as packed alpha-red-green-blue, with blue in the low byte, but
    /// results are stored in red, green, blue, alpha byte order.
    /// </summary>
    internal override void BlendRgba(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      var sourceRed = (byte)(color >> 16 & 255);
      var sourceGreen = (byte)(color >> 8 & 255);
      var sourceBlue = (byte)(color & 255);
      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          var sourceAlpha = (byte)(color >> 24 & 255);
          if (mask[maskOffset + i] < 255)
          {
            sourceAlpha = (byte)(((int)sourceAlpha * (int)mask[maskOffset + i] + 255) >> 8);
          }
          if (sourceAlpha != 0)
          {
            var destinationRed = destination[destinationOffset + 4 * i];
            var destinationGreen = destination[destinationOffset + 4 * i + 1];
            var destinationBlue = destination[destinationOffset + 4 * i + 2];
            var destinationAlpha = destination[destinationOffset + 4 * i + 3];
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            var destinationRedProduct = (int)destinationRed * (int)sourceAlpha;
            var destinationGreenProduct = (int)destinationGreen * (int)sourceAlpha;
            var destinationBlueProduct = (int)destinationBlue * (int)sourceAlpha;
            var sourceRedProduct = (int)sourceRed * (int)destinationAlpha;
            var sourceGreenProduct = (int)sourceGreen * (int)destinationAlpha;
            var sourceBlueProduct = (int)sourceBlue * (int)destinationAlpha;
            var alphaProduct = (int)sourceAlpha * (int)destinationAlpha;
            destinationRed = (byte)((sourceRed == 0 || sourceRedProduct + destinationRedProduct <= alphaProduct ? sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceRedProduct + destinationRedProduct - alphaProduct) / (int)sourceRed + (int)sourceRed * (int)inverseDestinationAlpha + (int)destinationRed * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            destinationGreen = (byte)((sourceGreen == 0 || sourceGreenProduct + destinationGreenProduct <= alphaProduct ? sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceGreenProduct + destinationGreenProduct - alphaProduct) / (int)sourceGreen + (int)sourceGreen * (int)inverseDestinationAlpha + (int)destinationGreen * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            destinationBlue = (byte)((sourceBlue == 0 || sourceBlueProduct + destinationBlueProduct <= alphaProduct ? sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceBlueProduct + destinationBlueProduct - alphaProduct) / (int)sourceBlue + (int)sourceBlue * (int)inverseDestinationAlpha + (int)destinationBlue * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            destinationAlpha = (byte)((int)sourceAlpha + (int)destinationAlpha - (((int)sourceAlpha * (int)destinationAlpha + 255) >> 8));
            destination[destinationOffset + 4 * i] = destinationRed;
            destination[destinationOffset + 4 * i + 1] = destinationGreen;
            destination[destinationOffset + 4 * i + 2] = destinationBlue;
            destination[destinationOffset + 4 * i + 3] = destinationAlpha;
          }
        }
      }
    }

    /// <summary>
    /// Blends 4-byte RGBA source pixels into 3-byte RGB destination pixels, so source pixel i
    /// starts at sourceOffset + 4·i and destination pixel i at destinationOffset + 3·i. The
    /// destination has no alpha byte and nothing is written back for alpha.
    /// </summary>
    internal override void BlendRgb(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      // Destination alpha is fixed at 255, so its complement is 0 and every term weighted by it
      // drops out below.
      byte destinationAlpha = byte.MaxValue;
      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          var sourceRed = source[sourceOffset + 4 * i];
          var sourceGreen = source[sourceOffset + 4 * i + 1];
          var sourceBlue = source[sourceOffset + 4 * i + 2];
          var sourceAlpha = source[sourceOffset + 4 * i + 3];
          if (mask[maskOffset + i] < byte.MaxValue)
          {
            sourceAlpha = (byte)(((int)sourceAlpha * (int)mask[maskOffset + i] + 255) >> 8);
          }
          if (sourceAlpha != 0)
          {
            var destinationRed = destination[destinationOffset + 3 * i];
            var destinationGreen = destination[destinationOffset + 3 * i + 1];
            var destinationBlue = destination[destinationOffset + 3 * i + 2];
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            var destinationRedProduct = (int)destinationRed * (int)sourceAlpha;
            var destinationGreenProduct = (int)destinationGreen * (int)sourceAlpha;
            var destinationBlueProduct = (int)destinationBlue * (int)sourceAlpha;
            var sourceRedProduct = (int)sourceRed * (int)destinationAlpha;
            var sourceGreenProduct = (int)sourceGreen * (int)destinationAlpha;
            var sourceBlueProduct = (int)sourceBlue * (int)destinationAlpha;
            var alphaProduct = (int)sourceAlpha * (int)destinationAlpha;
            // There is no zero test and no clamp here, and with destination alpha 255 neither case
            // arises. If sR is 0 the cross sum is dR·sA, which never exceeds sA·255, so the first
            // branch runs and nothing is divided. In the second branch the quotient is at most
            // sA·255 because dR ≤ 255, and the destination term is at most 255·(255 − sA). The
            // total is therefore at most 65280, and the shift gives at most 255.
            destinationRed = (byte)((sourceRedProduct + destinationRedProduct <= alphaProduct ? sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha : (int)sourceAlpha * (sourceRedProduct + destinationRedProduct - alphaProduct) / (int)sourceRed + (int)sourceRed * (int)inverseDestinationAlpha + (int)destinationRed * (int)inverseSourceAlpha + 255) >> 8);
            destinationGreen = (byte)((sourceGreenProduct + destinationGreenProduct <= alphaProduct ? sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha : (int)sourceAlpha * (sourceGreenProduct + destinationGreenProduct - alphaProduct) / (int)sourceGreen + (int)sourceGreen * (int)inverseDestinationAlpha + (int)destinationGreen * (int)inverseSourceAlpha + 255) >> 8);
            destinationBlue = (byte)((sourceBlueProduct + destinationBlueProduct <= alphaProduct ? sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha : (int)sourceAlpha * (sourceBlueProduct + destinationBlueProduct - alphaProduct) / (int)sourceBlue + (int)sourceBlue * (int)inverseDestinationAlpha + (int)destinationBlue * (int)inverseSourceAlpha + 255) >> 8);
            destination[destinationOffset + 3 * i] = destinationRed;
            destination[destinationOffset + 3 * i + 1] = destinationGreen;
            destination[destinationOffset + 3 * i + 2] = destinationBlue;
          }
        }
      }
    }

    /// <summary>
    /// Solid color into 3-byte RGB pixels. Unlike the other overloads in this class, partial
    /// coverage scales the color channels as well as alpha, using the same (x·m + 255) &gt;&gt; 8
    /// step.
    /// </summary>
    internal override void BlendRgb(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      var destinationAlpha = byte.MaxValue;
      var colorRed = (byte)(color >> 16 & 255);
      var colorGreen = (byte)(color >> 8 & 255);
      var colorBlue = (byte)(color & 255);
      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          var sourceAlpha = (byte)(color >> 24 & 255);
          // The channels are copied from the values taken out before the loop on every pixel,
          // because the coverage step below overwrites them.
          var sourceRed = colorRed;
          var sourceGreen = colorGreen;
          var sourceBlue = colorBlue;
          if (mask[maskOffset + i] < 255)
          {
            var coverage = mask[maskOffset + i];
            // Scaling leaves a channel at 0 only if it was already 0; a channel of 1 under
            // coverage 1 gives (1 + 255) >> 8 = 1. So the argument that lets the
            // opaque-destination formula skip the zero test still holds for these scaled values.
            sourceRed = (byte)(((int)sourceRed * (int)coverage + 255) >> 8);
            sourceGreen = (byte)(((int)sourceGreen * (int)coverage + 255) >> 8);
            sourceBlue = (byte)(((int)sourceBlue * (int)coverage + 255) >> 8);
            sourceAlpha = (byte)(((int)sourceAlpha * (int)coverage + 255) >> 8);
          }
          if (sourceAlpha != 0)
          {
            var destinationRed = destination[destinationOffset + 3 * i];
            var destinationGreen = destination[destinationOffset + 3 * i + 1];
            var destinationBlue = destination[destinationOffset + 3 * i + 2];
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            var destinationRedProduct = (int)destinationRed * (int)sourceAlpha;
            var destinationGreenProduct = (int)destinationGreen * (int)sourceAlpha;
            var destinationBlueProduct = (int)destinationBlue * (int)sourceAlpha;
            var sourceRedProduct = (int)sourceRed * (int)destinationAlpha;
            var sourceGreenProduct = (int)sourceGreen * (int)destinationAlpha;
            var sourceBlueProduct = (int)sourceBlue * (int)destinationAlpha;
            var alphaProduct = (int)sourceAlpha * (int)destinationAlpha;
            // This is the same opaque-destination formula as the RGB overload with a source array,
            // and it stays within a byte for the same reasons.
            destinationRed = (byte)((sourceRedProduct + destinationRedProduct <= alphaProduct ? sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha : (int)sourceAlpha * (sourceRedProduct + destinationRedProduct - alphaProduct) / (int)sourceRed + (int)sourceRed * (int)inverseDestinationAlpha + (int)destinationRed * (int)inverseSourceAlpha + 255) >> 8);
            destinationGreen = (byte)((sourceGreenProduct + destinationGreenProduct <= alphaProduct ? sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha : (int)sourceAlpha * (sourceGreenProduct + destinationGreenProduct - alphaProduct) / (int)sourceGreen + (int)sourceGreen * (int)inverseDestinationAlpha + (int)destinationGreen * (int)inverseSourceAlpha + 255) >> 8);
            destinationBlue = (byte)((sourceBlueProduct + destinationBlueProduct <= alphaProduct ? sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha : (int)sourceAlpha * (sourceBlueProduct + destinationBlueProduct - alphaProduct) / (int)sourceBlue + (int)sourceBlue * (int)inverseDestinationAlpha + (int)destinationBlue * (int)inverseSourceAlpha + 255) >> 8);
            destination[destinationOffset + 3 * i] = destinationRed;
            destination[destinationOffset + 3 * i + 1] = destinationGreen;
            destination[destinationOffset + 3 * i + 2] = destinationBlue;
          }
        }
      }
    }

    /// <summary>
    /// Blends 2-byte gray-alpha source pixels (gray first, then alpha) into 1-byte gray destination
    /// pixels. The destination is treated as opaque, as in the RGB overloads, so the unguarded
    /// formula is bounded the same way.
    /// </summary>
    internal override void BlendGray(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      byte destinationAlpha = byte.MaxValue;
      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          var sourceGray = source[sourceOffset + 2 * i];
          var sourceAlpha = source[sourceOffset + 2 * i + 1];
          if (mask[maskOffset + i] < byte.MaxValue)
          {
            sourceAlpha = (byte)(((int)sourceAlpha * (int)mask[maskOffset + i] + 255) >> 8);
          }
          if (sourceAlpha != 0)
          {
            var destinationGray = destination[destinationOffset + i];
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            var destinationGrayProduct = (int)destinationGray * (int)sourceAlpha;
            var sourceGrayProduct = (int)sourceGray * (int)destinationAlpha;
            var alphaProduct = (int)sourceAlpha * (int)destinationAlpha;
            destinationGray = (byte)((sourceGrayProduct + destinationGrayProduct <= alphaProduct ? sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha : (int)sourceAlpha * (sourceGrayProduct + destinationGrayProduct - alphaProduct) / (int)sourceGray + (int)sourceGray * (int)inverseDestinationAlpha + (int)destinationGray * (int)inverseSourceAlpha + 255) >> 8);
            destination[destinationOffset + i] = destinationGray;
          }
        }
      }
    }

    /// <summary>
    /// Solid gray: color holds gray in its low byte and alpha in bits 8–15, which differs from the
    /// packing the RGBA overloads read.
    /// </summary>
    internal override void BlendGray(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      var destinationAlpha = byte.MaxValue;
      byte destinationGray;
      var sourceGray = (byte)(color & 255);
      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          // Alpha is reread on each pixel because the coverage step overwrites it.
          var sourceAlpha = (byte)(color >> 8 & 255);
          if (mask[maskOffset + i] < 255)
          {
            sourceAlpha = (byte)(((int)sourceAlpha * (int)mask[maskOffset + i] + 255) >> 8);
          }
          if (sourceAlpha != 0)
          {
            destinationGray = destination[destinationOffset + i];
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            var destinationGrayProduct = (int)destinationGray * (int)sourceAlpha;
            var sourceGrayProduct = (int)sourceGray * (int)destinationAlpha;
            var alphaProduct = (int)sourceAlpha * (int)destinationAlpha;
            destinationGray = (byte)((sourceGrayProduct + destinationGrayProduct <= alphaProduct ? sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha : (int)sourceAlpha * (sourceGrayProduct + destinationGrayProduct - alphaProduct) / (int)sourceGray + (int)sourceGray * (int)inverseDestinationAlpha + (int)destinationGray * (int)inverseSourceAlpha + 255) >> 8);
            destination[destinationOffset + i] = destinationGray;
          }
        }
      }
    }

    /// <summary>
    /// Gray-alpha on both sides, two bytes per pixel with gray then alpha. Destination alpha varies
    /// here, so the gray channel keeps the zero test and the 0xffff clamp, and alpha is merged only
    /// after gray has used its old value.
    /// </summary>
    internal override void BlendGrayAlpha(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          var sourceGray = source[sourceOffset + 2 * i];
          var sourceAlpha = source[sourceOffset + 2 * i + 1];
          if (mask[maskOffset + i] < byte.MaxValue)
          {
            sourceAlpha = (byte)(((int)sourceAlpha * (int)mask[maskOffset + i] + 255) >> 8);
          }
          if (sourceAlpha != 0)
          {
            var destinationGray = destination[destinationOffset + 2 * i];
            var destinationAlpha = destination[destinationOffset + 2 * i + 1];
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            var destinationGrayProduct = (int)destinationGray * (int)sourceAlpha;
            var sourceGrayProduct = (int)sourceGray * (int)destinationAlpha;
            var alphaProduct = (int)sourceAlpha * (int)destinationAlpha;
            destinationGray = (byte)((sourceGray == 0 || sourceGrayProduct + destinationGrayProduct <= alphaProduct ? sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceGrayProduct + destinationGrayProduct - alphaProduct) / (int)sourceGray + (int)sourceGray * (int)inverseDestinationAlpha + (int)destinationGray * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            destinationAlpha = (byte)((int)sourceAlpha + (int)destinationAlpha - (((int)sourceAlpha * (int)destinationAlpha + 255) >> 8));
            destination[destinationOffset + 2 * i] = destinationGray;
            destination[destinationOffset + 2 * i + 1] = destinationAlpha;
          }
        }
      }
    }

    /// <summary>
    /// Solid gray-alpha: gray comes from the low byte of color and alpha from bits 8–15, blended
    /// into 2-byte gray-alpha destination pixels.
    /// </summary>
    internal override void BlendGrayAlpha(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte destinationAlpha;
      var sourceGray = (byte)(color & 255);
      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          var sourceAlpha = (byte)(color >> 8 & 255);
          if (mask[maskOffset + i] < 255)
          {
            sourceAlpha = (byte)(((int)sourceAlpha * (int)mask[maskOffset + i] + 255) >> 8);
          }
          if (sourceAlpha != 0)
          {
            var destinationGray = destination[destinationOffset + 2 * i];
            destinationAlpha = destination[destinationOffset + 2 * i + 1];
            var inverseDestinationAlpha = (byte)(255 - destinationAlpha);
            var inverseSourceAlpha = (byte)(255 - sourceAlpha);
            var destinationGrayProduct = (int)destinationGray * (int)sourceAlpha;
            var sourceGrayProduct = (int)sourceGray * (int)destinationAlpha;
            var alphaProduct = (int)sourceAlpha * (int)destinationAlpha;
            destinationGray = (byte)((sourceGray == 0 || sourceGrayProduct + destinationGrayProduct <= alphaProduct ? sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha : System.Math.Min((int)sourceAlpha * (sourceGrayProduct + destinationGrayProduct - alphaProduct) / (int)sourceGray + (int)sourceGray * (int)inverseDestinationAlpha + (int)destinationGray * (int)inverseSourceAlpha + 255, 0xffff)) >> 8);
            destinationAlpha = (byte)((int)sourceAlpha + (int)destinationAlpha - (((int)sourceAlpha * (int)destinationAlpha + 255) >> 8));
            destination[destinationOffset + 2 * i] = destinationGray;
            destination[destinationOffset + 2 * i + 1] = destinationAlpha;
          }
        }
      }
    }
  }
}
