/*
 * Fills the table by resampling the curve's entries to size points with linear interpolation. Each
 * 0..1 result is scaled to maxValue and rounded.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
  internal class NodeSite : DialogScope
  {
    internal NodeSite(ConditionContext curve, int size, int maxValue) : base(curve, size, maxValue)
    {
      int lower;
      int upper;
      double lowerPosition;
      double position;
      {
        double lowValue;
        double highValue;
        double value;
        int i = 0;
        while (i < size)
        {
          // Maps i in 0..size-1 onto 0..userDataPosition-1. For example, size 5 over
          // userDataPosition 3 gives positions 0, 0.5, 1, 1.5 and 2.
          position = (double)i * (curve.userDataPosition - 1) / (size - 1);
          lowerPosition = System.Math.Floor(position);
          lower = (int)lowerPosition;
          upper = (int)System.Math.Ceiling(position);
          // At a whole-number position the entry is used directly. Otherwise the two neighbouring
          // entries are blended by the fractional part of the position.
          if (lower == upper)
          {
            value = ConditionContext.OrderStub(curve.EditActivator(lower));
          }
          else
          {
            lowValue = ConditionContext.OrderStub(curve.EditActivator(lower));
            highValue = ConditionContext.OrderStub(curve.EditActivator(upper));
            value = lowValue + (highValue - lowValue) * (position - lowerPosition);
          }
          // Rounds to the nearest integer. For example, 0.5 with maxValue 255 gives floor(128) =
          // 128.
          lockHeader[i] = (int)System.Math.Floor(value * maxValue + 0.5d);
          ++i;
        }
      }
    }
  }
}
