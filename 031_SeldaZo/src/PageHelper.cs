/*
 * Turns COS arrays of numbers into plain int or double arrays.
 */
namespace SeldaZo
{
	internal class PageHelper
	{
		public PageHelper()
		{
		}

		/// <summary>
		/// Every element is expected to be a PdfCosNumber. Values are truncated toward zero, so 2.7
		/// becomes 2 and -2.7 becomes -2.
		/// </summary>
		internal static int[] DisableSolution(MivaFen.Core.Cos.PdfCosArray item)
		{
			var arrVarIn = new int[item.Length];
			for (int i = 0; i < arrVarIn.Length; i++)
			{
				var cosNumber = item[i] as MivaFen.Core.Cos.PdfCosNumber;
				arrVarIn[i] = (int)cosNumber.Value;
			}

			return arrVarIn;
		}

		/// <summary>
		/// A null array gives an empty array, never null.
		/// </summary>
		internal static double[] EnableMenuItem(MivaFen.Core.Cos.PdfCosArray item)
		{
			if (item != null)
			{
				var arrVarIn = new double[item.Length];
				for (int i = 0; i < arrVarIn.Length; i++)
				{
					var cosNumber = item[i] as MivaFen.Core.Cos.PdfCosNumber;
					arrVarIn[i] = cosNumber.Value;
				}

				return arrVarIn;
			}

			return new double[0];
		}
	}
}
