/*
 * Converts a PDF COS array whose elements are number objects into a plain int or double array,
 * reading each element's Value in index order; the double variant also accepts a null array.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
    class FormInfo
    {
        public FormInfo()
        {

        }

        internal static int[] EnableMenu(PdfCosArray reasonCount)
        {

            var Distribution = new int[reasonCount.Length];
            for (int i = 0; i < Distribution.Length; i++)
            {
                var bitsPage = reasonCount[i] as PdfCosNumber;
                // The cast to int drops any fractional part, so 2.7 becomes 2 and -2.7 becomes -2.
                Distribution[i] = (int)bitsPage.Value;
            }

            return Distribution;
        }

        internal static double[] UpdateCondition(PdfCosArray reasonCount)
        {
            if (reasonCount != null)
            {
                var Distribution = new double[reasonCount.Length];
                for (int i = 0; i < Distribution.Length; i++)
                {
                    var bitsPage = reasonCount[i] as PdfCosNumber;
                    Distribution[i] = bitsPage.Value;
                }

                return Distribution;
            }

            // A null input gives an empty array rather than null.
            return new double[] { }; 
        }
    }
}
