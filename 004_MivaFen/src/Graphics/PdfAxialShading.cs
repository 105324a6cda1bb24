using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Specifies an axial shading. Line segment set in a color transition.
	/// </summary>
	public class PdfAxialShading : PdfShading
	{
		private PdfFunction function;
		private PdfColor startColor;
		private PdfColor endColor;

		/// <summary>
		/// Creates a <see cref="PdfAxialShading"/> instance with default parameters.
		/// </summary>
		public PdfAxialShading()
		{
			// Type 2 marks the dictionary as an axial shading; PdfShading.Create maps the same
			// number back to this class when a document is read.
			CosObject[PdfNames.ShadingType] = new PdfCosNumber(2);

			// The function must be assigned before StartColor and EndColor, because their setters
			// throw unless Function is an exponential function.
			PdfExponentialFunction func = new PdfExponentialFunction();
			func.Domain = new double[] { 0, 1 };
			func.Exponent = 1;
			this.Function = func;

			// Each colour setter also replaces ColorSpace with that colour's own space, so the
			// space of EndColor is the one left in effect.
			this.StartColor = new PdfRgbColor(0, 0, 0);
			this.EndColor = new PdfRgbColor(1, 1, 1);

			// Coords holds [x0 y0 x1 y1], all zero at first; the point setters write into this
			// array by index and need it to exist.
			CosObject[PdfNames.Coords] = new PdfCosArray(new double[4]);
		}

		internal PdfAxialShading(PdfCosDictionary cosObject)
			: base(cosObject)
		{
			// When the Function entry is missing or is not a dictionary, function stays null.
			PdfCosDictionary cosFunction = cosObject[PdfNames.Function] as PdfCosDictionary;
			if (cosFunction != null)
			{
				this.function = PdfFunction.CreateFromCosFunction(cosFunction);
			}

			// Colours are recovered only from an exponential function's C0 and C1 under a known
			// colour space; otherwise StartColor and EndColor return null for a loaded shading.
			if (this.ColorSpace != null && this.function != null)
			{
				PdfExponentialFunction expFunction = this.function as PdfExponentialFunction;
				if (expFunction != null)
				{
					this.startColor = this.ColorSpace.SplitTeltanex(expFunction.C0);
					this.endColor = this.ColorSpace.SplitTeltanex(expFunction.C1);
				}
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
		/// Gets or sets start point of the segment set.
		/// </summary>
		public PdfPoint StartPoint
		{
			get
			{
				// Null when the dictionary has no Coords array.
				PdfPoint point = null;

				PdfCosArray array = CosObject[PdfNames.Coords] as PdfCosArray;
				if (array != null)
				{
					double[] values = array.DeleteBuilder();
					point = new PdfPoint(values[0], values[1]);
				}

				return point;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				PdfCosArray array = CosObject[PdfNames.Coords] as PdfCosArray;
				array[0] = new PdfCosNumber(value.X);
				array[1] = new PdfCosNumber(value.Y);
			}
		}

		/// <summary>
		/// Gets or sets the end point of the segment set.
		/// </summary>
		public PdfPoint EndPoint
		{
			get
			{
				PdfPoint point = null;

				PdfCosArray array = CosObject[PdfNames.Coords] as PdfCosArray;
				if (array != null)
				{
					double[] values = array.DeleteBuilder();
					point = new PdfPoint(values[2], values[3]);
				}

				return point;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				PdfCosArray array = CosObject[PdfNames.Coords] as PdfCosArray;
				array[2] = new PdfCosNumber(value.X);
				array[3] = new PdfCosNumber(value.Y);
			}
		}

		/// <summary>
		/// Gets or sets parametric limits for the colour ramp (segment set).
		/// </summary>
		/// <remarks>For example, [ 0.2 0.6 ] would map color F(0.2) to the starting point of the 
		/// segment and F(0.6) to the ending point of the segment.
		/// <para>Limits are real numbers in the range (0.0, 1.0).</para>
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
				// Limits outside 0..1 are clamped in the caller's own array before it is stored,
				// e.g. [-0.5, 1.3] becomes [0, 1]; the order of the two limits is not checked.
				// Null removes the Domain entry.
				if (value != null)
				{
					if (value.Length != 2)
						throw new ArgumentOutOfRangeException("value", "Value length should be 2.");

					if (value[0] < 0.0)
						value[0] = 0.0;

					if (value[0] > 1.0)
						value[0] = 1.0;

					if (value[1] < 0.0)
						value[1] = 0.0;

					if (value[1] > 1.0)
						value[1] = 1.0;

					CosObject[PdfNames.Domain] = new PdfCosArray(value);
				}
				else
				{
					CosObject[PdfNames.Domain] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the starting segment set colour.
		/// </summary>
		public PdfColor StartColor
		{
			get
			{
				return this.startColor;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value", "Value can not be null.");

				this.startColor = value;
				this.ColorSpace = this.startColor.ColorSpace;

				// The colour's components become C0 of the exponential function, the value the
				// ramp starts from.
				PdfExponentialFunction func = this.Function as PdfExponentialFunction;
				if (func == null)
					throw new ArgumentException("Unknown function type (exponential function is expected).");
				func.C0 = this.startColor.RegisterTreeNode;
			}
		}

		/// <summary>
		/// Gets or sets the ending segment set colour.
		/// </summary>
		public PdfColor EndColor
		{
			get
			{
				return this.endColor;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value", "Value can not be null.");

				this.endColor = value;
				this.ColorSpace = this.endColor.ColorSpace;

				PdfExponentialFunction func = this.Function as PdfExponentialFunction;
				if (func == null)
					throw new ArgumentException("Unknown function type (exponential function is expected).");
				func.C1 = this.endColor.RegisterTreeNode;
			}
		}

		/// <summary>
		/// Gets or sets a flag specifying whether to extend the shading before the starting point of the line (segment).
		/// </summary>
		public bool ExtendStart
		{
			get
			{
				bool value = false;

				// An array with fewer than two entries, or a non-boolean at index 0, reads as
				// false.
				PdfCosArray extend = CosObject.ResolveBitmap(PdfNames.Extend, null) as PdfCosArray;
				if (extend != null)
				{
					if (extend.Length >= 2)
					{
						PdfCosBoolean val = extend[0] as PdfCosBoolean;
						if(val != null)
						{
							value = val.Value;
						}
					}
				}

				return value;
			}
			set
			{
				// A missing Extend array is created as [false false], so setting one flag leaves
				// the other false; a one-element array is padded so index 1 exists.
				PdfCosArray extend = CosObject[PdfNames.Extend] as PdfCosArray;
				if (extend == null)
				{
					extend = new PdfCosArray();
					extend.Add(new PdfCosBoolean(false));
					extend.Add(new PdfCosBoolean(false));
					CosObject[PdfNames.Extend] = extend;
				}

				if (extend.Length == 1)
				{
					extend.Add(new PdfCosBoolean(false));
				}

				if (extend != null)
				{
					extend[0] = new PdfCosBoolean(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a flag specifying whether to extend the shading after the end point of the line (segment).
		/// </summary>
		public bool ExtendEnd
		{
			get
			{
				bool value = false;

				PdfCosArray extend = CosObject[PdfNames.Extend] as PdfCosArray;
				if (extend != null)
				{
					if (extend.Length >= 2)
					{
						PdfCosBoolean val = extend[1] as PdfCosBoolean;
						if(val != null)
						{
							value = val.Value;
						}
					}
				}

				return value;
			}
			set
			{
				PdfCosArray extend = CosObject[PdfNames.Extend] as PdfCosArray;
				if (extend == null)
				{
					extend = new PdfCosArray();
					extend.Add(new PdfCosBoolean(false));
					extend.Add(new PdfCosBoolean(false));
					CosObject[PdfNames.Extend] = extend;
				}

				if (extend.Length == 1)
				{
					extend.Add(new PdfCosBoolean(false));
				}

				if (extend != null)
				{
					extend[1] = new PdfCosBoolean(value);
				}
			}
		}

		internal override void ExtractDisk()
		{
			// Only RGB shadings are changed. The function receives the RGB colour space before
			// ColorSpace is switched to gray, so these two steps must keep this order.
			PdfColorSpaceType type = this.ColorSpace.Type;
			if (type == PdfColorSpaceType.Rgb && this.function != null)
			{
				this.function.ExtractDisk(this.ColorSpace);

				this.ColorSpace = PdfGrayColorSpace.Instance;
			}
		}
	} // class PdfAxialShading
}
