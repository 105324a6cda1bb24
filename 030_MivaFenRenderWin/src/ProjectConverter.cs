/*
 * Copies the numbers of a PdfCosArray into a plain array, as int in AllocateWindow or as double in
 * AllocateConnection. Only AllocateConnection accepts null, and it then returns an empty array.
 * Each element is read with an as-cast to PdfCosNumber, so an element of another kind makes the
 * following .Value access throw.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class ProjectConverter
    {
        internal static int[] AllocateWindow(PdfCosArray array)
        {
            var values = new int[array.Length];
            for (int i = 0; i < values.Length; i++)
            {
                var number = array[i] as PdfCosNumber;
                // The cast truncates toward zero: 2.9 gives 2, and -2.9 gives -2.
                values[i] = (int)number.Value;
            }

            return values;
        }

        internal static double[] AllocateConnection(PdfCosArray array)
        {
            if (array != null)
            {
                var values = new double[array.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    var number = array[i] as PdfCosNumber;
                    values[i] = number.Value;
                }

                return values;
            }

            return new double[0];
        }
    }
}
