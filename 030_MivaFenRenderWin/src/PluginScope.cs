/*
 * Static fixed-point helpers for mixing 8-bit colour channels, where 255 stands for full intensity
 * and most factors are in 256ths. OrderStub is a rounded product divided by 255, and the
 * per-channel blends build on it: screen, hard light, colour dodge, colour burn and soft light.
 * JoinActivity and BuildTextFile move a whole RGB triple to a new luminosity or a new
 * max-minus-min spread, clipping toward the luminosity.
 */
using System;

namespace MivaFen.Render.Win
{
  internal class PluginScope
  {
    public PluginScope()
    {
    }

    internal static int SplitReference(int value)
    {
      // Maps 0..255 onto 0..256: 127 stays 127, 128 becomes 129 and 255 becomes 256. A factor made
      // this way and applied with DeployAspect's >> 8 therefore leaves the value unchanged at full
      // intensity.
      return(((value) + ((value) >> 7)));
    }

    internal static int DeployAspect(int value, int factor)
    {
      return(((value ) * (factor) >> 8));
    }

    internal static int SplitDockingPane(int first, int firstFactor,
      int second, int secondFactor)
    {
      return(((first ) * (firstFactor) >> 8) + ((second) * (secondFactor) >> 8));
    }

    internal static int IncreaseXmlFile(int firstColor, int firstFactor, int secondColor, int secondFactor)
    {
      // Each channel is mixed separately. The byte cast keeps only the low 8 bits, so factors
      // summing above 256 can wrap a channel.
      byte alpha = (byte)(((((firstColor >> 24) & 0xFF)) * (firstFactor) >> 8) + ((((secondColor >> 24) & 0xFF)) * (secondFactor) >> 8));
      byte red = (byte)(((((firstColor >> 16) & 0xFF)) * (firstFactor) >> 8) + ((((secondColor >> 16) & 0xFF)) * (secondFactor) >> 8));
      byte green = (byte)(((((firstColor >> 8) & 0xFF)) * (firstFactor) >> 8) + ((((secondColor >> 8) & 0xFF)) * (secondFactor) >> 8));
      byte blue = (byte)(((( firstColor & 0xFF)) * (firstFactor) >> 8) + ((( secondColor & 0xFF)) * (secondFactor) >> 8));
      return ((alpha << 24) + (red << 16) + (green << 8) + blue );
    }

    internal static int NavigateSelection(int firstColor, int firstFactor, int secondColor, int secondFactor)
    {
      // Computes the same per-channel mix as IncreaseXmlFile.
      byte alpha = (byte)(((((firstColor >> 24) & 0xFF)) * (firstFactor) >> 8) + ((((secondColor >> 24) & 0xFF)) * (secondFactor) >> 8));
      byte red = (byte)(((((firstColor >> 16) & 0xFF)) * (firstFactor) >> 8) + ((((secondColor >> 16) & 0xFF)) * (secondFactor) >> 8));
      byte green = (byte)(((((firstColor >> 8) & 0xFF)) * (firstFactor) >> 8) + ((((secondColor >> 8) & 0xFF)) * (secondFactor) >> 8));
      byte blue = (byte)(((( firstColor & 0xFF)) * (firstFactor) >> 8) + ((( secondColor & 0xFF)) * (secondFactor) >> 8));
      return ((alpha << 24) + (red << 16) + (green << 8) + blue);
    }

    internal static int GenerateTreeNode(int source, int backdrop, int factor)
    {
      // Moves from backdrop toward source by factor/256. For example, source 200, backdrop 100 and
      // factor 128 give 38400 >> 8 = 150.
      return ((source - backdrop) * factor + (backdrop << 8)) >> 8;
    }

    internal static int OrderStub(int first, int second)
    {
      // Performs a rounded division by 255 without a divide. For example, 255 * 255 gives product
      // 65153, then (65153 + 254) >> 8 = 255, so a full 255 leaves the other value unchanged.
      int product = first * second + 0x80;
      return ((product + (product >> 8)) >> 8);
    }

    internal static int HideBuilder(int first, int second)
    {
      // Screen: a + b - a*b/255, which for inputs in 0..255 is never darker than either input.
      return first + second - OrderStub(first, second);
    }

    internal static int ListProject(int backdrop, int source)
    {
      int doubled = source << 1;
      // Hard light: sources up to 127 multiply the backdrop by 2*source, and larger sources screen
      // it with 2*source - 255.
      if (source <= 127)
      {
        return OrderStub(backdrop, doubled);
      }
      else
      {
        return HideBuilder(backdrop, doubled - 255);
      }
    }

    internal static int FormatBookmark(int backdrop, int source)
    {
      source = 255 - source;
      if (backdrop == 0)
      {
        return 0;
      }
      else if (backdrop >= source)
      {
        return 255;
      }
      else
      {
        // Rounded colour dodge: backdrop / (255 - source) scaled to 255. A zero backdrop gives 0,
        // and any backdrop at or above 255 - source gives 255.
        return (((2 * 255) * backdrop + source) / (source << 1));
      }
    }

    internal static int SaveNode(int backdrop, int source)
    {
      backdrop = 255 - backdrop;
      if (backdrop == 0)
      {
        return 255;
      }
      else if (backdrop >= source)
      {
        return 0;
      }
      else
      {
        // Colour burn, mirroring the dodge on the inverted backdrop.
        return (255 - ((2 * 255) * backdrop + source) / (source << 1));
      }
    }

