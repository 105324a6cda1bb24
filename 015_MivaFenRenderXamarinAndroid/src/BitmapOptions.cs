/*
 * Composites a masked span of top pixels onto a destination span in place, using a color-burn
 * style blend in 8-bit fixed-point integer arithmetic. Each overload handles one buffer layout:
 * packed ARGB ints, 4-byte R, G, B, A, 3-byte R, G, B treated as opaque, 2-byte gray plus alpha,
 * or 1-byte opaque gray. The top layer comes either from a source span or from one solid color.
 * Every overload walks count pixels from the given offsets and scales the top alpha by that
 * pixel's mask byte. A destination pixel is left untouched when its mask or its scaled alpha is
 * zero. The methods share no state, so they can be called in any order.
 */
namespace MivaFen.Render.Xamarin.Android
{
  using Graphics;

  internal class BitmapOptions : DockingPaneOptions
  {
    public BitmapOptions()
    {
    }

    /// <summary>
    /// Blends count packed ARGB ints from source onto destination, both indexed per int from their
    /// offsets, with mask[maskOffset + i] gating and scaling pixel i.
    /// </summary>
    internal override void EnableMenu(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      byte sourceA, sourceB, sourceG, sourceR, topAlpha, topR, topG, topB;

      for (var i = 0; i < count; i++)
      {
        // A zero mask byte skips the pixel entirely, so the destination keeps its old value.
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        // Alpha sits in bits 24 to 31, red in 16 to 23, green in 8 to 15 and blue in the low byte;
        // each is masked to 0..255 before the byte cast.
        topAlpha = (byte)(((source[sourceOffset + i] >> 24) & 0xff));
        topR = (byte)(((source[sourceOffset + i] >> 16) & 0xff));
        topG = (byte)(((source[sourceOffset + i] >> 8) & 0xff));
        topB = (byte)(((source[sourceOffset + i]) & 0xff));

        // A partial mask scales alpha with rounding: alpha 255 with mask 128 gives (32640 + 255)
        // >> 8 = 128. A full mask skips the multiply and keeps alpha as it is.
        if (mask[maskOffset + i] < 255)
        {
          topAlpha = (byte)((topAlpha * mask[maskOffset + i] + 255) >> 8);
        }

        // A top alpha that rounds down to zero would contribute nothing, so the pixel is skipped.
        if (topAlpha != 0)
        {
          sourceA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
          sourceR = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
          sourceG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
          sourceB = (byte)((destination[destinationOffset + i]) & 0xff);

          // The products below are on a 0..65025 scale, each made of two 0..255 factors; topRedIdx
          // is the product of the two alphas and is used by all three channels.
          var invSourceA = (byte)(255 - sourceA);
          var invTopAlpha = (byte)(255 - topAlpha);
          int topARed = sourceR * topAlpha;
          int topAGreen = sourceG * topAlpha;
          int topABlue = sourceB * topAlpha;
          int srcARed = topR * sourceA;
          int srcAGreen = topG * sourceA;
          int srcABlue = topB * sourceA;
          int topRedIdx = topAlpha * sourceA;

          // Each channel chooses between two branches. When top * destAlpha + dest * topAlpha does
          // not exceed topAlpha * destAlpha, only the two uncovered terms remain. Otherwise the
          // burn term topAlpha * (that sum - topAlpha * destAlpha) / top is added. The top == 0
          // test comes first, so the division never sees zero. That branch also adds 255 to round
          // and clamps at 0xffff, which keeps its >> 8 result at or below 255.
          sourceR = (byte)((topR == 0 || srcARed + topARed <= topRedIdx ? topR * invSourceA + sourceR * invTopAlpha : System.Math.Min((topAlpha * (srcARed + topARed - topRedIdx)) / topR + topR * invSourceA + sourceR * invTopAlpha + 255, 0xffff)) >> 8);
          sourceG = (byte)((topG == 0 || srcAGreen + topAGreen <= topRedIdx ? topG * invSourceA + sourceG * invTopAlpha : System.Math.Min((topAlpha * (srcAGreen + topAGreen - topRedIdx)) / topG + topG * invSourceA + sourceG * invTopAlpha + 255, 0xffff)) >> 8);
          sourceB = (byte)((topB == 0 || srcABlue + topABlue <= topRedIdx ? topB * invSourceA + sourceB * invTopAlpha : System.Math.Min((topAlpha * (srcABlue + topABlue - topRedIdx)) / topB + topB * invSourceA + sourceB * invTopAlpha + 255, 0xffff)) >> 8);
          // The result alpha is the union of both alphas: 128 and 128 give 128 + 128 - ((16384 +
          // 255) >> 8) = 192. A top alpha of 255 always yields 255, because (255 * d + 255) >> 8
          // equals d for every d from 0 to 255.
          sourceA = (byte)(topAlpha + sourceA - ((topAlpha * sourceA + 255) >> 8));

          // The shifted fields do not overlap, so adding them packs the same bits that an OR
          // would; an alpha of 128 or more makes the int negative.
          destination[destinationOffset + i] = (sourceA << 24) + (sourceR << 16) + (sourceG << 8) + (sourceB);
        }
      }
    }

