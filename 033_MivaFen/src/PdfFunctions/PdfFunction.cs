using System;
using System.ComponentModel;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.PdfFunctions
{
	/// <summary>
	/// <para>The base class for all PDF functions.</para>
	/// </summary>
	/// <threadsafety static="true" instance="false" />
	public abstract class PdfFunction
	{
		private PdfCosDictionary cosFunction;

		#region Constructors

		internal PdfFunction(PdfCosDictionary cosFunction)
		{
			this.cosFunction = cosFunction;
		}
		/// <summary>
		/// <para>Initializes a new instance of <see cref="PdfFunction"/> class.</para>
		/// </summary>
		public PdfFunction()
		{
			// A new function starts with its own empty dictionary, which a collection later
			// inserts into its array.
			this.cosFunction = new PdfCosDictionaryContainer();
		}

		#endregion Constructors

		#region Properties

		internal PdfCosDictionary RegisterView
		{
			get
			{
				return this.cosFunction;
			}
			set
			{
				this.cosFunction = value;
			}
		}


		internal int ExtractResource
		{
			get
			{
				if (this.Domain == null)
				{
					return 0;
				}
				// Domain holds a min and max for each input, so four numbers mean two inputs; an
				// odd leftover number is ignored.
				return this.Domain.Length / 2;
			}
		}

		internal virtual int HideRegistry
		{
			get
			{
				if (this.Range == null)
				{
					return 0;
				}
				// Range holds a min and max for each output; with no Range this is 0, which
				// derived types may treat as unknown.
				return this.Range.Length / 2;
			}
		}
		/// <summary>
		/// <para>A 2m-element array of number that specifies the intervals to which the function's 
		/// domain is restricted. Where m is the number of input values. Length of domain array must be 
		/// two times bigger than range array.</para>
		/// </summary>
		public double[] Domain
		{
			get
			{
				double[] domain = null;
				PdfCosArray cosArray = this.RegisterView[PdfNames.Domain] as PdfCosArray;
				if (cosArray != null)
				{
					domain = cosArray.DisableDeployment();
				}
				return domain;
			}
			set
			{
				// Domain is required on every function, so clearing it throws, unlike Range, which
				// can be removed by assigning null.
				if (value == null)
				{
					throw new ArgumentNullException("Domain");
				}
				this.RegisterView[PdfNames.Domain] = new PdfCosArray(value);
			}
		}
		/// <summary>
		/// <para>An array of 2n numbers that, if present, specifies the intervals 
		/// to which the function's range is restricted. Where n is the number of output values.</para>
		/// </summary>
		public double[] Range
		{
			get
			{
				double[] range = null;
				PdfCosArray cosArray = this.RegisterView[PdfNames.Range] as PdfCosArray;
				if (cosArray != null)
				{
					range = cosArray.DisableDeployment();
				}
				return range;
			}
			set
			{
				if (value != null)
				{
					this.RegisterView[PdfNames.Range] = new PdfCosArray(value);
				}
				else
				{
					this.RegisterView[PdfNames.Range] = null;
				}
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// <para>Converts PDF Cos dictionary representing function to instance of PdfFunction object.</para>
		/// </summary>
		/// <param name="cosFunction">PDF Cos dictionary representing function.</param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static PdfFunction CreateFromCosFunction(PdfCosDictionary cosFunction)
		{
			PdfFunction function = null;

			// An absent FunctionType reads as -1, so it matches no case and the method returns
			// null, as do types 1 and other unknown values.
			int functionType = cosFunction.HideIcon(PdfNames.FunctionType, -1);

			switch (functionType)
			{
				case 0: // sampled function
					function = new PdfSampleFunction(cosFunction);
					break;
				case 2: // exponential interpolation function
					function = new PdfExponentialFunction(cosFunction);
					break;
				case 3: // stitching function
					function = new PdfStitchingFunction(cosFunction);
					break;
				case 4: // PostScript calculator function
					function = new PdfPostScriptFunction(cosFunction);
					break;
			}
			return function;
		}

		internal virtual void RebuildActivity(PdfColorSpace colorSpace)
		{

		}


		/// <summary>
		/// <para>Calculates function result value(s). Warning: Not implemented for all types.</para>
		/// </summary>
		/// <param name="input">Input value(s).</param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual double[] Calculate(double[] input)
		{
			// Function types that do not override this return null rather than values, so callers
			// must check for null.
			return null;
		}
		#endregion Methods
	}
}