    internal static int DeployAction(int backdrop, int source)
    {
      if (source < 128)
      {
        return backdrop - OrderStub(OrderStub(255 - (source << 1), backdrop), 255 - backdrop);
      }
      else
      {
        int root;
        if (backdrop < 64)
        {
          // Soft light: below 64, the curve value is a cubic in the backdrop; otherwise it is the
          // square root of 255*backdrop. Both stay on the 0..255 scale.
          root = OrderStub(OrderStub(((backdrop << 4) - 12 * 255), backdrop) + 4 * 255, backdrop);
        }
        else
        {
          root = (int)Math.Sqrt(255d * backdrop);
        }
        return backdrop + OrderStub((source << 1) - 255, root - backdrop);
      }
    }

    internal static void TestEmulator(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int red, out int green, out int blue)
    {
      // Gives the source colour the backdrop's luminosity.
      JoinActivity(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out red, out green, out blue);
    }

    internal static void ClearEditor(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int red, out int green, out int blue)
    {
      int lumRed;
      int lumGreen;
      int lumBlue;
      JoinActivity(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out lumRed, out lumGreen, out lumBlue);
      // Applies the backdrop's luminosity to the source, then rescales that result to the
      // backdrop's max-minus-min spread.
      BuildTextFile(lumRed, lumGreen, lumBlue, backdropRed, backdropGreen, backdropBlue, out red, out green, out blue);
    }

    internal static void JoinActivity(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
    {
      int delta = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 0x80) >> 8;
      int scale;
      int newRed = red + delta;
      int newGreen = green + delta;
      int newBlue = blue + delta;
      // For inputs in 0..255, each new channel lies in -255..510, and bit 0x100 is set exactly
      // when a channel is below 0 or above 255.
      if (((newRed | newGreen | newBlue) & 0x100) != 0)
      {
        int luminosity = ((lumRed) * 77 + (lumGreen) * 151 + (lumBlue) * 28 + 0x80) >> 8;
        if (delta > 0)
        {
          int maximum = Math.Max(newRed, Math.Max(newGreen, newBlue));
          // Example: red (255,0,0) taking white's luminosity gets delta 178 and becomes
          // (433,178,178). Luminosity 255 makes scale 0, so every channel lands on 255.
          scale = (255 - luminosity) * (1 << 16) / (maximum - luminosity);
        }
        else
        {
          int minimum = Math.Min(newRed, Math.Min(newGreen, newBlue));
          scale = (luminosity) * (1 << 16) / (luminosity - minimum);
        }
        newRed = luminosity + ((newRed - luminosity) * scale + 0x8000 >> 16);
        newGreen = luminosity + ((newGreen - luminosity) * scale + 0x8000 >> 16);
        newBlue = luminosity + ((newBlue - luminosity) * scale + 0x8000 >> 16);
      }
      resultRed = newRed;
      resultGreen = newGreen;
      resultBlue = newBlue;
    }

    internal static void BuildTextFile(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
    {
      int minimum = Math.Min(red, Math.Min(green, blue));
      int maximum = Math.Max(red, Math.Max(green, blue));
      if (minimum == maximum)
      {
        // A grey input has no spread to rescale and is returned as grey.
        resultRed = green;
        resultGreen = green;
        resultBlue = green;
        return;
      }
      int satMinimum = Math.Min(satRed, Math.Min(satGreen, satBlue));
      int luminosity;
      // This is a 16.16 ratio of target spread to current spread. For example, (200,100,100)
      // toward a spread of 50 gives scale 32768, luminosity 130 and result (165,115,115).
      int scale = ((Math.Max(satRed, Math.Max(satGreen, satBlue)) - satMinimum) * (1 << 16) / (maximum - minimum));
      luminosity = ((red * 77) + (green * 151) + (blue * 28) + 0x80) >> 8;
      int newRed = luminosity + ((red - luminosity) * scale + 0x8000 >> 16);
      int newGreen = luminosity + ((green - luminosity) * scale + 0x8000 >> 16);
      int newBlue = luminosity + ((blue - luminosity) * scale + 0x8000 >> 16);
      if (((newRed | newGreen | newBlue) & 0x100) > 0)
      {
        int lowScale;
        int highScale;
        int newMinimum = Math.Min(newRed, Math.Min(newGreen, newBlue));
        int newMaximum = Math.Max(newRed, Math.Max(newGreen, newBlue));
        if (newMinimum < 0)
        {
          lowScale = (luminosity * (1 << 16)) / (luminosity - newMinimum);
        }
        else
        {
          lowScale = 1 << 16;
        }

        if (newMaximum > 0xFF)
        {
          highScale = ((255 - luminosity) * (1 << 16)) / (newMaximum - luminosity);
        }
        else
        {
          highScale = 1 << 16;
        }

        // Taking the smaller scale pulls both ends toward luminosity, so neither limit is crossed.
        scale = Math.Min(lowScale, highScale);
        newRed = luminosity + (((newRed - luminosity) * scale + 0x8000) >> 16);
        newGreen = luminosity + (((newGreen - luminosity) * scale + 0x8000) >> 16);
        newBlue = luminosity + (((newBlue - luminosity) * scale + 0x8000) >> 16);
      }
      resultRed = newRed;
      resultGreen = newGreen;
      resultBlue = newBlue;
    }
  }
}
