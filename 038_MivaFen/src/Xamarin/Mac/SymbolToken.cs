/*
 * Common base for lookup tables. It holds the source curve, which is null for tables built without
 * one, and the entry count given at construction.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
  internal abstract class SymbolToken
  {
    internal ConditionContext queryHeader;
    internal int currentCategory;
    protected internal static readonly string addressInstance = System.Environment.NewLine;

    protected internal SymbolToken(ConditionContext curve, int size)
    {
      this.queryHeader = curve;
      this.currentCategory = size;
    }
  }
}
