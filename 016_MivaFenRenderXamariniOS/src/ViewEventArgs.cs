/*
 * Turns PDF COS array tokens into plain numeric arrays, as integers or doubles, reading each
 * element as a PdfCosNumber.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ViewEventArgs
    {
        internal static int[] RemoveGroup(PdfCosArray optionsToken)
        {
            var points = new int[optionsToken.Length];

            for (var i = 0; i < points.Length; i++)
            {
                var point = optionsToken[i] as PdfCosNumber;
                // The cast truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
                points[i] = (int) point.Value;
            }
            return points;
        }

        internal static double[] ChangeDomain(PdfCosArray optionsToken)
        {
            if (optionsToken != null)
            {
                var points = new double[optionsToken.Length];

                for (var i = 0; i < points.Length; i++)
                {
                    var point = optionsToken[i] as PdfCosNumber;
                    points[i] = point.Value;
                }
                return points;
            }
            // A null token gives an empty array rather than an exception.
            return new double[0];
        }
    }
}
