/*
 * Models an axial (type 2) shading whose state lives in the inherited COS dictionary. The
 * Function, Coords, Domain and Extend entries are read and written there directly, while the
 * function object and the two end colors are also cached in fields. A new shading starts with a
 * linear exponential function over 0 to 1, running from black to white RGB, with all four
 * coordinates zero. A shading built from a parsed dictionary recovers its colors only when it has
 * a color space and an exponential function. The color setters write their components into that
 * function's C0 and C1 and set the shading's color space, so an exponential function must be in
 * place first.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	public class PdfAxialShading : PdfShading
	{
		private PdfFunction function;
		private PdfColor startColor;
		private PdfColor endColor;

		public PdfAxialShading()
		{
			// Shading type 2 marks the dictionary as axial; the radial and function-based shadings
			// write 3 and 1.
			this.CosDictionary[PdfNames.ShadingType] = new PdfCosNumber(2);

			// The default function must be assigned before StartColor and EndColor below, because
			// their setters cast Function to an exponential function and throw when it is anything
			// else.
			PdfExponentialFunction exponentialFunction = new PdfExponentialFunction();
			exponentialFunction.Domain = new double[] { 0, 1 };
			// Exponent 1 makes the blend linear between C0 and C1.
			exponentialFunction.Exponent = 1;
			Function = exponentialFunction;

			StartColor = new PdfRgbColor(0, 0, 0);
			EndColor = new PdfRgbColor(1, 1, 1);
			// Coords holds x0, y0, x1, y1. StartPoint uses indices 0 and 1 and EndPoint uses 2 and
			// 3, so the array must exist with four entries before either setter runs.
			this.CosDictionary[PdfNames.Coords] = new PdfCosArray(new double[] { 0, 0, 0, 0 });
		}

		internal PdfAxialShading(PdfCosDictionary shadingDictionary)
			: base(shadingDictionary)
		{
			// The function field is set directly rather than through the Function property, so the
			// parsed Function entry stays as it is in the dictionary. A missing or non-dictionary
			// Function entry leaves the field null.
			PdfCosDictionary functionDictionary = shadingDictionary[PdfNames.Function] as PdfCosDictionary;

			if (functionDictionary != null)
			{
				function = PdfFunction.CreateFromCosFunction(functionDictionary);
			}

			// Colors are derived only for an exponential function with a known color space; with
			// any other function, StartColor and EndColor return null.
			if (ColorSpace != null && function != null)
			{
				PdfExponentialFunction exponentialFunction = function as PdfExponentialFunction;

				if (exponentialFunction != null)
				{
					startColor = ColorSpace.CreateColor(exponentialFunction.C0);
					endColor = ColorSpace.CreateColor(exponentialFunction.C1);
				}
			}
		}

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
					throw new System.ArgumentNullException("Function", "Function cannot be null.");
				}

				function = value;
				// The dictionary's Function entry is replaced with the new function's own
				// dictionary, keeping it in step with the field.
				this.CosDictionary[PdfNames.Function] = function.CosDictionary;
			}
		}

		public PdfPoint StartPoint
		{
			get
			{
				PdfPoint startPoint = null;
				// Returns null when Coords is absent or not an array.
				PdfCosArray coordsArray = this.CosDictionary[PdfNames.Coords] as PdfCosArray;

				if (coordsArray != null)
				{
					double[] cords = coordsArray.ToDoubleArray();
					startPoint = new PdfPoint(cords[0], cords[1]);
				}

				return startPoint;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("StartPoint cannot be null.");
				}

				// The point overwrites the first two Coords entries in place; the end point's
				// entries are kept.
				PdfCosArray coordsArray = this.CosDictionary[PdfNames.Coords] as PdfCosArray;
				coordsArray[0] = new PdfCosNumber(value.X);
				coordsArray[1] = new PdfCosNumber(value.Y);
			}
		}

		public PdfPoint EndPoint
		{
			get
			{
				PdfPoint endPoint = null;
				PdfCosArray coordsArray = this.CosDictionary[PdfNames.Coords] as PdfCosArray;

				if (coordsArray != null)
				{
					double[] cords = coordsArray.ToDoubleArray();
					endPoint = new PdfPoint(cords[2], cords[3]);
				}

				return endPoint;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("EndPoint cannot be null.");
				}

				PdfCosArray coordsArray = this.CosDictionary[PdfNames.Coords] as PdfCosArray;
				coordsArray[2] = new PdfCosNumber(value.X);
				coordsArray[3] = new PdfCosNumber(value.Y);
			}
		}

		public double[] Domain
		{
			get
			{
				double[] domain = null;
				// Returns the Domain entry as doubles, or null when there is none.
				PdfCosArray coordsArray = this.CosDictionary[PdfNames.Domain] as PdfCosArray;

				if (coordsArray != null)
				{
					domain = coordsArray.ToDoubleArray();
				}

				return domain;
			}
			set
			{
				if (value != null)
				{
					// A non-null array must have exactly two elements. Each element is then
					// clamped into 0..1 inside the caller's own array, so {-0.5, 2} becomes {0, 1}
					// both there and in the stored entry.
					if (value.Length != 2)
					{
						throw new System.ArgumentOutOfRangeException("Domain", "Domain array must have 2 elements.");
					}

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

					this.CosDictionary[PdfNames.Domain] = new PdfCosArray(value);
				}
				else
				{
					// A null value assigns null to the Domain entry.
					this.CosDictionary[PdfNames.Domain] = null;
				}
			}
		}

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
					throw new System.ArgumentNullException("StartColor", "StartColor cannot be null.");
				}

				startColor = value;
				// Setting a color also switches the shading's color space to that color's space,
				// so whichever color is set last decides the space.
				ColorSpace = startColor.ColorSpace;

				PdfExponentialFunction exponentialFunction = Function as PdfExponentialFunction;

				if (exponentialFunction == null)
				{
					throw new System.ArgumentException("StartColor can be set only when the shading function is a PdfExponentialFunction object.");
				}

				// The color's components become C0, the function's output at the start of its
				// domain.
				exponentialFunction.C0 = startColor.Components;
			}
		}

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
					throw new System.ArgumentNullException("EndColor", "EndColor cannot be null.");
				}

				endColor = value;
				ColorSpace = endColor.ColorSpace;

				PdfExponentialFunction exponentialFunction = Function as PdfExponentialFunction;

				if (exponentialFunction == null)
				{
					throw new System.ArgumentException("EndColor can be set only when the shading function is a PdfExponentialFunction object.");
				}

				exponentialFunction.C1 = endColor.Components;
			}
		}

		public bool ExtendStart
		{
			get
			{
				bool extendBack = false;
				// Reads through GetKeyValueAsArray with "/Extend", not the indexer that ExtendEnd
				// uses.
				PdfCosArray extendArray = this.CosDictionary.GetKeyValueAsArray("/Extend", null);

				// Returns false unless Extend is an array of at least two entries whose first
				// entry is a boolean.
				if (extendArray != null)
				{
					if (extendArray.Length >= 2)
					{
						PdfCosBoolean extendBoolean = extendArray[0] as PdfCosBoolean;
						if (extendBoolean != null)
						{
							extendBack = extendBoolean.Value;
						}
					}
				}

				return extendBack;
			}
			set
			{
				PdfCosArray extendArray = this.CosDictionary[PdfNames.Extend] as PdfCosArray;

				// A missing Extend array is created as [false false], and a one-entry array is
				// padded to two entries. Setting one flag therefore leaves the other flag false
				// rather than missing.
				if (extendArray == null)
				{
					extendArray = new PdfCosArray();
					extendArray.Add(new PdfCosBoolean(false));
					extendArray.Add(new PdfCosBoolean(false));

					this.CosDictionary[PdfNames.Extend] = extendArray;
				}

				if (extendArray.Length == 1)
				{
					extendArray.Add(new PdfCosBoolean(false));
				}

				if (extendArray != null)
				{
					extendArray[0] = new PdfCosBoolean(value);
				}
			}
		}

		public bool ExtendEnd
		{
			get
			{
				bool extendBack = false;
				PdfCosArray extendArray = this.CosDictionary[PdfNames.Extend] as PdfCosArray;

				if (extendArray != null)
				{
					if (extendArray.Length >= 2)
					{
						// Index 1 holds the end flag; a non-boolean entry or a short array reads
						// as false.
						PdfCosBoolean extendBoolean = extendArray[1] as PdfCosBoolean;
						if (extendBoolean != null)
						{
							extendBack = extendBoolean.Value;
						}
					}
				}

				return extendBack;
			}
			set
			{
				PdfCosArray extendArray = this.CosDictionary[PdfNames.Extend] as PdfCosArray;

				if (extendArray == null)
				{
					extendArray = new PdfCosArray();
					extendArray.Add(new PdfCosBoolean(false));
					extendArray.Add(new PdfCosBoolean(false));

					this.CosDictionary[PdfNames.Extend] = extendArray;
				}

				if (extendArray.Length == 1)
				{
					extendArray.Add(new PdfCosBoolean(false));
				}

				if (extendArray != null)
				{
					extendArray[1] = new PdfCosBoolean(value);
				}
			}
		}

		internal override void ConvertToGray()
		{
			// Only RGB shadings that have a function are converted. The function is converted
			// first because it receives the current RGB color space, and only after that is the
			// space replaced by gray.
			if (ColorSpace.Type == PdfColorSpaceType.Rgb && function != null)
			{
				function.ConvertToGray(ColorSpace);
				ColorSpace = new PdfGrayColorSpace();
			}
		}
	}
}
