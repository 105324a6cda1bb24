/*
 * Composites a source colour onto pixel rows, one destination pixel per step, and writes each
 * result back into the destination array in place. Two classes each override the same set of
 * per-format routines from OptionsInfo: DiskAttribute applies the hard-light formula and
 * AssistantTable applies the lighten formula. Each routine either walks a source span pixel by
 * pixel or repeats one packed solid colour, and scales the source by a per-pixel coverage byte
 * read from a separate mask array. The variants differ only in how pixels are laid out: packed
 * ARGB ints, 4-byte RGBA, 3-byte RGB with no alpha, 1-byte gray, and 2-byte gray plus alpha.
 */
using Android.Graphics;
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Android
{
  /// <summary>
  /// Hard-light compositing, as premultiplied terms Sc·Dc·2 + Sc(1−Da) + Dc(1−Sa) when 2·Sc &lt;
  /// Sa, else Sa·Da − 2(Da−Dc)(Sa−Sc) + Sc(1−Da) + Dc(1−Sa), all in 0–255 fixed point divided by
  /// 256. Source channels are used as read (after mask scaling) without multiplying colour by
  /// alpha, so they are treated as already premultiplied.
  /// </summary>
  internal class DiskAttribute : OptionsInfo
  {
    #region Constructors

    public DiskAttribute()
    {
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Blends keywordsInitialized packed ARGB source pixels from nameHandle[lineID…] onto
    /// logCount[activeCaption…], using lastSession[generatorID + i] as coverage. No bounds checks
    /// are made: each of the three arrays must hold offset + count entries, or an
    /// IndexOutOfRangeException stops the run partway with earlier pixels already written. A count
    /// of zero or less changes nothing.
    /// </summary>
    internal override void IncreaseControl(int[] logCount, int activeCaption, int keywordsInitialized, int[] nameHandle, int lineID, byte[] lastSession, int generatorID)
    {
      for (int i = 0; i < keywordsInitialized; i++)
      {
        // A coverage of 0 leaves the destination pixel exactly as it was and skips all arithmetic.
        if (lastSession[generatorID + i] != 0)
        {
          // Packed int layout is alpha in bits 24–31, red 16–23, green 8–15, blue 0–7; the same
          // layout is written back at the end.
          byte srcA = (byte)((nameHandle[lineID + i] >> 24) & 0xff);
          byte srcR = (byte)((nameHandle[lineID + i] >> 16) & 0xff);
          byte srcG = (byte)((nameHandle[lineID + i] >> 8) & 0xff);
          byte srcB = (byte)((nameHandle[lineID + i] >> 0) & 0xff);

          // Scaling by (x·m + 255) >> 8 leaves x unchanged when m is 255 (255·(x+1)/256 floors to
          // x for 0–255), so the full-coverage case skips it. Example: channel 200 with coverage
          // 128 gives (25600 + 255) >> 8 = 100. All four channels are scaled, which keeps the
          // colour premultiplied relative to the reduced alpha.
          if (lastSession[generatorID + i] < 255)
          {
            srcA = (byte)((srcA * lastSession[generatorID + i] + 0xff) >> 8);
            srcR = (byte)((srcR * lastSession[generatorID + i] + 0xff) >> 8);
            srcG = (byte)((srcG * lastSession[generatorID + i] + 0xff) >> 8);
            srcB = (byte)((srcB * lastSession[generatorID + i] + 0xff) >> 8);
          }

          // A source that ends up fully transparent cannot change the destination, so the pixel is
          // left untouched.
          if (srcA != 0)
          {
            byte dstA = (byte)((logCount[activeCaption + i] >> 24) & 0xff);
            byte dstR = (byte)((logCount[activeCaption + i] >> 16) & 0xff);
            byte dstG = (byte)((logCount[activeCaption + i] >> 8) & 0xff);
            byte dstB = (byte)((logCount[activeCaption + i] >> 0) & 0xff);

            // These complements are the (1−Sa) and (1−Da) weights of the blend formula, expressed
            // on the 0–255 scale.
            byte invSrcAlpha = (byte)(0xff - srcA);
            byte invDstAlpha = (byte)(0xff - dstA);
            // Sa·Da, shared by the second branch of all three colour channels.
            int tmp = srcA * dstA;

            // The branch is chosen per channel by comparing twice the source colour to source
            // alpha. Example with Sa = Da = 255 and dst 128: src 100 takes the first branch,
            // 2·100·128 = 25600 >> 8 = 100; src 200 takes the second, 65025 − 2·127·55 + 255 =
            // 51310 >> 8 = 200.
            dstR = (byte)(((2 * srcR < srcA) ? ((2 * srcR * dstR + srcR * invDstAlpha + dstR * invSrcAlpha)) :
              (tmp - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstAlpha + dstR * invSrcAlpha + 0xff)) >> 8);

            dstG = (byte)(((2 * srcG < srcA) ? ((2 * srcG * dstG + srcG * invDstAlpha + dstG * invSrcAlpha)) :
              (tmp - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstAlpha + dstG * invSrcAlpha + 0xff)) >> 8);

            dstB = (byte)(((2 * srcB < srcA) ? ((2 * srcB * dstB + srcB * invDstAlpha + dstB * invSrcAlpha)) :
              (tmp - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstAlpha + dstB * invSrcAlpha + 0xff)) >> 8);

            // Source-over alpha: Sa + Da − Sa·Da/255. Example: 128 and 128 give 128 + 128 −
            // ((16384 + 255) >> 8) = 256 − 64 = 192. Colours are computed first because they still
            // need the old destination alpha.
            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

            // The byte channels promote to int before shifting, so an alpha of 128 or more lands
            // in the sign bit and the stored int is negative, as for any packed ARGB value.
            logCount[activeCaption + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
          }
        }
      }
    }

    /// <summary>
    /// Same hard-light blend with one solid colour nameHandle (packed ARGB) for every pixel; lineID
    /// is the coverage array and lastSession its starting offset.
    /// </summary>
    internal override void IncreaseControl(int[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, byte[] lineID, int lastSession)
    {
      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lineID[lastSession + i] != 0)
        {
          // The colour is unpacked again on every pixel because the coverage scaling below
          // overwrites these locals; hoisting this out of the loop would compound one pixel's
          // coverage into the next.
          byte srcA = (byte)((nameHandle >> 24) & 0xff);
          byte srcR = (byte)((nameHandle >> 16) & 0xff);
          byte srcG = (byte)((nameHandle >> 8) & 0xff);
          byte srcB = (byte)((nameHandle >> 0) & 0xff);

          if (lineID[lastSession + i] < 255)
          {
            srcA = (byte)((srcA * lineID[lastSession + i] + 0xff) >> 8);
            srcR = (byte)((srcR * lineID[lastSession + i] + 0xff) >> 8);
            srcG = (byte)((srcG * lineID[lastSession + i] + 0xff) >> 8);
            srcB = (byte)((srcB * lineID[lastSession + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            byte dstA = (byte)((logCount[activeCaption + i] >> 24) & 0xff);
            byte dstR = (byte)((logCount[activeCaption + i] >> 16) & 0xff);
            byte dstG = (byte)((logCount[activeCaption + i] >> 8) & 0xff);
            byte dstB = (byte)((logCount[activeCaption + i] >> 0) & 0xff);

            byte invSrcAlpha = (byte)(0xff - srcA);
            byte invDstAlpha = (byte)(0xff - dstA);
            int tmp = srcA * dstA;

            dstR = (byte)(((2 * srcR < srcA) ? ((2 * srcR * dstR + srcR * invDstAlpha + dstR * invSrcAlpha)) :
              (tmp - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstAlpha + dstR * invSrcAlpha + 0xff)) >> 8);

            dstG = (byte)(((2 * srcG < srcA) ? ((2 * srcG * dstG + srcG * invDstAlpha + dstG * invSrcAlpha)) :
              (tmp - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstAlpha + dstG * invSrcAlpha + 0xff)) >> 8);

            dstB = (byte)(((2 * srcB < srcA) ? ((2 * srcB * dstB + srcB * invDstAlpha + dstB * invSrcAlpha)) :
              (tmp - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstAlpha + dstB * invSrcAlpha + 0xff)) >> 8);

            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

            logCount[activeCaption + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
          }
        }
      }
    }

    /// <summary>
    /// Byte-array form of the span blend: source and destination pixels are 4 bytes each, so pixel
    /// i starts at offset + 4·i, while the coverage array still advances one byte per pixel.
    /// </summary>
    internal override void IncreaseControl(byte[] logCount, int activeCaption, int keywordsInitialized, byte[] nameHandle, int lineID, byte[] lastSession, int generatorID)
    {
      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lastSession[generatorID + i] != 0)
        {
          // Byte order in this layout is R, G, B, A, unlike the packed int where alpha is the high
          // byte.
          byte srcR = (byte)(nameHandle[lineID + 4 * i + 0]);
          byte srcG = (byte)(nameHandle[lineID + 4 * i + 1]);
          byte srcB = (byte)(nameHandle[lineID + 4 * i + 2]);
          byte srcA = (byte)(nameHandle[lineID + 4 * i + 3]);

          if (lastSession[generatorID + i] < 255)
          {
            srcA = (byte)((srcA * lastSession[generatorID + i] + 0xff) >> 8);
            srcR = (byte)((srcR * lastSession[generatorID + i] + 0xff) >> 8);
            srcG = (byte)((srcG * lastSession[generatorID + i] + 0xff) >> 8);
            srcB = (byte)((srcB * lastSession[generatorID + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            // Destination uses the same R, G, B, A byte order at the same 4-byte stride.
            byte dstR = logCount[activeCaption + 4 * i + 0];
            byte dstG = logCount[activeCaption + 4 * i + 1];
            byte dstB = logCount[activeCaption + 4 * i + 2];
            byte dstA = logCount[activeCaption + 4 * i + 3];

            byte invSrcAlpha = (byte)(0xff - srcA);
            byte invDstAlpha = (byte)(0xff - dstA);
            int tmp = srcA * dstA;

            dstR = (byte)(((2 * srcR < srcA) ? ((2 * srcR * dstR + srcR * invDstAlpha + dstR * invSrcAlpha)) :
              (tmp - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstAlpha + dstR * invSrcAlpha + 0xff)) >> 8);

            dstG = (byte)(((2 * srcG < srcA) ? ((2 * srcG * dstG + srcG * invDstAlpha + dstG * invSrcAlpha)) :
              (tmp - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstAlpha + dstG * invSrcAlpha + 0xff)) >> 8);

            dstB = (byte)(((2 * srcB < srcA) ? ((2 * srcB * dstB + srcB * invDstAlpha + dstB * invSrcAlpha)) :
              (tmp - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstAlpha + dstB * invSrcAlpha + 0xff)) >> 8);

            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

            // All four bytes are stored, including the updated alpha, in the order they were read.
            logCount[activeCaption + 4 * i + 0] = dstR;
            logCount[activeCaption + 4 * i + 1] = dstG;
            logCount[activeCaption + 4 * i + 2] = dstB;
            logCount[activeCaption + 4 * i + 3] = dstA;
          }
        }
      }
    }

    /// <summary>
    /// Solid colour onto 4-byte RGBA pixels; the colour argument is still decoded as a packed ARGB
    /// int, then the result is written in R, G, B, A byte order.
    /// </summary>
    internal override void IncreaseControl(byte[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, byte[] lineID, int lastSession)
    {
      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lineID[lastSession + i] != 0)
        {
          byte srcA = (byte)((nameHandle >> 24) & 0xff);
          byte srcR = (byte)((nameHandle >> 16) & 0xff);
          byte srcG = (byte)((nameHandle >> 8) & 0xff);
          byte srcB = (byte)((nameHandle >> 0) & 0xff);

          if (lineID[lastSession + i] < 255)
          {
            srcA = (byte)((srcA * lineID[lastSession + i] + 0xff) >> 8);
            srcR = (byte)((srcR * lineID[lastSession + i] + 0xff) >> 8);
            srcG = (byte)((srcG * lineID[lastSession + i] + 0xff) >> 8);
            srcB = (byte)((srcB * lineID[lastSession + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            byte dstR = logCount[activeCaption + 4 * i + 0];
            byte dstG = logCount[activeCaption + 4 * i + 1];
            byte dstB = logCount[activeCaption + 4 * i + 2];
            byte dstA = logCount[activeCaption + 4 * i + 3];


            byte invSrcAlpha = (byte)(0xff - srcA);
            byte invDstAlpha = (byte)(0xff - dstA);
            int tmp = srcA * dstA;

            dstR = (byte)(((2 * srcR < srcA) ? ((2 * srcR * dstR + srcR * invDstAlpha + dstR * invSrcAlpha)) :
              (tmp - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstAlpha + dstR * invSrcAlpha + 0xff)) >> 8);

            dstG = (byte)(((2 * srcG < srcA) ? ((2 * srcG * dstG + srcG * invDstAlpha + dstG * invSrcAlpha)) :
              (tmp - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstAlpha + dstG * invSrcAlpha + 0xff)) >> 8);

            dstB = (byte)(((2 * srcB < srcA) ? ((2 * srcB * dstB + srcB * invDstAlpha + dstB * invSrcAlpha)) :
              (tmp - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstAlpha + dstB * invSrcAlpha + 0xff)) >> 8);

            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));


            logCount[activeCaption + 4 * i + 0] = dstR;
            logCount[activeCaption + 4 * i + 1] = dstG;
            logCount[activeCaption + 4 * i + 2] = dstB;
            logCount[activeCaption + 4 * i + 3] = dstA;
          }
        }
      }
    }

    /// <summary>
    /// Span blend onto a 3-byte RGB destination that has no alpha byte. The source keeps its 4-byte
    /// RGBA stride while the destination advances by 3, so the two offsets move at different rates.
    /// </summary>
    internal override void PrintTeltanex(byte[] logCount, int activeCaption, int keywordsInitialized, byte[] nameHandle, int lineID, byte[] lastSession, int generatorID)
    {
      // Used as the destination alpha throughout and fixed at 255, so the destination is treated
      // as fully opaque.
      byte inverseAlpha = 0xff;
      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lastSession[generatorID + i] != 0)
        {
          byte srcR = (byte)(nameHandle[lineID + 4 * i + 0]);
          byte srcG = (byte)(nameHandle[lineID + 4 * i + 1]);
          byte srcB = (byte)(nameHandle[lineID + 4 * i + 2]);
          byte srcA = (byte)(nameHandle[lineID + 4 * i + 3]);

          if (lastSession[generatorID + i] < 255)
          {
            srcA = (byte)((srcA * lastSession[generatorID + i] + 0xff) >> 8);
            srcR = (byte)((srcR * lastSession[generatorID + i] + 0xff) >> 8);
            srcG = (byte)((srcG * lastSession[generatorID + i] + 0xff) >> 8);
            srcB = (byte)((srcB * lastSession[generatorID + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            // Pixel i of the destination starts at activeCaption + 3·i.
            byte red = logCount[activeCaption + 3 * i + 0];
            byte green = logCount[activeCaption + 3 * i + 1];
            byte blue = logCount[activeCaption + 3 * i + 2];

            byte invSrcAlpha = (byte)(0xff - srcA);
            // With destination alpha 255 this weight is 0, so the Sc(1−Da) term drops out, and tmp
            // reduces to srcA·255.
            byte invDstAlpha = (byte)(0xff - inverseAlpha);
            int tmp = srcA * inverseAlpha;

            // Reduced first branch: (2·s·d + d·(255−Sa)) >> 8. Example with Sa = 255, s = 100, d =
            // 128: 25600 >> 8 = 100.
            red = (byte)(((2 * srcR < srcA) ? ((2 * srcR * red + srcR * invDstAlpha + red * invSrcAlpha)) :
              (tmp - 2 * (inverseAlpha - red) * (srcA - srcR) + srcR * invDstAlpha + red * invSrcAlpha + 0xff)) >> 8);

            green = (byte)(((2 * srcG < srcA) ? ((2 * srcG * green + srcG * invDstAlpha + green * invSrcAlpha)) :
              (tmp - 2 * (inverseAlpha - green) * (srcA - srcG) + srcG * invDstAlpha + green * invSrcAlpha + 0xff)) >> 8);

            blue = (byte)(((2 * srcB < srcA) ? ((2 * srcB * blue + srcB * invDstAlpha + blue * invSrcAlpha)) :
              (tmp - 2 * (inverseAlpha - blue) * (srcA - srcB) + srcB * invDstAlpha + blue * invSrcAlpha + 0xff)) >> 8);

            // Only the three colour bytes are written; there is no alpha to update.
            logCount[activeCaption + 3 * i + 0] = red;
            logCount[activeCaption + 3 * i + 1] = green;
            logCount[activeCaption + 3 * i + 2] = blue;
          }
        }
      }
    }

    /// <summary>
    /// Solid packed ARGB colour onto 3-byte RGB pixels, with the destination again treated as
    /// opaque.
    /// </summary>
    internal override void PrintTeltanex(byte[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, byte[] lineID, int lastSession)
    {
      byte inverseAlpha = 0xff;
      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lineID[lastSession + i] != 0)
        {
          byte srcA = (byte)((nameHandle >> 24) & 0xff);
          byte srcR = (byte)((nameHandle >> 16) & 0xff);
          byte srcG = (byte)((nameHandle >> 8) & 0xff);
          byte srcB = (byte)((nameHandle >> 0) & 0xff);

          if (lineID[lastSession + i] < 255)
          {
            srcA = (byte)((srcA * lineID[lastSession + i] + 0xff) >> 8);
            srcR = (byte)((srcR * lineID[lastSession + i] + 0xff) >> 8);
            srcG = (byte)((srcG * lineID[lastSession + i] + 0xff) >> 8);
            srcB = (byte)((srcB * lineID[lastSession + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            byte red = logCount[activeCaption + 3 * i + 0];
            byte green = logCount[activeCaption + 3 * i + 1];
            byte blue = logCount[activeCaption + 3 * i + 2];


            byte invSrcAlpha = (byte)(0xff - srcA);
            byte invDstAlpha = (byte)(0xff - inverseAlpha);
            int tmp = srcA * inverseAlpha;

            red = (byte)(((2 * srcR < srcA) ? ((2 * srcR * red + srcR * invDstAlpha + red * invSrcAlpha)) :
              (tmp - 2 * (inverseAlpha - red) * (srcA - srcR) + srcR * invDstAlpha + red * invSrcAlpha + 0xff)) >> 8);

            green = (byte)(((2 * srcG < srcA) ? ((2 * srcG * green + srcG * invDstAlpha + green * invSrcAlpha)) :
              (tmp - 2 * (inverseAlpha - green) * (srcA - srcG) + srcG * invDstAlpha + green * invSrcAlpha + 0xff)) >> 8);

            blue = (byte)(((2 * srcB < srcA) ? ((2 * srcB * blue + srcB * invDstAlpha + blue * invSrcAlpha)) :
              (tmp - 2 * (inverseAlpha - blue) * (srcA - srcB) + srcB * invDstAlpha + blue * invSrcAlpha + 0xff)) >> 8);


            logCount[activeCaption + 3 * i + 0] = red;
            logCount[activeCaption + 3 * i + 1] = green;
            logCount[activeCaption + 3 * i + 2] = blue;
          }
        }
      }
    }

    /// <summary>
    /// Span blend onto a 1-byte gray destination. Each source pixel is 2 bytes, gray then alpha, at
    /// lineID + 2·i, and the destination is treated as opaque.
    /// </summary>
    internal override void AttachSelection(byte[] logCount, int activeCaption, int keywordsInitialized, byte[] nameHandle, int lineID, byte[] lastSession, int generatorID)
    {
      byte inverseAlpha = 0xff;
      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lastSession[generatorID + i] != 0)
        {
          // The gray byte takes the colour role (srcR) and the second byte the alpha role in the
          // formula.
          byte srcR = (byte)(nameHandle[lineID + 2 * i + 0]);
          byte srcA = (byte)(nameHandle[lineID + 2 * i + 1]);

          if (lastSession[generatorID + i] < 255)
          {
            srcA = (byte)((srcA * lastSession[generatorID + i] + 0xff) >> 8);
            srcR = (byte)((srcR * lastSession[generatorID + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            // One byte per destination pixel, at activeCaption + i.
            byte gray = logCount[activeCaption + i];

            byte invSrcAlpha = (byte)(0xff - srcA);
            byte invDstAlpha = (byte)(0xff - inverseAlpha);
            int tmp = srcA * inverseAlpha;

            // Single-channel form of the hard-light step with destination alpha 255, so
            // invDstAlpha is 0.
            gray = (byte)(((2 * srcR < srcA) ? ((2 * srcR * gray + srcR * invDstAlpha + gray * invSrcAlpha)) :
              (tmp - 2 * (inverseAlpha - gray) * (srcA - srcR) + srcR * invDstAlpha + gray * invSrcAlpha + 0xff)) >> 8);

            logCount[activeCaption + i] = gray;
          }
        }
      }
    }

    /// <summary>
    /// Solid colour onto 1-byte gray pixels, where the colour int carries alpha in bits 8–15 and
    /// gray in bits 0–7.
    /// </summary>
    internal override void AttachSelection(byte[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, byte[] lineID, int lastSession)
    {
      byte inverseAlpha = 0xff;
      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lineID[lastSession + i] != 0)
        {
          // Despite the names, srcR here holds bits 8–15 and is used as the alpha below, and srcA
          // holds bits 0–7 and is used as the gray value; the layout matches AssistantTable's
          // solid gray variants.
          byte srcR = (byte)((nameHandle >> 8) & 0xff);
          byte srcA = (byte)((nameHandle >> 0) & 0xff);

          if (lineID[lastSession + i] < 255)
          {
            srcR = (byte)((srcR * lineID[lastSession + i] + 0xff) >> 8);
            srcA = (byte)((srcA * lineID[lastSession + i] + 0xff) >> 8);
          }

          // The transparency test is made on srcR, the byte from bits 8–15 after coverage scaling,
          // since that is the alpha in this method.
          if (srcR != 0)
          {
            byte gray = logCount[activeCaption + i];

            byte invSrcAlpha = (byte)(0xff - srcR);
            byte invDstAlpha = (byte)(0xff - inverseAlpha);
            int tmp = srcR * inverseAlpha;

            // Roles are swapped relative to the span version: srcA supplies the colour term and
            // srcR the alpha, giving the same hard-light step on gray.
            gray = (byte)(((2 * srcA < srcR) ? ((2 * srcA * gray + srcA * invDstAlpha + gray * invSrcAlpha)) :
              (tmp - 2 * (inverseAlpha - gray) * (srcR - srcA) + srcA * invDstAlpha + gray * invSrcAlpha + 0xff)) >> 8);

            logCount[activeCaption + i] = gray;
          }
        }
      }
    }

    #endregion Methods
  }

  /// <summary>
  /// Lighten compositing: max(Sc·Da, Dc·Sa) + Sc(1−Da) + Dc(1−Sa), in 0–255 fixed point. Unlike
  /// DiskAttribute, coverage scales only the source alpha, and both source and destination colours
  /// are multiplied by their own alpha before the formula is applied.
  /// </summary>
  internal class AssistantTable : OptionsInfo
  {
    #region Constructors

    public AssistantTable()
    {
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Lighten blend of packed ARGB source pixels onto packed ARGB destination pixels, with the
    /// same array roles and the same offset and count preconditions as the hard-light span variant.
    /// </summary>
    internal override void IncreaseControl(int[] logCount, int activeCaption, int keywordsInitialized, int[] nameHandle, int lineID, byte[] lastSession, int generatorID)
    {
      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lastSession[generatorID + i] != 0)
        {
          byte srcA = (byte)((nameHandle[lineID + i] >> 24) & 0xff);
          byte srcR = (byte)((nameHandle[lineID + i] >> 16) & 0xff);
          byte srcG = (byte)((nameHandle[lineID + i] >> 8) & 0xff);
          byte srcB = (byte)((nameHandle[lineID + i] >> 0) & 0xff);

          // Only alpha takes the coverage here; the colour channels are scaled by the resulting
          // alpha in the next step instead.
          if (lastSession[generatorID + i] < 255)
          {
            srcA = (byte)((srcA * lastSession[generatorID + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            // Premultiply the source colour by its effective alpha. Example: red 200 at alpha 128
            // gives (25600 + 255) >> 8 = 100.
            byte tmpR = (byte)((srcR * srcA + 0xff) >> 8);
            byte tmpG = (byte)((srcG * srcA + 0xff) >> 8);
            byte tmpB = (byte)((srcB * srcA + 0xff) >> 8);

            byte dstA = (byte)((logCount[activeCaption + i] >> 24) & 0xff);
            byte dstR = (byte)((logCount[activeCaption + i] >> 16) & 0xff);
            byte dstG = (byte)((logCount[activeCaption + i] >> 8) & 0xff);
            byte dstB = (byte)((logCount[activeCaption + i] >> 0) & 0xff);

            // The destination colour is likewise multiplied by its alpha before the comparison.
            byte tmpDstR = (byte)((dstR * dstA + 0xff) >> 8);
            byte tmpDstG = (byte)((dstG * dstA + 0xff) >> 8);
            byte tmpDstB = (byte)((dstB * dstA + 0xff) >> 8);

            byte invDstAlpha = (byte)(0xff - dstA);
            byte invSrcAlpha = (byte)(0xff - srcA);
            // Each channel keeps the larger of the two cross-weighted terms. Example with both
            // alphas 255, source 100 and destination 180: max(25500, 45900) + 0 + 0 + 255 = 46155
            // >> 8 = 180, so the lighter value wins.
            dstR = (byte)((Math.Max(tmpR * dstA, tmpDstR * srcA) + tmpR * invDstAlpha + tmpDstR * invSrcAlpha + 0xff) >> 8);
            dstG = (byte)((Math.Max(tmpG * dstA, tmpDstG * srcA) + tmpG * invDstAlpha + tmpDstG * invSrcAlpha + 0xff) >> 8);
            dstB = (byte)((Math.Max(tmpB * dstA, tmpDstB * srcA) + tmpB * invDstAlpha + tmpDstB * invSrcAlpha + 0xff) >> 8);

            // Source-over alpha, the same union as in DiskAttribute; it is computed after the
            // colours because they need the old destination alpha.
            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

            logCount[activeCaption + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
          }
        }
      }
    }

    /// <summary>
    /// Solid packed ARGB colour, lighten blend onto packed ARGB pixels.
    /// </summary>
    internal override void IncreaseControl(int[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, byte[] lineID, int lastSession)
    {
      // The colour channels are read once, outside the loop, because nothing in the loop modifies
      // them; only alpha is rescaled per pixel.
      byte tmpSrcR = (byte)((nameHandle >> 16) & 0xff);
      byte tmpSrcG = (byte)((nameHandle >> 8) & 0xff);
      byte tmpSrcB = (byte)((nameHandle >> 0) & 0xff);

      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lineID[lastSession + i] != 0)
        {
          // Alpha is re-read from the colour on each pixel because coverage scaling overwrites
          // srcA.
          byte srcA = (byte)((nameHandle >> 24) & 0xff);

          if (lineID[lastSession + i] < 255)
          {
            srcA = (byte)((srcA * lineID[lastSession + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            byte tmpR = (byte)((tmpSrcR * srcA + 0xff) >> 8);
            byte tmpG = (byte)((tmpSrcG * srcA + 0xff) >> 8);
            byte tmpB = (byte)((tmpSrcB * srcA + 0xff) >> 8);

            byte dstA = (byte)((logCount[activeCaption + i] >> 24) & 0xff);
            byte dstR = (byte)((logCount[activeCaption + i] >> 16) & 0xff);
            byte dstG = (byte)((logCount[activeCaption + i] >> 8) & 0xff);
            byte dstB = (byte)((logCount[activeCaption + i] >> 0) & 0xff);

            byte tmpDstR = (byte)((dstR * dstA + 0xff) >> 8);
            byte tmpDstG = (byte)((dstG * dstA + 0xff) >> 8);
            byte tmpDstB = (byte)((dstB * dstA + 0xff) >> 8);

            byte invDstAlpha = (byte)(0xff - dstA);
            byte invSrcAlpha = (byte)(0xff - srcA);
            dstR = (byte)((Math.Max(tmpR * dstA, tmpDstR * srcA) + tmpR * invDstAlpha + tmpDstR * invSrcAlpha + 0xff) >> 8);
            dstG = (byte)((Math.Max(tmpG * dstA, tmpDstG * srcA) + tmpG * invDstAlpha + tmpDstG * invSrcAlpha + 0xff) >> 8);
            dstB = (byte)((Math.Max(tmpB * dstA, tmpDstB * srcA) + tmpB * invDstAlpha + tmpDstB * invSrcAlpha + 0xff) >> 8);

            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

            logCount[activeCaption + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
          }
        }
      }
    }

    /// <summary>
    /// Lighten blend between 4-byte RGBA spans. Source and destination advance 4 bytes per pixel
    /// and the coverage array advances 1 byte per pixel.
    /// </summary>
    internal override void IncreaseControl(byte[] logCount, int activeCaption, int keywordsInitialized, byte[] nameHandle, int lineID, byte[] lastSession, int generatorID)
    {
      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lastSession[generatorID + i] != 0)
        {
          byte tmpSrcR = (byte)(nameHandle[lineID + 4 * i + 0]);
          byte tmpSrcG = (byte)(nameHandle[lineID + 4 * i + 1]);
          byte tmpSrcB = (byte)(nameHandle[lineID + 4 * i + 2]);
          byte srcA = (byte)(nameHandle[lineID + 4 * i + 3]);

          if (lastSession[generatorID + i] < 255)
          {
            srcA = (byte)((srcA * lastSession[generatorID + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            byte tmpR = (byte)((tmpSrcR * srcA + 0xff) >> 8);
            byte tmpG = (byte)((tmpSrcG * srcA + 0xff) >> 8);
            byte tmpB = (byte)((tmpSrcB * srcA + 0xff) >> 8);


            byte dstR = logCount[activeCaption + 4 * i + 0];
            byte dstG = logCount[activeCaption + 4 * i + 1];
            byte dstB = logCount[activeCaption + 4 * i + 2];
            byte dstA = logCount[activeCaption + 4 * i + 3];

            byte tmpDstR = (byte)((dstR * dstA + 0xff) >> 8);
            byte tmpDstG = (byte)((dstG * dstA + 0xff) >> 8);
            byte tmpDstB = (byte)((dstB * dstA + 0xff) >> 8);

            byte invDstAlpha = (byte)(0xff - dstA);
            byte invSrcAlpha = (byte)(0xff - srcA);
            dstR = (byte)((Math.Max(tmpR * dstA, tmpDstR * srcA) + tmpR * invDstAlpha + tmpDstR * invSrcAlpha + 0xff) >> 8);
            dstG = (byte)((Math.Max(tmpG * dstA, tmpDstG * srcA) + tmpG * invDstAlpha + tmpDstG * invSrcAlpha + 0xff) >> 8);
            dstB = (byte)((Math.Max(tmpB * dstA, tmpDstB * srcA) + tmpB * invDstAlpha + tmpDstB * invSrcAlpha + 0xff) >> 8);

            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

            logCount[activeCaption + 4 * i + 0] = dstR;
            logCount[activeCaption + 4 * i + 1] = dstG;
            logCount[activeCaption + 4 * i + 2] = dstB;
            logCount[activeCaption + 4 * i + 3] = dstA;
          }
        }
      }
    }

    /// <summary>
    /// Solid packed ARGB colour, lighten blend onto 4-byte RGBA pixels, with the colour channels
    /// hoisted out of the loop as in the int version.
    /// </summary>
    internal override void IncreaseControl(byte[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, byte[] lineID, int lastSession)
    {
      byte tmpSrcR = (byte)((nameHandle >> 16) & 0xff);
      byte tmpSrcG = (byte)((nameHandle >> 8) & 0xff);
      byte tmpSrcB = (byte)((nameHandle >> 0) & 0xff);

      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lineID[lastSession + i] != 0)
        {
          byte srcA = (byte)((nameHandle >> 24) & 0xff);

          if (lineID[lastSession + i] < 255)
          {
            srcA = (byte)((srcA * lineID[lastSession + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            byte tmpR = (byte)((tmpSrcR * srcA + 0xff) >> 8);
            byte tmpG = (byte)((tmpSrcG * srcA + 0xff) >> 8);
            byte tmpB = (byte)((tmpSrcB * srcA + 0xff) >> 8);

            byte dstR = logCount[activeCaption + 4 * i + 0];
            byte dstG = logCount[activeCaption + 4 * i + 1];
            byte dstB = logCount[activeCaption + 4 * i + 2];
            byte dstA = logCount[activeCaption + 4 * i + 3];

            byte tmpDstR = (byte)((dstR * dstA + 0xff) >> 8);
            byte tmpDstG = (byte)((dstG * dstA + 0xff) >> 8);
            byte tmpDstB = (byte)((dstB * dstA + 0xff) >> 8);

            byte invDstAlpha = (byte)(0xff - dstA);
            byte invSrcAlpha = (byte)(0xff - srcA);
            dstR = (byte)((Math.Max(tmpR * dstA, tmpDstR * srcA) + tmpR * invDstAlpha + tmpDstR * invSrcAlpha + 0xff) >> 8);
            dstG = (byte)((Math.Max(tmpG * dstA, tmpDstG * srcA) + tmpG * invDstAlpha + tmpDstG * invSrcAlpha + 0xff) >> 8);
            dstB = (byte)((Math.Max(tmpB * dstA, tmpDstB * srcA) + tmpB * invDstAlpha + tmpDstB * invSrcAlpha + 0xff) >> 8);

            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

            logCount[activeCaption + 4 * i + 0] = dstR;
            logCount[activeCaption + 4 * i + 1] = dstG;
            logCount[activeCaption + 4 * i + 2] = dstB;
            logCount[activeCaption + 4 * i + 3] = dstA;
          }
        }
      }
    }

    /// <summary>
    /// Lighten blend from a 4-byte RGBA source span onto 3-byte RGB pixels, with the destination
    /// treated as opaque.
    /// </summary>
    internal override void PrintTeltanex(byte[] logCount, int activeCaption, int keywordsInitialized, byte[] nameHandle, int lineID, byte[] lastSession, int generatorID)
    {
      byte inverseAlpha = 0xff;
      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lastSession[generatorID + i] != 0)
        {
          byte tmpSrcR = (byte)(nameHandle[lineID + 4 * i + 0]);
          byte tmpSrcG = (byte)(nameHandle[lineID + 4 * i + 1]);
          byte tmpSrcB = (byte)(nameHandle[lineID + 4 * i + 2]);
          byte srcA = (byte)(nameHandle[lineID + 4 * i + 3]);

          if (lastSession[generatorID + i] < 255)
          {
            srcA = (byte)((srcA * lastSession[generatorID + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            byte tmpR = (byte)((tmpSrcR * srcA + 0xff) >> 8);
            byte tmpG = (byte)((tmpSrcG * srcA + 0xff) >> 8);
            byte tmpB = (byte)((tmpSrcB * srcA + 0xff) >> 8);


            byte red = logCount[activeCaption + 3 * i + 0];
            byte green = logCount[activeCaption + 3 * i + 1];
            byte blue = logCount[activeCaption + 3 * i + 2];

            // Multiplying by an alpha of 255 returns the channel unchanged, since (x·255 + 255) >>
            // 8 = x for every byte, so tmpDst equals the stored colour.
            byte tmpDstR = (byte)((red * inverseAlpha + 0xff) >> 8);
            byte tmpDstG = (byte)((green * inverseAlpha + 0xff) >> 8);
            byte tmpDstB = (byte)((blue * inverseAlpha + 0xff) >> 8);

            byte invDstAlpha = (byte)(0xff - inverseAlpha);
            byte invSrcAlpha = (byte)(0xff - srcA);
            // With the destination opaque, invDstAlpha is 0 and each channel reduces to
            // (max(Sc·255, Dc·Sa) + Dc·(255−Sa) + 255) >> 8.
            red = (byte)((Math.Max(tmpR * inverseAlpha, tmpDstR * srcA) + tmpR * invDstAlpha + tmpDstR * invSrcAlpha + 0xff) >> 8);
            green = (byte)((Math.Max(tmpG * inverseAlpha, tmpDstG * srcA) + tmpG * invDstAlpha + tmpDstG * invSrcAlpha + 0xff) >> 8);
            blue = (byte)((Math.Max(tmpB * inverseAlpha, tmpDstB * srcA) + tmpB * invDstAlpha + tmpDstB * invSrcAlpha + 0xff) >> 8);

            logCount[activeCaption + 3 * i + 0] = red;
            logCount[activeCaption + 3 * i + 1] = green;
            logCount[activeCaption + 3 * i + 2] = blue;
          }
        }
      }
    }

    /// <summary>
    /// Solid packed ARGB colour, lighten blend onto 3-byte RGB pixels.
    /// </summary>
    internal override void PrintTeltanex(byte[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, byte[] lineID, int lastSession)
    {
      byte inverseAlpha = 0xff;

      byte tmpSrcR = (byte)((nameHandle >> 16) & 0xff);
      byte tmpSrcG = (byte)((nameHandle >> 8) & 0xff);
      byte tmpSrcB = (byte)((nameHandle >> 0) & 0xff);

      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lineID[lastSession + i] != 0)
        {
          byte srcA = (byte)((nameHandle >> 24) & 0xff);

          if (lineID[lastSession + i] < 255)
          {
            srcA = (byte)((srcA * lineID[lastSession + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            byte tmpR = (byte)((tmpSrcR * srcA + 0xff) >> 8);
            byte tmpG = (byte)((tmpSrcG * srcA + 0xff) >> 8);
            byte tmpB = (byte)((tmpSrcB * srcA + 0xff) >> 8);

            byte red = logCount[activeCaption + 3 * i + 0];
            byte green = logCount[activeCaption + 3 * i + 1];
            byte blue = logCount[activeCaption + 3 * i + 2];

            byte tmpDstR = (byte)((red * inverseAlpha + 0xff) >> 8);
            byte tmpDstG = (byte)((green * inverseAlpha + 0xff) >> 8);
            byte tmpDstB = (byte)((blue * inverseAlpha + 0xff) >> 8);

            byte invDstAlpha = (byte)(0xff - inverseAlpha);
            byte invSrcAlpha = (byte)(0xff - srcA);
            red = (byte)((Math.Max(tmpR * inverseAlpha, tmpDstR * srcA) + tmpR * invDstAlpha + tmpDstR * invSrcAlpha + 0xff) >> 8);
            green = (byte)((Math.Max(tmpG * inverseAlpha, tmpDstG * srcA) + tmpG * invDstAlpha + tmpDstG * invSrcAlpha + 0xff) >> 8);
            blue = (byte)((Math.Max(tmpB * inverseAlpha, tmpDstB * srcA) + tmpB * invDstAlpha + tmpDstB * invSrcAlpha + 0xff) >> 8);

            logCount[activeCaption + 3 * i + 0] = red;
            logCount[activeCaption + 3 * i + 1] = green;
            logCount[activeCaption + 3 * i + 2] = blue;
          }
        }
      }
    }

    /// <summary>
    /// Lighten blend from a 2-byte gray-plus-alpha source span onto 1-byte gray pixels, with the
    /// destination treated as opaque.
    /// </summary>
    internal override void AttachSelection(byte[] logCount, int activeCaption, int keywordsInitialized, byte[] nameHandle, int lineID, byte[] lastSession, int generatorID)
    {
      byte inverseAlpha = 0xff;
      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lastSession[generatorID + i] != 0)
        {
          byte tmpSrcR = (byte)(nameHandle[lineID + 2 * i + 0]);
          byte srcA = (byte)(nameHandle[lineID + 2 * i + 1]);

          if (lastSession[generatorID + i] < 255)
          {
            srcA = (byte)((srcA * lastSession[generatorID + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            byte tmpR = (byte)((tmpSrcR * srcA + 0xff) >> 8);
            byte gray = logCount[activeCaption + i];

            byte tmpGray = (byte)((gray * inverseAlpha + 0xff) >> 8);

            byte invSrcAlpha = (byte)(0xff - srcA);
            byte invDstAlpha = (byte)(0xff - inverseAlpha);
            // Single-channel lighten with destination alpha 255. Example with source alpha 255,
            // source gray 60 and destination gray 90: max(15300, 22950) + 255 = 23205 >> 8 = 90.
            gray = (byte)((Math.Max(tmpR * inverseAlpha, tmpGray * srcA) + tmpR * invDstAlpha + tmpGray * invSrcAlpha + 0xff) >> 8);

            logCount[activeCaption + i] = gray;
          }
        }
      }
    }

    /// <summary>
    /// Solid colour onto 1-byte gray pixels; the colour int carries gray in bits 0–7 and alpha in
    /// bits 8–15.
    /// </summary>
    internal override void AttachSelection(byte[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, byte[] lineID, int lastSession)
    {
      byte inverseAlpha = 0xff;

      byte srcR = (byte)((nameHandle >> 0) & 0xff);
      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lineID[lastSession + i] != 0)
        {
          byte srcA = (byte)((nameHandle >> 8) & 0xff);

          if (lineID[lastSession + i] < 255)
          {
            srcA = (byte)((srcA * lineID[lastSession + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            byte tmpR = (byte)((srcR * srcA + 0xff) >> 8);
            byte gray = logCount[activeCaption + i];

            byte tmpGray = (byte)((gray * inverseAlpha + 0xff) >> 8);

            byte invSrcAlpha = (byte)(0xff - srcA);
            byte invDstAlpha = (byte)(0xff - inverseAlpha);
            gray = (byte)((Math.Max(tmpR * inverseAlpha, tmpGray * srcA) + tmpR * invDstAlpha + tmpGray * invSrcAlpha + 0xff) >> 8);

            logCount[activeCaption + i] = gray;
          }
        }
      }
    }

    /// <summary>
    /// Lighten blend onto 2-byte gray-plus-alpha destination pixels, from a source span of the same
    /// layout. This is the only routine here that keeps a destination alpha for a gray destination.
    /// </summary>
    internal override void UpdateForm(byte[] logCount, int activeCaption, int keywordsInitialized, byte[] nameHandle, int lineID, byte[] lastSession, int generatorID)
    {
      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lastSession[generatorID + i] != 0)
        {
          byte tmpSrcR = (byte)(nameHandle[lineID + 2 * i + 0]);
          byte srcA = (byte)(nameHandle[lineID + 2 * i + 1]);

          if (lastSession[generatorID + i] < 255)
          {
            srcA = (byte)((srcA * lastSession[generatorID + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            byte tmpR = (byte)((tmpSrcR * srcA + 0xff) >> 8);
            byte gray = logCount[activeCaption + 2 * i + 0];
            byte alpha = logCount[activeCaption + 2 * i + 1];

            // The destination gray is multiplied by its own alpha, as in the colour variants.
            byte tmpGray = (byte)((gray * alpha + 0xff) >> 8);

            byte invSrcAlpha = (byte)(0xff - srcA);
            byte invDstAlpha = (byte)(0xff - alpha);
            gray = (byte)((Math.Max(tmpR * alpha, tmpGray * srcA) + tmpR * invDstAlpha + tmpGray * invSrcAlpha + 0xff) >> 8);
            // Source-over alpha union, after the gray value that still needs the old alpha.
            // Example: 128 over 128 gives 192.
            alpha = (byte)(srcA + alpha - ((srcA * alpha + 0xff) >> 8));

            logCount[activeCaption + 2 * i + 0] = gray;
            logCount[activeCaption + 2 * i + 1] = alpha;
          }
        }
      }
    }

    /// <summary>
    /// Solid colour onto 2-byte gray-plus-alpha pixels, with gray from bits 0–7 of the colour read
    /// once and alpha from bits 8–15 re-read for each pixel.
    /// </summary>
    internal override void UpdateForm(byte[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, byte[] lineID, int lastSession)
    {
      byte srcR = (byte)((nameHandle >> 0) & 0xff);

      for (int i = 0; i < keywordsInitialized; i++)
      {
        if (lineID[lastSession + i] != 0)
        {
          byte srcA = (byte)((nameHandle >> 8) & 0xff);

          if (lineID[lastSession + i] < 255)
          {
            srcA = (byte)((srcA * lineID[lastSession + i] + 0xff) >> 8);
          }

          if (srcA != 0)
          {
            byte tmpR = (byte)((srcR * srcA + 0xff) >> 8);
            byte gray = logCount[activeCaption + 2 * i + 0];
            byte alpha = logCount[activeCaption + 2 * i + 1];

            byte tmpGray = (byte)((gray * alpha + 0xff) >> 8);

            byte invSrcAlpha = (byte)(0xff - srcA);
            byte invDstAlpha = (byte)(0xff - alpha);
            gray = (byte)((Math.Max(tmpR * alpha, tmpGray * srcA) + tmpR * invDstAlpha + tmpGray * invSrcAlpha + 0xff) >> 8);
            alpha = (byte)(srcA + alpha - ((srcA * alpha + 0xff) >> 8));

            logCount[activeCaption + 2 * i + 0] = gray;
            logCount[activeCaption + 2 * i + 1] = alpha;
          }
        }
      }
    }

    #endregion Methods
  }
}
