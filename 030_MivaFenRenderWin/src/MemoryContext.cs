/*
 * Static integer helpers for 8-bit channel arithmetic used in blending. They scale by fractions of
 * 256 or 255 and mix two values or two packed 32-bit colors. They also compute the separable blend
 * formulas (multiply, screen, hard light, color dodge, color burn, soft light) and the
 * luminosity-based operations that move luminosity or saturation between RGB triples held as
 * separate ints.
 */
using System;

namespace MivaFen.Render.Win
{
  internal class MemoryContext
  {
    /// <summary>
    /// Stretches 0..255 to 0..256: 255 + (255 &gt;&gt; 7) = 256, and 128 becomes 129.
    /// </summary>
    internal static int AllocateTextFile(int s)
    {
      return s + (s >> 7);
    }

    internal static int RebuildEmulator(int a, int b)
    {
      // multiply on 1 / 255.
      return a * b >> 8; // 0.00392156862745098
    }

    /// <summary>
    /// Weighted sum of two values with weights c and d in 256ths; each term is shifted separately.
    /// </summary>
    internal static int ReplaceReference(int s, int addition, int c, int d)
    {
      return (s * c >> 8) + (addition * d >> 8);
    }

    /// <summary>
    /// Mixes two packed colors byte by byte, weighting s by p and c by m in 256ths; a channel whose
    /// sum exceeds 255 wraps through the byte cast.
    /// </summary>
    internal static int CopyEmulator(int s, int p, int c, int m)
    {
      byte b = (byte)(((s >> 24 & 0xff) * p >> 8) + ((c >> 24 & 0xff) * m >> 8));
      byte r = (byte)(((s >> 16 & 0xff) * p >> 8) + ((c >> 16 & 0xff) * m >> 8));
      byte g = (byte)(((s >> 8 & 0xff) * p >> 8) + ((c >> 8 & 0xff) * m >> 8));
      byte a = (byte)(((s & 0xff) * p >> 8) + ((c & 0xff) * m >> 8));
      return (b << 24) + (r << 16) + (g << 8) + a;
    }

    /// <summary>
    /// Same computation as CopyEmulator.
    /// </summary>
    internal static int FormatReference(int s, int p, int c, int m)
    {
      byte b = (byte)(((s >> 24 & 0xff) * p >> 8) + ((c >> 24 & 0xff) * m >> 8));
      byte r = (byte)(((s >> 16 & 0xff) * p >> 8) + ((c >> 16 & 0xff) * m >> 8));
      byte g = (byte)(((s >> 8 & 0xff) * p >> 8) + ((c >> 8 & 0xff) * m >> 8));
      byte a = (byte)(((s & 0xff) * p >> 8) + ((c & 0xff) * m >> 8));
      return (b << 24) + (r << 16) + (g << 8) + a;
    }

    /// <summary>
    /// Moves from addition toward s by f/256: s = 200, addition = 100 and f = 128 give (12800 +
    /// 25600) &gt;&gt; 8 = 150.
    /// </summary>
    internal static int UnregisterPartition(int s, int addition, int f)
    {
      return ((s - addition) * f + (addition << 8)) >> 8;
    }

    /// <summary>
    /// Rounded s * addition / 255 without a division: 255 * 255 gives x = 65153, then (65153 + 254)
    /// &gt;&gt; 8 = 255; 128 * 255 gives 128.
    /// </summary>
    internal static int RebuildXmlFile(int s, int addition)
    {
      int x = s * addition + 128;
      return (x + (x >> 8)) >> 8; // 0.00392156862745098
    }

    /// <summary>
    /// Screen: s + addition - s * addition / 255, so either input at 255 yields 255, and 0 leaves
    /// the other input unchanged.
    /// </summary>
    internal static int RemoveContext(int s, int addition)
    {
      return s + addition - RebuildXmlFile(s, addition);
    }

