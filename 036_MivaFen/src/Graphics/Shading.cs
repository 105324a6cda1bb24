using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Defines a radial shading and provides methods and properties used to
	/// manipulate this shading in the PDF format.
	/// </summary>
	public class PdfRadialShading : PdfShading
	{

	    private PdfFunction function = null;
		private PdfColor startColor = null;
		private PdfColor endColor = null;

		/// <summary>
		/// Initializes a new instance of the PdfRadialShading class.
		/// </summary>
		public PdfRadialShading()
		{
			// Function must be assigned before StartColor and EndColor, because their setters
			// require an exponential function and throw otherwise.
			Dictionary[PdfNames.ShadingType] = new PdfCosNumber(3);

			// With exponent 1 over domain 0 to 1 the colour runs linearly from C0 to C1, so black
			// to white gives mid grey (0.5, 0.5, 0.5) at t = 0.5.
			PdfExponentialFunction func = new PdfExponentialFunction();
			func.Domain = new double[] { 0, 1 };
			func.Exponent = 1;
			this.Function = func;
			this.StartColor = new PdfRgbColor(0, 0, 0);
			this.EndColor = new PdfRgbColor(1, 1, 1);
			// Six zeros hold x0, y0, r0, x1, y1, r1; the centre and radius properties depend on
			// this index layout.
			Dictionary[PdfNames.Coords] = new PdfCosArray(new double[6]);
		}

		internal PdfRadialShading(PdfCosDictionary dictionary) : base(dictionary)
		{
			PdfCosDictionary functionDictionary = dictionary[PdfNames.Function] as PdfCosDictionary;

			if (functionDictionary != null)
			{
				function = PdfFunction.CreateFromCosFunction(functionDictionary);
			}

			// Start and end colours are only recovered from an exponential function with a known
			// colour space; otherwise StartColor and EndColor return null.
			if (ColorSpace != null && function != null)
			{
				PdfExponentialFunction exponentialFunction = function as PdfExponentialFunction;

				if (exponentialFunction != null)
				{
					startColor = this.ColorSpace.CreateColor(exponentialFunction.C0);
					endColor = this.ColorSpace.CreateColor(exponentialFunction.C1);
				}
			}
		}

		#region Properties

		/// <summary>
		/// Gets or sets the <see cref="PdfFunction"/> object representing 1-input color function to be used.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">The assigned value is null.</exception>
		public PdfFunction Function
		{
			get
			{
				return function;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Function", "Value 'null' is not valid for property 'Function'.");
				}

				function = value;

				// The function's own dictionary is stored in the shading dictionary, so changes to
				// the function object show up in the shading.
				Dictionary[PdfNames.Function] = function.Dictionary;
			}
		}

		/// <summary>
		/// Gets or sets start circle center value.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">The assigned value is null.</exception>
		public PdfPoint StartCircleCenter
		{
			get
			{
				// Returns null when the shading has no Coords array.
				PdfPoint value = null;
				PdfCosArray coords = Dictionary[PdfNames.Coords] as PdfCosArray;

				if (coords != null)
				{
					double[] values = coords.GetValues();

					value = new PdfPoint(values[0], values[1]);
				}

				return value;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("StartCircleCenter");
				}

				PdfCosArray coords = Dictionary[PdfNames.Coords] as PdfCosArray;

				coords[0] = new PdfCosNumber(value.X);
				coords[1] = new PdfCosNumber(value.Y);
			}
		}

		/// <summary>
		/// Gets or sets start circle radius value.
		/// </summary>
		public double StartCircleRadius
		{
			get
			{
				double value = 0;
				PdfCosArray coords = Dictionary[PdfNames.Coords] as PdfCosArray;

				if (coords != null)
				{
					value = coords.GetValues()[2];
				}

				return value;
			}
			set
			{
				// Negative radii are clamped, so -2 is stored as 0.
				if (value < 0)
				{
					value = 0;
				}

				PdfCosArray coords = Dictionary[PdfNames.Coords] as PdfCosArray;

				coords[2] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets end circle center value.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">The assigned value is null.</exception>
		public PdfPoint EndCircleCenter
		{
			get
			{
				PdfPoint value = null;
				PdfCosArray coords = Dictionary[PdfNames.Coords] as PdfCosArray;

				if (coords != null)
				{
					double[] values = coords.GetValues();

					value = new PdfPoint(values[3], values[4]);
				}

				return value;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("EndCircleCenter");
				}

				PdfCosArray coords = Dictionary[PdfNames.Coords] as PdfCosArray;

				coords[3] = new PdfCosNumber(value.X);
				coords[4] = new PdfCosNumber(value.Y);
			}
		}

		/// <summary>
		/// Gets or sets end circle radius value.
		/// </summary>
		public double EndCircleRadius
		{
			get
			{
				double value = 0;
				PdfCosArray coords = Dictionary[PdfNames.Coords] as PdfCosArray;

				if (coords != null)
				{
					value = coords.GetValues()[5];
				}

				return value;
			}
			set
			{
				if (value < 0)
				{
					value = 0;
				}

				PdfCosArray coords = Dictionary[PdfNames.Coords] as PdfCosArray;

				coords[5] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		///  Gets or sets value specyfing the domain of the shading.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">The assigned value is an array whose length is not two.</exception>
		public double[] Domain
		{
			get
			{
				double[] value = null;
				PdfCosArray domain = Dictionary[PdfNames.Domain] as PdfCosArray;

				if (domain != null)
				{
					value = domain.GetValues();
				}

				return value;
			}
			set
			{
				if (value != null)
				{
					if (value.Length != 2)
					{
						throw new ArgumentOutOfRangeException("Domain", "Domain array should contain exactly two values.");
					}

					// Each end is clamped to 0 to 1 in the caller's own array, so {-0.5, 2}
					// becomes {0, 1} there as well.
					if (value[0] < 0)
					{
						value[0] = 0;
					}
					if (value[0] > 1)
					{
						value[0] = 1;
					}

					if (value[1] < 0)
					{
						value[1] = 0;
					}
					if (value[1] > 1)
					{
						value[1] = 1;
					}

					Dictionary[PdfNames.Domain] = new PdfCosArray(value);
				}
				else
				{
					// Null removes the Domain entry.
					Dictionary[PdfNames.Domain] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets start color value.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">The assigned value is null.</exception>
		public PdfColor StartColor
		{
			get
			{
				return startColor;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("StartColor", "Value 'null' is not valid for property 'StartColor'.");
				}
				
				// The colour and colour space are stored before the function check, so they stay
				// changed when that check throws.
				startColor = value;
				ColorSpace = startColor.ColorSpace;

				PdfExponentialFunction exponentialFunction = Function as PdfExponentialFunction;

				if (exponentialFunction == null)
				{
					throw new ArgumentException("Only exponential function supported.");
				}
				exponentialFunction.C0 = startColor.ColorComponents;

			}
		}

		/// <summary>
		/// Gets or sets end color value.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">The assigned value is null.</exception>
		public PdfColor EndColor
		{
			get
			{
				return endColor;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("EndColor", "Value 'null' is not valid for property 'EndColor'.");
				}
				
				endColor = value;
				ColorSpace = endColor.ColorSpace;

				PdfExponentialFunction exponentialFunction = Function as PdfExponentialFunction;

				if (exponentialFunction == null)
				{
					throw new ArgumentException("Only exponential function supported.");
				}
				exponentialFunction.C1 = endColor.ColorComponents;
			}
		}

		/// <summary>
		/// Gets or sets value specyfing whether shading should be extended beyond starting circle.
		/// </summary>
		public bool ExtendStart
		{
			get
			{
				bool value = false;
				PdfCosArray extend = Dictionary[PdfNames.Extend] as PdfCosArray;

				if (extend != null)
				{
					// An Extend array with fewer than two entries reads as false for both ends.
					if (extend.Length >= 2)
					{
						PdfCosBoolean tmp = extend[0] as PdfCosBoolean;

						if (tmp != null)
						{
							value = tmp.Value;
						}
					}
				}

				return value;
			}
			set
			{
				PdfCosArray extend = Dictionary[PdfNames.Extend] as PdfCosArray;

				// A missing Extend array is created as [false, false] so the other end keeps its
				// default.
				if (extend == null)
				{
					extend = new PdfCosArray();
					extend.Add(new PdfCosBoolean(false));
					extend.Add(new PdfCosBoolean(false));
					Dictionary[PdfNames.Extend] = extend;
				}

				// A one-entry array is padded so that index 1 exists for ExtendEnd.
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
		/// Gets or sets value specyfing whether shading should be extended beyond ending circle.
		/// </summary>
		public bool ExtendEnd
		{
			get
			{
				bool value = false;
				PdfCosArray extend = Dictionary[PdfNames.Extend] as PdfCosArray;

				if (extend != null)
				{
					if (extend.Length >= 2)
					{
						PdfCosBoolean tmp = extend[1] as PdfCosBoolean;

						if (tmp != null)
						{
							value = tmp.Value;
						}
					}
				}

				return value;
			}
			set
			{
				PdfCosArray extend = Dictionary[PdfNames.Extend] as PdfCosArray;

				if (extend == null)
				{
					extend = new PdfCosArray();
					extend.Add(new PdfCosBoolean(false));
					extend.Add(new PdfCosBoolean(false));
					Dictionary[PdfNames.Extend] = extend;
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
		#endregion

		/// <summary>
		/// Only RGB shadings are converted; other colour spaces are left unchanged.
		/// </summary>
		internal override void ConvertToGray()
		{
			if (ColorSpace.Type == PdfColorSpaceType.Rgb)
			{
				// The function is converted while ColorSpace still holds the RGB space, so this
				// must run before the colour space is replaced.
				function.ConvertToGray(ColorSpace);

				ColorSpace = PdfGrayColorSpace.Instance;
			}
		}
	}

	/// <summary>
	/// Defines a shading and provides methods and properties used to
	/// manipulate this shading in the PDF format.
	/// </summary>
	public class PdfShading
	{
		private PdfCosDictionary dictionary = null;
		private PdfColorSpace colorSpace = null;

		internal PdfShading()
		{
			// New shadings start in RGB, so ColorSpace is never null for them.
			dictionary = new PdfCosDictionaryContainer();

			ColorSpace = PdfRgbColorSpace.Instance;
		}

		internal PdfShading(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;

			PdfCosObject cs = dictionary[PdfNames.ColorSpace];

			// A loaded shading without a ColorSpace entry leaves ColorSpace null.
			if (cs != null)
			{
				colorSpace = PdfColorSpace.CreateFromCosColorSpace(cs);
			}
		}

		internal PdfCosDictionary Dictionary
		{
			get
			{
				return dictionary;
			}
		}

		#region Properties

		/// <summary>
		/// Gets or sets shading color space.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">The assigned value is null.</exception>
		public PdfColorSpace ColorSpace
		{
			get
			{
				return colorSpace;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ColorSpace", "Value 'null' is not valid for property 'ColorSpace'.");
				}

				colorSpace = value;

				dictionary["ColorSpace"] = colorSpace.ColorSpaceObject;
			}
		}

		/// <summary>
		/// Gets or sets a value specyfing whether to filter the shading to avoid block anti-aliasing.
		/// </summary>
		public bool AntiAlias
		{
			get
			{
				// A missing AntiAlias entry reads as false.
				return dictionary.GetValueAsBoolean("AntiAlias", false);
			}
			set
			{
				dictionary[PdfNames.AntiAlias] = new PdfCosBoolean(value);
			}
		}
		#endregion

		internal static PdfShading CreateShadingFromCosObject(PdfCosDictionary dictionary)
		{
			PdfShading shading = null;

			// A missing ShadingType reads as 0, and any type other than 1, 2 or 3 falls back to
			// the base class.
			switch ((int)dictionary.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
			{
				case 1:
					shading = new PdfFunctionShading(dictionary);
					break;
				case 2:
					shading = new PdfAxialShading(dictionary);
					break;
				case 3:
					shading = new PdfRadialShading(dictionary);
					break;
				default:
					shading = new PdfShading(dictionary);
					break;
			}

			return shading;
		}

		internal virtual void ConvertToGray()
		{

		}

	}

}
