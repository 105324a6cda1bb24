/*
 * Converts a PDF COS array of number objects into a plain int or double array, element by element,
 * keeping the source order. The two static helpers share no state and can be called in any order.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
    class PluginEditor
    {
        public PluginEditor() { }

        internal static int[] SortStub(PdfCosArray userDataList)
        {            
            // There is one slot per source element, so the output indices line up with the COS
            // array.
            var result = new int[userDataList.Length];
            for (var i = 0; i < result.Length; i++)
            {
                PdfCosNumber value = userDataList[i] as PdfCosNumber;
                result[i] = (int)value.Value;
            }            
            return result;
        }
        internal static double[] UpdateDisk(PdfCosArray userDataList)
        {
            if (userDataList != null)
            {
                var result = new double[userDataList.Length];
                for (var i = 0; i < result.Length; i++)
                {
                    PdfCosNumber value = userDataList[i] as PdfCosNumber;
                    result[i] = value.Value;
                }
                return result;
            }
            else 
            {
                // A null array gives an empty array rather than null, so callers can loop over the
                // result without checking it.
                return new double[0];
            }
        }
    }
}
