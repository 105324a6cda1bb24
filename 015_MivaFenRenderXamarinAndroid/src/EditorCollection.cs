/*
 * Composites a masked span of top pixels onto a destination span in place, using ordinary
 * alpha-over blending computed in double precision. Overloads cover packed ARGB ints, 4-byte R, G,
 * B, A, 3-byte R, G, B, 2-byte gray plus alpha, and 1-byte gray destinations. Each takes either a
 * source span or one solid color as the top layer. A pixel's opacity is about its top alpha times
 * its mask byte over 255, and pixels where either is zero are skipped. Destinations that carry
 * alpha receive the union alpha with a re-weighted color mix; the others get a plain linear mix.
 */
namespace MivaFen.Render.Xamarin.Android
{
  using Graphics;

  internal class EditorCollection : DockingPaneOptions
  {
    public EditorCollection()
    {
    }

    /// <summary>
    /// Packed ARGB ints, with pixel i at offset + i. The mask is folded into alpha with the rounded
    /// (alpha * mask + 255) &gt;&gt; 8 step, so a zero mask gives (0 + 255) &gt;&gt; 8 = 0 and the
    /// pixel is skipped.
    /// </summary>
    internal override void EnableMenu(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      byte sourceA, sourceB, sourceG, sourceR, topAlpha, topR, topG, topB;

      double alpha;
      double blendingProportion;
      double alphaSubstract;

      for (var i = 0; i < count; i++)
      {
        topAlpha = (byte)((((source[sourceOffset + i] >> 24) & 0xff) * mask[maskOffset + i] + 255) >> 8);

        if (topAlpha == 0)
        {
          continue;
        }

        // An opaque result, reachable only with both alpha and mask at 255, replaces the
        // destination int with the source int and skips the floating-point path.
        if (topAlpha == 255)
        {
          destination[destinationOffset + i] = source[sourceOffset + i];
        }
        else
        {
          topR = (byte)(((source[sourceOffset + i] >> 16) & 0xff));
          topG = (byte)(((source[sourceOffset + i] >> 8) & 0xff));

          topB = (byte)(((source[sourceOffset + i]) & 0xff));

          sourceA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
          sourceR = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
          sourceG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
          sourceB = (byte)((destination[destinationOffset + i]) & 0xff);

          // alpha is the top opacity as a fraction; for example, 128 gives about 0.502.
          alpha = topAlpha / 255.0;

          // When the destination is not opaque, the output alpha is the union d + a - d * a,
          // stored truncated to a byte. alpha is then divided by that union, so the color mix is
          // weighted by the top's share of the result. With d = 0 the quotient is 1 and the top
          // color replaces the destination color. The union is never zero here, because a zero top
          // alpha was skipped above.
          if (sourceA != 255)
          {
            alphaSubstract = sourceA / 255.0;
            alphaSubstract = alphaSubstract + alpha - alphaSubstract * alpha;
            sourceA = (byte)(alphaSubstract * 255);
            alpha /= alphaSubstract;
          }

          // Each channel is a linear mix weighted by blendingProportion and alpha. The byte cast
          // truncates, so 100 * 0.5 + 201 * 0.5 = 150.5 becomes 150.
          blendingProportion = 1 - alpha;

          sourceB = (byte)(sourceB * blendingProportion + topB * alpha);
          sourceG = (byte)(sourceG * blendingProportion + topG * alpha);
          sourceR = (byte)(sourceR * blendingProportion + topR * alpha);

          // Adding the non-overlapping shifted fields packs the same bits as an OR.
          destination[destinationOffset + i] = (sourceA << 24) + (sourceR << 16) + (sourceG << 8) + (sourceB);
        }
      }
    }

