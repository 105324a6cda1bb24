/*
 * Blends RGB colors by moving hue, saturation or luminosity from one color onto another. The
 * instance methods work on doubles: ReplaceComponent and AttachDrive convert to and from HSL with
 * hue in 0..1, which lets AttachNetwork rebuild the base color with the blend's hue, while
 * EditConfig, RemoveProcess and DisposeMethod give a weighted luminance, shift a color to a new
 * luminance and pull stray channels back toward it. The static methods transfer luminosity and
 * saturation on bytes with 8.8 fixed-point integer math and clamp at the end.
 */
namespace MivaFen.Inspector
{
  using System;

  class DeviceInvoker : DirectoryDictionary
  {
    public DeviceInvoker()
    {
    }

    /// <summary>
    /// Converts a color from the RGB system to the HSL system (all components between 0 and 1)
    /// </summary>
    protected void ReplaceComponent(double red, double green, double blue,
        out double hue,
        out double saturation, out double lightness)
    {
      double min = Math.Min(red, Math.Min(green, blue));
      double max = Math.Max(red, Math.Max(green, blue));
      hue = 0;
      lightness = (max + min) / 2.0;

      // Gray input has no hue or saturation; this also avoids dividing by a zero delta below.
      if (max == min)
      {
        hue = 0;
        saturation = 0;
      }
      else
      {
        var delta = max - min;
        if (lightness <= 0.5) saturation = delta / (max + min);
        else saturation = delta / (2.0 - max - min);

        //Work out hue
        if (max == red) hue = 60 * (((green - blue) / delta) % 6);
        // When two channels tie for the max, the later check wins, and the formulas agree; for
        // example (1,1,0) gives 60 degrees from either branch.
        if (max == green) hue = 60 * (((blue - red) / delta) + 2);
        if (max == blue) hue = 60 * (((red - green) / delta) + 4);
        // In C#, % keeps the dividend's sign, so the red branch can give a negative angle; adding
        // 360 wraps it into 0..360 before scaling to 0..1.
        if (hue < 0) hue = hue + 360;
        hue = hue / 360;
      }
    }

    protected void AttachDrive(double hue, double saturation, double lightness, out byte red,
        out byte green, out byte blue)
    {
      if (saturation == 0)
      {
        // Adding 0.5 before the byte cast rounds instead of truncating.
        blue = green = red = (byte)(lightness * 255.0 + 0.5);
      }
      else
      {

        double q, p;

        if (lightness < 0.5) q = lightness * (1.0 + saturation);
        else q = (lightness + saturation) - (lightness * saturation);

        p = 2.0 * lightness - q;

        // Red and blue sample the hue a third of a turn ahead of and behind green; ToggleDatabase
        // wraps the offset back into 0..1.
        red = (byte)(255 * ToggleDatabase(p, q, hue + (1.0 / 3.0)) + 0.5);
        green = (byte)(255 * ToggleDatabase(p, q, hue) + 0.5);
        blue = (byte)(255 * ToggleDatabase(p, q, hue - (1.0 / 3.0)) + 0.5);
      }
    }

    /// <summary>
    /// Evaluates one HSL channel at hue position t: it rises from p to q over the first sixth,
    /// holds q until one half, falls back to p by two thirds, then stays at p. The single wrap
    /// handles t in -1..2.
    /// </summary>
    private double ToggleDatabase(double p, double q, double t)
    {
      if (t < 0) t += 1.0;
      if (t > 1) t -= 1.0;

      if (t < (1.0 / 6.0)) return p + (((q - p) * 6) * t);
      else if (t < (1.0 / 2.0)) return q;
      else if (t < (2.0 / 3.0)) return p + ((q - p) * ((2.0 / 3.0) - t) * 6);
      else return p;
    }

    protected double EditConfig(double red, double green, double blue)
    {
      // The weights sum to 1.0, so a gray (x,x,x) returns x on any scale.
      double result = 0.30 * red + 0.59 * green + 0.11 * blue;
      return result;
    }

