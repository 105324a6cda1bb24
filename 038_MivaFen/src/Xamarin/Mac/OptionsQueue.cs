/*
 * Builds a table of steps + 1 signed values. Entries up to split * steps follow the straight line
 * slope * x. The later entries follow scale * x^exponent - offset, where x = i / steps. Half of
 * range is subtracted from every entry.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
  internal class OptionsQueue : DialogScope
  {
    protected internal OptionsQueue(int steps, int range, double split, double slope, double scale, double exponent, double offset) : base(steps + 1, range)
    {
      int i;
      double step = 1d / steps;
      int splitIndex = (int)System.Math.Floor(split * steps);
      slope *= range;
      // For example, range 255 gives half = 128, so entry 0 becomes floor(0.5) - 128 = -128.
      int half = (range + 1) / 2;
      i = 0;
      while (i <= splitIndex)
      {
        this.lockHeader[i] = (int)(System.Math.Floor(slope * (i * step) + 0.5d) - half);
        ++i;
      }
      scale *= range;
      offset *= range;
      // Continues from splitIndex + 1 because i keeps its value from the first loop.
      while (i <= steps)
      {
        this.lockHeader[i] = (int)(System.Math.Floor(scale * System.Math.Pow(i * step, exponent) - offset + 0.5d) - half);
        ++i;
      }
    }

    internal static OptionsQueue PrintServer(int steps, int range, double split, double slope, double scale, double exponent, double offset)
    {
      return new OptionsQueue(steps, range, split, slope, scale, exponent, offset);
    }
  }
}