    /// <summary>
    /// Solid ARGB color version. When the result is fully opaque, the whole color int is stored
    /// unchanged.
    /// </summary>
    internal override void EnableMenu(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte sourceA, sourceR, sourceG, sourceB, topAlpha;
      var topR = (byte)(((color >> 16) & 0xff));
      var topG = (byte)(((color >> 8) & 0xff));
      var topB = (byte)(((color) & 0xff));

      double alpha;
      double blendingProportion;
      double alphaSubstract;

      for (var i = 0; i < count; i++)
      {
        // Alpha is recomputed per pixel because each mask byte differs; a zero mask again rounds
        // to zero alpha.
        topAlpha = (byte)((((color >> 24) & 0xff) * mask[maskOffset + i] + 255) >> 8);

        if (topAlpha == 0)
        {
          continue;
        }

        if (topAlpha == 255)
        {
          destination[destinationOffset + i] = color;
        }
        else
        {
          sourceA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
          sourceR = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
          sourceG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
          sourceB = (byte)((destination[destinationOffset + i]) & 0xff);

          alpha = topAlpha / 255.0;

          if (sourceA != 255)
          {
            alphaSubstract = sourceA / 255.0;
            alphaSubstract = alphaSubstract + alpha - alphaSubstract * alpha;
            sourceA = (byte)(alphaSubstract * 255);
            alpha /= alphaSubstract;
          }

          blendingProportion = 1 - alpha;

          sourceB = (byte)(sourceB * blendingProportion + topB * alpha);
          sourceG = (byte)(sourceG * blendingProportion + topG * alpha);
          sourceR = (byte)(sourceR * blendingProportion + topR * alpha);

          destination[destinationOffset + i] = (sourceA << 24) + (sourceR << 16) + (sourceG << 8) + (sourceB);
        }
      }
    }

    /// <summary>
    /// 4-byte R, G, B, A pixels at offset + 4 * i. This overload has no opaque shortcut and always
    /// blends, computing opacity as mask * alpha / 255 / 255 in doubles without first rounding to a
    /// byte.
    /// </summary>
    internal override void EnableMenu(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      byte sourceA, sourceB, sourceG, sourceR, topAlpha, topR, topG, topB;

      double alpha;
      double blendingProportion;
      double alphaSubstract;

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        // A zero mask or a zero top alpha leaves the pixel untouched; both are checked before any
        // channel is read.
        topAlpha = source[sourceOffset + 4 * i + 3];

        if (topAlpha == 0)
        {
          continue;
        }

        topR = source[sourceOffset + 4 * i];
        topG = source[sourceOffset + 4 * i + 1];
        topB = source[sourceOffset + 4 * i + 2];

        sourceR = destination[destinationOffset + 4 * i];
        sourceG = destination[destinationOffset + 4 * i + 1];
        sourceB = destination[destinationOffset + 4 * i + 2];
        sourceA = destination[destinationOffset + 4 * i + 3];

        // mask * topAlpha is an int product of at most 65025 and is divided twice by 255.0, so
        // full mask and full alpha give exactly 1.
        alpha = mask[maskOffset + i] * topAlpha / 255.0 / 255.0;

        if (sourceA != 255)
        {
          alphaSubstract = sourceA / 255.0;
          alphaSubstract = alphaSubstract + alpha - alphaSubstract * alpha;
          sourceA = (byte)(alphaSubstract * 255);
          alpha /= alphaSubstract;
        }

        blendingProportion = 1 - alpha;

        sourceB = (byte)(sourceB * blendingProportion + topB * alpha);
        sourceG = (byte)(sourceG * blendingProportion + topG * alpha);
        sourceR = (byte)(sourceR * blendingProportion + topR * alpha);

        destination[destinationOffset + 4 * i] = sourceR;
        destination[destinationOffset + 4 * i + 1] = sourceG;
        destination[destinationOffset + 4 * i + 2] = sourceB;
        destination[destinationOffset + 4 * i + 3] = sourceA;
      }
    }

