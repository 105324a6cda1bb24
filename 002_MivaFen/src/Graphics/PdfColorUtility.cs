/*
 * Converts CMYK to RGB in two ways and RGB back to CMYK. The byte overload fits each RGB channel
 * with a quadratic in the inverted C, M and Y values, then scales it by the inverted K. The double
 * overload blends a fixed RGB color for each ink combination, each weighted by the product of ink
 * amounts and their inverses. PdfCmykColorSpace.ConvertToRgb uses the double overload.
 */
using System;
using System.ComponentModel;
namespace MivaFen.Graphics
{
  /// <summary>Provides methods for working with colors.</summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class PdfColorUtility
  {
    /// <param name="cmyk">CMYK components of the color.</param>
    /// <param name="cmykOffset">Start index of CMYK color components.</param>
    /// <param name="rgb">RGB components.</param>
    /// <param name="rgbOffset">Start index of rgb color components.</param>
    public static void ConvertCmykToRgb(byte[] cmyk, int cmykOffset, byte[] rgb, int rgbOffset)
    {
      // Inverted bytes: 255 means no ink and 0 means full ink.
      double invC = 255 - cmyk[cmykOffset];
      double invM = 255 - cmyk[cmykOffset + 1];
      double invY = 255 - cmyk[cmykOffset + 2];
      double invK = 255 - cmyk[cmykOffset + 3];
      // Worked case: with C=M=Y=0 all inverses are 255, so red = 80 + 0.098*255 + 0.00231*65025,
      // about 255.2.
      double red = 80.0 + 0.5882 * invC - 0.3529 * invM - 0.1373 * invY + 0.00185 * invC * invM + 0.00046 * invY * invC;
      double green = 66.0 - 0.1961 * invC + 0.2745 * invM - 0.0627 * invY + 0.00215 * invC * invM + 8.0E-05 * invY * invC + 0.00062 * invY * invM;
      double blue = 86.0 - 0.3255 * invC - 0.1569 * invM + 0.1647 * invY + 0.00046 * invC * invM + 0.00123 * invY * invC + 0.00215 * invY * invM;
      // Scaling by invK/255 darkens toward zero as K grows. Adding 0.5 before the byte cast rounds
      // instead of truncating, and the clamps keep the cast within 0 to 255. In the worked case
      // red becomes 255.7 and is clamped to 255.
      double scaledRed = red * invK / 255.0 + 0.5;
      if (scaledRed > 255.0)
      {
        scaledRed = 255.0;
      }
      if (scaledRed < 0.0)
      {
        scaledRed = 0.0;
      }
      double scaledGreen = green * invK / 255.0 + 0.5;
      if (scaledGreen > 255.0)
      {
        scaledGreen = 255.0;
      }
      if (scaledGreen < 0.0)
      {
        scaledGreen = 0.0;
      }
      double scaledBlue = blue * invK / 255.0 + 0.5;
      if (scaledBlue > 255.0)
      {
        scaledBlue = 255.0;
      }
      if (scaledBlue < 0.0)
      {
        scaledBlue = 0.0;
      }
      rgb[rgbOffset] = (byte)scaledRed;
      rgb[rgbOffset + 1] = (byte)scaledGreen;
      rgb[rgbOffset + 2] = (byte)scaledBlue;
    }

    /// <param name="cmyk">CMYK components of the color.</param>
    /// <param name="cmykOffset">Start index of cmyk color components.</param>
    /// <param name="r">The red component of color in the range 0 - 1.</param>
    /// <param name="g">The green component of color in the range 0 - 1.</param>
    /// <param name="b">The blue component of color in the range 0 - 1.</param>
    public static void ConvertCmykToRgb(double[] cmyk, int cmykOffset, ref double r, ref double g, ref double b)
    {
      // The double overload expects components in 0 to 1 and does not clamp its outputs.
      double invC = 1.0 - cmyk[cmykOffset];
      double invM = 1.0 - cmyk[cmykOffset + 1];
      double invY = 1.0 - cmyk[cmykOffset + 2];
      double invK = 1.0 - cmyk[cmykOffset + 3];
      // Each weight multiplies, for every ink, either its amount or its inverse, so the sixteen
      // weights sum to 1. With no ink the result is white (1,1,1); with only K=1, weightK is 1 and
      // the result is (0.1373, 0.1216, 0.1255).
      double weightNone = invC * invM * invY * invK;
      r = g = b = weightNone;
      double weightK = invC * invM * invY * cmyk[cmykOffset + 3];
      r = r + 0.1373 * weightK;
      g = g + 0.1216 * weightK;
      b = b + 0.1255 * weightK;
      double weightY = invC * invM * cmyk[cmykOffset + 2] * invK;
      // A corner adds nothing to a channel that has no term. For example, pure yellow gives (1,
      // 0.949, 0), and the four-ink corner has no term at all, so it is black.
      r = r + weightY;
      g = g + 0.949 * weightY;
      double weightYK = invC * invM * cmyk[cmykOffset + 2] * cmyk[cmykOffset + 3];
      r = r + 0.1098 * weightYK;
      g = g + 0.102 * weightYK;
      double weightM = invC * cmyk[cmykOffset + 1] * invY * invK;
      r = r + 0.9255 * weightM;
      b = b + 0.549 * weightM;
      double weightMK = invC * cmyk[cmykOffset + 1] * invY * cmyk[cmykOffset + 3];
      r = r + 0.1412 * weightMK;
      double weightMY = invC * cmyk[cmykOffset + 1] * cmyk[cmykOffset + 2] * invK;
      r = r + 0.9294 * weightMY;
      g = g + 0.1098 * weightMY;
      b = b + 0.1412 * weightMY;
      double weightMYK = invC * cmyk[cmykOffset + 1] * cmyk[cmykOffset + 2] * cmyk[cmykOffset + 3];
      r = r + 0.1333 * weightMYK;
      double weightC = cmyk[cmykOffset] * invM * invY * invK;
      g = g + 0.6784 * weightC;
      b = b + 0.9373 * weightC;
      double weightCK = cmyk[cmykOffset] * invM * invY * cmyk[cmykOffset + 3];
      g = g + 0.0588 * weightCK;
      b = b + 0.1412 * weightCK;
      double weightCY = cmyk[cmykOffset] * invM * cmyk[cmykOffset + 2] * invK;
      g = g + 0.651 * weightCY;
      b = b + 0.3137 * weightCY;
      double weightCYK = cmyk[cmykOffset] * invM * cmyk[cmykOffset + 2] * cmyk[cmykOffset + 3];
      g = g + 0.0745 * weightCYK;
      double weightCM = cmyk[cmykOffset] * cmyk[cmykOffset + 1] * invY * invK;
      r = r + 0.1804 * weightCM;
      g = g + 0.1922 * weightCM;
      b = b + 0.5725 * weightCM;
      double weightCMK = cmyk[cmykOffset] * cmyk[cmykOffset + 1] * invY * cmyk[cmykOffset + 3];
      b = b + 0.0078 * weightCMK;
      double weightCMY = cmyk[cmykOffset] * cmyk[cmykOffset + 1] * cmyk[cmykOffset + 2] * invK;
      r = r + 0.2118 * weightCMY;
      g = g + 0.2119 * weightCMY;
      b = b + 0.2235 * weightCMY;
    }
    internal static void RgbToCmyk(double r, double g, double b, out double c, out double m, out double y, out double k)
    {
      // Pure black is handled first, because otherwise k would be 1 and each division by 1 - k
      // would divide by zero.
      if (r == 0.0 && g == 0.0 && b == 0.0)
      {
        c = m = y = 0.0;
        k = 1.0;
      }
      else
      {
        // Example: r=1, g=0.5, b=0 gives k=0, c=0, m=0.5, y=1.
        k = 1.0 - Math.Max(r, Math.Max(g, b));
        c = (1.0 - r - k) / (1.0 - k);
        m = (1.0 - g - k) / (1.0 - k);
        y = (1.0 - b - k) / (1.0 - k);
      }
    }
  }
}