    /// <summary>
    /// Hard light: a color2 up to 127 multiplies color1 by 2 * color2, and above that screens with
    /// 2 * color2 - 255, so 127 maps to 254 and 128 to 1.
    /// </summary>
    internal static int BuildSelection(int color1, int color2)
    {
      int d = color2 + color2;

      if (color2 <= 127)
      {
        return RebuildXmlFile(color1, d);
      }

      return RemoveContext(color1, d - 255);
    }

    /// <summary>
    /// Color dodge: color1 divided by the inverse of color2, rounded; color1 = 50 and color2 = 155
    /// give (25500 + 100) / 200 = 128. The early returns cover color2 = 255, where the divisor
    /// would be 0.
    /// </summary>
    internal static int QuoteRegistry(int color1, int color2)
    {
      color2 = 255 - color2;

      if (color1 == 0)
      {
        return 0;
      }

      if (color1 >= color2)
      {
        return 255;
      }

      return (510 * color1 + color2) / (color2 << 1);
    }

    /// <summary>
    /// Color burn: 255 minus the rounded inverse of color1 over color2; color1 = 205 and color2 =
    /// 200 give 255 - 25700 / 400 = 191. The return of 0 when the inverse reaches color2 also
    /// covers color2 = 0.
    /// </summary>
    internal static int UncheckConfig(int color1, int color2)
    {
      color1 = 255 - color1;

      if (color1 == 0)
      {
        return 255;
      }

      if (color1 >= color2)
      {
        return 0;
      }

      return 0xff - (510 * color1 + color2) / (color2 << 1);
    }

    /// <summary>
    /// Soft light with expectedValue as the backdrop and amount as the source. Below 128 the
    /// backdrop is darkened by (255 - 2 * amount) * b * (255 - b) / 255². Otherwise it moves toward
    /// a lifted curve: a cubic for backdrops under 64, and sqrt(255 * b) above.
    /// </summary>
    internal static int TestEditor(int expectedValue, int amount)
    {
      if (amount < 128)
      {
        return expectedValue - RebuildXmlFile(RebuildXmlFile(0xff - (amount << 1), expectedValue), 0xff - expectedValue);
      }

      int addition;

      if (expectedValue < 64)
      {
        addition = RebuildXmlFile(RebuildXmlFile((expectedValue << 4) - (3 << 2) * 255, expectedValue) + (1 << 2) * 255, expectedValue);
      }
      else
      {
        addition = (int)Math.Sqrt(255.0 * expectedValue);
      }

      return expectedValue + RebuildXmlFile((amount << 1) - 255, addition - expectedValue);
    }
    /// <summary>
    /// Returns the second triple's color shifted to the first triple's luminosity.
    /// </summary>
    internal static void BatchBuildWindow(int color1, int color2, int color3, int color4, int color5, int color6, out int c1, out int c2, out int c3)
    {
      InsertDisk(color4, color5, color6, color1, color2, color3, out c1, out c2, out c3);
    }

    /// <summary>
    /// Puts the second triple at the first triple's luminosity, then uses ListMethod to rescale
    /// that result to the first triple's max - min spread while keeping its luminosity.
    /// </summary>
    internal static void ClearStub(int color1, int color2, int color3, int color4, int color5, int color6, out int c1, out int c2, out int c3)
    {
      int c1_, c2_, c3_;

      InsertDisk(color4, color5, color6, color1, color2, color3, out c1_, out c2_, out c3_);

      ListMethod(c1_, c2_, c3_, color1, color2, color3, out c1, out c2, out c3);
    }

