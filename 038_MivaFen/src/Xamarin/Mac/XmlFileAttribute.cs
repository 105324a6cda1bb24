/*
 * Float variant of interpolated resampling. It spreads size points evenly across the curve's
 * queryHeader entries and blends neighbouring entries linearly. The resulting 0..1 values are
 * stored without scaling.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
  internal class XmlFileAttribute : NodeStack
  {
    internal XmlFileAttribute(ConditionContext curve, int size) : base(curve, size)
    {
      int lower;
      int upper;
      double lowerPosition;
      double position;
      // The step is computed in float. For example, 3 entries over 5 points gives a step of 0.5,
      // so the positions are 0, 0.5, 1, 1.5 and 2.
      double step = (float)(curve.queryHeader - 1) / (float)(size - 1);
      {
        double lowValue;
        double highValue;
        int i = 0;
        while (i < size)
        {
          position = i * step;
          lowerPosition = System.Math.Floor(position);
          lower = (int)lowerPosition;
          upper = (int)System.Math.Ceiling(position);
          // An exact position reads one entry. Otherwise the lower and upper entries are weighted
          // by the fractional part, so 1.5 takes the midpoint of entries 1 and 2.
          if (lower == upper)
          {
            lockHeader[i] = (float)ConditionContext.OrderStub(curve.EditActivator(lower));
          }
          else
          {
            lowValue = ConditionContext.OrderStub(curve.EditActivator(lower));
            highValue = ConditionContext.OrderStub(curve.EditActivator(upper));
            lockHeader[i] = (float)(lowValue + (highValue - lowValue) * (position - lowerPosition));
          }
          ++i;
        }
      }
    }
  }
}
