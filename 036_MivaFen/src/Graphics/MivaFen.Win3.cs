/*
 * Static helpers convert colors between CMYK and RGB and share no state, so they can be called in
 * any order. Bytes map through a fitted polynomial scaled by the black channel. Doubles blend
 * fixed corner colors of the CMYK unit cube with multilinear weights. A third helper turns three
 * 0-1 inputs into four outputs by pulling out a common k.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Graphics
{
  /// <summary>
  /// For internal use only.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class PdfColorUtility
  {
    /// <summary>
    /// For internal use only.
    /// </summary>
    public PdfColorUtility()
    {
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    public static void ConvertCmykToRgb(byte[] cmyk, int cmykOffset, byte[] rgb, int rgbOffset)
    {
      // Each ink byte is inverted, so 255 means no ink; with cmyk all zero, c, m, y and k are all
      // 255.
      double c = 255 - cmyk[cmykOffset + 0];
      double m = 255 - cmyk[cmykOffset + 1];
      double y = 255 - cmyk[cmykOffset + 2];
      double k = 255 - cmyk[cmykOffset + 3];

      // k scales the whole polynomial, so cmyk[3] of 255 gives 0.5 per channel, which truncates to
      // 0. The added 0.5 rounds because the byte cast truncates. With no ink, r works out to about
      // 255.7 before clamping.
      double r = (80 + 0.5882 * c - 0.3529 * m - 0.1373 * y + 0.00185 * c * m + 0.00046 * y * c) * k / 255 + 0.5;
      double g = (66 - 0.1961 * c + 0.2745 * m - 0.0627 * y + 0.00215 * c * m + 0.00008 * y * c + 0.00062 * y * m) * k / 255 + 0.5;
      double b = (86 - 0.3255 * c - 0.1569 * m + 0.1647 * y + 0.00046 * c * m + 0.00123 * y * c + 0.00215 * y * m) * k / 255 + 0.5;

      // The polynomial can leave the 0-255 range, as in the no-ink case, so each channel is
      // clamped before the byte casts.
      if (r > 255)
      {
        r = 255;
      }

      if (r < 0)
      {
        r = 0;
      }

      if (g > 255)
      {
        g = 255;
      }

      if (g < 0)
      {
        g = 0;
      }

      if (b > 255)
      {
        b = 255;
      }

      if (b < 0)
      {
        b = 0;
      }

      rgb[rgbOffset + 0] = (byte)r;
      rgb[rgbOffset + 1] = (byte)g;
      rgb[rgbOffset + 2] = (byte)b;
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    public static void ConvertCmykToRgb(double[] cmyk, int cmykOffset, ref double r, ref double g, ref double b)
    {
      double c = 1.0 - cmyk[cmykOffset + 0];
      double m = 1.0 - cmyk[cmykOffset + 1];
      double y = 1.0 - cmyk[cmykOffset + 2];
      double k = 1.0 - cmyk[cmykOffset + 3];

      // This first term weights the no-ink corner, whose color is 1, 1, 1; cmyk of all zeros makes
      // every later weight zero, so r, g and b come out as 1.
      double x = c * m * y * k;
      r = g = b = x;

      x = c * m * y * cmyk[cmykOffset + 3];
      r += 0.1373 * x;
      g += 0.1216 * x;
      b += 0.1255 * x;

      x = c * m * cmyk[cmykOffset + 2] * k;
      r += x;
      g += 0.9490 * x;

      x = c * m * cmyk[cmykOffset + 2] * cmyk[cmykOffset + 3];
      r += 0.1098 * x;
      g += 0.1020 * x;

      x = c * cmyk[cmykOffset + 1] * y * k;
      r += 0.9255 * x;
      b += 0.5490 * x;

      x = c * cmyk[cmykOffset + 1] * y * cmyk[cmykOffset + 3];
      r += 0.1412 * x;

      x = c * cmyk[cmykOffset + 1] * cmyk[cmykOffset + 2] * k;
      r += 0.9294 * x;
      g += 0.1098 * x;
      b += 0.1412 * x;

      x = c * cmyk[cmykOffset + 1] * cmyk[cmykOffset + 2] * cmyk[cmykOffset + 3];
      r += 0.1333 * x;

      x = cmyk[cmykOffset + 0] * m * y * k;
      g += 0.6784 * x;
      b += 0.9373 * x;

      x = cmyk[cmykOffset + 0] * m * y * cmyk[cmykOffset + 3];
      g += 0.0588 * x;
      b += 0.1412 * x;

      x = cmyk[cmykOffset + 0] * m * cmyk[cmykOffset + 2] * k;
      g += 0.6510 * x;
      b += 0.3137 * x;

      x = cmyk[cmykOffset + 0] * m * cmyk[cmykOffset + 2] * cmyk[cmykOffset + 3];
      g += 0.0745 * x;

      x = cmyk[cmykOffset + 0] * cmyk[cmykOffset + 1] * y * k;
      r += 0.1804 * x;
      g += 0.1922 * x;
      b += 0.5725 * x;

      x = cmyk[cmykOffset + 0] * cmyk[cmykOffset + 1] * y * cmyk[cmykOffset + 3];
      b += 0.0078 * x;

      // No term uses all four inks, so that corner adds nothing and cmyk of all ones yields 0, 0,
      // 0.
      x = cmyk[cmykOffset + 0] * cmyk[cmykOffset + 1] * cmyk[cmykOffset + 2] * k;
      r += 0.2118 * x;
      g += 0.2119 * x;
      b += 0.2235 * x;
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal static void ConvertRgbToCmyk(double gray, double red, double blue, out double g, out double r, out double b, out double k)
    {
      // All three inputs at zero would make k equal 1 and every divisor 1 - k zero, so this case
      // returns k of 1 with the other outputs zero.
      if (gray == 0)
      {
        if (red == 0 && blue == 0)
        {
          g = r = b = 0;
          k = 1;

          return;
        }
      }

      // Example: inputs 0.2, 0.6, 0.4 give k = 0.4, then g = 0.4 / 0.6 ≈ 0.667, r = 0 and b = 0.2
      // / 0.6 ≈ 0.333.
      k = 1 - Math.Max(gray, Math.Max(red, blue));
      g = (1 - gray - k) / (1 - k);
      r = (1 - red - k) / (1 - k);
      b = (1 - blue - k) / (1 - k);
    }
  }
}
