/*
 * Builds and reads a radial (type 3) shading whose settings live in the wrapped shading
 * dictionary. The Coords array holds six numbers in the order x0 y0 r0 x1 y1 r1, and each circle
 * property reads or writes its own slots. Start and end colors are kept as objects but are stored
 * in the dictionary only as the C0 and C1 outputs of an exponential function. Because of that,
 * Function must be set before either color. Setting a color also replaces the inherited color
 * space.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	public class PdfRadialShading : PdfShading
	{
		/// <summary>
		/// Set either through the Function setter, which also writes the dictionary entry, or by
		/// the reading constructor, which parses an existing one.
		/// </summary>
		private PdfFunction m_function;

		/// <summary>
		/// The color objects are kept here because the dictionary holds only their component
		/// values, inside the function's C0 and C1.
		/// </summary>
		private PdfColor m_startColor;

		private PdfColor m_endColor;

		public PdfFunction Function
		{
			get
			{
				return this.m_function;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				m_function = value;
				// Stores the function's own dictionary under the Function key, so the shading
				// refers to the current function object.
				CosObject[PdfNames.Function] = m_function.CosObject;
			}
		}
		public PdfPoint StartCircleCenter
		{
			get
			{
				PdfPoint pdfPoint = null;
				// Returns null when Coords is missing or is not an array. Slots 0 and 1 hold the
				// start circle's center.
				PdfCosArray pdfCosArray = CosObject[PdfNames.Coords] as PdfCosArray;
				if (pdfCosArray != null)
				{
					double[] dblArray = pdfCosArray.GetValueAsDoubleArray();
					pdfPoint = new PdfPoint(dblArray[0], dblArray[1]);
				}
				return pdfPoint;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// Expects a Coords array to exist already. The public constructor creates one
				// filled with six zeros.
				PdfCosArray item = CosObject[PdfNames.Coords] as PdfCosArray;
				item[0] = new PdfCosNumber(value.X);
				item[1] = new PdfCosNumber(value.Y);
			}
		}
		public double StartCircleRadius
		{
			get
			{
				double result = 0;
				PdfCosArray pdfCosArray = CosObject[PdfNames.Coords] as PdfCosArray;
				if (pdfCosArray != null)
				{
					double[] dblArray = pdfCosArray.GetValueAsDoubleArray();
					// Slot 2 is the start radius. The getter returns 0 when Coords is absent.
					result = dblArray[2];
				}
				return result;
			}
			set
			{
				// A negative radius is clamped, so a value of -2 is stored as 0.
				if (value < 0)
				{
					value = 0;
				}
				PdfCosArray item = CosObject[PdfNames.Coords] as PdfCosArray;
				item[2] = new PdfCosNumber(value);
			}
		}
		public PdfPoint EndCircleCenter
		{
			get
			{
				PdfPoint pdfPoint = null;
				PdfCosArray pdfCosArray = CosObject[PdfNames.Coords] as PdfCosArray;
				if (pdfCosArray != null)
				{
					double[] dblArray = pdfCosArray.GetValueAsDoubleArray();
					// Slots 3 and 4 hold the end circle's center.
					pdfPoint = new PdfPoint(dblArray[3], dblArray[4]);
				}
				return pdfPoint;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				PdfCosArray item = CosObject[PdfNames.Coords] as PdfCosArray;
				item[3] = new PdfCosNumber(value.X);
				item[4] = new PdfCosNumber(value.Y);
			}
		}
		public double EndCircleRadius
		{
			get
			{
				double result = 0;
				PdfCosArray pdfCosArray = CosObject[PdfNames.Coords] as PdfCosArray;
				if (pdfCosArray != null)
				{
					double[] dblArray = pdfCosArray.GetValueAsDoubleArray();
					// Slot 5 is the end radius.
					result = dblArray[5];
				}
				return result;
			}
			set
			{
				if (value < 0)
				{
					value = 0;
				}
				PdfCosArray item = CosObject[PdfNames.Coords] as PdfCosArray;
				item[5] = new PdfCosNumber(value);
			}
		}
		public double[] Domain
		{
			get
			{
				double[] result = null;
				PdfCosArray pdfCosArray = CosObject[PdfNames.Domain] as PdfCosArray;
				if (pdfCosArray != null)
				{
					result = pdfCosArray.GetValueAsDoubleArray();
				}
				return result;
			}
			set
			{
				// A null value is written as null under the Domain key. A non-null value must have
				// exactly two bounds, and each bound is clamped into 0..1. The clamping changes
				// the caller's array in place, so {-0.5, 2} becomes {0, 1}.
				if (value != null)
				{
					if (value.Length != 2)
					{
						throw new ArgumentOutOfRangeException("value", "Two numbers must be specified.");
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
					CosObject[PdfNames.Domain] = new PdfCosArray(value);
				}
				else
				{
					CosObject[PdfNames.Domain] = null;
				}
			}
		}
		public PdfColor StartColor
		{
			get
			{
				return this.m_startColor;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				m_startColor = value;
				// The shading adopts this color's color space. Start and end colors are therefore
				// expected to share one space, since the last setter wins.
				base.ColorSpace = m_startColor.ColorSpace;
				PdfExponentialFunction pdfExponentialFunction = Function as PdfExponentialFunction;
				// When the function is not exponential, this throws after the field and the color
				// space have already been changed.
				if (pdfExponentialFunction == null)
				{
					throw new ArgumentException("Supported only PdfExponentialFunction.");
				}
				// C0 is the function's output at the start of its domain; C1, set by EndColor, is
				// its output at the end.
				pdfExponentialFunction.C0 = m_startColor.ColorValues;
			}
		}
		public PdfColor EndColor
		{
			get
			{
				return this.m_endColor;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				m_endColor = value;
				base.ColorSpace = m_endColor.ColorSpace;
				PdfExponentialFunction pdfExponentialFunction = Function as PdfExponentialFunction;
				if (pdfExponentialFunction == null)
				{
					throw new ArgumentException("Supported only PdfExponentialFunction.");
				}
				pdfExponentialFunction.C1 = m_endColor.ColorValues;
			}
		}
		public bool ExtendStart
		{
			get
			{
				// Reads false unless Extend holds at least two entries and the first one is a
				// boolean.
				bool result = false;
				PdfCosArray pdfCosArray = CosObject[PdfNames.Extend] as PdfCosArray;
				if (pdfCosArray != null)
				{
					if (pdfCosArray.Length >= 2)
					{
						PdfCosBoolean pdfCosBoolean = pdfCosArray[0] as PdfCosBoolean;
						if (pdfCosBoolean != null)
						{
							result = pdfCosBoolean.Value;
						}
					}
				}
				return result;
			}
			set
			{
				// Creates a two-entry [false false] array when none exists. A one-entry array is
				// padded to two, because the getters read only arrays of length 2 or more.
				var pdfCosArray = CosObject[PdfNames.Extend] as PdfCosArray;
				if (pdfCosArray == null)
				{
					pdfCosArray = new PdfCosArray();
					pdfCosArray.Add(new PdfCosBoolean(false));
					pdfCosArray.Add(new PdfCosBoolean(false));
					CosObject[PdfNames.Extend] = pdfCosArray;
				}
				if (pdfCosArray.Length == 1)
				{
					pdfCosArray.Add(new PdfCosBoolean(false));
				}
				if (pdfCosArray != null)
				{
					pdfCosArray[0] = new PdfCosBoolean(value);
				}
			}
		}
		public bool ExtendEnd
		{
			get
			{
				bool result = false;
				PdfCosArray pdfCosArray = CosObject[PdfNames.Extend] as PdfCosArray;
				if (pdfCosArray != null)
				{
					if (pdfCosArray.Length >= 2)
					{
						PdfCosBoolean pdfCosBoolean = pdfCosArray[1] as PdfCosBoolean;
						if (pdfCosBoolean != null)
						{
							result = pdfCosBoolean.Value;
						}
					}
				}
				return result;
			}
			set
			{
				// Same padding as ExtendStart, so that slot 1 exists before it is written.
				var pdfCosArray = CosObject[PdfNames.Extend] as PdfCosArray;
				if (pdfCosArray == null)
				{
					pdfCosArray = new PdfCosArray();
					pdfCosArray.Add(new PdfCosBoolean(false));
					pdfCosArray.Add(new PdfCosBoolean(false));
					CosObject[PdfNames.Extend] = pdfCosArray;
				}
				if (pdfCosArray.Length == 1)
				{
					pdfCosArray.Add(new PdfCosBoolean(false));
				}
				if (pdfCosArray != null)
				{
					pdfCosArray[1] = new PdfCosBoolean(value);
				}
			}
		}

		public PdfRadialShading()
		{
			// ShadingType 3 is the number CreateFromCosShading maps back to this class.
			CosObject[PdfNames.ShadingType] = new PdfCosNumber(3.0);
			// With domain 0..1 and exponent 1, the function interpolates linearly, giving C0 +
			// t*(C1 - C0). For black to white, t = 0.5 gives a mid gray of 0.5 in each component.
			PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction();
			pdfExponentialFunction.Domain = new double[2]
			{
				0.0,
				1.0
			};
			pdfExponentialFunction.Exponent = 1.0;
			// Must come before the color setters, because they require an exponential Function.
			Function = pdfExponentialFunction;
			StartColor = new PdfRgbColor(0, 0, 0);
			EndColor = new PdfRgbColor(1, 1, 1);
			// Both circles start at the origin with radius 0 until the caller sets them.
			CosObject[PdfNames.Coords] = new PdfCosArray(new double[6]);
		}

		internal PdfRadialShading(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			// The base constructor has already parsed ColorSpace. The function is parsed only when
			// Function is a dictionary.
			PdfCosDictionary pdfCosDictionary = dictionary[PdfNames.Function] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				m_function = PdfFunction.CreateFromCosFunction(pdfCosDictionary);
			}
			// The colors stay null unless both a color space and an exponential function are
			// present.
			if (ColorSpace != null && m_function != null)
			{
				PdfExponentialFunction pdfExponentialFunction = m_function as PdfExponentialFunction;
				if (pdfExponentialFunction != null)
				{
					this.m_startColor = ColorSpace.CreateColor(pdfExponentialFunction.C0);
					this.m_endColor = ColorSpace.CreateColor(pdfExponentialFunction.C1);
				}
			}
		}

		internal override void ConvertToGray()
		{
			// Only RGB shadings change. The function's outputs are converted while the old color
			// space is still set, and only then is the space switched to gray.
			if (base.ColorSpace.Type == PdfColorSpaceType.Rgb)
			{
				m_function.ConvertToGray(base.ColorSpace);
				base.ColorSpace = PdfGrayColorSpace.Instance;
			}
		}
	}
}