    internal static void InsertDisk(int color1, int color2, int color3, int color4, int color5, int color6, out int c1, out int c2, out int c3)
    {
      // Luminosity difference using weights 77, 151 and 28, which sum to 256, plus 128 for
      // rounding; color1..3 are shifted by it.
      int luminosity = ((color4 - color1) * 77 + (color5 - color2) * 151 + (color6 - color3) * 28 + 128) >> 8;

      int undercolorRemoval;

      int c1_ = color1 + luminosity;
      int c2_ = color2 + luminosity;
      int c3_ = color3 + luminosity;

      // Bit 8 is set for any value from 256 to 511 and for any negative value down to -256, so
      // this one test finds a channel outside 0..255.
      if (((c1_ | c2_ | c3_) & 0x100) != 0)
      {
        int luminosityOriginal = (color4 * 77 + color5 * 151 + color6 * 28 + 128) >> 8;

        // After an upward shift the largest channel is pulled to 255, otherwise the smallest to 0,
        // by scaling all three toward luminosityOriginal in 16.16 fixed point.
        if (luminosity > 0)
        {
          int max = Math.Max(c1_, Math.Max(c2_, c3_));
          undercolorRemoval = ((255 - luminosityOriginal) << 16) / (max - luminosityOriginal);
        }
        else
        {
          int min = Math.Min(c1_, Math.Min(c2_, c3_));
          undercolorRemoval = (luminosityOriginal << 16) / (luminosityOriginal - min);
        }

        c1_ = luminosityOriginal + (((c1_ - luminosityOriginal) * undercolorRemoval + (1 << 15)) >> 16);
        c2_ = luminosityOriginal + (((c2_ - luminosityOriginal) * undercolorRemoval + (1 << 15)) >> 16);
        c3_ = luminosityOriginal + (((c3_ - luminosityOriginal) * undercolorRemoval + (1 << 15)) >> 16);
      }

      c1 = c1_;
      c2 = c2_;
      c3 = c3_;
    }

    /// <summary>
    /// Rescales color1..3 about their own luminosity so that max - min equals that of color4..6.
    /// For example, (100, 150, 200) with a target spread of 50 has luminosity 140 and factor 32768,
    /// giving (120, 145, 170).
    /// </summary>
    internal static void ListMethod(int color1, int color2, int color3, int color4, int color5, int color6, out int c1, out int c2, out int c3)
    {
      int min = Math.Min(color1, Math.Min(color2, color3));
      int max = Math.Max(color1, Math.Max(color2, color3));

      // A gray input has no spread to scale, so all three channels take color2.
      if (min == max)
      {
        c1 = color2;
        c2 = color2;
        c3 = color2;
        return;
      }

      int minOriginal = Math.Min(color4, Math.Min(color5, color6));
      int maxOriginal = Math.Max(color4, Math.Max(color5, color6));
      int undercolorProc = ((maxOriginal - minOriginal) << 16) / (max - min);

      int luminosity = (color1 * 77 + color2 * 151 + color3 * 28 + 128) >> 8;

      int c1_ = luminosity + (((color1 - luminosity) * undercolorProc + (1 << 15)) >> 16);
      int c2_ = luminosity + (((color2 - luminosity) * undercolorProc + (1 << 15)) >> 16);
      int c3_ = luminosity + (((color3 - luminosity) * undercolorProc + (1 << 15)) >> 16);
      // cut down and up.
      if (((c1_ | c2_ | c3_) & 0x100) != 0)
      {
        // The smaller of the two factors, one bringing the lowest channel back to 0 and one
        // bringing the highest to 255, is reapplied about the same luminosity.
        int p = Math.Min(c1_, Math.Min(c2_, c3_));
        int q = Math.Max(c1_, Math.Max(c2_, c3_));

        int undercolorRemoval1;
        if (p < 0)
        {
          undercolorRemoval1 = (luminosity << 16) / (luminosity - p);
        }
        else
        {
          undercolorRemoval1 = 1 << 16;
        }

        int undercolorRemoval2;
        if (q > 255)
        {
          undercolorRemoval2 = ((255 - luminosity) << 16) / (q - luminosity);
        }
        else
        {
          undercolorRemoval2 = 1 << 16;
        }

        undercolorProc = Math.Min(undercolorRemoval1, undercolorRemoval2);

        c1_ = luminosity + (((c1_ - luminosity) * undercolorProc + (1 << 15)) >> 16);
        c2_ = luminosity + (((c2_ - luminosity) * undercolorProc + (1 << 15)) >> 16);
        c3_ = luminosity + (((c3_ - luminosity) * undercolorProc + (1 << 15)) >> 16);
      }

      c1 = c1_;
      c2 = c2_;
      c3 = c3_;
    }
  }
}
