/*
 * Converts PDF COS arrays of numbers into plain int or double arrays, reading each element as a
 * PdfCosNumber.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AssemblyCollection
	{
		internal static int[] TestDrive(PdfCosArray array)
		{
			int[] values=new int[array.Length];
			for(int i=0;i<values.Length;i++)
			{
				PdfCosNumber number=array[i] as PdfCosNumber;
				// The cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
				values[i]=(int)number.Value;
			}
			return values;
		}

		internal static double[] ShowForm(PdfCosArray array)
		{
			// A null array yields an empty array rather than null.
			if(array!=null)
			{
				double[] values=new double[array.Length];
				for(int i=0;i<values.Length;i++)
				{
					PdfCosNumber number=array[i] as PdfCosNumber;
					values[i]=number.Value;
				}
				return values;
			}
			else
			{
				return new double[0];
			}
		}

	}
}
