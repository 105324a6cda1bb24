/*
 * Linear is 1 and cubic spline is 3; the default value 0 names neither.
 */
namespace MivaFen.PdfFunctions
{
  public enum PdfFunctionInterpolationMode
  {
    Linear = 1,
    CubicSpline = 3
  }
}
