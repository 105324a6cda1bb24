/*
 * Turns a PdfCosArray whose elements are PdfCosNumber objects into a plain numeric array, either
 * as truncated integers or as doubles.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
	internal class AspectSettings
    {
		public AspectSettings()
        {
        }

		/// <summary>
		/// Each element must be a PdfCosNumber, or the as-cast gives null; the (int) cast truncates
		/// toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
		/// </summary>
		internal static int[] CheckMenu(PdfCosArray numbers)
        {
            int[] array = new int[numbers.Length];
            for (int i = 0; i < array.Length; i++)
            {
                PdfCosNumber pdfCosNumber = (object)numbers[i] as PdfCosNumber;
                array[i] = (int)pdfCosNumber.Value;
            }
            return array;
        }

		internal static double[] IncreaseToolbox(PdfCosArray numbers)
        {
            // A null array yields an empty double array rather than null.
            if (numbers != null)
            {
                double[] array = new double[numbers.Length];
                for (int i = 0; i < array.Length; i++)
                {
                    PdfCosNumber pdfCosNumber = (object)numbers[i] as PdfCosNumber;
                    array[i] = pdfCosNumber.Value;
                }
                return array;
            }
            return new double[0];
        }
	}
}