    /// <summary>
    /// Solid ARGB color onto 4-byte R, G, B, A pixels. The mask is folded into alpha with the
    /// rounded integer step used by the int overloads.
    /// </summary>
    internal override void EnableMenu(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte sourceA, sourceR, sourceG, sourceB, topR, topG, topB, topAlpha;
      topR = (byte)(((color >> 16) & 0xff));
      topG = (byte)(((color >> 8) & 0xff));
      topB = (byte)(((color) & 0xff));

      double alpha;
      double blendingProportion;
      double alphaSubstract;

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        topAlpha = (byte)((color >> 24) & 0xff);

        // A fully transparent color is skipped before the mask scaling.
        if (topAlpha == 0)
        {
          continue;
        }

        topAlpha = (byte)((topAlpha * mask[maskOffset + i] + 255) >> 8);

        // An opaque result writes the color channels directly, together with alpha 255.
        if (topAlpha == 255)
        {
          destination[destinationOffset + 4 * i] = topR;
          destination[destinationOffset + 4 * i + 1] = topG;
          destination[destinationOffset + 4 * i + 2] = topB;
          destination[destinationOffset + 4 * i + 3] = topAlpha;
        }
        else
        {
          sourceR = destination[destinationOffset + 4 * i];
          sourceG = destination[destinationOffset + 4 * i + 1];
          sourceB = destination[destinationOffset + 4 * i + 2];
          sourceA = destination[destinationOffset + 4 * i + 3];

          alpha = topAlpha / 255.0;

          if (sourceA != 255)
          {
            alphaSubstract = sourceA / 255.0;
            alphaSubstract = alphaSubstract + alpha - alphaSubstract * alpha;
            sourceA = (byte)(alphaSubstract * 255);
            alpha /= alphaSubstract;
          }

          blendingProportion = 1 - alpha;

          sourceB = (byte)(sourceB * blendingProportion + topB * alpha);
          sourceG = (byte)(sourceG * blendingProportion + topG * alpha);
          sourceR = (byte)(sourceR * blendingProportion + topR * alpha);

          destination[destinationOffset + 4 * i] = sourceR;
          destination[destinationOffset + 4 * i + 1] = sourceG;
          destination[destinationOffset + 4 * i + 2] = sourceB;
          destination[destinationOffset + 4 * i + 3] = sourceA;
        }
      }
    }

    /// <summary>
    /// Gray-plus-alpha source pairs onto a 1-byte gray destination with no alpha, so the result is
    /// a plain linear mix; the local sourceA holds the destination gray byte.
    /// </summary>
    internal override void UpdateCondition(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      byte sourceA, topAlpha, topBW;

      double alpha;
      double blendingProportion;

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        topAlpha = source[sourceOffset + 2 * i + 1];

        if (topAlpha == 0)
        {
          continue;
        }

        topBW = source[sourceOffset + 2 * i];

        sourceA = destination[destinationOffset + i];

        alpha = mask[maskOffset + i] * topAlpha / 255.0 / 255.0;

        blendingProportion = 1 - alpha;

        // For example, opacity 0.5 with top gray 100 over destination gray 200 gives 200 * 0.5 +
        // 100 * 0.5 = 150.
        sourceA = (byte)(sourceA * blendingProportion + topBW * alpha);

        destination[destinationOffset + i] = sourceA;
      }
    }

    /// <summary>
    /// Solid gray color: the low byte is gray and bits 8 to 15 are alpha. Both are unpacked once,
    /// outside the loop, since neither changes per pixel.
    /// </summary>
    internal override void UpdateCondition(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte sourceA;
      byte topAlpha = (byte)(((color >> 8) & 0xff));
      var topBW = (byte)(((color) & 0xff));

      double alpha;
      double blendingProportion;

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0 || topAlpha == 0)
        {
          continue;
        }

        sourceA = destination[destinationOffset + i];

        alpha = mask[maskOffset + i] * topAlpha / 255.0 / 255.0;

        blendingProportion = 1 - alpha;

        sourceA = (byte)(sourceA * blendingProportion + topBW * alpha);

        destination[destinationOffset + i] = sourceA;
      }
    }

    /// <summary>
    /// Gray-plus-alpha pairs onto gray-plus-alpha pairs, gray first. The destination alpha becomes
    /// the union, and the gray mix is re-weighted as in the R, G, B, A overloads.
    /// </summary>
    internal override void TestDialog(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      byte sourceA, sourceW, topAlpha, topBW;

      double alpha;
      double blendingProportion;
      double alphaSubstract;

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        topAlpha = source[sourceOffset + 2 * i + 1];

        if (topAlpha == 0)
        {
          continue;
        }

        topBW = source[sourceOffset + 2 * i];

        sourceW = destination[destinationOffset + 2 * i];
        sourceA = destination[destinationOffset + 2 * i + 1];

        alpha = mask[maskOffset + i] * topAlpha / 255.0 / 255.0;

        // As above, the union cannot be zero, since both mask and top alpha are nonzero at this
        // point.
        if (sourceA != 255)
        {
          alphaSubstract = sourceA / 255.0;
          alphaSubstract = alphaSubstract + alpha - alphaSubstract * alpha;
          sourceA = (byte)(alphaSubstract * 255);
          alpha /= alphaSubstract;
        }

        blendingProportion = 1 - alpha;

        sourceW = (byte)(sourceW * blendingProportion + topBW * alpha);

        destination[destinationOffset + 2 * i] = sourceW;
        destination[destinationOffset + 2 * i + 1] = sourceA;
      }
    }

    /// <summary>
    /// Solid gray color onto gray-plus-alpha pairs, with the color packed as gray in the low byte
    /// and alpha in bits 8 to 15.
    /// </summary>
    internal override void TestDialog(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte sourceW, sourceA;
      byte topAlpha = (byte)(((color >> 8) & 0xff));
      var topBW = (byte)(((color) & 0xff));

      double alpha;
      double blendingProportion;
      double alphaSubstract;

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0 || topAlpha == 0)
        {
          continue;
        }

        sourceW = destination[destinationOffset + 2 * i];
        sourceA = destination[destinationOffset + 2 * i + 1];

        alpha = mask[maskOffset + i] * topAlpha / 255.0 / 255.0;

        if (sourceA != 255)
        {
          alphaSubstract = sourceA / 255.0;
          alphaSubstract = alphaSubstract + alpha - alphaSubstract * alpha;
          sourceA = (byte)(alphaSubstract * 255);
          alpha /= alphaSubstract;
        }

        blendingProportion = 1 - alpha;

        sourceW = (byte)(sourceW * blendingProportion + topBW * alpha);

        destination[destinationOffset + 2 * i] = sourceW;
        destination[destinationOffset + 2 * i + 1] = sourceA;
      }
    }

    /// <summary>
    /// 4-byte R, G, B, A source onto a 3-byte R, G, B destination with no alpha channel. Each
    /// channel is a straight linear mix, and nothing alpha-related is written.
    /// </summary>
    internal override void SelectQueue(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      byte sourceR, sourceG, sourceB, topR, topG, topB, topAlpha;

      double alpha;
      double blendingProportion;

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        topAlpha = source[sourceOffset + 4 * i + 3];

        if (topAlpha == 0)
        {
          continue;
        }

        topR = source[sourceOffset + 4 * i];
        topG = source[sourceOffset + 4 * i + 1];
        topB = source[sourceOffset + 4 * i + 2];

        sourceR = destination[destinationOffset + 3 * i];
        sourceG = destination[destinationOffset + 3 * i + 1];
        sourceB = destination[destinationOffset + 3 * i + 2];

        alpha = mask[maskOffset + i] * topAlpha / 255.0 / 255.0;

        blendingProportion = 1 - alpha;

        sourceB = (byte)(sourceB * blendingProportion + topB * alpha);
        sourceG = (byte)(sourceG * blendingProportion + topG * alpha);
        sourceR = (byte)(sourceR * blendingProportion + topR * alpha);

        destination[destinationOffset + 3 * i] = sourceR;
        destination[destinationOffset + 3 * i + 1] = sourceG;
        destination[destinationOffset + 3 * i + 2] = sourceB;
      }
    }

    /// <summary>
    /// Solid ARGB color onto 3-byte R, G, B pixels. All four components are unpacked once before
    /// the loop.
    /// </summary>
    internal override void SelectQueue(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte sourceR, sourceG, sourceB;
      byte topAlpha = (byte)(((color >> 24) & 0xff));
      byte topR = (byte)(((color >> 16) & 0xff));
      byte topG = (byte)(((color >> 8) & 0xff));
      byte topB = (byte)(((color) & 0xff));

      double alpha;
      double blendingProportion;

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0 || topAlpha == 0)
        {
          continue;
        }

        sourceR = destination[destinationOffset + 3 * i];
        sourceG = destination[destinationOffset + 3 * i + 1];
        sourceB = destination[destinationOffset + 3 * i + 2];

        alpha = mask[maskOffset + i] * topAlpha / 255.0 / 255.0;

        blendingProportion = 1 - alpha;

        sourceB = (byte)(sourceB * blendingProportion + topB * alpha);
        sourceG = (byte)(sourceG * blendingProportion + topG * alpha);
        sourceR = (byte)(sourceR * blendingProportion + topR * alpha);

        destination[destinationOffset + 3 * i] = sourceR;
        destination[destinationOffset + 3 * i + 1] = sourceG;
        destination[destinationOffset + 3 * i + 2] = sourceB;
      }
    }
  }
}