    /// <summary>
    /// Same blend, but one solid ARGB color is the top layer for every pixel. Its RGB is unpacked
    /// once before the loop.
    /// </summary>
    internal override void EnableMenu(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte sourceA, sourceR, sourceG, sourceB, topAlpha;
      var topR = (byte)(((color >> 16) & 0xff));
      var topG = (byte)(((color >> 8) & 0xff));
      var topB = (byte)(((color) & 0xff));

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        // Alpha is reread from color on each pass because the mask scaling below overwrites
        // topAlpha for the current pixel.
        topAlpha = (byte)(((color >> 24) & 0xff));
        if (mask[maskOffset + i] < 255)
        {
          topAlpha = (byte)((topAlpha * mask[maskOffset + i] + 255) >> 8);
        }

        if (topAlpha != 0)
        {
          sourceA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
          sourceR = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
          sourceG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
          sourceB = (byte)((destination[destinationOffset + i]) & 0xff);

          var invSourceA = (byte)(255 - sourceA);
          var invTopAlpha = (byte)(255 - topAlpha);
          int topARed = sourceR * topAlpha;
          int topAGreen = sourceG * topAlpha;
          int topABlue = sourceB * topAlpha;
          int srcARed = topR * sourceA;
          int srcAGreen = topG * sourceA;
          int srcABlue = topB * sourceA;
          int topRedIdx = topAlpha * sourceA;

          sourceR = (byte)((topR == 0 || srcARed + topARed <= topRedIdx ? topR * invSourceA + sourceR * invTopAlpha : System.Math.Min((topAlpha * (srcARed + topARed - topRedIdx)) / topR + topR * invSourceA + sourceR * invTopAlpha + 255, 0xffff)) >> 8);
          sourceG = (byte)((topG == 0 || srcAGreen + topAGreen <= topRedIdx ? topG * invSourceA + sourceG * invTopAlpha : System.Math.Min((topAlpha * (srcAGreen + topAGreen - topRedIdx)) / topG + topG * invSourceA + sourceG * invTopAlpha + 255, 0xffff)) >> 8);
          sourceB = (byte)((topB == 0 || srcABlue + topABlue <= topRedIdx ? topB * invSourceA + sourceB * invTopAlpha : System.Math.Min((topAlpha * (srcABlue + topABlue - topRedIdx)) / topB + topB * invSourceA + sourceB * invTopAlpha + 255, 0xffff)) >> 8);
          sourceA = (byte)(topAlpha + sourceA - ((topAlpha * sourceA + 255) >> 8));

          destination[destinationOffset + i] = (sourceA << 24) + (sourceR << 16) + (sourceG << 8) + (sourceB);
        }
      }
    }

