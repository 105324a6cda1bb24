/*
 * Float variant of the power-curve table. Entry i is (i / (size - 1))^gamma, left unscaled, with
 * gamma read from the curve's first entry divided by 256.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
  internal class ToolbarEditor : NodeStack
  {
    /// <summary>
    /// Stays -1 only until the constructor replaces it with the curve's gamma.
    /// </summary>
    internal double parentManager = -1.0d;

    internal ToolbarEditor(ConditionContext curve, int size) : base(curve, size)
    {
      parentManager = ConditionContext.AddDomain(curve.EditActivator(0));
      for (int i = 0; i < size; i++)
      {
        lockHeader[i] = (float)System.Math.Pow((float)i / (float)(size - 1), parentManager);
      }
    }
  }
}
