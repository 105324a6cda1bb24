/*
 * Composites a span of w source pixels onto destination pixels in place. Each channel uses a
 * formula of the color-dodge form from separable blending, written in premultiplied terms. The
 * eight overrides differ only in pixel layout: packed ARGB ints, four bytes R, G, B, A, three
 * bytes R, G, B with the destination treated as opaque, or one gray byte fed by gray-alpha source
 * pairs. The overloads taking an int src apply that one color to every pixel of the span. A pixel
 * is left untouched when its mask byte is zero or its coverage-scaled source alpha is zero.
 */
namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Holds no fields, so every override works only on the arrays and values passed to it.
  /// </summary>
  internal class DomainResolver : VectorDesigner
  {
    public DomainResolver()
    {
    }

    /// <summary>
    /// Packed ARGB ints for source and destination, with alpha in bits 24–31 and blue in the low
    /// byte. src, dest and mask each advance one element per pixel, so srcoff, dstoff and maskoff
    /// are element indexes and each array needs w elements past its offset.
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
            // Partial coverage scales only the source alpha, rounding up: alpha 255 with mask 128
            // gives (32640 + 255) >> 8 = 128. Because of the +255, a nonzero alpha times a nonzero
            // mask stays at least 1, so alpha can be zero here only if it was zero already. The
            // color channels keep their full values.
            if (mask[maskoff + i] < 255)
            {
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);

            }

            // Besides skipping a transparent source, this guard keeps the (sR << 8) / sA divisions
            // below from dividing by zero.
            if (sA != 0)
            {
              dA = (byte)((dest[dstoff + i] >> 24) & 0xff);
              dR = (byte)((dest[dstoff + i] >> 16) & 0xff);
              dG = (byte)((dest[dstoff + i] >> 8) & 0xff);
              dB = (byte)((dest[dstoff + i]) & 0xff);

              // nsA is 255 minus the destination alpha and nsDA is 255 minus the source alpha;
              // they weight the source and destination terms of each channel.
              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              // Read the names crosswise: sRdA holds destination red times source alpha, and dRsA
              // holds source red times destination alpha. Both feed the branch test below.
              int sRdA = dR * sA;
              int sGdA = dG * sA;
              int sBdA = dB * sA;
              int dRsA = sR * dA;
              int dGsA = sG * dA;
              int dBsA = sB * dA;
              int sApdA = sA * dA;

              // When s·dA + d·sA reaches sA·dA, the channel saturates to sA·dA plus the uncovered
              // terms. For example, sR 200, sA 255, dR 100, dA 255 gives 76500 ≥ 65025, so (65025
              // + 0 + 0 + 255) >> 8 = 255. Otherwise it divides: sR 50, sA 200, dR 100, dA 255
              // gives 32750 < 51000. Then 20000 / (255 − 12800 / 200) = 20000 / 191 = 104, plus (0
              // + 100·55 + 255) >> 8 = 22, for a result of 126.
              dR = (byte)(((dRsA + sRdA) >= sApdA) ? (((sApdA) + ((sR * nsA) + ((dR * nsDA) + 255))) >> 8) : ((sRdA) / ((255 - ((sR << 8) / sA))) + (((sR * nsA) + ((dR * nsDA) + 255)) >> 8)));
              dG = (byte)(((dGsA + sGdA) >= sApdA) ? (((sApdA) + ((sG * nsA) + ((dG * nsDA) + 255))) >> 8) : ((sGdA) / ((255 - ((sG << 8) / sA))) + (((sG * nsA) + ((dG * nsDA) + 255)) >> 8)));
              dB = (byte)(((dBsA + sBdA) >= sApdA) ? (((sApdA) + ((sB * nsA) + ((dB * nsDA) + 255))) >> 8) : ((sBdA) / ((255 - ((sB << 8) / sA))) + (((sB * nsA) + ((dB * nsDA) + 255)) >> 8)));
              // Result alpha is the union sA + dA − ((sA·dA + 255) >> 8): sA 128 with dA 128 gives
              // 256 − (16639 >> 8) = 256 − 64 = 192.
              dA = (byte)(sA + dA - ((sA * dA + 255) >> 8));

              // Fields are assembled as uint so alpha can fill the top byte before the bits go
              // back into an int. Any alpha of 128 or more makes the stored int negative.
              dest[dstoff + i] = (int)(((((uint)dA) << 24)) + ((uint)(dR << 16)) + ((uint)(dG << 8)) + dB);

            }
          }
        }

      }
    }

    /// <summary>
    /// Same blend as the int[] overload above, but the one packed ARGB color src is applied to
    /// every covered pixel; only the mask varies across the span.
    /// </summary>
    internal override void InsertComponent(int[] dest, int dstoff, int w, int src, byte[] mask, int maskoff)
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
            // Re-extracted on every pixel because the coverage step below overwrites sA with that
            // pixel's scaled value.
            sA = (byte)((src >> 24) & 0xff);
            sR = (byte)((src >> 16) & 0xff);
            sG = (byte)((src >> 8) & 0xff);
            sB = (byte)((src) & 0xff);
            if (mask[maskoff + i] < 255)
            {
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

              int sRdA = dR * sA;
              int sGdA = dG * sA;
              int sBdA = dB * sA;
              int dRsA = sR * dA;
              int dGsA = sG * dA;
              int dBsA = sB * dA;
              int sApdA = sA * dA;

              dR = (byte)(((dRsA + sRdA) >= sApdA) ? (((sApdA) + ((sR * nsA) + ((dR * nsDA) + 255))) >> 8) : ((sRdA) / ((255 - ((sR << 8) / sA))) + (((sR * nsA) + ((dR * nsDA) + 255)) >> 8)));
              dG = (byte)(((dGsA + sGdA) >= sApdA) ? (((sApdA) + ((sG * nsA) + ((dG * nsDA) + 255))) >> 8) : ((sGdA) / ((255 - ((sG << 8) / sA))) + (((sG * nsA) + ((dG * nsDA) + 255)) >> 8)));
              dB = (byte)(((dBsA + sBdA) >= sApdA) ? (((sApdA) + ((sB * nsA) + ((dB * nsDA) + 255))) >> 8) : ((sBdA) / ((255 - ((sB << 8) / sA))) + (((sB * nsA) + ((dB * nsDA) + 255)) >> 8)));
              dA = (byte)(sA + dA - ((sA * dA + 255) >> 8));

              dest[dstoff + i] = (int)(((((uint)dA) << 24)) + ((uint)(dR << 16)) + ((uint)(dG << 8)) + dB);
            }
          }
        }
      }
    }

    /// <summary>
    /// Four bytes per pixel in R, G, B, A order for both arrays. srcoff and dstoff are byte offsets
    /// and pixel i starts at offset + i * 4, while the mask still has one byte per pixel at maskoff
    /// + i.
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
            sG = src[srcoff + (i * 4)+ 1];
            sB = src[srcoff + (i * 4)  + 2];
            sA = src[srcoff + (i * 4)  + 3];
            if (mask[maskoff + i] < 255)
            {
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);
            }

            if (sA != 0)
            {
              // Destination bytes are read only for pixels that pass both skips, so uncovered
              // pixels are neither read nor written.
              dR = dest[dstoff + (i * 4)];
              dG = dest[dstoff + (i * 4) + 1];
              dB = dest[dstoff + (i * 4) + 2];
              dA = dest[dstoff + (i * 4) + 3];


              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              int sRdA = dR * sA;
              int sGdA = dG * sA;
              int sBdA = dB * sA;
              int dRsA = sR * dA;
              int dGsA = sG * dA;
              int dBsA = sB * dA;
              int sApdA = sA * dA;

              dR = (byte)(((dRsA + sRdA) >= sApdA) ? (((sApdA) + ((sR * nsA) + ((dR * nsDA) + 255))) >> 8) : ((sRdA) / ((255 - ((sR << 8) / sA))) + (((sR * nsA) + ((dR * nsDA) + 255)) >> 8)));
              dG = (byte)(((dGsA + sGdA) >= sApdA) ? (((sApdA) + ((sG * nsA) + ((dG * nsDA) + 255))) >> 8) : ((sGdA) / ((255 - ((sG << 8) / sA))) + (((sG * nsA) + ((dG * nsDA) + 255)) >> 8)));
              dB = (byte)(((dBsA + sBdA) >= sApdA) ? (((sApdA) + ((sB * nsA) + ((dB * nsDA) + 255))) >> 8) : ((sBdA) / ((255 - ((sB << 8) / sA))) + (((sB * nsA) + ((dB * nsDA) + 255)) >> 8)));
              dA = (byte)(sA + dA - ((sA * dA + 255) >> 8));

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
    /// A packed ARGB color is blended into a four-byte R, G, B, A destination. src keeps alpha in
    /// its top byte while dest stores alpha last, so the shifts here and the byte indexes below do
    /// not line up one for one.
    /// </summary>
    internal override void InsertComponent(byte[] dest, int dstoff, int w, int src, byte[] mask, int maskoff)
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

              int sRdA = dR * sA;
              int sGdA = dG * sA;
              int sBdA = dB * sA;
              int dRsA = sR * dA;
              int dGsA = sG * dA;
              int dBsA = sB * dA;
              int sApdA = sA * dA;

              dR = (byte)(((dRsA + sRdA) >= sApdA) ? (((sApdA) + ((sR * nsA) + ((dR * nsDA) + 255))) >> 8) : ((sRdA) / ((255 - ((sR << 8) / sA))) + (((sR * nsA) + ((dR * nsDA) + 255)) >> 8)));
              dG = (byte)(((dGsA + sGdA) >= sApdA) ? (((sApdA) + ((sG * nsA) + ((dG * nsDA) + 255))) >> 8) : ((sGdA) / ((255 - ((sG << 8) / sA))) + (((sG * nsA) + ((dG * nsDA) + 255)) >> 8)));
              dB = (byte)(((dBsA + sBdA) >= sApdA) ? (((sApdA) + ((sB * nsA) + ((dB * nsDA) + 255))) >> 8) : ((sBdA) / ((255 - ((sB << 8) / sA))) + (((sB * nsA) + ((dB * nsDA) + 255)) >> 8)));
              dA = (byte)(sA + dA - ((sA * dA + 255) >> 8));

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
    /// Three-byte R, G, B destination with no alpha byte. dA is fixed at 255, which makes nsA zero
    /// and drops the source-only term; no alpha is computed or written. The source keeps its
    /// four-byte layout, so src advances by i * 4 while dest advances by i * 3, both as byte
    /// offsets.
    /// </summary>
    internal override void LoadPlugin(byte[] dest, int dstoff, int w, byte[] src, int srcoff, byte[] mask, int maskoff)
    {
      unsafe
      {
        byte dA = 0xff;

        byte dR;
        byte dG;
        byte dB;

        byte sA;
        byte sR;
        byte sG;
        byte sB;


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
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);
            }

            if (sA != 0)
            {
              dR = dest[dstoff + (i * 3)];
              dG = dest[dstoff + (i * 3) + 1];
              dB = dest[dstoff + (i * 3) + 2];

              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              int sRdA = dR * sA;
              int sGdA = dG * sA;
              int sBdA = dB * sA;
              int dRsA = sR * dA;
              int dGsA = sG * dA;
              int dBsA = sB * dA;
              int sApdA = sA * dA;

              // With dA at 255, the saturating branch applies whenever sR·255 + dR·sA ≥ sA·255.
              // For an opaque source with sA 255, that means whenever sR + dR ≥ 255.
              dR = (byte)(((dRsA + sRdA) >= sApdA) ? (((sApdA) + ((sR * nsA) + ((dR * nsDA) + 255))) >> 8) : ((sRdA) / ((255 - ((sR << 8) / sA))) + (((sR * nsA) + ((dR * nsDA) + 255)) >> 8)));
              dG = (byte)(((dGsA + sGdA) >= sApdA) ? (((sApdA) + ((sG * nsA) + ((dG * nsDA) + 255))) >> 8) : ((sGdA) / ((255 - ((sG << 8) / sA))) + (((sG * nsA) + ((dG * nsDA) + 255)) >> 8)));
              dB = (byte)(((dBsA + sBdA) >= sApdA) ? (((sApdA) + ((sB * nsA) + ((dB * nsDA) + 255))) >> 8) : ((sBdA) / ((255 - ((sB << 8) / sA))) + (((sB * nsA) + ((dB * nsDA) + 255)) >> 8)));

              dest[dstoff + (i * 3)] = dR;
              dest[dstoff + (i * 3) + 1] = dG;
              dest[dstoff + (i * 3) + 2] = dB;
            }

          }
        }


      }
    }


    /// <summary>
    /// Blends one packed ARGB color into the three-byte opaque destination. Otherwise it matches
    /// the byte-array-source overload above, except that the channels come from shifts of src.
    /// </summary>
    internal override void LoadPlugin(byte[] dest, int dstoff, int w, int src, byte[] mask, int maskoff)
    {
      unsafe
      {
        byte dA = 0xff;

        byte dR;
        byte dG;
        byte dB;

        byte sA;
        byte sR;
        byte sG;
        byte sB;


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
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);
            }

            if (sA != 0)
            {
              dR = dest[dstoff + (i * 3)];
              dG = dest[dstoff + (i * 3) + 1];
              dB = dest[dstoff + (i * 3) + 2];

              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              int sRdA = dR * sA;
              int sGdA = dG * sA;
              int sBdA = dB * sA;
              int dRsA = sR * dA;
              int dGsA = sG * dA;
              int dBsA = sB * dA;
              int sApdA = sA * dA;

              dR = (byte)(((dRsA + sRdA) >= sApdA) ? (((sApdA) + ((sR * nsA) + ((dR * nsDA) + 255))) >> 8) : ((sRdA) / ((255 - ((sR << 8) / sA))) + (((sR * nsA) + ((dR * nsDA) + 255)) >> 8)));
              dG = (byte)(((dGsA + sGdA) >= sApdA) ? (((sApdA) + ((sG * nsA) + ((dG * nsDA) + 255))) >> 8) : ((sGdA) / ((255 - ((sG << 8) / sA))) + (((sG * nsA) + ((dG * nsDA) + 255)) >> 8)));
              dB = (byte)(((dBsA + sBdA) >= sApdA) ? (((sApdA) + ((sB * nsA) + ((dB * nsDA) + 255))) >> 8) : ((sBdA) / ((255 - ((sB << 8) / sA))) + (((sB * nsA) + ((dB * nsDA) + 255)) >> 8)));

              dest[dstoff + (i * 3)] = dR;
              dest[dstoff + (i * 3) + 1] = dG;
              dest[dstoff + (i * 3) + 2] = dB;
            }

          }
        }


      }
    }

    /// <summary>
    /// Gray destination of one byte per pixel, treated as opaque through dA = 255. The source is
    /// gray-then-alpha byte pairs, so src advances by i * 2 while dest and mask advance by i. Only
    /// alpha is scaled by coverage, and gray goes through the same dodge-form formula as one color
    /// channel.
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
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);
            }

            if (sA != 0)
            {
              dR = dest[dstoff + i];

              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              int sRdA = dR * sA;
              int dRsA = sR * dA;
              int sApdA = sA * dA;

              dR = (byte)(((dRsA + sRdA) >= sApdA) ? (((sApdA) + ((sR * nsA) + ((dR * nsDA) + 255))) >> 8) : ((sRdA) / ((255 - ((sR << 8) / sA))) + (((sR * nsA) + ((dR * nsDA) + 255)) >> 8)));

              dest[dstoff + i] = dR;
            }

          }
        }


      }
    }

    /// <summary>
    /// The gray-alpha color sits in the low 16 bits of src, with alpha in bits 8–15 and gray in
    /// bits 0–7; the masks ignore any higher bits. Each covered gray destination byte is blended
    /// with it as in the overload above.
    /// </summary>
    internal override void CleanContext(byte[] dest, int dstoff, int w, int src, byte[] mask, int maskoff)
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
            sA = (byte)((src >> 8) & 0xff);
            sR = (byte)((src) & 0xff);

            if (mask[maskoff + i] < 255)
            {
              sA = (byte)(((sA * mask[maskoff + i]) + 0xff) >> 8);
            }

            if (sA != 0)
            {
              dR = dest[dstoff + i];

              byte nsA = (byte)(0xff - dA);
              byte nsDA = (byte)(0xff - sA);

              int sRdA = dR * sA;
              int dRsA = sR * dA;
              int sApdA = sA * dA;

              dR = (byte)(((dRsA + sRdA) >= sApdA) ? (((sApdA) + ((sR * nsA) + ((dR * nsDA) + 255))) >> 8) : ((sRdA) / ((255 - ((sR << 8) / sA))) + (((sR * nsA) + ((dR * nsDA) + 255)) >> 8)));

              dest[dstoff + i] = dR;
            }

          }
        }


      }
    }
  }
}
