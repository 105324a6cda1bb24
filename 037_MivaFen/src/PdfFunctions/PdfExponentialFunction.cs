/*
 * Implements a PDF exponential (type 2) function, which maps one input x to outputs C0 +
 * x^Exponent × (C1 − C0). All parameters live in the COS dictionary held by the base class. The
 * constructors and setters write entries there, and Calculate reads them back through the getters
 * on every call. Calculate clamps the input to Domain, interpolates each output between C0 and C1,
 * and then clamps the result to Range if Range is set.
 */
using System;
using System.ComponentModel;
using MivaFen.Wpf;

namespace MivaFen.PdfFunctions
{
	public class PdfExponentialFunction : PdfFunction
	{
		internal PdfExponentialFunction(Core.Cos.PdfCosDictionary cosFunction)
			: base(cosFunction)
		{
		}

		/// <summary>
		/// Marks the new dictionary as function type 2 and leaves Domain, C0, C1 and Exponent
		/// unset.
		/// </summary>
		public PdfExponentialFunction()
		{
			base.CosFunction[Core.PdfNames.FunctionType] = new Core.Cos.PdfCosNumber(2.0);
		}

		/// <summary>
		/// Builds a default mapping from the input in [0,1] to four outputs, each clamped to [0,1].
		/// C0 is four zeros, and C1 is left unset so that Calculate treats it as ones.
		/// </summary>
		internal PdfExponentialFunction(bool initDefault) : this()
		{
			base.Domain = new double[]
			{
				0.0,
				1.0
			};
			base.Range = new double[]
			{
				0.0,
				1.0,
				0.0,
				1.0,
				0.0,
				1.0,
				0.0,
				1.0
			};
			this.Exponent = 1.0;
			this.C0 = new double[4];
			base.CosFunction[Core.PdfNames.FunctionType] = new Core.Cos.PdfCosNumber(2.0);
		}

		/// <summary>
		/// Leaves Domain and Range unset. Calculate indexes Domain, so callers set it before
		/// evaluating.
		/// </summary>
		public PdfExponentialFunction(double[] c0, double[] c1, int exponent)
		{
			this.C0 = c0;
			this.C1 = c1;
			this.Exponent = (double)exponent;
			base.CosFunction[Core.PdfNames.FunctionType] = new Core.Cos.PdfCosNumber(2.0);
		}

		public double[] C0
		{
			get
			{
				double[] result = null;
				Core.Cos.PdfCosArray pdfCosArray = base.CosFunction[Core.PdfNames.C0] as Core.Cos.PdfCosArray;
				if (pdfCosArray != null)
				{
					result = pdfCosArray.CloneView();
				}
				return result;
			}
			set
			{
				// Assigning null stores null under the C0 key instead of an array, and Calculate
				// then falls back to zeros.
				if (value != null)
				{
					base.CosFunction[Core.PdfNames.C0] = new Core.Cos.PdfCosArray(value);
					return;
				}
				base.CosFunction[Core.PdfNames.C0] = null;
			}
		}

		public double[] C1
		{
			get
			{
				double[] result = null;
				Core.Cos.PdfCosArray pdfCosArray = base.CosFunction[Core.PdfNames.C1] as Core.Cos.PdfCosArray;
				if (pdfCosArray != null)
				{
					result = pdfCosArray.CloneView();
				}
				return result;
			}
			set
			{
				if (value != null)
				{
					base.CosFunction[Core.PdfNames.C1] = new Core.Cos.PdfCosArray(value);
					return;
				}
				base.CosFunction[Core.PdfNames.C1] = null;
			}
		}

		public double Exponent
		{
			get
			{
				return base.CosFunction.OrderView(MemoryInfo.BatchBuildMethod(15867), 0.0);
			}
			set
			{
				base.CosFunction[Core.PdfNames.N] = new Core.Cos.PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Counts the outputs from Range pairs first, then from the length of C0, then from the
		/// length of C1. It returns 1 when none of them is set.
		/// </summary>
		internal override int LoadDisk
		{
			get
			{
				int num = base.LoadDisk;
				if (num == 0)
				{
					double[] array = this.C0;
					if (array != null)
					{
						num = array.Length;
					}
					else
					{
						double[] array2 = this.C1;
						if (array2 != null)
						{
							num = array2.Length;
						}
						else
						{
							num = 1;
						}
					}
				}
				return num;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override double[] Calculate(double[] input)
		{
			int num = this.LoadDisk;
			double[] array = this.C0;
			if (array == null)
			{
				array = new double[num];
			}
			double[] array2 = this.C1;
			// A missing C1 becomes all ones, so with C0 also missing the output is simply
			// x^Exponent.
			if (array2 == null)
			{
				array2 = new double[num];
				for (int k = 0; k < num; k++)
				{
					array2[k] = 1.0;
				}
			}
			double[] range = base.Range;
			double[] domain = base.Domain;
			double num2 = this.Exponent;
			// Clamps the first input into [domain[0], domain[1]] and raises it to Exponent; only
			// input[0] is read. With Domain [0,1], C0 [0], C1 [1] and Exponent 2, input 0.5 gives
			// 0.25, and input 1.5 is clamped to 1, giving 1.
			double num3 = Math.Pow((input[0] > domain[1]) ? domain[1] : ((input[0] < domain[0]) ? domain[0] : input[0]), num2);
			double[] array3 = new double[num];
			for (int i = 0; i < num; i++)
			{
				array3[i] = array[i] + num3 * (array2[i] - array[i]);
			}
			if (range != null)
			{
				for (int j = 0; j < num; j++)
				{
					// Range holds a min,max pair for each output, so output j is clamped to
					// range[2j]..range[2j+1].
					array3[j] = ((array3[j] > range[2 * j + 1]) ? range[2 * j + 1] : ((array3[j] < range[2 * j]) ? range[2 * j] : array3[j]));
				}
			}
			return array3;
		}
	}
}
