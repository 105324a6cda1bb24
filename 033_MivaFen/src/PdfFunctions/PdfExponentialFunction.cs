using System;
using System.ComponentModel;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.PdfFunctions
{
	/// <summary>
	/// <para>Represents PDF Type 2 Function (Exponential Interpolation Function).</para>
	/// </summary>
	/// <threadsafety static="true" instance="false" />
	public class PdfExponentialFunction : PdfFunction
	{
		#region Constructors

		internal PdfExponentialFunction(PdfCosDictionary cosFunction)
			: base(cosFunction)
		{

		}
		/// <summary>
		/// <para>Initializes a new instance of <see cref="PdfExponentialFunction"/> class.</para>
		/// </summary>
		public PdfExponentialFunction()
		{
			this.RegisterView[PdfNames.FunctionType] = new PdfCosNumber(2);
		}

		/// <summary>
		/// Sets up a function for four outputs with an identity exponent: outputs go from all zero
		/// toward C1, clipped to [0,1].
		/// </summary>
		internal PdfExponentialFunction(bool _default)
			: this()
		{
			this.Domain = new double[] { 0, 1 };
			this.Range = new double[] { 0, 1, 0, 1, 0, 1, 0, 1 };
			this.Exponent = 1.0;
			this.C0 = new double[4];
			this.RegisterView[PdfNames.FunctionType] = new PdfCosNumber(2);
		}

		/// <summary>
		/// <para>Initializes a new instance of <see cref="PdfExponentialFunction"/> class.</para>
		/// </summary>
		/// <param name="c0"></param>
		/// <param name="c1"></param>
		/// <param name="exponent"></param>
		public PdfExponentialFunction(double[] c0, double[] c1, int exponent)
		{
			this.C0 = c0;
			this.C1 = c1;
			this.Exponent = exponent;
			this.RegisterView[PdfNames.FunctionType] = new PdfCosNumber(2);
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// <para>An array of C0 values C0 valuesfor a single-output function, or an M-element 
		/// array of C0 values for an M-output function. This value is required.</para>
		/// </summary>
		public double[] C0
		{
			get
			{
				double[] c0 = null;
				PdfCosArray cosArray = this.RegisterView[PdfNames.C0] as PdfCosArray;
				if (cosArray != null)
				{
					c0 = cosArray.DisableDeployment();
				}
				return c0;
			}
			set
			{
				if (value != null)
				{
					this.RegisterView[PdfNames.C0] = new PdfCosArray(value);
				}
				else
				{
					this.RegisterView[PdfNames.C0] = null;
				}
			}
		}
		/// <summary>
		/// <para>An array of C1 values for a single-output function, or an M-element array of C1 values 
		/// for an M-output function. This value is required.</para>
		/// </summary>
		public double[] C1
		{
			get
			{
				double[] c1 = null;
				PdfCosArray cosArray = this.RegisterView[PdfNames.C1] as PdfCosArray;
				if (cosArray != null)
				{
					c1 = cosArray.DisableDeployment();
				}
				return c1;
			}
			set
			{
				if (value != null)
				{
					this.RegisterView[PdfNames.C1] = new PdfCosArray(value);
				}
				else
				{
					this.RegisterView[PdfNames.C1] = null;
				}
			}
		}
		/// <summary>
		/// <para>The interpolation exponent. This value is required. Must be greter than or equal to zero.</para>
		/// </summary>
		public double Exponent
		{
			get
			{
				return RegisterView.CleanContext(PdfNames.N, 0);
			}
			set
			{
				this.RegisterView[PdfNames.N] = new PdfCosNumber(value);
			}
		}
		/// <summary>
		/// <para>Gets the output parameters count of the function.</para>
		/// </summary>
		internal override int HideRegistry
		{
			get
			{
				int numOutputs = base.HideRegistry;
				// With no Range the count comes from C0, then C1, and finally defaults to a single
				// output.
				if (numOutputs == 0)
				{
					double[] c0 = this.C0;
					if (c0 != null)
					{
						numOutputs = c0.Length;
					}
					else
					{
						double[] c1 = this.C1;
						if (c1 != null)
						{
							numOutputs = c1.Length;
						}
						else
						{
							numOutputs = 1;
						}
					}
				}
				return numOutputs;
			}
		}

		#endregion Properties
		#region Methods

		/// <summary>
		/// <para>Computes the value(s) of the function for specified input value(s).</para>
		/// </summary>
		/// <param name="input">Input value(s).</param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override double[] Calculate(double[] input)
		{
			int numOutputs = this.HideRegistry;
			double[] c0 = this.C0;
			// Missing or short C0 is zero-padded so the loop can index every output; absent C0
			// makes every output start from 0.
			if (c0 == null || c0.Length < numOutputs)
			{
				c0 = PadValues(c0, numOutputs);
			}
			double[] c1 = this.C1; 
			// Short C1 is padded the same way; an absent C1 defaults to 1 for every output, so
			// outputs move toward 1 as x grows.
			if (c1 == null)
			{
				c1 = new double[numOutputs];
				for (int i = 0; i < numOutputs; i++)
				{
					c1[i] = 1.0;
				}
			}
			else if (c1.Length < numOutputs)
			{
				c1 = PadValues(c1, numOutputs);
			}
			double[] range = this.Range;
			double[] domain = this.Domain;
			double exponent = this.Exponent;

			double t = input[0];
			if (domain != null && domain.Length >= 2)
			{
				// Only the first input is used, clamped to the first domain interval; with Domain
				// [0,1], input 1.5 becomes 1.
				t = t > domain[1] ? domain[1] : t < domain[0] ? domain[0] : t;
			}
			// With t clamped to 0.25 and Exponent 2, x is 0.0625, so an output with C0 0 and C1 1
			// becomes 0.0625.
			double x = Math.Pow(t, exponent);

			double[] output = new double[numOutputs];
			for (int i = 0; i < numOutputs; i++)
			{
				output[i] = c0[i] + (x * (c1[i] - c0[i]));
			}

			// clip output values to range
			if (range != null)
			{
				// Clipping stops at whichever ends first, outputs or range pairs; outputs without
				// a pair stay unclipped.
				for (int i = 0; i < numOutputs && (2 * i) + 1 < range.Length; i++)
				{
					output[i] = output[i] > range[(2 * i) + 1] ? range[(2 * i) + 1] : output[i] < range[2 * i] ? range[2 * i] : output[i];
				}
			}
			return output;
		}

		/// <summary>
		/// Copies at most length values; extra values are dropped and unfilled slots stay 0.
		/// </summary>
		private static double[] PadValues(double[] values, int length)
		{
			double[] padded = new double[length];
			if (values != null)
			{
				Array.Copy(values, padded, Math.Min(values.Length, length));
			}
			return padded;
		}
		#endregion Methods
	}
}
