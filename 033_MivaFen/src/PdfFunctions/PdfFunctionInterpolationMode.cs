/*
 * Values 1 and 3 match the Order key of a PDF sampled function. No member has the value 0, which
 * is the enum's default.
 */
namespace MivaFen.PdfFunctions {
    public enum PdfFunctionInterpolationMode
    {
        Linear = 1,
        CubicSpline = 3,
    }
}
