/*
 * Copies a PDF COS array of numbers, in order, into a plain int array or double array.
 */
using MivaFen.Core.Cos;
namespace SeldaZo
{
    internal class TeltanexLayout
    {
        internal static int[] UpdateStub(PdfCosArray numbers)
        {

            // There is no null check here, unlike JoinBuilder below, so a null array throws on
            // numbers.Length.
            int[] values = new int[numbers.Length];
            for (int widths_count_index = 0; widths_count_index < values.Length; widths_count_index++)
            {
                // An element that is not a PdfCosNumber becomes null through the as-cast and
                // throws when .Value is read.
                PdfCosNumber item = numbers[widths_count_index] as PdfCosNumber;
                values[widths_count_index] = (int)item.Value;
            }
            return values;

        }
        internal static double[] JoinBuilder(PdfCosArray numbers)
        {
            if (numbers != null)
            {
                double[] values = new double[numbers.Length];
                for (int widths_count_index = 0; widths_count_index < values.Length; widths_count_index++)
                {
                    PdfCosNumber item = numbers[widths_count_index] as PdfCosNumber;
                    values[widths_count_index] = item.Value;
                }
                return values;
            }
            // A null array yields an empty array instead of an exception.
            return new double[0];
        }
    }
}
