/*
 * Converts a PDF COS array of numbers into a plain .NET array, either as whole numbers or as
 * doubles, with one output slot per element in the same order.
 */
using MivaFen.Graphics;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;
using MivaFen.Core.Fonts;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    class OptionsQueue
    {
		#region Constructors

		public OptionsQueue()
		{
		}

		#endregion

		#region Methods

		internal static int[] ConnectForm(PdfCosArray array)
		{
			int[] map = new int[array.Length];
			for (int i = 0; i < map.Length; i++)
			{
				PdfCosNumber number = array[i] as PdfCosNumber;
				// The cast truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
				map[i] = (int)number.Value;
			}
			return (map);
		}

		internal static double[] ShowDomain(PdfCosArray array)
		{
			if (array != null)
			{
				double[] map = new double[array.Length];
				for (int i = 0; i < map.Length; i++)
				{
					PdfCosNumber number = array[i] as PdfCosNumber;
					map[i] = number.Value;
				}
				return (map);
			}
			// A null array yields an empty result instead of null, so callers can iterate it
			// without a check.
			return (new double[] { });
		}

        #endregion
    }
}
