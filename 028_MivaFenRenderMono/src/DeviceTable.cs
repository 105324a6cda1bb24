/*
 * Static helpers that copy PDF arrays of numbers into plain int or double arrays.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace MivaFen.Render.Mono
{
	internal class DeviceTable
	{
		public DeviceTable()
		{

		}

		/// <summary>
		/// Casting to int truncates toward zero, so 2.7 becomes 2.
		/// </summary>
		internal static int[] SortPane(PdfCosArray numberArray)
		{
			var values = new int[numberArray.Length];

			for (int i = 0; i < values.Length; i++)
			{
				var element = numberArray[i] as PdfCosNumber;
				values[i] = (int)element.Value;
			}
			return values;
		}

		/// <summary>
		/// A null array yields an empty array, never null.
		/// </summary>
		internal static double[] EditComponent(PdfCosArray numberArray)
		{
			if (numberArray != null)
			{
				var values = new double[numberArray.Length];

				for (int i = 0; i < values.Length; i++)
				{
					var element = numberArray[i] as PdfCosNumber;
					values[i] = element.Value;
				}
				return values;
			}

			return new double[0];
		}
	}
}
