using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.PdfFunctions
{
	/// <summary>
	/// Provides base class for PDF functions.
	/// </summary>
	public abstract class PdfFunction
	{
		/// <summary>
		/// Wraps an existing dictionary without copying, so changes made through properties go into
		/// that dictionary.
		/// </summary>
		internal PdfFunction(PdfCosDictionary cosDictionary)
		{
			CosDictionary = cosDictionary;
		}

		/// <summary>
		/// Initializes a new instance of the PdfFunction class.
		/// </summary>
		public PdfFunction()
		{
			CosDictionary = new PdfCosDictionaryContainer();
		}

		/// <summary>
		/// Gets the function cos dictionary.
		/// </summary>
		internal PdfCosDictionary CosDictionary
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the number of function inputs.
		/// </summary>
		internal int InputCount
		{
			get
			{
				if (Domain == null)
				{
					return 0;
				}

				// Domain holds a min and max pair for each input, so the count is half its length.
				return Domain.Length / 2;
			}
		}

		/// <summary>
		/// Gets the number of function outputs.
		/// </summary>
		internal virtual int OutputCount
		{
			get
			{
				if (Range == null)
				{
					return 0;
				}

				// Returns 0 when Range is missing; subclasses may take the count from other
				// entries.
				return Range.Length / 2;
			}
		}

		/// <summary>
		/// Gets or sets function domain array.
		/// </summary>
		public double[] Domain
		{
			get
			{
				double[] result = null;

				PdfCosArray cosArray = CosDictionary[PdfNames.Domain] as PdfCosArray;

				if (cosArray != null)
				{
					result = cosArray.ToDoubleArray();
				}

				return result;
			}
			set
			{
				if (value == null)
				{
					// Domain cannot be removed; only a non-null array is accepted.
					throw new ArgumentNullException(Interop.Resources.SR.GUID_5044);
				}

				CosDictionary[PdfNames.Domain] = new PdfCosArray(value);
			}
		}

		/// <summary>
		/// Gets or sets function function range array.
		/// </summary>
		public double[] Range
		{
			get
			{
				double[] result = null;

				PdfCosArray cosArray = CosDictionary[PdfNames.Range] as PdfCosArray;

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
					CosDictionary[PdfNames.Range] = new PdfCosArray(value);
				}
				else
				{
					CosDictionary[PdfNames.Range] = null;
				}
			}
		}

		/// <summary>
		/// Creates function from cos function dictionary.
		/// </summary>
		/// <param name="cosFunction">A <see cref="PdfCosDictionary"/> that represents function cos dictionary.</param>
		/// <returns>PdfFunction created from cos dictionary.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static PdfFunction CreateFromCosFunction(PdfCosDictionary cosFunction)
		{
			PdfFunction result = null;

			// A missing FunctionType reads as -1. Types other than 0, 2, 3 and 4 give null, so
			// callers must handle a null result.
			switch (cosFunction.GetInteger(PdfNames.FunctionType, -1))
			{
				case 0:
					result = new PdfSampleFunction(cosFunction);
					break;
				case 2:
					result = new PdfExponentialFunction(cosFunction);
					break;
				case 3:
					result = new PdfStitchingFunction(cosFunction);
					break;
				case 4:
					result = new PdfPostScriptFunction(cosFunction);
					break;
			}

			return result;
		}

		internal virtual void EvaluateConversionFunction(PdfColorSpace color)
		{
		}

		/// <summary>
		/// Evaluates function.
		/// </summary>
		/// <param name="input">An array of input values.</param>
		/// <returns>An array of output values.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual double[] Calculate(double[] input)
		{
			// The base function has no evaluation and returns null; subclasses override it.
			return null;
		}
	}
}