    /// <summary>
    /// Same blend on 4-byte pixels stored as R, G, B, A. Pixel i starts at offset + 4 * i in both
    /// source and destination, and both offsets count bytes.
    /// </summary>
    internal override void EnableMenu(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      byte sourceA, sourceR, sourceG, sourceB, topAlpha, topR, topG, topB;

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        // Unlike the packed-int overloads, alpha here is the fourth byte of the pixel rather than
        // the high byte.
        topR = source[sourceOffset + 4 * i];
        topG = source[sourceOffset + 4 * i + 1];
        topB = source[sourceOffset + 4 * i + 2];
        topAlpha = source[sourceOffset + 4 * i + 3];
        if (mask[maskOffset + i] < 255)
        {
          topAlpha = (byte)((topAlpha * mask[maskOffset + i] + 255) >> 8);
        }

        if (topAlpha != 0)
        {
          sourceR = destination[destinationOffset + 4 * i];
          sourceG = destination[destinationOffset + 4 * i + 1];
          sourceB = destination[destinationOffset + 4 * i + 2];
          sourceA = destination[destinationOffset + 4 * i + 3];

          var invSourceA = (byte)(255 - sourceA);
          var invTopAlpha = (byte)(255 - topAlpha);
          int topARed = sourceR * topAlpha;
          int topAGreen = sourceG * topAlpha;
          int topABlue = sourceB * topAlpha;
          int srcARed = topR * sourceA;
          int srcAGreen = topG * sourceA;
          int srcABlue = topB * sourceA;
          int topRedIdx = topAlpha * sourceA;

          sourceR = (byte)((topR == 0 || srcARed + topARed <= topRedIdx ? topR * invSourceA + sourceR * invTopAlpha : System.Math.Min((topAlpha * (srcARed + topARed - topRedIdx)) / topR + topR * invSourceA + sourceR * invTopAlpha + 255, 0xffff)) >> 8);
          sourceG = (byte)((topG == 0 || srcAGreen + topAGreen <= topRedIdx ? topG * invSourceA + sourceG * invTopAlpha : System.Math.Min((topAlpha * (srcAGreen + topAGreen - topRedIdx)) / topG + topG * invSourceA + sourceG * invTopAlpha + 255, 0xffff)) >> 8);
          sourceB = (byte)((topB == 0 || srcABlue + topABlue <= topRedIdx ? topB * invSourceA + sourceB * invTopAlpha : System.Math.Min((topAlpha * (srcABlue + topABlue - topRedIdx)) / topB + topB * invSourceA + sourceB * invTopAlpha + 255, 0xffff)) >> 8);

          sourceA = (byte)(topAlpha + sourceA - ((topAlpha * sourceA + 255) >> 8));

          // Channels are written back in the same R, G, B, A order in which they were read.
          destination[destinationOffset + 4 * i] = sourceR;
          destination[destinationOffset + 4 * i + 1] = sourceG;
          destination[destinationOffset + 4 * i + 2] = sourceB;
          destination[destinationOffset + 4 * i + 3] = sourceA;
        }
      }
    }

    /// <summary>
    /// Solid-color variant for 4-byte R, G, B, A destinations. The color is still a packed ARGB int
    /// and is unpacked as in the int overloads.
    /// </summary>
    internal override void EnableMenu(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte sourceA, sourceR, sourceG, sourceB, topAlpha;

      var topR = (byte)(((color >> 16) & 0xff));
      var topG = (byte)(((color >> 8) & 0xff));
      var topB = (byte)(((color) & 0xff));

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        topAlpha = (byte)(((color >> 24) & 0xff));
        if (mask[maskOffset + i] < 255)
        {
          topAlpha = (byte)((topAlpha * mask[maskOffset + i] + 255) >> 8);
        }

        if (topAlpha != 0)
        {
          sourceR = destination[destinationOffset + 4 * i];
          sourceG = destination[destinationOffset + 4 * i + 1];
          sourceB = destination[destinationOffset + 4 * i + 2];
          sourceA = destination[destinationOffset + 4 * i + 3];

          var invSourceA = (byte)(255 - sourceA);
          var invTopAlpha = (byte)(255 - topAlpha);
          int topARed = sourceR * topAlpha;
          int topAGreen = sourceG * topAlpha;
          int topABlue = sourceB * topAlpha;
          int srcARed = topR * sourceA;
          int srcAGreen = topG * sourceA;
          int srcABlue = topB * sourceA;
          int topRedIdx = topAlpha * sourceA;

          sourceR = (byte)((topR == 0 || srcARed + topARed <= topRedIdx ? topR * invSourceA + sourceR * invTopAlpha : System.Math.Min((topAlpha * (srcARed + topARed - topRedIdx)) / topR + topR * invSourceA + sourceR * invTopAlpha + 255, 0xffff)) >> 8);
          sourceG = (byte)((topG == 0 || srcAGreen + topAGreen <= topRedIdx ? topG * invSourceA + sourceG * invTopAlpha : System.Math.Min((topAlpha * (srcAGreen + topAGreen - topRedIdx)) / topG + topG * invSourceA + sourceG * invTopAlpha + 255, 0xffff)) >> 8);
          sourceB = (byte)((topB == 0 || srcABlue + topABlue <= topRedIdx ? topB * invSourceA + sourceB * invTopAlpha : System.Math.Min((topAlpha * (srcABlue + topABlue - topRedIdx)) / topB + topB * invSourceA + sourceB * invTopAlpha + 255, 0xffff)) >> 8);

          sourceA = (byte)(topAlpha + sourceA - ((topAlpha * sourceA + 255) >> 8));

          destination[destinationOffset + 4 * i] = sourceR;
          destination[destinationOffset + 4 * i + 1] = sourceG;
          destination[destinationOffset + 4 * i + 2] = sourceB;
          destination[destinationOffset + 4 * i + 3] = sourceA;
        }
      }
    }

    /// <summary>
    /// Blends 4-byte R, G, B, A source pixels onto a 3-byte R, G, B destination, which has no alpha
    /// and is treated as fully opaque through the constant sourceA.
    /// </summary>
    internal override void SelectQueue(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      // With the destination alpha fixed at 255, invSourceA below is zero, so the uncovered-top
      // term drops out of both branches.
      const byte sourceA = 255;
      byte sourceR, sourceG, sourceB, topAlpha, topR, topG, topB;

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        topR = source[sourceOffset + 4 * i];
        topG = source[sourceOffset + 4 * i + 1];
        topB = source[sourceOffset + 4 * i + 2];
        topAlpha = source[sourceOffset + 4 * i + 3];
        if (mask[maskOffset + i] < 255)
        {
          topAlpha = (byte)((topAlpha * mask[maskOffset + i] + 255) >> 8);
        }

        if (topAlpha != 0)
        {
          // Destination pixel i starts at destinationOffset + 3 * i, while source pixel i starts
          // at sourceOffset + 4 * i.
          sourceR = destination[destinationOffset + 3 * i];
          sourceG = destination[destinationOffset + 3 * i + 1];
          sourceB = destination[destinationOffset + 3 * i + 2];

          var invSourceA = (byte)(255 - sourceA);
          var invTopAlpha = (byte)(255 - topAlpha);
          var topARed = sourceR * topAlpha;
          int topAGreen = sourceG * topAlpha;
          int topABlue = sourceB * topAlpha;
          int srcARed = topR * sourceA;
          var srcAGreen = topG * sourceA;
          int srcABlue = topB * sourceA;
          int topRedIdx = topAlpha * sourceA;

          // These lines have no top == 0 guard. With destination alpha 255, a zero top channel
          // turns the test into dest * topAlpha <= topAlpha * 255, which always holds, so the
          // division branch is never reached with a zero divisor.
          sourceR = (byte)((srcARed + topARed <= topRedIdx ? topR * invSourceA + sourceR * invTopAlpha : (topAlpha * (srcARed + topARed - topRedIdx)) / topR + topR * invSourceA + sourceR * invTopAlpha + 255) >> 8);
          sourceG = (byte)((srcAGreen + topAGreen <= topRedIdx ? topG * invSourceA + sourceG * invTopAlpha : (topAlpha * (srcAGreen + topAGreen - topRedIdx)) / topG + topG * invSourceA + sourceG * invTopAlpha + 255) >> 8);
          sourceB = (byte)((srcABlue + topABlue <= topRedIdx ? topB * invSourceA + sourceB * invTopAlpha : (topAlpha * (srcABlue + topABlue - topRedIdx)) / topB + topB * invSourceA + sourceB * invTopAlpha + 255) >> 8);

          // Only the three color bytes are written, since the 3-byte layout has no alpha byte.
          destination[destinationOffset + 3 * i] = sourceR;
          destination[destinationOffset + 3 * i + 1] = sourceG;
          destination[destinationOffset + 3 * i + 2] = sourceB;
        }
      }
    }

    /// <summary>
    /// Solid ARGB color onto a 3-byte opaque R, G, B destination.
    /// </summary>
    internal override void SelectQueue(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      const byte sourceA = 255;
      byte sourceR, sourceG, sourceB, topAlpha, topR, topG, topB;

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        topAlpha = (byte)(((color >> 24) & 0xff));
        topR = (byte)(((color >> 16) & 0xff));
        topG = (byte)(((color >> 8) & 0xff));
        topB = (byte)(((color) & 0xff));
        // Unlike the other overloads, a partial mask here scales the color channels as well as
        // alpha, each with the same rounded step. For example, red 200 with mask 64 becomes (12800
        // + 255) >> 8 = 50.
        if (mask[maskOffset + i] < 255)
        {
          topR = (byte)((topR * mask[maskOffset + i] + 255) >> 8);
          topG = (byte)((topG * mask[maskOffset + i] + 255) >> 8);
          topB = (byte)((topB * mask[maskOffset + i] + 255) >> 8);
          topAlpha = (byte)((topAlpha * mask[maskOffset + i] + 255) >> 8);
        }

        if (topAlpha != 0)
        {
          sourceR = destination[destinationOffset + 3 * i];
          sourceG = destination[destinationOffset + 3 * i + 1];
          sourceB = destination[destinationOffset + 3 * i + 2];

          var invSourceA = (byte)(255 - sourceA);
          var invTopAlpha = (byte)(255 - topAlpha);
          var topARed = sourceR * topAlpha;
          int topAGreen = sourceG * topAlpha;
          int topABlue = sourceB * topAlpha;
          int srcARed = topR * sourceA;
          var srcAGreen = topG * sourceA;
          int srcABlue = topB * sourceA;
          int topRedIdx = topAlpha * sourceA;

          sourceR = (byte)((srcARed + topARed <= topRedIdx ? topR * invSourceA + sourceR * invTopAlpha : (topAlpha * (srcARed + topARed - topRedIdx)) / topR + topR * invSourceA + sourceR * invTopAlpha + 255) >> 8);
          sourceG = (byte)((srcAGreen + topAGreen <= topRedIdx ? topG * invSourceA + sourceG * invTopAlpha : (topAlpha * (srcAGreen + topAGreen - topRedIdx)) / topG + topG * invSourceA + sourceG * invTopAlpha + 255) >> 8);
          sourceB = (byte)((srcABlue + topABlue <= topRedIdx ? topB * invSourceA + sourceB * invTopAlpha : (topAlpha * (srcABlue + topABlue - topRedIdx)) / topB + topB * invSourceA + sourceB * invTopAlpha + 255) >> 8);

          destination[destinationOffset + 3 * i] = sourceR;
          destination[destinationOffset + 3 * i + 1] = sourceG;
          destination[destinationOffset + 3 * i + 2] = sourceB;
        }
      }
    }

    /// <summary>
    /// Blends 2-byte gray-plus-alpha source pixels onto a 1-byte gray destination that is treated
    /// as opaque. Source pixel i is at sourceOffset + 2 * i and destination pixel i is at
    /// destinationOffset + i.
    /// </summary>
    internal override void UpdateCondition(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      const int sourceA = 255;
      byte topAlpha, topBW;

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        // The gray level is the first byte of each source pair and the alpha is the second.
        topBW = source[sourceOffset + 2 * i];
        topAlpha = source[sourceOffset + 2 * i + 1];
        if (mask[maskOffset + i] < 255)
        {
          topAlpha = (byte)((topAlpha * mask[maskOffset + i] + 255) >> 8);
        }

        if (topAlpha != 0)
        {
          var sourceBW = destination[destinationOffset + i];

          var invSourceA = (byte)(255 - sourceA);
          var invTopAlpha = (byte)(255 - topAlpha);
          var topARed = sourceBW * topAlpha;
          var srcARed = topBW * sourceA;
          var topRedIdx = topAlpha * sourceA;

          // The single gray channel goes through the same two-branch rule as the opaque RGB
          // overloads, with destination alpha fixed at 255. Only the gray byte is written back.
          sourceBW = (byte)((srcARed + topARed <= topRedIdx ? topBW * invSourceA + sourceBW * invTopAlpha : (topAlpha * (srcARed + topARed - topRedIdx)) / topBW + topBW * invSourceA + sourceBW * invTopAlpha + 255) >> 8);

          destination[destinationOffset + i] = sourceBW;
        }
      }
    }

    /// <summary>
    /// Solid gray color variant: the low byte of color is the gray level and bits 8 to 15 hold its
    /// alpha, unlike the ARGB layout of the color overloads above.
    /// </summary>
    internal override void UpdateCondition(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      const int sourceA = 255;
      byte sourceBW;
      byte topAlpha;
      byte topBW = (byte)(((color) & 0xff));

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        // Alpha is reread on each pass because the mask scaling overwrites it for the current
        // pixel.
        topAlpha = (byte)(((color >> 8) & 0xff));
        if (mask[maskOffset + i] < 255)
        {
          topAlpha = (byte)((topAlpha * mask[maskOffset + i] + 255) >> 8);
        }

        if (topAlpha != 0)
        {
          sourceBW = destination[destinationOffset + i];

          var invSourceA = (byte)(255 - sourceA);
          var invTopAlpha = (byte)(255 - topAlpha);
          var topARed = sourceBW * topAlpha;
          var srcARed = topBW * sourceA;
          var topRedIdx = topAlpha * sourceA;

          sourceBW = (byte)((srcARed + topARed <= topRedIdx ? topBW * invSourceA + sourceBW * invTopAlpha : (topAlpha * (srcARed + topARed - topRedIdx)) / topBW + topBW * invSourceA + sourceBW * invTopAlpha + 255) >> 8);

          destination[destinationOffset + i] = sourceBW;
        }
      }
    }

    /// <summary>
    /// Blends 2-byte gray-plus-alpha source pixels onto a 2-byte gray-plus-alpha destination, with
    /// gray first and alpha second in both buffers.
    /// </summary>
    internal override void TestDialog(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      byte sourceA, sourceW, topAlpha, topW;

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        topW = source[sourceOffset + 2 * i];
        topAlpha = source[sourceOffset + 2 * i + 1];
        if (mask[maskOffset + i] < 255)
        {
          topAlpha = (byte)((topAlpha * mask[maskOffset + i] + 255) >> 8);
        }

        if (topAlpha != 0)
        {
          // The destination alpha is read from the buffer here instead of being fixed at 255.
          sourceW = destination[destinationOffset + 2 * i];
          sourceA = destination[destinationOffset + 2 * i + 1];

          var invSourceA = (byte)(255 - sourceA);
          var invTopAlpha = (byte)(255 - topAlpha);
          var topARed = sourceW * topAlpha;
          var srcARed = topW * sourceA;
          var topRedIdx = topAlpha * sourceA;

          // Because the destination alpha can be below 255, the top == 0 guard and the 0xffff
          // clamp are used here, as in the R, G, B, A overloads.
          sourceW = (byte)((topW == 0 || srcARed + topARed <= topRedIdx ? topW * invSourceA + sourceW * invTopAlpha : System.Math.Min((topAlpha * (srcARed + topARed - topRedIdx)) / topW + topW * invSourceA + sourceW * invTopAlpha + 255, 0xffff)) >> 8);
          // Alpha union as in the ARGB overloads; the result goes to the second byte of the pair.
          sourceA = (byte)(topAlpha + sourceA - (((topAlpha * sourceA) + 255) >> 8));

          destination[destinationOffset + 2 * i] = sourceW;
          destination[destinationOffset + 2 * i + 1] = sourceA;
        }
      }
    }

    /// <summary>
    /// Solid gray color onto a 2-byte gray-plus-alpha destination. The color packs gray in the low
    /// byte and alpha in bits 8 to 15.
    /// </summary>
    internal override void TestDialog(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte sourceW, sourceA;
      byte topAlpha;
      var topW = (byte)(((color) & 0xff));

      for (var i = 0; i < count; i++)
      {
        if (mask[maskOffset + i] == 0)
        {
          continue;
        }

        topAlpha = (byte)(((color >> 8) & 0xff));
        if (mask[maskOffset + i] < 255)
        {
          topAlpha = (byte)((topAlpha * mask[maskOffset + i] + 255) >> 8);
        }

        if (topAlpha != 0)
        {
          sourceW = destination[destinationOffset + 2 * i];
          sourceA = destination[destinationOffset + 2 * i + 1];

          var invSourceA = (byte)(255 - sourceA);
          var invTopAlpha = (byte)(255 - topAlpha);
          var topARed = sourceW * topAlpha;
          var srcARed = topW * sourceA;
          var topRedIdx = topAlpha * sourceA;

          sourceW = (byte)((topW == 0 || srcARed + topARed <= topRedIdx ? topW * invSourceA + sourceW * invTopAlpha : System.Math.Min((topAlpha * (srcARed + topARed - topRedIdx)) / topW + topW * invSourceA + sourceW * invTopAlpha + 255, 0xffff)) >> 8);
          sourceA = (byte)(topAlpha + sourceA - ((topAlpha * sourceA + 255) >> 8));

          destination[destinationOffset + 2 * i] = sourceW;
          destination[destinationOffset + 2 * i + 1] = sourceA;
        }
      }
    }
  }
}