    /// <summary>
    /// Scales the channels around their luminance l, so l is kept, until the lowest reaches 0 or
    /// the highest reaches 255; negative input is handled first. Example: (300,100,50) has l =
    /// 154.5 and becomes about (255, 116.9, 59.1).
    /// </summary>
    protected void RemoveProcess(double red, double green, double blue,
        out double resultRed,
        out double resultGreen, out double resultBlue)
    {
      double l = EditConfig(red, green, blue);
      var min = Math.Min(red, Math.Min(green, blue));
      var max = Math.Max(red, Math.Max(green, blue));

      resultRed = red;
      resultGreen = green;
      resultBlue = blue;

      if (min < 0)
      {
        resultRed = l + ((red - l) * l) / (l - min);
        resultGreen = l + ((green - l) * l) / (l - min);
        resultBlue = l + ((blue - l) * l) / (l - min);
      }
      else if (max > 255)
      {
        resultRed = l + ((red - l) * (255 - l)) / (max - l);
        resultGreen = l + ((green - l) * (255 - l)) / (max - l);
        resultBlue = l + ((blue - l) * (255 - l)) / (max - l);
      }
    }

    protected void DisposeMethod(double red, double green, double blue,
        double luminosity, out double resultRed,
        out double resultGreen, out double resultBlue)
    {
      // Adding the same offset to each channel moves the luminance by exactly that amount, because
      // the weights sum to 1.
      double l = luminosity - EditConfig(red, green, blue);
      red = red + l;
      green = green + l;
      blue = blue + l;

      RemoveProcess(red, green, blue, out resultRed, out resultGreen , out resultBlue);
    }

    protected double ExitAssistant(double red, double green, double blue)
    {
      double min = Math.Min(red, Math.Min(green, blue));
      double max = Math.Max(red, Math.Max(green, blue));
      // The spread between the highest and lowest channel is the saturation used by these
      // luminance-based methods.
      return max - min;
    }

    protected void AttachNetwork(byte baseRed, byte baseGreen, byte baseBlue, byte blendRed, byte blendGreen, byte blendBlue,
        out byte resultRed,
        out byte resultGreen, out byte resultBlue)
    {
      double baseHue; double baseSaturation; double baseLightness;
      // Bytes are scaled to 0..1 because ReplaceComponent and AttachDrive work in that range.
      this.ReplaceComponent(baseRed / 255.0, baseGreen / 255.0, baseBlue / 255.0, out baseHue, out baseSaturation, out baseLightness);

      double blendHue; double blendSaturation; double blendLightness;
      this.ReplaceComponent(blendRed / 255.0, blendGreen / 255.0, blendBlue / 255.0, out blendHue, out blendSaturation, out blendLightness);

      this.AttachDrive(blendHue, baseSaturation, baseLightness, out resultRed, out resultGreen, out resultBlue);
    }

    internal static void ReduceDialog(byte baseRed, byte baseGreen, byte baseBlue, byte blendRed, byte blendGreen, byte blendBlue, out byte resultRed, out byte resultGreen, out byte resultBlue)
    {
      // The blend is passed as the source, so the result keeps the blend's chroma and takes the
      // base's luminosity.
      JoinEmulator(blendRed, blendGreen, blendBlue, baseRed, baseGreen, baseBlue, out resultRed, out resultGreen, out resultBlue);
    }

