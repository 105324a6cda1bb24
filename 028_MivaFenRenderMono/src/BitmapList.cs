/*
 * Blends source pixels into a destination buffer in place using an overlay rule, with one overload
 * for each pairing of pixel layout and source kind. Each routine walks addressCollection pixels
 * from the given offsets and reads a coverage byte per pixel from a mask array. It skips a pixel
 * when its coverage or resulting source alpha is zero, and scales source alpha by coverage when
 * coverage is below 255. ReplaceVector handles four-channel pixels, DisposeOptions handles
 * three-byte colour pixels treated as opaque, and CleanVector handles one-byte single-channel
 * pixels. The source is either a parallel pixel array or one packed colour used for every pixel,
 * and only the destination array is written.
 */
namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Supplies overlay versions of the blend overrides declared on FileList. Every channel product
  /// is written as (x * y + 255) &gt;&gt; 8, which approximates x * y / 255 within 0..255: 255 *
  /// 255 gives 255, and 0 times anything gives 0.
  /// </summary>
  internal class BitmapList: FileList
  {
    public BitmapList()
    {
    }

    #region blend operations

    /// <summary>
    /// Overlays a run of packed ARGB source ints onto packed ARGB destination ints, with alpha in
    /// the top byte. parentOptions/valuesPosition is the destination run, fontMap/reasonCache the
    /// source run, and timer/containerCount the coverage mask. All three ranges must hold
    /// addressCollection entries past their offsets, or indexing throws.
    /// </summary>
    internal override void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int[] fontMap, int reasonCache, byte[] timer, int containerCount)
    {
      byte aS, rS, gS, bS;
      byte aD, rD, gD, bD;

      for (int i = 0; i < addressCollection; i++)
      {
        // Zero coverage leaves the destination pixel exactly as it was, so fully masked pixels
        // cost only this test.
        if (timer[containerCount + i] != 0)
        {
          aS = (byte)((fontMap[reasonCache + i] >> 24) & 0xff);
          rS = (byte) ((fontMap[reasonCache + i] >> 16) & 0xff);
          gS = (byte) ((fontMap[reasonCache + i] >> 8) & 0xff);
          bS = (byte) ((fontMap[reasonCache + i]) & 0xff);

          // Partial coverage scales only the source alpha here, because the colour channels are
          // premultiplied by that scaled alpha next. For example, alpha 200 with coverage 128
          // gives (25600 + 255) >> 8 = 100.
          if (timer[containerCount + i] < 255)
          {
            aS = (byte)(((aS * timer[containerCount + i]) + 255) >> 8);
          }

          // A source that ends up fully transparent would not change the result, so the
          // destination is neither read nor rewritten.
          if (aS != 0)
          {
            // Source colour is premultiplied by the coverage-scaled alpha, so the blend below
            // works entirely in premultiplied terms.
            rS = (byte)(((rS * aS) + 255) >> 8);
            gS = (byte)(((gS * aS) + 255) >> 8);
            bS = (byte)(((bS * aS) + 255) >> 8);

            aD = (byte)((parentOptions[valuesPosition + i] >> 24) & 0xff);
            rD = (byte) ((parentOptions[valuesPosition + i] >> 16) & 0xff);
            gD = (byte) ((parentOptions[valuesPosition + i] >> 8) & 0xff);
            bD = (byte) ((parentOptions[valuesPosition + i]) & 0xff);

            // Overlay picks its branch from the destination after premultiplication. The
            // comparison 2*rD < aD tests whether the destination is in its darker half relative
            // to its alpha.
            rD = (byte)(((rD * aD) + 255) >> 8);
            gD = (byte)(((gD * aD) + 255) >> 8);
            bD = (byte)(((bD * aD) + 255) >> 8);

            // These complements are the (1 - Da) and (1 - Sa) factors of the overlay terms,
            // expressed on the 0..255 scale.
            byte _invASrc = (byte)(255 - aS);
            byte _invADst = (byte)(255 - aD);

            // Dark branch: 2*S*D + S*(1-Da) + D*(1-Sa). Light branch: the expanded form of Sa*Da -
            // 2*(Da-D)*(Sa-S) plus the same two terms. With opaque pixels, source 100 over
            // destination 50 takes the dark branch, giving 10000 >> 8 = 39. Source 100 over
            // destination 200 takes the light branch: 51000 + 102000 - 40000 - 65025 + 255 =
            // 48230, and 48230 >> 8 = 188.
            rD = (byte)(((2 * rD < aD) ? 2 * rS * rD + rS * _invADst + rD * _invASrc : rS * (255 + aD) + rD * (255 + aS) - 2 * rD * rS - aD * aS + 255) >> 8);
            gD = (byte)(((2 * gD < aD) ? 2 * gS * gD + gS * _invADst + gD * _invASrc : gS * (255 + aD) + gD * (255 + aS) - 2 * gD * gS - aD * aS + 255) >> 8);
            bD = (byte)(((2 * bD < aD) ? 2 * bS * bD + bS * _invADst + bD * _invASrc : bS * (255 + aD) + bD * (255 + aS) - 2 * bD * bS - aD * aS + 255) >> 8);

            // Result alpha is Sa + Da - Sa*Da. For example, 128 and 128 give 128 + 128 - 64 = 192.
            // Alpha is updated only after the three colour lines, because those lines still need
            // the old destination alpha.
            aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));

            // Repacks as ARGB. When alpha is 128 or more, the shift sets the sign bit, so the
            // stored int is negative but has the intended bit pattern.
            parentOptions[valuesPosition + i] = (aD << 24) + (rD << 16) + (gD << 8) + bD;
          }
        }
      }
    }

    /// <summary>
    /// Same overlay as above, with one packed ARGB colour in fontMap as the source for every pixel.
    /// Here reasonCache is the mask and timer the mask offset. The colour channels are unpacked
    /// once before the loop.
    /// </summary>
    internal override void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
    {
      byte aS, rS, gS, bS;
      byte aD, rD, gD, bD;

      byte rS_MulAlpha = (byte)((fontMap >> 16) & 0xff);
      byte gS_MulAlpha = (byte)((fontMap >> 8) & 0xff);
      byte bS_MulAlpha = (byte)(fontMap & 0xff);

      for (int i = 0; i < addressCollection; i++)
      {
        if (reasonCache[timer + i] != 0)
        {
          // Alpha is re-read from the packed colour on every pixel, because the previous pixel's
          // coverage scaling overwrote aS.
          aS = (byte)((fontMap >> 24) & 0xff);
          if (reasonCache[timer + i] < 255)
          {
            aS = (byte)(((aS * reasonCache[timer + i]) + 255) >> 8);
          }

          if (aS != 0)
          {
            rS = (byte)(((rS_MulAlpha * aS) + 255) >> 8);
            gS = (byte)(((gS_MulAlpha * aS) + 255) >> 8);
            bS = (byte)(((bS_MulAlpha * aS) + 255) >> 8);

            aD = (byte)((parentOptions[valuesPosition + i] >> 24) & 0xff);
            rD = (byte)((parentOptions[valuesPosition + i] >> 16) & 0xff);
            gD = (byte)((parentOptions[valuesPosition + i] >> 8) & 0xff);
            bD = (byte)((parentOptions[valuesPosition + i]) & 0xff);

            rD = (byte)(((rD * aD) + 255) >> 8);
            gD = (byte)(((gD * aD) + 255) >> 8);
            bD = (byte)(((bD * aD) + 255) >> 8);

            byte _invASrc = (byte)(255 - aS);
            byte _invADst = (byte)(255 - aD);

            rD = (byte)(((2 * rD < aD) ? 2 * rS * rD + rS * _invADst + rD * _invASrc : rS * (255 + aD) + rD * (255 + aS) - 2 * rD * rS - aD * aS + 255) >> 8);
            gD = (byte)(((2 * gD < aD) ? 2 * gS * gD + gS * _invADst + gD * _invASrc : gS * (255 + aD) + gD * (255 + aS) - 2 * gD * gS - aD * aS + 255) >> 8);
            bD = (byte)(((2 * bD < aD) ? 2 * bS * bD + bS * _invADst + bD * _invASrc : bS * (255 + aD) + bD * (255 + aS) - 2 * bD * bS - aD * aS + 255) >> 8);

            aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));

            parentOptions[valuesPosition + i] = (aD << 24) + (rD << 16) + (gD << 8) + bD;
          }
        }
      }

    }

    /// <summary>
    /// Byte-array form of the overlay, with four bytes per pixel in R, G, B, A order for both
    /// source and destination. Offsets are byte offsets, and pixel i starts at offset + 4*i.
    /// </summary>
    internal override void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
    {
      byte aS, rS, gS, bS;
      byte aD, rD, gD, bD;

      for (int i = 0; i < addressCollection; i++)
      {
        if (timer[containerCount + i] != 0)
        {
          rS = fontMap[reasonCache + (4 * i) + 0];
          gS = fontMap[reasonCache + (4 * i) + 1];
          bS = fontMap[reasonCache + (4 * i) + 2];
          aS = fontMap[reasonCache + (4 * i) + 3];

          if (timer[containerCount + i] < 255)
          {
            aS = (byte)((aS * timer[containerCount + i] + 255) >> 8);
          }

          if (aS != 0)
          {
            rS = (byte)(((rS * aS) + 255) >> 8);
            gS = (byte)(((gS * aS) + 255) >> 8);
            bS = (byte)(((bS * aS) + 255) >> 8);

            rD = parentOptions[valuesPosition + (4 * i) + 0];
            gD = parentOptions[valuesPosition + (4 * i) + 1];
            bD = parentOptions[valuesPosition + (4 * i) + 2];
            aD = parentOptions[valuesPosition + (4 * i) + 3];

            rD = (byte)(((rD * aD) + 255) >> 8);
            gD = (byte)(((gD * aD) + 255) >> 8);
            bD = (byte)(((bD * aD) + 255) >> 8);

            byte _invASrc = (byte)(255 - aS);
            byte _invADst = (byte)(255 - aD);

            rD = (byte)(((2*rD<aD)? 2*rS * rD + rS * _invADst + rD * _invASrc : rS*(255 + aD) + rD*(255 +aS) - 2*rD*rS - aD*aS + 255) >> 8);
            gD = (byte)(((2 * gD < aD) ? 2 * gS * gD + gS * _invADst + gD * _invASrc : gS * (255 + aD) + gD * (255 + aS) - 2 * gD * gS - aD * aS + 255) >> 8);
            bD = (byte)(((2 * bD < aD) ? 2 * bS * bD + bS * _invADst + bD * _invASrc : bS * (255 + aD) + bD * (255 + aS) - 2 * bD * bS - aD * aS + 255) >> 8);

            aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));

            parentOptions[valuesPosition + (4 * i) + 0] = rD;
            parentOptions[valuesPosition + (4 * i) + 1] = gD;
            parentOptions[valuesPosition + (4 * i) + 2] = bD;
            parentOptions[valuesPosition + (4 * i) + 3] = aD;
          }
        }
      }
    }

    /// <summary>
    /// Byte-array destination in R, G, B, A order, blended with one packed ARGB colour. The colour
    /// is split in the same way as the int overload, so its alpha still comes from the top byte.
    /// </summary>
    internal override void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
    {
      byte aS, rS, gS, bS;
      byte aD, rD, gD, bD;

      byte rS_MulAlpha = (byte)((fontMap >> 16) & 0xff);
      byte gS_MulAlpha = (byte)((fontMap >> 8) & 0xff);
      byte bS_MulAlpha = (byte)(fontMap & 0xff);

      for (int i = 0; i < addressCollection; i++)
      {
        if (reasonCache[timer + i] != 0)
        {
          aS = (byte)((fontMap >> 24) & 0xff);
          if (reasonCache[timer + i] < 255)
          {
            aS = (byte)(((aS * reasonCache[timer + i]) + 255) >> 8);
          }

          if (aS != 0)
          {
            rS = (byte)(((rS_MulAlpha * aS) + 255) >> 8);
            gS = (byte)(((gS_MulAlpha * aS) + 255) >> 8);
            bS = (byte)(((bS_MulAlpha * aS) + 255) >> 8);

            rD = parentOptions[valuesPosition + (4 * i) + 0];
            gD = parentOptions[valuesPosition + (4 * i) + 1];
            bD = parentOptions[valuesPosition + (4 * i) + 2];
            aD = parentOptions[valuesPosition + (4 * i) + 3];

            rD = (byte)(((rD * aD) + 255) >> 8);
            gD = (byte)(((gD * aD) + 255) >> 8);
            bD = (byte)(((bD * aD) + 255) >> 8);

            byte _invASrc = (byte)(255 - aS);
            byte _invADst = (byte)(255 - aD);

            rD = (byte)(((2 * rD < aD) ? 2 * rS * rD + rS * _invADst + rD * _invASrc : rS * (255 + aD) + rD * (255 + aS) - 2 * rD * rS - aD * aS + 255) >> 8);
            gD = (byte)(((2 * gD < aD) ? 2 * gS * gD + gS * _invADst + gD * _invASrc : gS * (255 + aD) + gD * (255 + aS) - 2 * gD * gS - aD * aS + 255) >> 8);
            bD = (byte)(((2 * bD < aD) ? 2 * bS * bD + bS * _invADst + bD * _invASrc : bS * (255 + aD) + bD * (255 + aS) - 2 * bD * bS - aD * aS + 255) >> 8);

            aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));

            parentOptions[valuesPosition + (4 * i) + 0] = rD;
            parentOptions[valuesPosition + (4 * i) + 1] = gD;
            parentOptions[valuesPosition + (4 * i) + 2] = bD;
            parentOptions[valuesPosition + (4 * i) + 3] = aD;
          }
        }
      }
    }

    /// <summary>
    /// Overlays four-byte RGBA source pixels onto three-byte RGB destination pixels, which have no
    /// alpha. The destination is treated as fully opaque through the fixed opacity of 255, and only
    /// its three colour bytes are rewritten.
    /// </summary>
    internal override void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
    {
      byte opacity = 255;
      byte oR, oG, oB;
      byte R, G, B, op;

      for (int i = 0; i < addressCollection; i++)
      {
        if (timer[containerCount + i] != 0)
        {
          R = fontMap[reasonCache + 4 * i + 0];
          G = fontMap[reasonCache + 4 * i + 1];
          B = fontMap[reasonCache + 4 * i + 2];
          op = fontMap[reasonCache + 4 * i + 3];
          R = (byte)((R * op + 255) >> 8);
          G = (byte)((G * op + 255) >> 8);
          B = (byte)((B * op + 255) >> 8);

          // The source colour is premultiplied by source alpha above; here the mask then
          // scales the colour channels as well as alpha.
          if (timer[containerCount + i] < 255)
          {
            R = (byte)((R * timer[containerCount + i] + 255) >> 8);
            G = (byte)((G * timer[containerCount + i] + 255) >> 8);
            B = (byte)((B * timer[containerCount + i] + 255) >> 8);
            op = (byte)((op * timer[containerCount + i]) + 255 >> 8);
          }


          // Skips the pixel when the premultiplied, coverage-scaled source alpha has dropped to
          // zero.
          if (op != 0)
          {
            oR = parentOptions[valuesPosition + 3 * i];
            oG = parentOptions[valuesPosition + 3 * i + 1];
            oB = parentOptions[valuesPosition + 3 * i + 2];
            byte _invASrc = (byte)(255 - op);
            // Because opacity is fixed at 255, _invADst is 0 here, so every R * _invADst term
            // contributes nothing. The destination is also used without premultiplying.
            byte _invADst = (byte)(255 - opacity);
            int a = op * opacity;
            // For example, destination 100 takes the dark branch because 200 < 255. Source red 200
            // at alpha 255 premultiplies to 200, and the result is (2 * 200 * 100) >> 8 = 40000 >>
            // 8 = 156.
            oR = (byte)(((2*oR<opacity) ? 2*R*oR + R*_invADst + oR*_invASrc : a - 2*(opacity-oR)*(op-R) + R*_invADst + oR * _invASrc + 255 ) >> 8);
            oG = (byte)(((2 * oG < opacity) ? 2 * G * oG + G * _invADst + oG * _invASrc : a - 2 * (opacity - oG) * (op - G) + G * _invADst + oG * _invASrc + 255) >> 8);
            oB = (byte)(((2 * oB < opacity) ? 2 * B * oB + B * _invADst + oB * _invASrc : a - 2 * (opacity - oB) * (op - B) + B * _invADst + oB * _invASrc + 255) >> 8);

            parentOptions[valuesPosition + 3 * i] = oR;
            parentOptions[valuesPosition + 3 * i + 1] = oG;
            parentOptions[valuesPosition + 3 * i + 2] = oB;
          }
        }
      }
    }

    /// <summary>
    /// Three-byte opaque overlay with one packed ARGB colour. The colour is re-unpacked and
    /// re-premultiplied on every pixel before coverage scaling is applied.
    /// </summary>
    internal override void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
    {
      byte opacity = 255;
      byte oR, oG, oB;
      byte R, G, B, op;

      for (int i = 0; i < addressCollection; i++)
      {
        if (reasonCache[timer + i] != 0)
        {
          op = (byte)((fontMap >> 24) & 0xff);
          R = (byte)((fontMap >> 16) & 0xff);
          G = (byte)((fontMap >> 8) & 0xff);
          B = (byte)((fontMap >> 0) & 0xff);
          R = (byte)((R * op + 255) >> 8);
          G = (byte)((G * op + 255) >> 8);
          B = (byte)((B * op + 255) >> 8);
          if (reasonCache[timer + i] < 255)
          {
            R = (byte)((R * reasonCache[timer + i] + 255) >> 8);
            G = (byte)((G * reasonCache[timer + i] + 255) >> 8);
            B = (byte)((B * reasonCache[timer + i] + 255) >> 8);
            op = (byte)((op * reasonCache[timer + i]) + 255 >> 8);
          }


          if (op != 0)
          {
            oR = parentOptions[valuesPosition + 3 * i];
            oG = parentOptions[valuesPosition + 3 * i + 1];
            oB = parentOptions[valuesPosition + 3 * i + 2];
            byte _invASrc = (byte)(255 - op);
            byte _invADst = (byte)(255 - opacity);
            int a = op * opacity;
            oR = (byte)(((2*oR<opacity) ? 2*R*oR + R*_invADst + oR*_invASrc : a - 2*(opacity-oR)*(op-R) + R*_invADst + oR * _invASrc + 255 ) >> 8);
            oG = (byte)(((2*oG<opacity) ? 2*G*oG + G*_invADst + oG*_invASrc : a - 2*(opacity-oG)*(op-G) + G*_invADst + oG * _invASrc + 255 ) >> 8);
            oB = (byte)(((2*oB<opacity) ? 2*B*oB + B*_invADst + oB*_invASrc : a - 2*(opacity-oB)*(op-B) + B*_invADst + oB * _invASrc + 255 ) >> 8);

            parentOptions[valuesPosition + 3 * i] = oR;
            parentOptions[valuesPosition + 3 * i + 1] = oG;
            parentOptions[valuesPosition + 3 * i + 2] = oB;
          }
        }
      }
    }

    /// <summary>
    /// Single-channel overlay. The destination holds one byte per pixel, and the source holds two
    /// bytes per pixel: value, then alpha. The destination is treated as opaque in the same way as
    /// the three-byte form, so only the value byte changes.
    /// </summary>
    internal override void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
    {
      byte opacity = 255;
      byte o;
      byte R, op;

      for (int i = 0; i < addressCollection; i++)
      {
        if (timer[containerCount + i] != 0)
        {
          R = fontMap[reasonCache + 2 * i];
          op = fontMap[reasonCache + 2 * i + 1];
          R = (byte)((R * op+ 255) >> 8);

          if (timer[containerCount + i] < 255)
          {
            R = (byte)((R * timer[containerCount + i]+ 255) >> 8);
            op = (byte)((op * timer[containerCount + i] + 255) >> 8);
          }

          if (op != 0)
          {
            o = parentOptions[valuesPosition + i];

            byte _invASrc = (byte)(255 - op);
            byte _invADst = (byte)(255 - opacity);
            int a = op * opacity;

            // The same overlay branches as the colour form, applied to the single value. Here 2*o
            // < 255 selects the darker half.
            o = (byte)(((2*o<opacity) ? 2*R*o + R*_invADst + o*_invASrc : a - 2*(opacity-o)*(op-R) + R*_invADst + o * _invASrc + 255 ) >> 8);
            parentOptions[valuesPosition + i] = o;
          }
        }
      }
    }


    /// <summary>
    /// Single-channel overlay with one packed colour, whose low byte is the value and next byte the
    /// alpha. The upper two bytes of fontMap are ignored.
    /// </summary>
    internal override void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
    {
      byte opacity = 255;
      byte o;
      byte R, op;

      for (int i = 0; i < addressCollection; i++)
      {
        if (reasonCache[timer + i] != 0)
        {
          R = (byte)((fontMap >> 0) & 0xff);
          op = (byte)((fontMap >> 8) & 0xff);
          R = (byte)((R * op + 255) >> 8);

          if (reasonCache[timer + i] < 255)
          {
            // The order of these two lines does not matter, because R is scaled by the mask
            // directly rather than by the updated op.
            op = (byte)(((op * reasonCache[timer + i]) + 255) >> 8);
            R = (byte)((R * reasonCache[timer + i] + 255) >> 8);

          }

          if (op != 0)
          {
            o = parentOptions[valuesPosition + i];

            byte _invASrc = (byte)(255 - op);
            byte _invADst = (byte)(255 - opacity);
            int a = op*opacity;
            o = (byte)(((2*o<opacity) ? 2*R*o + R*_invADst + o*_invASrc : a - 2*(opacity-o)*(op-R) + R*_invADst + o * _invASrc + 255 ) >> 8);
            parentOptions[valuesPosition + i] = o;
          }
        }
      }

    }
    #endregion
  }

}
