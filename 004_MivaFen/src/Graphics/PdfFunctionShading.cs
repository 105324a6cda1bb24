using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Specifies a function-based shading. Block of colour filled according to function. 
	/// </summary>
	public class PdfFunctionShading : PdfShading
	{
		private PdfFunction function;

		/// <summary>
		/// Creates a <see cref="PdfFunctionShading"/> instance with default parameters.
		/// </summary>
		public PdfFunctionShading()
		{
			// Type 1 marks a function-based shading; no Function is set here, so Function stays
			// null until assigned.
			this.CosObject[PdfNames.ShadingType] = new PdfCosNumber(1.0);
		}

		internal PdfFunctionShading(PdfCosDictionary cosObject)
			: base(cosObject)
		{
			// When the Function entry is missing or is not a dictionary, function stays null.
			PdfCosDictionary cosFunction = cosObject[PdfNames.Function] as PdfCosDictionary;
			if (cosFunction != null)
			{
				this.function = PdfFunction.CreateFromCosFunction(cosFunction);
			}
		}

		/// <summary>
		/// Gets or sets the function that interpolates between the colors at point P. This may be a single 1-in, n-out
		/// function or an array of n 1-in, 1-out functions.
		/// </summary>
		public PdfFunction Function
		{
			get
			{
				return this.function;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value", "Value can not be null.");

				this.function = value;
				CosObject[PdfNames.Function] = this.function.CosObject;
			}
		}

		/// <summary>
		/// Gets or sets the rectangular domain of coordinates over which the colour is applied.
		/// </summary>
		/// <remarks>
		/// Defined as [xmin xmax ymin ymax]. If undefined default is [0.0 1.0 0.0 1.0]. Where there are two function parameters the first 
		/// is tested against the domain limits for the x axis and the second for the y axis. Limits are real numbers in the range (0.0, 1.0).
		/// </remarks>
		public double[] Domain
		{
			get
			{
				double[] values = null;

				PdfCosArray array = CosObject[PdfNames.Domain] as PdfCosArray;
				if (array != null)
				{
					values = array.DeleteBuilder();
				}

				return values;
			}
			set
			{
				if (value != null)
				{
					// Four limits are expected as [xmin xmax ymin ymax]. Each is clamped to 0..1
					// in the caller's own array, e.g. [0, 2, -1, 1] is stored as [0, 1, 0, 1].
					// Null removes the entry.
					if (value.Length != 4)
						throw new ArgumentOutOfRangeException("value", "Value length should be 4.");

					if (value[0] < 0.0)
						value[0] = 0.0;

					if (value[0] > 1.0)
						value[0] = 1.0;

					if (value[1] < 0.0)
						value[1] = 0.0;

					if (value[1] > 1.0)
						value[1] = 1.0;

					if (value[2] < 0.0)
						value[2] = 0.0;

					if (value[2] > 1.0)
						value[2] = 1.0;

					if (value[3] < 0.0)
						value[3] = 0.0;

					if (value[3] > 1.0)
						value[3] = 1.0;

					CosObject[PdfNames.Domain] = new PdfCosArray(value);
				}
				else
				{
					CosObject[PdfNames.Domain] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the transformation matrix.
		/// </summary>
		/// <remarks>
		/// Maps the function’s domain rectangle into the shading’s target coordinate space.
		/// Functions are defined within a special parameter domain rectangle, but the shading 
		/// operator maps the rectangle to a corresponding rectangle in the target coordinate space.
		/// </remarks>
		public double[] Matrix
		{
			get
			{
				double[] values = null;

				PdfCosArray array = CosObject[PdfNames.Matrix] as PdfCosArray;
				if (array != null)
				{
					values = array.DeleteBuilder();
				}

				return values;
			}
			set
			{
				if (value != null)
				{
					// Only the length of six is checked; the values are stored unchanged. Null
					// removes the Matrix entry.
					if (value.Length != 6)
						throw new ArgumentOutOfRangeException("value", "Value length should be 6.");

					CosObject[PdfNames.Matrix] = new PdfCosArray(value);
				}
				else
				{
					CosObject[PdfNames.Matrix] = null;
				}
			}
		}

	} // class PdfFunctionShading
}
