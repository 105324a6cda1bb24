/*
 * Integer pixel-blending math on 0..255 channels: alpha scaling in 1/256 steps, packed color
 * mixing, separable blend modes built on the rounded multiply ToggleControl, and luminosity and
 * saturation transfers using weights 77/151/28. All methods are static and stateless; ResolvePage
 * and DisposeTextFile chain ShowDeployment and InsertDialog.
 */
using System;
using System.Linq;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
  internal class TemplateOptions
  {
    public TemplateOptions() { }

    /// <summary>
    /// Maps 0..255 to 0..256 so 255 becomes an exact full scale: 255 gives 256, 128 gives 129.
    /// </summary>
    internal static int ChangePage(int value)
    {
      return value + (value >> 7);
    }

    internal static int ChangePartition(int value, int alpha)
    {
      return (value * alpha) >> 8;
    }

    internal static int BuildStub(int firstValue, int firstAlpha, int secondValue, int secondAlpha)
    {
      return ((firstValue * firstAlpha) >> 8) + ((secondValue * secondAlpha) >> 8);
    }

    /// <summary>
    /// Per channel v1*a1/256 + v2*a2/256; the byte cast keeps the low eight bits, so sums over 255
    /// wrap.
    /// </summary>
    internal static int CleanActivator(int firstColor, int firstAlpha, int secondColor, int secondAlpha)
    {
      byte d = (byte)(((((firstColor >> 24) & 0xff) * firstAlpha) >> 8) + ((((secondColor >> 24) & 0xff) * secondAlpha) >> 8));
      byte a = (byte)(((((firstColor >> 16) & 0xff) * firstAlpha) >> 8) + ((((secondColor >> 16) & 0xff) * secondAlpha) >> 8));
      byte b = (byte)(((((firstColor >> 8) & 0xff) * firstAlpha) >> 8) + ((((secondColor >> 8) & 0xff) * secondAlpha) >> 8));
      byte c = (byte)((((firstColor & 0xff) * firstAlpha) >> 8) + (((secondColor & 0xff) * secondAlpha) >> 8));

      return ((d << 24) + (a << 16) + (b << 8) + c);
    }

    /// <summary>
    /// Same as CleanActivator.
    /// </summary>
    internal static int ChangeConfig(int firstColor, int firstAlpha, int secondColor, int secondAlpha)
    {
      byte d = (byte)(((((firstColor >> 24) & 0xff) * firstAlpha) >> 8) + ((((secondColor >> 24) & 0xff) * secondAlpha) >> 8));
      byte a = (byte)(((((firstColor >> 16) & 0xff) * firstAlpha) >> 8) + ((((secondColor >> 16) & 0xff) * secondAlpha) >> 8));
      byte b = (byte)(((((firstColor >> 8) & 0xff) * firstAlpha) >> 8) + ((((secondColor >> 8) & 0xff) * secondAlpha) >> 8));
      byte c = (byte)((((firstColor & 0xff) * firstAlpha) >> 8) + (((secondColor & 0xff) * secondAlpha) >> 8));

      return ((d << 24) + (a << 16) + (b << 8) + c);
    }

    /// <summary>
    /// Lerp by alpha/256: source 200, backdrop 100, alpha 128 gives 150.
    /// </summary>
    internal static int ListAspect(int source, int backdrop, int alpha)
    {
      return (((((source - backdrop) * alpha) + (backdrop << 8)) >> 8));
    }

    /// <summary>
    /// Rounded left*right/255 without division: 255,255 gives 255 and 128,128 gives 64.
    /// </summary>
    internal static int ToggleControl(int left, int right)
    {
      var result = (left * right) + 128;
      return (result + (result >> 8)) >> 8;
    }

    /// <summary>
    /// Screen: 255 with anything stays 255; 0 returns the other value.
    /// </summary>
    internal static int ConnectEditor(int left, int right)
    {
      return left + right - ToggleControl(left, right);
    }

    internal static int PublishFunction(int backdrop, int source)
    {
      // Hard-light style split: sources up to 127 multiply with twice the source; above that they
      // screen with twice the source minus 255.
      var result = source << 1;
      if (source <= 127)
      {
        return ToggleControl(backdrop, result);
      }
      return ConnectEditor(backdrop, result - 255);
    }

    internal static int ProcessXmlFile(int backdrop, int source)
    {
      // Color dodge, round(backdrop*255/(255-source)) via (x*510+d)/(2d); backdrop 50, source 155
      // gives 128.
      source = 255 - source;
      if (backdrop == 0) return 0;
      // Also catches source 255, whose divisor would be 0.
      if (backdrop >= source) return 255;
      return ((backdrop * 510) + source) / (source << 1);
    }

    internal static int CleanStub(int backdrop, int source)
    {
      // Color burn: 255 - round((255-backdrop)*255/source); backdrop 200, source 100 gives 115.
      backdrop = 255 - backdrop;
      if (backdrop == 0) return 255;
      // Source 0 returns here for any positive inverted backdrop, so the division never sees zero.
      if (backdrop >= source) return 0;
      return 255 - (((backdrop * 510) + source) / (source << 1));
    }

    internal static int QuoteStream(int backdrop, int source)
    {
      int result = 0;
      // Below 128 the backdrop is darkened by (255-2s)*b*(255-b), all in 0..255 scale.
      if (source < 128)
      {
        return
            backdrop -
                ToggleControl(
                    ToggleControl(255 - (source << 1), backdrop),
                    255 - backdrop);
      }
      else
      {
        // Below 64 the curve is ((16b-12)b+4)b with 255 as one, each product rounded by
        // ToggleControl; otherwise sqrt(255*b).
        if (backdrop < 64)
        {
          result = ToggleControl(ToggleControl((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
        }
        else
        {
          result = (int)Math.Sqrt(255d * backdrop);
        }
        return
          backdrop + ToggleControl((source << 1) - 255, result - backdrop);
      }
    }

    internal static void ResolvePage(int firstRed, int firstGreen, int firstBlue, int secondRed, int secondGreen, int secondBlue, out int red, out int green, out int blue)
    {
      // Second color's channels with the first color's luminosity.
      ShowDeployment(secondRed, secondGreen, secondBlue, firstRed, firstGreen, firstBlue, out red, out green, out blue);
    }

    internal static void DisposeTextFile(int firstRed, int firstGreen, int firstBlue, int secondRed, int secondGreen, int secondBlue, out int red, out int green, out int blue)
    {
      int a, b, c;

      // Second color with the first's luminosity, then its channel spread rescaled to the first
      // color's max-min range.
      ShowDeployment(secondRed, secondGreen, secondBlue, firstRed, firstGreen, firstBlue, out a, out b, out c);
      InsertDialog(a, b, c, firstRed, firstGreen, firstBlue, out red, out green, out blue);
    }

    internal static void ShowDeployment(int colorRed, int colorGreen, int colorBlue, int lumRed, int lumGreen, int lumBlue, out int red, out int green, out int blue)
    {
      // Luminosity gap, weights summing to 256, rounded by +128; added to every channel.
      var l = (((lumRed - colorRed) * 77) + ((lumGreen - colorGreen) * 151) + ((lumBlue - colorBlue) * 28) + 128) >> 8;
      var s = 0;
      var r = colorRed + l;
      var g = colorGreen + l;
      var rB = colorBlue + l;
      // For -256..511, bit 8 is set exactly when a channel left 0..255.
      if (((r | g | rB) & 0x100) != 0)
      {
        var ur = ((lumRed * 77) + (lumGreen * 151) + (lumBlue * 28) + 128) >> 8;
        if (l > 0)
        {
          var aux = Math.Max(r, Math.Max(g, rB));
          // 16.16 factor pulling the top channel to 255 around ur; the other branch lifts the
          // lowest to 0. The sign of l picks the branch.
          s = ((255 - ur) << 16) / (aux - ur);
        }
        else
        {
          var aux = Math.Min(r, Math.Min(g, rB));
          s = (ur << 16) / (ur - aux);
        }
        r = (ur + (((r - ur) * s) + 0x8000 >> 16));
        g = (ur + (((g - ur) * s) + 0x8000 >> 16));
        rB = (ur + (((rB - ur) * s) + 0x8000 >> 16));
      }
      red = r;
      green = g;
      blue = rB;
    }

    internal static void InsertDialog(int colorRed, int colorGreen, int colorBlue, int satRed, int satGreen, int satBlue, out int red, out int green, out int blue)
    {
      int min = Math.Min(colorRed, Math.Min(colorGreen, colorBlue));
      int max = Math.Max(colorRed, Math.Max(colorGreen, colorBlue));

      int s;
      int lumIn;
      int w;
      int h;
      int wrapR;
      int wrapG;
      int wrapB;
      int maxC;
      int minC;

      // Gray input has no spread to scale; all outputs take green.
      if (min == max)
      {
        red = colorGreen;
        green = colorGreen;
        blue = colorGreen;
        return;
      }
      minC = Math.Min(satRed, Math.Min(satGreen, satBlue));
      lumIn = (colorRed * 77) + (colorGreen * 151) + (colorBlue * 28) + 128 >> 8;
      maxC = Math.Max(satRed, Math.Max(satGreen, satBlue));
      // 16.16 factor mapping max-min onto the sat color's range; channels scale around lumIn, not
      // min.
      s = ((maxC - minC) << 16) / (max - min);
      wrapR = lumIn + (((colorRed - lumIn) * s) + 0x8000 >> 16);
      wrapG = lumIn + (((colorGreen - lumIn) * s) + 0x8000 >> 16);
      wrapB = lumIn + (((colorBlue - lumIn) * s) + 0x8000 >> 16);
      if (((wrapR | wrapG | wrapB) & 0x100) != 0)
      {
        int lhMax, mhMax;
        int min2 = Math.Min(wrapR, Math.Min(wrapG, wrapB));
        int max2 = Math.Max(wrapR, Math.Max(wrapG, wrapB));
        // lhMax takes the lowest channel to 0, mhMax the highest to 255; the smaller keeps both in
        // range.
        if (min2 < 0) lhMax = (lumIn << 16) / (lumIn - min2);
        else lhMax = (1 << 16);
        if (max2 > 255) mhMax = ((255 - lumIn) << 16) / (max2 - lumIn);
        else mhMax = (1 << 16);
        s = Math.Min(lhMax, mhMax);
        wrapR = lumIn + (((wrapR - lumIn) * s) + 0x8000 >> 16);
        wrapG = lumIn + (((wrapG - lumIn) * s) + 0x8000 >> 16);
        wrapB = lumIn + (((wrapB - lumIn) * s) + 0x8000 >> 16);
      }
      // lumIn is reused here as the blue result.
      w = (wrapR);
      h = (wrapG);
      lumIn = (wrapB);
      red = w;
      green = h;
      blue = lumIn;
    }

  }
}
