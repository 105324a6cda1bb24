using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

using Math = System.Math;

namespace MivaFen.PdfFunctions
{
	/// <summary>
	/// Represents a type 2 (Exponential interpolation function) PDF function.
	/// </summary>
	public class PdfExponentialFunction : PdfFunction
	{
		/// <summary>
		/// Initializes new instance of PdfExponentialFunction class.
		/// </summary>
		/// <param name="cosDictionary">A cosDictionary that contains function parameters.</param>
		internal PdfExponentialFunction(PdfCosDictionary cosDictionary)
			: base(cosDictionary)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfExponentialFunction class.
		/// </summary>
		public PdfExponentialFunction()
			: base()
		{
			// Marks the dictionary as function type 2 so CreateFromCosFunction rebuilds it as an
			// exponential function.
			CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(2);
		}

		/// <summary>
		/// Builds a fixed function with 4 outputs in 0..1, exponent 1 and C0 all zero.
		/// </summary>
		internal PdfExponentialFunction(bool test)
			: this()
		{
			Domain = new double[] { 0, 1 };
			Range = new double[] { 0, 1, 0, 1, 0, 1, 0, 1 };
			Exponent = 1;
			C0 = new double[4];

			CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(2);
		}

		/// <summary>
		/// Initializes new instance of PdfExponentialFunction class.
		/// </summary>
		/// <param name="c0">An array of c0 function values. Array size defines function number of output value components.</param>
		/// <param name="c1">An array of c1 function values. Array size define function number of output value components.</param>
		/// <param name="exponent">Represents function exponent.</param>
		public PdfExponentialFunction(double[] c0, double[] c1, int exponent)
			: base()
		{
			C0 = c0;
			C1 = c1;
			Exponent = exponent;

			CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(2);
		}

		/// <summary>
		/// Gets or sets the array of c0 function values.
		/// </summary>
		public double[] C0
		{
			get
			{
				double[] result = null;

				PdfCosArray cosArray = CosDictionary[PdfNames.C0] as PdfCosArray;

				if (cosArray != null)
				{
					result = cosArray.ToDoubleArray();
				}

				return result;
			}
			set
			{
				if (value != null)
				{
					CosDictionary[PdfNames.C0] = new PdfCosArray(value);
				}
				else
				{
					// Assigning null stores null under the C0 key instead of a value.
					CosDictionary[PdfNames.C0] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the array of C1 function values.
		/// </summary>
		public double[] C1
		{
			get
			{
				double[] result = null;

				PdfCosArray cosArray = CosDictionary[PdfNames.C1] as PdfCosArray;

				if (cosArray != null)
				{
					result = cosArray.ToDoubleArray();
				}

				return result;
			}
			set
			{
				if (value != null)
				{
					CosDictionary[PdfNames.C1] = new PdfCosArray(value);
				}
				else
				{
					CosDictionary[PdfNames.C1] = null;
				}
			}
		}

		/// <summary>
		/// Gets of sets the function exponent.
		/// </summary>
		public double Exponent
		{
			get
			{
				// An N entry that is not there reads as 0, which makes t equal 1 for any input
				// other than 0.
				return CosDictionary.GetNumber(PdfNames.N, 0);
			}
			set
			{
				CosDictionary[PdfNames.N] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets the number of function output.
		/// </summary>
		internal override int OutputCount
		{
			// Range takes priority; without it the output count comes from C0, then C1, and
			// defaults to 1.
			get
			{
				int result = base.OutputCount;

				if (result == 0)
				{
					double[] c0 = C0;

					if (c0 != null)
					{
						result = c0.Length;
					}
					else
					{
						double[] c1 = C1;

						if (c1 != null)
						{
							result = c1.Length;
						}
						else
						{
							result = 1;
						}
					}
				}

				return result;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override double[] Calculate(double[] input)
		{
			// Both coefficient arrays must have at least n entries; a missing one is read as all
			// zeros.
			int n = OutputCount;

			double[] cZero = C0;

			if (cZero == null)
			{
				cZero = new double[n];
			}

			double[] cOne = C1;

			if (cOne == null)
			{
				cOne = new double[n];
			}

			double[] rangeValues = Range;
			double[] domainValues = Domain;

			double exponent = Exponent;

			// Only the first input is used. It is clamped to Domain[0]..Domain[1] before raising
			// it to the exponent, so Domain must have two entries.
			double t = Math.Pow(input[0] > domainValues[1] ? domainValues[1] : input[0] < domainValues[0] ? domainValues[0] : input[0], exponent);

			double[] result = new double[n];


			for (int i = 0; i < n; i++)
			{
				// Linear blend from C0 to C1. Example: C0 0, C1 10, t 0.25 gives 2.5.
				result[i] = cZero[i] + t * (cOne[i] - cZero[i]);
			}

			if (rangeValues != null)
			{
				for (int i = 0; i < n; i++)
				{
					// Each output i is clamped to Range[2i]..Range[2i+1].
					result[i] = result[i] > rangeValues[(2 * i) + 1] ? rangeValues[(2 * i) + 1] : result[i] < rangeValues[2 * i] ? rangeValues[2 * i] : result[i];
				}
			}

			return result;
		}
	}
}
