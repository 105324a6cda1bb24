/*
 * Evaluates a one-input function built from a list of sub-functions, each covering one interval of
 * the domain, with the intervals split at the Bounds values. The Functions collection wraps the
 * dictionary's Functions array, so changes made through it also change the stored dictionary.
 * Calculate clamps the input, picks the interval, re-encodes the input for that interval and hands
 * it to the chosen sub-function. RebuildActivity collapses an RGB range and then passes the color
 * space on to every sub-function.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.PdfFunctions
{
	/// <summary>
	/// Represents a type 3 stitching function.
	/// </summary>
	public class PdfStitchingFunction : PdfFunction
	{
		/// <summary>
		/// Pdf collection of functions forming this stitching function
		/// </summary>
		protected PdfFunctionCollection functions;

		internal PdfStitchingFunction(PdfCosDictionary cosObject)
			: base(cosObject)
		{
			// When wrapping an existing dictionary, an empty Functions array is created if none is
			// present, so the collection always has an array to mirror.
			PdfCosArray array = RegisterView[PdfNames.Functions] as PdfCosArray;
			if (array == null)
			{
				array = new PdfCosArray();
				RegisterView[PdfNames.Functions] = array;
			}
			functions = new PdfFunctionCollection(array);
		}

		/// <summary>
		/// Initializes a new instance of the PdfStitchingFunction class.
		/// </summary>
		public PdfStitchingFunction()
		{
			PdfCosArray array = new PdfCosArray();
			RegisterView[PdfNames.Functions] = array;
			functions = new PdfFunctionCollection(array);
			RegisterView[PdfNames.FunctionType] = new PdfCosNumber(3);
		}

		/// <summary>
		/// Gets the pdf collection of functions forming this stitching function.
		/// </summary>
		public PdfFunctionCollection Functions
		{
			get
			{
				return (functions);
			}
		}

		/// <summary>
		/// Gets or sets an array of k - 1 numbers.
		/// </summary>
		public double[] Bounds
		{
			get
			{
				double[] bounds = null;
				PdfCosArray array = RegisterView[PdfNames.Bounds] as PdfCosArray;

				if (array != null)
				{
					bounds = array.DisableDeployment();
				}
				return bounds;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Bounds");
				}
				RegisterView[PdfNames.Bounds] = new PdfCosArray(value);
			}
		}

		/// <summary>
		/// Gets or sets an array of 2 x k numbers.
		/// </summary>
		public double[] Encode
		{
			get
			{
				double[] encode = null;
				PdfCosArray array = RegisterView[PdfNames.Encode] as PdfCosArray;

				if (array != null)
				{
					encode = array.DisableDeployment();
				}
				return encode;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Encode");
				}
				RegisterView[PdfNames.Encode] = new PdfCosArray(value);
			}
		}

		/// <summary>
		/// Calculates the function value.
		/// </summary>
		/// <param name="input">The input values.</param>
		/// <returns>The result of calculation.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override double[] Calculate(double[] input)
		{
			int k;

			int n = functions.Count;

			double[] bounds = Bounds;
			double[] domain = this.Domain;

			double[] encode = this.Encode;
			if (encode == null)
			{
				// Without Encode, each sub-function's encode pair defaults to 0 and 1.
				encode = new double[2 * n];
				for (k = 0; k < n; k++)
				{
					encode[2 * k] = 0;
					encode[2 * k + 1] = 1;
				}
			}


			double lower;
			double upper;

			// Only input[0] is used, and it is clamped and later re-encoded in place, so the
			// caller's array is modified.
			input[0] = input[0] > domain[1] ? domain[1] : input[0] < domain[0] ? domain[0] : input[0];

			// k ends at the first bound greater than the input, or at n - 1 when there is none, so
			// an input equal to a bound goes to the higher interval. With domain [0, 1], bounds
			// [0.3, 0.7] and input 0.5, k is 1 and the interval is 0.3 to 0.7.
			for (k = 0; k < n - 1; k++)
			{
				if (input[0] < bounds[k])
				{
					break;
				}
			}

			if (k == 0 && n == 1)
			{
				lower = domain[0];
				upper = domain[1];
			}
			else if (k == 0)
			{
				//first
				lower = domain[0];
				upper = bounds[0];
			}
			else if (k == n - 1)
			{
				//last
				lower = bounds[n - 2];
				upper = domain[1];
			}
			else
			{
				//others
				lower = bounds[k - 1];
				upper = bounds[k];
			}

			// The input is passed with the interval ends and the k-th Encode pair, and the result
			// becomes the input of the chosen sub-function.
			input[0] = EmulatorToken.UnregisterClient(input[0], lower, upper, encode[2 * k], encode[2 * k + 1]);

			return functions[k].Calculate(input);
		}


		internal override void RebuildActivity(PdfColorSpace pColorSpace)
		{
			if (pColorSpace.Type == PdfColorSpaceType.Rgb)
			{
				// convert
				double[] rng = this.Range;

				//rgb
				if (rng.Length == 6)
				{
					double[] newRange = new double[2];
					newRange[0] = 0.2126 * rng[0] + 0.7152 * rng[2] + 0.0722 * rng[4];
					newRange[1] = 0.2126 * rng[1] + 0.7152 * rng[3] + 0.0722 * rng[5];

					this.Range = newRange;
				}
			}

			// Each sub-function converts its own range and samples, even when this function's
			// range was not a three-output one.
			for (int i = 0; i < functions.Count; i++)
			{
				functions[i].RebuildActivity(pColorSpace);
			}
		}
	}
}
