/*
 * Integer helpers for compositing 8-bit channels. They cover fixed-point scaling and mixing of
 * values and packed ARGB colors, and separable blend formulas (rounded product, screen, hard
 * light, dodge, burn, soft light). They also move luminosity and saturation between RGB triples.
 * All are static and stateless, work on ints, and the RGB helpers return through out parameters;
 * several formulas build on NavigateDialog.
 */
using System;
using MivaFen.Content;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
  internal class GroupManager
  {
    public GroupManager()
    {
    }

    internal static int ReduceResource(int value)
    {
      // Widens 0..255 to 0..256 so a later >> 8 treats 255 as full: 255 becomes 256, while 127
      // stays 127.
      return value + (value >> 7);
    }

    internal static int DisconnectOutline(int value, int alpha)
    {
      return value * alpha >> 8;
    }

    internal static int HideAddin(int firstValue, int firstAlpha, int secondValue, int secondAlpha)
    {
      return (firstValue * firstAlpha >> 8) + (secondValue * secondAlpha >> 8);
    }

    internal static int PublishStub(int firstColor, int firstAlpha, int secondColor, int secondAlpha)
    {
      // Each channel of both colors is scaled by its own alpha over 256 and the two are summed;
      // the byte cast wraps any sum above 255.
      byte alpha = (byte)(((firstColor >> 24 & 255) * firstAlpha >> 8) + ((secondColor >> 24 & 255) * secondAlpha >> 8));
      byte red = (byte)(((firstColor >> 16 & 255) * firstAlpha >> 8) + ((secondColor >> 16 & 255) * secondAlpha >> 8));
      byte green = (byte)(((firstColor >> 8 & 255) * firstAlpha >> 8) + ((secondColor >> 8 & 255) * secondAlpha >> 8));
      byte blue = (byte)(((firstColor & 255) * firstAlpha >> 8) + ((secondColor & 255) * secondAlpha >> 8));
      return (alpha << 24) + (red << 16) + (green << 8) + blue;
    }

    internal static int NavigateServer(int firstColor, int firstAlpha, int secondColor, int secondAlpha)
    {
      byte alpha = (byte)(((firstColor >> 24 & 255) * firstAlpha >> 8) + ((secondColor >> 24 & 255) * secondAlpha >> 8));
      byte red = (byte)(((firstColor >> 16 & 255) * firstAlpha >> 8) + ((secondColor >> 16 & 255) * secondAlpha >> 8));
      byte green = (byte)(((firstColor >> 8 & 255) * firstAlpha >> 8) + ((secondColor >> 8 & 255) * secondAlpha >> 8));
      byte blue = (byte)(((firstColor & 255) * firstAlpha >> 8) + ((secondColor & 255) * secondAlpha >> 8));
      return (alpha << 24) + (red << 16) + (green << 8) + blue;
    }

    internal static int CheckProcess(int source, int backdrop, int alpha)
    {
      // Linear step from backdrop toward source by alpha / 256: backdrop 100, source 200 and alpha
      // 128 give (100 * 128 + 25600) >> 8 = 150.
      return (source - backdrop) * alpha + (backdrop << 8) >> 8;
    }

    internal static int NavigateDialog(int first, int second)
    {
      // Rounded first * second / 255 without a division: 255 * 255 + 128 = 65153, adding 65153 >>
      // 8 = 254 gives 65407, and >> 8 yields 255.
      int product = first * second + 128;
      return product + (product >> 8) >> 8;
    }

    internal static int ChangeDialog(int first, int second)
    {
      // Sum minus product: 0 returns the other value unchanged, and 255 on either side gives 255.
      return first + second - NavigateDialog(first, second);
    }

    internal static int TestGroup(int backdrop, int source)
    {
      int doubled = source << 1;
      // At or below 127 the backdrop is multiplied by the doubled source; above that it is
      // screened with 2 * source - 255, so source 0 gives 0 and source 255 gives 255.
      if (source <= 127)
      {
        return NavigateDialog(backdrop, doubled);
      }
      else
      {
        return ChangeDialog(backdrop, doubled - 255);
      }
    }

    internal static int NavigateSelection(int backdrop, int source)
    {
      // Divides backdrop by the inverted source with rounding. Backdrop 50 with source 155 gives
      // (25500 + 100) / 200 = 128. Any backdrop at or above the inverted source saturates to 255.
      source = 255 - source;
      if (backdrop == 0)
      {
        return 0;
      }

      if (backdrop >= source)
      {
        return 255;
      }

      return (510 * backdrop + source) / (source << 1);
    }

    internal static int JoinGroup(int backdrop, int source)
    {
      // Mirrors the previous method on the inverted backdrop: a white backdrop always gives 255,
      // and an inverted backdrop at or above source gives 0.
      backdrop = 255 - backdrop;
      if (backdrop == 0)
      {
        return 255;
      }

      if (backdrop >= source)
      {
        return 0;
      }

      return 255 - ((510 * backdrop + source) / (source << 1));
    }

    internal static int GenerateRegistry(int backdrop, int source)
    {
      // Dark sources pull backdrop down by a product of (255 - 2 * source), backdrop and its
      // inverse. Light sources push it toward adjusted, which is a cubic in backdrop below 64 and
      // the square root of 255 * backdrop otherwise.
      if (source < 128)
      {
        return backdrop - NavigateDialog(NavigateDialog(255 - (source << 1), backdrop), 255 - backdrop);
      }
      else
      {
        int adjusted;
        if (backdrop < 64)
        {
          adjusted = NavigateDialog(NavigateDialog((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
        }
        else
        {
          adjusted = (int)Math.Sqrt(255 * backdrop);
        }

        return backdrop + NavigateDialog((source << 1) - 255, adjusted - backdrop);
      }
    }

    internal static void RemoveTreeNode(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int red, out int green, out int blue)
    {
      // Passes source as the color and backdrop as the luminosity donor, so the result keeps the
      // source chroma at the backdrop luminosity.
      ShowIcon(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out red, out green, out blue);
    }

    internal static void CheckBookmark(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int red, out int green, out int blue)
    {
      ShowIcon(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out int adjustedRed, out int adjustedGreen, out int adjustedBlue);
      // The luminosity-adjusted source is then given the spread between the backdrop's largest and
      // smallest channels.
      FormatBuilder(adjustedRed, adjustedGreen, adjustedBlue, backdropRed, backdropGreen, backdropBlue, out red, out green, out blue);
    }

    internal static void ShowIcon(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
    {
      // Luminosity weights 77, 151 and 28 sum to 256; delta moves every channel by the luminosity
      // gap, rounded by + 128.
      int delta = (((((lumRed - red) * 77) + ((lumGreen - green) * 151) + ((lumBlue - blue) * 28)) + 128) >> 8);
      int scale;
      int newRed = red + delta;
      int newGreen = green + delta;
      int newBlue = blue + delta;
      // For values from -256 to 511, bit 256 is set only when a channel is negative or above 255,
      // so one test catches both directions.
      if (((newRed | newGreen | newBlue) & 256) != 0)
      {
        int luminosity = ((((lumRed * 77) + (lumGreen * 151) + (lumBlue * 28)) + 128) >> 8);
        if (delta > 0)
        {
          int maximum = Math.Max(newRed, Math.Max(newGreen, newBlue));
          // Shrinks all channels toward luminosity in 16.16 fixed point so the largest lands on
          // 255, or in the other branch the smallest on 0.
          scale = ((255 - luminosity) << 16) / (maximum - luminosity);
        }
        else
        {
          int minimum = Math.Min(newRed, Math.Min(newGreen, newBlue));
          scale = (luminosity << 16) / (luminosity - minimum);
        }

        newRed = luminosity + (((newRed - luminosity) * scale + 32768) >> 16);
        newGreen = luminosity + (((newGreen - luminosity) * scale + 32768) >> 16);
        newBlue = luminosity + (((newBlue - luminosity) * scale + 32768) >> 16);
      }

      resultRed = newRed;
      resultGreen = newGreen;
      resultBlue = newBlue;
    }

    internal static void FormatBuilder(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
    {
      int minimum = Math.Min(red, Math.Min(green, blue));
      int maximum = Math.Max(red, Math.Max(green, blue));
      // A grey input has no chroma to scale, so all three outputs take the green input.
      if (minimum == maximum)
      {
        resultRed = green;
        resultGreen = green;
        resultBlue = green;
        return;
      }

      int satMinimum = Math.Min(satRed, Math.Min(satGreen, satBlue));
      int luminosity;
      // The 16.16 scale maps the input's max-minus-min spread onto the sat color's spread, moving
      // channels around the input's own luminosity.
      int scale = ((Math.Max(satRed, Math.Max(satGreen, satBlue)) - satMinimum) << 16) / (maximum - minimum);
      luminosity = ((((red * 77) + (green * 151) + (blue * 28)) + 128) >> 8);
      int newRed = luminosity + (((red - luminosity) * scale + 32768) >> 16);
      int newGreen = luminosity + (((green - luminosity) * scale + 32768) >> 16);
      int newBlue = luminosity + (((blue - luminosity) * scale + 32768) >> 16);
      if (((newRed | newGreen | newBlue) & 256) != 0)
      {
        int lowScale, highScale;
        int lowest = Math.Min(newRed, Math.Min(newGreen, newBlue));
        int highest = Math.Max(newRed, Math.Max(newGreen, newBlue));
        if (lowest < 0)
        {
          lowScale = (luminosity << 16) / (luminosity - lowest);
        }
        else
        {
          lowScale = 65536;
        }

        if (highest > 255)
        {
          highScale = ((255 - luminosity) << 16) / (highest - luminosity);
        }
        else
        {
          highScale = 65536;
        }

        // The smaller factor wins, so one pass brings both the low and the high channel back
        // inside 0..255.
        scale = Math.Min(lowScale, highScale);
        newRed = luminosity + (((newRed - luminosity) * scale + 32768) >> 16);
        newGreen = luminosity + (((newGreen - luminosity) * scale + 32768) >> 16);
        newBlue = luminosity + (((newBlue - luminosity) * scale + 32768) >> 16);
      }

      resultRed = newRed;
      resultGreen = newGreen;
      resultBlue = newBlue;
    }
  }
}
