/*
 * Models a radial (type 3) shading between two circles. Its Function, Coords, Domain and Extend
 * entries are kept in the inherited COS dictionary, and the function and the two end colors are
 * also cached in fields. A new shading starts with a linear exponential function over 0 to 1, from
 * black to white RGB, and six zero coordinates. Coords is read as x0, y0, r0, x1, y1, r1: each
 * center property works on a pair of entries and each radius on one, updating that slot in place.
 * The color setters write into the exponential function's C0 and C1 and reset the color space, so
 * the function must be set before them.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	public class PdfRadialShading : PdfShading
	{
		private PdfFunction function;
		private PdfColor startColor;
		private PdfColor endColor;

		public PdfRadialShading()
		{
			// Shading type 3 marks the dictionary as radial.
			this.CosDictionary[PdfNames.ShadingType] = new PdfCosNumber(3);

			// Function is assigned before the colors, because the color setters throw unless
			// Function is an exponential function.
			PdfExponentialFunction exponentialFunction = new PdfExponentialFunction();
			exponentialFunction.Domain = new double[] { 0, 1 };
			exponentialFunction.Exponent = 1;
			Function = exponentialFunction;

			StartColor = new PdfRgbColor(0, 0, 0);
			EndColor = new PdfRgbColor(1, 1, 1);
			// Six zeros: the start center and radius sit at indices 0 to 2 and the end center and
			// radius at 3 to 5. The center and radius setters index into this array, so it must
			// exist with six entries.
			this.CosDictionary[PdfNames.Coords] = new PdfCosArray(new double[] { 0, 0, 0, 0, 0, 0 });
		}

		internal PdfRadialShading(PdfCosDictionary shadingDictionary)
			: base(shadingDictionary)
		{
			// The field is filled directly, leaving the parsed Function entry untouched; without a
			// Function dictionary the field stays null.
			PdfCosDictionary functionDictionary = shadingDictionary[PdfNames.Function] as PdfCosDictionary;

			if (functionDictionary != null)
			{
				function = PdfFunction.CreateFromCosFunction(functionDictionary);
			}

			// Colors are rebuilt from C0 and C1 only when both a color space and an exponential
			// function exist; otherwise they read as null.
			if (ColorSpace != null)
			{
				if (function != null)
				{
					PdfExponentialFunction exponentialFunction = function as PdfExponentialFunction;

					if (exponentialFunction != null)
					{
						startColor = ColorSpace.CreateColor(exponentialFunction.C0);
						endColor = ColorSpace.CreateColor(exponentialFunction.C1);
					}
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
				// Keeps the dictionary's Function entry in step with the field.
				this.CosDictionary[PdfNames.Function] = function.CosDictionary;
			}
		}

		public PdfPoint StartCircleCenter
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
					throw new System.ArgumentNullException("StartCircleCenter cannot be null.");
				}

				// Only entries 0 and 1 change; the start radius at index 2 and the end circle are
				// kept.
				PdfCosArray coordsArray = this.CosDictionary[PdfNames.Coords] as PdfCosArray;
				coordsArray[0] = new PdfCosNumber(value.X);
				coordsArray[1] = new PdfCosNumber(value.Y);
			}
		}

		public double StartCircleRadius
		{
			get
			{
				// Reads 0 when Coords is missing, so a zero here does not show that the entry
				// exists.
				double radius = 0;
				PdfCosArray coordsArray = this.CosDictionary[PdfNames.Coords] as PdfCosArray;

				if (coordsArray != null)
				{
					double[] cords = coordsArray.ToDoubleArray();
					radius = cords[2];
				}

				return radius;
			}
			set
			{
				// A negative radius is clamped to 0 rather than rejected, so setting -3 stores 0.
				if (value < 0)
				{
					value = 0;
				}
				PdfCosArray coordsArray = this.CosDictionary[PdfNames.Coords] as PdfCosArray;
				coordsArray[2] = new PdfCosNumber(value);
			}
		}

		public PdfPoint EndCircleCenter
		{
			get
			{
				// The end center is read from entries 3 and 4, skipping the start radius at index
				// 2.
				PdfPoint startPoint = null;
				PdfCosArray coordsArray = this.CosDictionary[PdfNames.Coords] as PdfCosArray;

				if (coordsArray != null)
				{
					double[] cords = coordsArray.ToDoubleArray();
					startPoint = new PdfPoint(cords[3], cords[4]);
				}

				return startPoint;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("EndCircleCenter cannot be null.");
				}

				PdfCosArray coordsArray = this.CosDictionary[PdfNames.Coords] as PdfCosArray;
				coordsArray[3] = new PdfCosNumber(value.X);
				coordsArray[4] = new PdfCosNumber(value.Y);
			}
		}

		public double EndCircleRadius
		{
			get
			{
				double radius = 0;
				PdfCosArray coordsArray = this.CosDictionary[PdfNames.Coords] as PdfCosArray;

				if (coordsArray != null)
				{
					double[] cords = coordsArray.ToDoubleArray();
					radius = cords[5];
				}

				return radius;
			}
			set
			{
				// Uses the same clamping as the start radius; the value goes into entry 5.
				if (value < 0)
				{
					value = 0;
				}
				PdfCosArray coordsArray = this.CosDictionary[PdfNames.Coords] as PdfCosArray;
				coordsArray[5] = new PdfCosNumber(value);
			}
		}

		public double[] Domain
		{
			get
			{
				double[] domain = null;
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
					// Exactly two elements are required. Each is clamped into 0..1 inside the
					// caller's array before storing, so {0.2, 1.5} is kept as {0.2, 1}.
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
				// The shading's color space follows the color just set, so whichever color is set
				// last decides the space.
				ColorSpace = startColor.ColorSpace;

				PdfExponentialFunction exponentialFunction = Function as PdfExponentialFunction;
				if (exponentialFunction == null)
				{
					throw new System.ArgumentException("StartColor can be set only when the shading function is a PdfExponentialFunction object.");
				}

				// The components become C0, the function's output at the start of its domain.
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

				// The components become C1, the function's output at the end of its domain.
				exponentialFunction.C1 = endColor.Components;
			}
		}

		public bool ExtendStart
		{
			get
			{
				bool extendBack = false;
				PdfCosArray extendArray = this.CosDictionary[PdfNames.Extend] as PdfCosArray;

				if (extendArray != null)
				{
					// Reads false unless Extend has at least two entries and the first entry is a
					// boolean.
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
				// padded. Index 0 can then be written while the end flag reads false.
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
					// The end flag is index 1; a non-boolean entry or a short array reads as
					// false.
					if (extendArray.Length >= 2)
					{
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

				// Uses the same creation and padding as ExtendStart, so only index 1 changes.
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
			// Converts only RGB shadings that have a function. The function is converted while
			// ColorSpace is still RGB, since it receives that space, and the gray space replaces
			// it afterwards.
			if (ColorSpace.Type == PdfColorSpaceType.Rgb && function != null)
			{
				function.ConvertToGray(ColorSpace);
				ColorSpace = new PdfGrayColorSpace();
			}
		}
	}
}
