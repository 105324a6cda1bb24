/*
 * Composites a span of w pixels into a destination in place, using a per-channel formula of the
 * darken form from separable blending. Each result channel is the smaller of s·dA and d·sA, plus
 * the source weighted by 255 − dA and the destination weighted by 255 − sA, shifted down by 8 with
 * rounding. A mask byte below 255 scales the source color channels and alpha alike before
 * blending. The overrides cover packed ARGB ints, four-byte R, G, B, A, three-byte opaque R, G, B
 * and one-byte gray destinations, each with an array or one packed int as source. Pixels with a
 * zero mask or zero scaled alpha stay untouched.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Holds no fields, so every override works only on the arrays and values passed in.
  /// </summary>
  internal class NodeEventArgs : VectorDesigner
  {
    public NodeEventArgs()
    {
    }

    /// <summary>
    /// Packed ARGB ints for source and destination, one element per pixel, with alpha in bits 24–31
    /// and blue in the low byte. srcoff, dstoff and maskoff all index the same pixel i.
    /// </summary>
    internal override void InsertComponent(int[] dest, int dstoff, int w, int[] src, int srcoff, byte[] mask, int maskoff)
    {
      unsafe
      {
        byte sA;
        byte sR;
        byte sG;
        byte sB;

        byte dA;
        byte dR;
        byte dG;
        byte dB;


        for (int i = 0; i < w; i++)
        {
          if (mask[maskoff + i] != 0)
          {
            sA = (byte)((src[srcoff + i] >> 24) & 0xff);
            sR = (byte)((src[srcoff + i] >> 16) & 0xff);
            sG = (byte)((src[srcoff + i] >> 8) & 0xff);
            sB = (byte)((src[srcoff + i]) & 0xff);

            // Coverage scales every channel with the same rounding, which keeps color in
            // proportion to the scaled alpha. For example, red 200 at mask 64 gives (12800 + 255)
            // >> 8 = 50. A nonzero channel times a nonzero mask never rounds to zero.
            if (mask[maskoff + i] < 255)
            {
              sR = (byte)(((sR * mask[maskoff + i]) + 0xff) >> 8);
              sG = (byte)(((sG * mask[maskoff + i]) + 0xff) >> 8);
              sB = (byte)(((sB * mask[maskoff + i]) + 0xff) >> 8);
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);

            }

            // Only a source alpha of zero skips the pixel, and it stays zero under any mask.
            // Nothing below divides, so this test only leaves fully transparent source pixels
            // untouched.
            if (sA != 0)
            {
              dA = (byte)((dest[dstoff + i] >> 24) & 0xff);
              dR = (byte)((dest[dstoff + i] >> 16) & 0xff);
              dG = (byte)((dest[dstoff + i] >> 8) & 0xff);
              dB = (byte)((dest[dstoff + i]) & 0xff);

              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              // Worked example: sR 100, sA 200, dR 50, dA 255 gives min(25500, 10000) = 10000,
              // with nsA 0 and nsDA 55. So (10000 + 0 + 2750 + 255) >> 8 = 50, and the darker
              // destination red survives.
              dR = (byte)((System.Math.Min(sR * dA, dR * sA) + ((sR * nsA) + ((dR * nsDA) + 0xff))) >> 8);
              dG = (byte)((System.Math.Min(sG * dA, dG * sA) + ((sG * nsA) + ((dG * nsDA) + 0xff))) >> 8);
              dB = (byte)((System.Math.Min(sB * dA, dB * sA) + ((sB * nsA) + ((dB * nsDA) + 0xff))) >> 8);
              // Alpha is the union sA + dA − ((sA·dA + 255) >> 8), computed the same way in the
              // packed and byte layouts.
              dA = (byte)(sA + dA - ((sA * dA + 0xff) >> 8));

              // Packing goes through uint so the alpha byte can occupy the sign bit of the stored
              // int.
              dest[dstoff + i] = (int)(((((uint)dA) << 24)) + ((uint)(dR << 16)) + ((uint)(dG << 8)) + dB);
            }
          }
        }


      }
    }

    /// <summary>
    /// Blends one packed ARGB color across the span. Its channels are re-extracted every pixel
    /// because the coverage step overwrites all four of them.
    /// </summary>
    internal override void InsertComponent(int[] dest, int dstoff, int w, int src, byte[] mask, int maskoff)
    {
      unsafe
      {
        byte sA;
        byte sR;
        byte sG;
        byte sB;

        byte dA;
        byte dR;
        byte dG;
        byte dB;


        for (int i = 0; i < w; i++)
        {
          if (mask[maskoff + i] != 0)
          {
            sA = (byte)((src >> 24) & 0xff);
            sR = (byte)((src >> 16) & 0xff);
            sG = (byte)((src >> 8) & 0xff);
            sB = (byte)((src) & 0xff);

            if (mask[maskoff + i] < 255)
            {
              sR = (byte)(((sR * mask[maskoff + i]) + 0xff) >> 8);
              sG = (byte)(((sG * mask[maskoff + i]) + 0xff) >> 8);
              sB = (byte)(((sB * mask[maskoff + i]) + 0xff) >> 8);
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);

            }

            if (sA != 0)
            {
              dA = (byte)((dest[dstoff + i] >> 24) & 0xff);
              dR = (byte)((dest[dstoff + i] >> 16) & 0xff);
              dG = (byte)((dest[dstoff + i] >> 8) & 0xff);
              dB = (byte)((dest[dstoff + i]) & 0xff);

              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              dR = (byte)((System.Math.Min(sR * dA, dR * sA) + ((sR * nsA) + ((dR * nsDA) + 0xff))) >> 8);
              dG = (byte)((System.Math.Min(sG * dA, dG * sA) + ((sG * nsA) + ((dG * nsDA) + 0xff))) >> 8);
              dB = (byte)((System.Math.Min(sB * dA, dB * sA) + ((sB * nsA) + ((dB * nsDA) + 0xff))) >> 8);
              dA = (byte)(sA + dA - ((sA * dA + 0xff) >> 8));

              dest[dstoff + i] = (int)(((((uint)dA) << 24)) + ((uint)(dR << 16)) + ((uint)(dG << 8)) + dB);
            }
          }
        }
      }
    }

    /// <summary>
    /// Four bytes per pixel in R, G, B, A order for both arrays, so pixel i sits at offset + i * 4
    /// while the mask is read at maskoff + i.
    /// </summary>
    internal override void InsertComponent(byte[] dest, int dstoff, int w, byte[] src, int srcoff, byte[] mask, int maskoff)
    {
      unsafe
      {
        byte sA;
        byte sR;
        byte sG;
        byte sB;

        byte dA;
        byte dR;
        byte dG;
        byte dB;


        for (int i = 0; i < w; i++)
        {
          if (mask[maskoff + i] != 0)
          {
            sR = src[srcoff + (i * 4)];
            sG = src[srcoff + (i * 4) + 1];
            sB = src[srcoff + (i * 4) + 2];
            sA = src[srcoff + (i * 4) + 3];
            if (mask[maskoff + i] < 255)
            {
              sR = (byte)(((sR * mask[maskoff + i]) + 0xff) >> 8);
              sG = (byte)(((sG * mask[maskoff + i]) + 0xff) >> 8);
              sB = (byte)(((sB * mask[maskoff + i]) + 0xff) >> 8);
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);

            }

            if (sA != 0)
            {
              dR = dest[dstoff + (i * 4)];
              dG = dest[dstoff + (i * 4) + 1];
              dB = dest[dstoff + (i * 4) + 2];
              dA = dest[dstoff + (i * 4) + 3];


              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              dR = (byte)((System.Math.Min(sR * dA, dR * sA) + ((sR * nsA) + ((dR * nsDA) + 0xff))) >> 8);
              dG = (byte)((System.Math.Min(sG * dA, dG * sA) + ((sG * nsA) + ((dG * nsDA) + 0xff))) >> 8);
              dB = (byte)((System.Math.Min(sB * dA, dB * sA) + ((sB * nsA) + ((dB * nsDA) + 0xff))) >> 8);
              dA = (byte)(sA + dA - ((sA * dA + 0xff) >> 8));

              dest[dstoff + (i * 4)] = dR;
              dest[dstoff + (i * 4) + 1] = dG;
              dest[dstoff + (i * 4) + 2] = dB;
              dest[dstoff + (i * 4) + 3] = dA;              
            }
          }
        }


      }
    }


    /// <summary>
    /// Blends a packed ARGB color over a four-byte R, G, B, A destination. The shifts take alpha
    /// from the top byte of src, but the result writes alpha as the last of the four bytes.
    /// </summary>
    internal override void InsertComponent(byte[] dest, int dstoff, int w, int src, byte[] mask, int maskoff)
    {
      unsafe
      {
        byte sA;
        byte sR;
        byte sG;
        byte sB;

        byte dA;
        byte dR;
        byte dG;
        byte dB;


        for (int i = 0; i < w; i++)
        {
          if (mask[maskoff + i] != 0)
          {
            sA = (byte)((src >> 24) & 0xff);
            sR = (byte)((src >> 16) & 0xff);
            sG = (byte)((src >> 8) & 0xff);
            sB = (byte)((src) & 0xff);
            if (mask[maskoff + i] < 255)
            {
              sR = (byte)(((sR * mask[maskoff + i]) + 0xff) >> 8);
              sG = (byte)(((sG * mask[maskoff + i]) + 0xff) >> 8);
              sB = (byte)(((sB * mask[maskoff + i]) + 0xff) >> 8);
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);

            }

            if (sA != 0)
            {
              dR = dest[dstoff + (i * 4)];
              dG = dest[dstoff + (i * 4) + 1];
              dB = dest[dstoff + (i * 4) + 2];
              dA = dest[dstoff + (i * 4) + 3];

              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              dR = (byte)((System.Math.Min(sR * dA, dR * sA) + ((sR * nsA) + ((dR * nsDA) + 0xff))) >> 8);
              dG = (byte)((System.Math.Min(sG * dA, dG * sA) + ((sG * nsA) + ((dG * nsDA) + 0xff))) >> 8);
              dB = (byte)((System.Math.Min(sB * dA, dB * sA) + ((sB * nsA) + ((dB * nsDA) + 0xff))) >> 8);
              dA = (byte)(sA + dA - ((sA * dA + 0xff) >> 8));

              dest[dstoff + (i * 4)] = dR;
              dest[dstoff + (i * 4) + 1] = dG;
              dest[dstoff + (i * 4) + 2] = dB;
              dest[dstoff + (i * 4) + 3] = dA;
            }
          }
        }


      }
    }

    /// <summary>
    /// Three-byte R, G, B destination treated as opaque. dA is forced to 255 on each pixel, which
    /// zeroes nsA and lets min(s·255, d·sA) decide each channel. No alpha byte is read or written,
    /// and the four-byte source and three-byte destination advance by different strides.
    /// </summary>
    internal override void LoadPlugin(byte[] dest, int dstoff, int w, byte[] src, int srcoff, byte[] mask, int maskoff)
    {
      unsafe
      {
        byte sA;
        byte sR;
        byte sG;
        byte sB;

        byte dA;
        byte dR;
        byte dG;
        byte dB;


        for (int i = 0; i < w; i++)
        {
          if (mask[maskoff + i] != 0)
          {
            sR = src[srcoff + (i * 4)];
            sG = src[srcoff + (i * 4) + 1];
            sB = src[srcoff + (i * 4) + 2];
            sA = src[srcoff + (i * 4) + 3];
            if (mask[maskoff + i] < 255)
            {
              sR = (byte)(((sR * mask[maskoff + i]) + 0xff) >> 8);
              sG = (byte)(((sG * mask[maskoff + i]) + 0xff) >> 8);
              sB = (byte)(((sB * mask[maskoff + i]) + 0xff) >> 8);
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);

            }

            if (sA != 0)
            {
              dR = dest[dstoff + (i * 3)];
              dG = dest[dstoff + (i * 3) + 1];
              dB = dest[dstoff + (i * 3) + 2];
              dA = 0xff;

              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              // With an opaque destination this reduces to (min(s·255, d·sA) + d·(255 − sA) + 255)
              // >> 8. For sA 255 that is min(s, d) up to rounding: s 40, d 90 gives (10200 + 0 +
              // 255) >> 8 = 40.
              dR = (byte)((System.Math.Min(sR * dA, dR * sA) + ((sR * nsA) + ((dR * nsDA) + 0xff))) >> 8);
              dG = (byte)((System.Math.Min(sG * dA, dG * sA) + ((sG * nsA) + ((dG * nsDA) + 0xff))) >> 8);
              dB = (byte)((System.Math.Min(sB * dA, dB * sA) + ((sB * nsA) + ((dB * nsDA) + 0xff))) >> 8);

              dest[dstoff + (i * 3)] = dR;
              dest[dstoff + (i * 3) + 1] = dG;
              dest[dstoff + (i * 3) + 2] = dB;
            }
          }
        }


      }
    }


    /// <summary>
    /// Blends one packed ARGB color into the three-byte opaque destination; otherwise it works like
    /// the byte-array-source overload above.
    /// </summary>
    internal override void LoadPlugin(byte[] dest, int dstoff, int w, int src, byte[] mask, int maskoff)
    {
      unsafe
      {
        byte sA = 0xff;
        byte sR;
        byte sG;
        byte sB;

        byte dA;
        byte dR;
        byte dG;
        byte dB;

        for (int i = 0; i < w; i++)
        {
          if (mask[maskoff + i] != 0)
          {
            sA = (byte)((src >> 24) & 0xff);
            sR = (byte)((src >> 16) & 0xff);
            sG = (byte)((src >> 8) & 0xff);
            sB = (byte)((src) & 0xff);
            if (mask[maskoff + i] < 255)
            {
              sR = (byte)(((sR * mask[maskoff + i]) + 0xff) >> 8);
              sG = (byte)(((sG * mask[maskoff + i]) + 0xff) >> 8);
              sB = (byte)(((sB * mask[maskoff + i]) + 0xff) >> 8);
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);

            }

            if (sA != 0)
            {
              dR = dest[dstoff + (i * 3)];
              dG = dest[dstoff + (i * 3) + 1];
              dB = dest[dstoff + (i * 3) + 2];
              dA = 0xff;

              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              dR = (byte)((System.Math.Min(sR * dA, dR * sA) + ((sR * nsA) + ((dR * nsDA) + 0xff))) >> 8);
              dG = (byte)((System.Math.Min(sG * dA, dG * sA) + ((sG * nsA) + ((dG * nsDA) + 0xff))) >> 8);
              dB = (byte)((System.Math.Min(sB * dA, dB * sA) + ((sB * nsA) + ((dB * nsDA) + 0xff))) >> 8);

              dest[dstoff + (i * 3)] = dR;
              dest[dstoff + (i * 3) + 1] = dG;
              dest[dstoff + (i * 3) + 2] = dB;
            }
          }
        }


      }
    }


    /// <summary>
    /// Gray destination of one byte per pixel, treated as opaque. The source is gray-then-alpha
    /// byte pairs. The gray value and the source alpha are both scaled by coverage.
    /// </summary>
    internal override void CleanContext(byte[] dest, int dstoff, int w, byte[] src, int srcoff, byte[] mask, int maskoff)
    {
      unsafe
      {
        byte dA = 0xff;

        byte dR;

        byte sA;
        byte sR;



        for (int i = 0; i < w; i++)
        {
          if (mask[maskoff + i] != 0)
          {
            sR = src[srcoff + (i * 2)];
            sA = src[srcoff + (i * 2) + 1];

            if (mask[maskoff + i] < 255)
            {
              sR = (byte)(((sR * mask[maskoff + i]) + 0xff) >> 8);
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);
            }

            if (sA != 0)
            {
              dR = dest[dstoff + i];

              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              // Gray is blended like one color channel, with dA fixed at 255 so the source-only
              // term drops out. Gray 100 at alpha 255 over gray 160 gives (min(25500, 40800) + 0 +
              // 0 + 255) >> 8 = 100.
              dR = (byte)((System.Math.Min(sR * dA, dR * sA) + ((sR * nsA) + ((dR * nsDA) + 0xff))) >> 8);

              dest[dstoff + i] = dR;
            }

          }
        }


      }
    }

    /// <summary>
    /// The gray-alpha color is packed with alpha in bits 8–15 and gray in bits 0–7 of src. Both are
    /// scaled by coverage and blended into the one-byte gray destination as the array-source
    /// overload does.
    /// </summary>
    internal override void CleanContext(byte[] dest, int dstoff, int w, int src, byte[] mask, int maskoff)
    {
      unsafe
      {
        byte sA;
        byte sR;
        byte dA = 0xff;

        byte dR;


        for (int i = 0; i < w; i++)
        {
          if (mask[maskoff + i] != 0)
          {
            sA = (byte)((src >> 8) & 0xff);
            sR = (byte)((src) & 0xff);

            if (mask[maskoff + i] < 255)
            {
              sR = (byte)(((sR * mask[maskoff + i]) + 0xff) >> 8);
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);
            }

            if (sA != 0)
            {
              dR = dest[dstoff + i];

              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              dR = (byte)((System.Math.Min(sR * dA, dR * sA) + ((sR * nsA) + ((dR * nsDA) + 0xff))) >> 8);

              dest[dstoff + i] = dR;
            }

          }
        }


      }
    }
  }
}