    internal static void JoinEmulator(byte sourceRed, byte sourceGreen, byte sourceBlue, byte targetRed, byte targetGreen, byte targetBlue, out byte resultRed, out byte resultGreen, out byte resultBlue)
    {
      // The integer weights 76, 150 and 29 sum to 255; adding 128 before the shift by 8 rounds the
      // division by 256.
      int difference = (((targetRed - sourceRed) * 76) + ((targetGreen - sourceGreen) * 150) + ((targetBlue - sourceBlue) * 29) + 128) >> 8;
      int red = sourceRed + difference;
      int green = sourceGreen + difference;
      int blue = sourceBlue + difference;

      // A channel below 0 or above 255 has bits set beyond the low eight, so one test catches both
      // sides.
      if (((red | green | blue) >> 8) != 0)
      {
        int luminosity = (((targetRed * 76) + (targetGreen * 150) + (targetBlue * 29) + 128) >> 8);

        int ratio;
        if (difference > 0)
        {
          int max = Math.Max(red, Math.Max(green, blue));
          // An 8.8 ratio that scales the largest channel down to about 256 around the target
          // luminosity. Example: source (255,0,0) onto white gives difference 178, channels
          // (433,178,178), luminosity 254, ratio 2, and the result is (255,253,253).
          ratio = ((256 - luminosity) << 8) / (max - luminosity);
        }
        else // less than zero
        {
          int min = Math.Min(red, Math.Min(green, blue));
          ratio = (luminosity << 8) / (luminosity - min);
        }
        red = luminosity + (((red - luminosity) * ratio + 128) >> 8);
        green = luminosity + (((green - luminosity) * ratio + 128) >> 8);
        blue = luminosity + (((blue - luminosity) * ratio + 128) >> 8);
      }

      // Scaling toward 256 can leave a channel at 256, so each one is capped at 255.
      if (red > 255)
        red = 255;
      resultRed = (byte)red;

      if (green > 255)
        green = 255;
      resultGreen = (byte)green;

      if (blue > 255)
        blue = 255;
      resultBlue = (byte)blue;
    }

    internal static void CopyLine(byte sourceRed, byte sourceGreen, byte sourceBlue, byte targetRed, byte targetGreen, byte targetBlue, out byte resultRed, out byte resultGreen, out byte resultBlue)
    {
      int max = Math.Max(sourceRed, Math.Max(sourceGreen, sourceBlue));
      int min = Math.Min(sourceRed, Math.Min(sourceGreen, sourceBlue));
      if (max == min)
      {
        // A gray source has no hue to keep, so all channels take its one value.
        resultRed = sourceGreen;
        resultGreen = sourceGreen;
        resultBlue = sourceGreen;
      }
      else
      {
        int targetMax = Math.Max(targetRed, Math.Max(targetGreen, targetBlue));
        int targetMin = Math.Min(targetRed, Math.Min(targetGreen, targetBlue));
        // An 8.8 ratio of the target's channel spread to the source's, applied around the source
        // luminosity so the source hue is kept.
        int ratio = ((targetMax - targetMin) << 8) / (max - min);

        int luminosity = (((sourceRed * 76) + (sourceGreen * 150) + (sourceBlue * 29) + 128) >> 8);
        int red = luminosity + (((sourceRed - luminosity) * ratio + 128) >> 8);
        int green = luminosity + (((sourceGreen - luminosity) * ratio + 128) >> 8);
        int blue = luminosity + (((sourceBlue - luminosity) * ratio + 128) >> 8);

        if (((red | green | blue) >> 8) != 0)
        {
          int minComponent = Math.Min(red, Math.Min(green, blue));
          int maxComponent = Math.Max(red, Math.Max(green, blue));

          int acceptableDifference;
          // Each side gets the ratio that brings its outlying channel to 0 or about 256; a side
          // that is in range gets 255, and the smaller ratio is applied so both sides fit.
          if (minComponent < 0)
            acceptableDifference = ((luminosity << 8) / (luminosity - minComponent));
          else
            acceptableDifference = 255;

          int acceptableDifferenceMaxComponent;
          if (maxComponent > 255)
            acceptableDifferenceMaxComponent = ((256 - luminosity) << 8) / (maxComponent - luminosity);
          else
            acceptableDifferenceMaxComponent = 255;

          ratio = Math.Min(acceptableDifference, acceptableDifferenceMaxComponent);

          red = luminosity + (((red - luminosity) * ratio + 128) >> 8);
          green = luminosity + (((green - luminosity) * ratio + 128) >> 8);
          blue = luminosity + (((blue - luminosity) * ratio + 128) >> 8);
        }

        // As in JoinEmulator, a channel scaled to 256 is capped at 255.
        if (red > 255)
        {
          red = 255;
        }
        resultRed = (byte)red;

        if (green > 255)
        {
          green = 255;
        }
        resultGreen = (byte)green;

        if (blue > 255)
        {
          blue = 255;
        }
        resultBlue = (byte)blue;
      }
    }
  }
}
