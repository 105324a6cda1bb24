/*
 * Builds a power-curve table. Entry i is (i / (size - 1))^gamma scaled to maxValue and rounded,
 * with gamma taken from the curve's first entry divided by 256.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
  internal class RegistryTable : DialogScope
  {
    internal RegistryTable(ConditionContext curve, int size, int maxValue) : base(curve, size, maxValue)
    {
      double gamma = ConditionContext.AddDomain(curve.EditActivator(0));
      for (int i = 0; i < size; i++)
      {
        lockHeader[i] = (int)System.Math.Floor(System.Math.Pow((float)i / (float)(size - 1), gamma) * maxValue + 0.5d);
      }
    }
  }
}
