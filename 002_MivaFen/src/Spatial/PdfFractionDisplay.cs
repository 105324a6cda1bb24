/*
 * Ways to show fractional values; Decimal is 0 and so is the default.
 */
using System;

namespace MivaFen.Spatial
{
  public enum PdfFractionDisplay
  {
    Decimal = 0,
    Fraction = 1,
    Round = 2,
    Truncate = 3
  }
}
