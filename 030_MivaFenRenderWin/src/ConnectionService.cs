/*
 * Colour arithmetic for blends that trade hue, saturation and luminosity between a backdrop and a
 * source colour. The protected double methods take channels in 0..1. CheckPath and GeneratePane
 * convert between RGB and HSL, FindFunction gives weighted luminosity, ConnectToolbox moves a
 * colour to a target luminosity, and ExtractOutline pulls out-of-range channels back toward it.
 * ExitStub chains the HSL pair. The static methods do the same kind of work on bytes, using 16.16
 * fixed-point integers and weights 77/151/28, which sum to 256.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Win
{
   internal class ConnectionService : StoreInfo
   {
      public ConnectionService()
          : base()
      {
      }

      /// <summary>
      /// Converts RGB in 0..1 to HSL with all outputs in 0..1; hue is found in degrees and divided
      /// by 360 at the end. For example, (0, 0, 1) gives lightness 0.5, saturation 1 and hue 240 /
      /// 360 ≈ 0.667.
      /// </summary>
      protected void CheckPath(double red, double green, double blue,
          out double hue, out double saturation, out double lightness)
      {
         double threshold = Math.Min(red, Math.Min(green, blue));
         double residual = Math.Max(red, Math.Max(green, blue));

         hue = 0.0;
         lightness = (residual + threshold) / 2.0;

         // Grey input has no hue or saturation, and returning here keeps the divisions by
         // difference below from dividing by zero.
         if (residual == threshold)
         {
            hue = 0.0;
            saturation = 0.0;

            return;
         }

         double difference = residual - threshold;

         // Saturation divides by the distance to the nearer end of the lightness range: max + min
         // at lightness 0.5 or below, 2 - max - min above.
         if (lightness <= 0.5)
         {
            saturation = difference / (residual + threshold);
         }
         else
         {
            saturation = difference / (2.0 - residual - threshold);
         }

         // These tests are not exclusive: when channels tie for the maximum, a later test
         // overwrites the hue, so green wins over red and blue wins over both.
         if (residual == red)
         {
            // C# % keeps the dividend's sign, so a negative hue stays negative here and is
            // corrected by adding 360 below.
            hue = 60.0 * (((green - blue) / difference) % 6.0);
         }

         if (residual == green)
         {
            hue = 60.0 * ((blue - red) / difference + 2.0);
         }

         if (residual == blue)
         {
            hue = 60.0 * ((red - green) / difference + 4.0);
         }

         if (hue < 0.0)
         {
            hue = hue + 360.0;
         }

         hue = hue / 360.0;
      }

      protected void GeneratePane(double hue, double saturation, double lightness,
          out byte red, out byte green, out byte blue)
      {
         // Zero saturation is grey, so every channel equals the lightness; lightness 0.5 gives 0.5
         // * 255 + 0.5 = 128 after the byte cast truncates.
         if (saturation == 0.0)
         {
            red = green = blue = (byte)(lightness * 255.0 + 0.5);

            return;
         }

         // calculate is the top of the channel range and image the bottom; they sit symmetrically
         // about lightness, so their mean is always the lightness.
         double calculate = (lightness < 0.5) ? lightness * (1.0 + saturation) :
                                                            lightness + saturation - lightness * saturation;

         double image = 2.0 * lightness - calculate;

         // The channels sample hue a third of a turn apart; with hue in 0..1, hue ± 1/3 lies in
         // -1/3..4/3, and the single wrap in HueToChannel brings it back into 0..1.
         red = (byte)(HueToChannel(image, calculate, hue + (1.0 / 3.0)) * 255.0 + 0.5);
         green = (byte)(HueToChannel(image, calculate, hue) * 255.0 + 0.5);
         blue = (byte)(HueToChannel(image, calculate, hue - (1.0 / 3.0)) * 255.0 + 0.5);
      }

      /// <summary>
      /// Piecewise-linear profile over one hue turn: rising from low to high over the first sixth,
      /// high until one half, falling to low by two thirds, then low. It wraps by at most one turn,
      /// so hue must lie in -1..2.
      /// </summary>
      private double HueToChannel(double low, double high, double hue)
      {
         if (hue < 0.0)
         {
            hue++;
         }

         if (hue > 1.0)
         {
            hue--;
         }

         if (hue < (1.0 / 6.0))
         {
            return low + (high - low) * 6.0 * hue;
         }
         else if (hue < 0.5)
         {
            return high;
         }
         else if (hue < (2.0 / 3.0))
         {
            return low + (high - low) * ((2.0 / 3.0) - hue) * 6.0;
         }

         return low;
      }

      /// <summary>
      /// Weights 0.3, 0.59 and 0.11 sum to 1, so white gives 1 and black gives 0.
      /// </summary>
      protected double FindFunction(double red, double green, double blue)
      {
         return 0.3 * red + 0.59 * green + 0.11 * blue;
      }

      /// <summary>
      /// Scales every channel about the luminosity by one shared factor, so both luminosity and hue
      /// are kept; colours already within 0..1 are returned unchanged.
      /// </summary>
      protected void ExtractOutline(double red, double green, double blue,
          out double resultRed, out double resultGreen, out double resultBlue)
      {
         double data = FindFunction(red, green, blue);
         double threshold = Math.Min(red, Math.Min(green, blue));
         double residual = Math.Max(red, Math.Max(green, blue));

         resultRed = red;
         resultGreen = green;
         resultBlue = blue;

         // A negative minimum is pulled up to exactly 0: with luminosity 0.4 and minimum -0.2 the
         // factor is 0.4 / 0.6, so -0.2 maps to 0.4 - 0.6 * (0.4 / 0.6) = 0.
         if (threshold < 0.0)
         {
            resultRed = data + (red - data) * data / (data - threshold);
            resultGreen = data + (green - data) * data / (data - threshold);
            resultBlue = data + (blue - data) * data / (data - threshold);
         }
         else if (residual > (1.0 + double.Epsilon * 4.0))
         {
            // A maximum above 1 is pulled down to exactly 1. Because double.Epsilon is the
            // smallest positive double, 1.0 + 4 * double.Epsilon evaluates to 1.0, so this branch
            // runs for any maximum above 1.
            resultRed = data + (red - data) * (1.0 - data) / (residual - data);
            resultGreen = data + (green - data) * (1.0 - data) / (residual - data);
            resultBlue = data + (blue - data) * (1.0 - data) / (residual - data);
         }
      }

      /// <summary>
      /// Adds the same shift to every channel so that the luminosity matches, then clips; hue
      /// changes only if clipping rescales.
      /// </summary>
      protected void ConnectToolbox(double red, double green, double blue,
          double luminosity, out double resultRed, out double resultGreen, out double resultBlue)
      {
         double residual = luminosity - FindFunction(red, green, blue);

         red = red + residual;
         green = green + residual;
         blue = blue + residual;

         ExtractOutline(red, green, blue, out resultRed, out resultGreen, out resultBlue);
      }

      protected double DisconnectControl(double red, double green, double blue)
      {
         double threshold = Math.Min(red, Math.Min(green, blue));

         return Math.Max(red, Math.Max(green, blue)) - threshold;
      }

      protected void ExitStub(byte backdropRed, byte backdropGreen, byte backdropBlue,
          byte sourceRed, byte sourceGreen, byte sourceBlue, out byte resultRed,
          out byte resultGreen, out byte resultBlue)
      {
         double backdropHue, backdropSaturation, backdropLightness, sourceHue, sourceSaturation, sourceLightness;

         CheckPath((double)backdropRed / 255.0, (double)backdropGreen / 255.0, (double)backdropBlue / 255.0,
                                out backdropHue, out backdropSaturation, out backdropLightness);

         CheckPath((double)sourceRed / 255.0, (double)sourceGreen / 255.0, (double)sourceBlue / 255.0,
                                out sourceHue, out sourceSaturation, out sourceLightness);

         // The result takes the source hue and the backdrop saturation and lightness.
         GeneratePane(sourceHue, backdropSaturation, backdropLightness, out resultRed, out resultGreen, out resultBlue);
      }

      /// <summary>
      /// The source is passed as the colour and the backdrop as the luminosity provider, so the
      /// result has the source's hue and saturation at the backdrop's luminosity.
      /// </summary>
      internal static void ViewFunction(byte backdropRed, byte backdropGreen, byte backdropBlue,
          byte sourceRed, byte sourceGreen, byte sourceBlue, out byte resultRed,
          out byte resultGreen, out byte resultBlue)
      {
         ProcessTeltanex(sourceRed, sourceGreen, sourceBlue,
             backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
      }

      /// <summary>
      /// Worked example: colour (250,10,10) with lum (128,128,128) gives lumDiff 46 and channels
      /// (296,56,56). Rescaling with the 16.16 factor 49542 about luminosity 128 then yields
      /// (255,74,74).
      /// </summary>
      internal static void ProcessTeltanex(byte colorRed, byte colorGreen, byte colorBlue,
          byte lumRed, byte lumGreen, byte lumBlue, out byte resultRed,
          out byte resultGreen, out byte resultBlue)
      {
         // Shifts bind looser than + and -, so the whole weighted sum plus 128 is shifted by 8,
         // which rounds to nearest.
         int lumDiff = (lumRed - colorRed) * 77 + (lumGreen - colorGreen) * 151 + (lumBlue - colorBlue) * 28 + 128 >> 8;
         int residual;

         int red = colorRed + lumDiff;
         int green = colorGreen + lumDiff;
         int blue = colorBlue + lumDiff;

         // Channels lie in -255..510. Bit 8 is set exactly for 256..510 and, in two's complement,
         // for -255..-1, so one test catches any channel outside 0..255.
         if (((red | green | blue) & 256) != 0)
         {
            int lum = lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128 >> 8;

            // A positive shift can only overflow upward, so the factor maps the maximum to 255; a
            // negative shift maps the minimum to 0. In both cases the divisor is positive because
            // lum's luminosity lies within 0..255.
            if (lumDiff > 0)
            {
               int maxChannel = Math.Max(red, Math.Max(green, blue));

               residual = ((255 - lum << 16) / (maxChannel - lum));
            }
            else
            {
               int minChannel = Math.Min(red, Math.Min(green, blue));

               residual = (lum << 16) / (lum - minChannel);
            }

            // Adding 32768, one half in 16.16, before >> 16 rounds each scaled offset; >> floors
            // negative products.
            red = lum + ((red - lum) * residual + 32768 >> 16);
            green = lum + ((green - lum) * residual + 32768 >> 16);
            blue = lum + ((blue - lum) * residual + 32768 >> 16);
         }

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

      /// <summary>
      /// Gives the colour the spread (maximum minus minimum) of sat while keeping the colour's own
      /// luminosity.
      /// </summary>
      internal static void UpdateBitmap(byte colorRed, byte colorGreen, byte colorBlue,
          byte satRed, byte satGreen, byte satBlue, out byte resultRed,
          out byte resultGreen, out byte resultBlue)
      {
         int maximum = Math.Max(colorRed, Math.Max(colorGreen, colorBlue));
         int minimum = Math.Min(colorRed, Math.Min(colorGreen, colorBlue));

         // A grey colour has no direction to scale along, so it is returned with its three equal
         // channels. This also keeps the divisor maximum - minimum from being zero.
         if (minimum == maximum)
         {
            resultRed = colorGreen;
            resultGreen = colorGreen;
            resultBlue = colorGreen;
            return;
         }

         int maxMax = Math.Max(satRed, Math.Max(satGreen, satBlue));
         int maxMin = Math.Min(satRed, Math.Min(satGreen, satBlue));

         // Example: colour (200,100,100) with sat spread 255 gives a factor of 16711680 / 100 =
         // 167116, luminosity 130 and channels (308,54,54).
         int outside = ((maxMax - maxMin) << 16) / (maximum - minimum);
         int sum = (colorRed * 77 + colorGreen * 151 + colorBlue * 28 + 128) >> 8;
         int first = sum + ((colorRed - sum) * outside + 32768 >> 16);
         int last = sum + ((colorGreen - sum) * outside + 32768 >> 16);
         int average = sum + ((colorBlue - sum) * outside + 32768 >> 16);

         // Both ends may overflow here, so a factor is found for each end and the smaller one
         // wins. In the example, max 308 gives (125 << 16) / 178 = 46022, and the result is
         // (255,77,77).
         if (((first | last | average) & 256) != 0)
         {
            int min = Math.Min(first, Math.Min(last, average));
            int max = Math.Max(first, Math.Max(last, average));
            int minResidual, maxResidual;

            if (min < 0)
            {
               minResidual = (sum << 16) / (sum - min);
            }
            else
            {
               // 0x10000 is 1.0 in 16.16, so this end is left unscaled.
               minResidual = 0x10000;
            }

            if (max > 255)
            {
               maxResidual = ((255 - sum) << 16) / (max - sum);
            }
            else
            {
               maxResidual = 0x10000;
            }

            outside = Math.Min(minResidual, maxResidual);

            first = sum + ((first - sum) * outside + 32768 >> 16);
            last = sum + ((last - sum) * outside + 32768 >> 16);
            average = sum + ((average - sum) * outside + 32768 >> 16);
         }

         if (first > 255)
         {
            first = 255;
         }

         resultRed = (byte)first;

         if (last > 255)
         {
            last = 255;
         }

         resultGreen = (byte)last;

         if (average > 255)
         {
            average = 255;
         }

         resultBlue = (byte)average;
      }
   }
}
