/*
 * Models a radial (type 3) shading. Its geometry lives in the dictionary's Coords array, and its
 * colors live in an exponential function's C0 and C1 values. The public constructor builds a
 * complete default shading. The internal constructor wraps a parsed dictionary and recovers the
 * start and end colors only when both a color space and an exponential function are present. The
 * geometry, Domain and Extend properties read and write the dictionary directly, so each change
 * shows in it at once. The function and the colors are kept in fields, and their setters mirror
 * them into the dictionary or into the function.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	public class PdfRadialShading : PdfShading
	{
		#region Fields	

		/// <summary>
		/// The function is also stored under the dictionary's Function entry. The color setters
		/// write into it, so it must be an exponential function for them to succeed.
		/// </summary>
		private PdfFunction m_function;
		private PdfColor m_startColor;
		private PdfColor m_endColor;

		#endregion

		#region Constructor

		public PdfRadialShading()
		{
			// ShadingType 3 marks the dictionary as radial, and PdfShading.CreateShadingFromType
			// maps 3 back to this class.
			this.Dictionary[PdfNames.ShadingType] = new PdfCosNumber(3);

			// Exponent 1 over the domain 0 to 1 gives an even, linear blend from C0 to C1.
			PdfExponentialFunction exponentialFunction = new PdfExponentialFunction();
			exponentialFunction.Domain = new double[] { 0, 1 };
			exponentialFunction.Exponent = 1;

			// Function must be assigned before the colors, because the color setters cast it to an
			// exponential function and throw otherwise.
			this.Function = exponentialFunction;

			// Each color setter also sets the shading's color space to that color's space, so the
			// space of the last color set is the one kept.
			this.StartColor = new PdfRgbColor(Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0));
			this.EndColor = new PdfRgbColor(Convert.ToByte(1), Convert.ToByte(1), Convert.ToByte(1));

			// Six zeros laid out as start center x, start center y, start radius, end center x,
			// end center y, end radius; the geometry properties index into exactly these
			// positions.
			this.Dictionary[PdfNames.Coords] = new PdfCosArray(new double[6]);
		}

		#endregion

		#region Internal Constructor

		internal PdfRadialShading(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			// A Function entry that is missing or is not a dictionary leaves m_function null.
			PdfCosDictionary functionDictionary = dictionary[PdfNames.Function] as PdfCosDictionary;

			if (functionDictionary != null)
			{
				m_function = PdfFunction.CreateFromCosFunction(functionDictionary);
			}

			// Without a color space or an exponential function, StartColor and EndColor stay null
			// for parsed shadings.
			if (this.ColorSpace != null && m_function != null)
			{
				PdfExponentialFunction f = m_function as PdfExponentialFunction;

				if (f != null)
				{
					m_startColor = this.ColorSpace.ConvertToColor(f.C0);
					m_endColor = this.ColorSpace.ConvertToColor(f.C1);
				}
			}
		}

		#endregion		

		#region Properties

		public PdfFunction Function
		{
			get
			{
				return m_function;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("value", "Function cannot be null.");
				}

				m_function = value;
				// The new function's dictionary replaces the Function entry, so its own C0 and C1
				// take effect; the m_startColor and m_endColor fields are left as they were.
				this.Dictionary[PdfNames.Function] = m_function.Dictionary;
			}
		}

		public PdfPoint StartCircleCenter
		{
			get
			{
				PdfPoint p = null;

				// When Coords is absent the center getters return null and the radius getters
				// return 0; otherwise positions 0 and 1 give the start center.
				PdfCosArray coordinates = this.Dictionary[PdfNames.Coords] as PdfCosArray;

				if (coordinates != null)
				{
					double[] coords = coordinates.CloneView();
					p = new PdfPoint(coords[0], coords[1]);
				}

				return p;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				// The setters assume a Coords array of at least six entries already exists, as the
				// public constructor creates.
				PdfCosArray coordinates = this.Dictionary[PdfNames.Coords] as PdfCosArray;
				coordinates[0] = new PdfCosNumber(value.X);
				coordinates[1] = new PdfCosNumber(value.Y);

			}
		}

		public double StartCircleRadius
		{
			get
			{
				double r = 0;

				PdfCosArray coordinates = this.Dictionary[PdfNames.Coords] as PdfCosArray;

				if (coordinates != null)
				{
					double[] coords = coordinates.CloneView();
					r = coords[2];
				}

				return r;
			}
			set
			{
				// A negative radius is clamped to zero, so setting -3 stores 0.
				if (value < 0)
				{
					value = 0;
				}

				PdfCosArray coordinates = this.Dictionary[PdfNames.Coords] as PdfCosArray;
				coordinates[2] = new PdfCosNumber(value);
			}
		}


		public PdfPoint EndCircleCenter
		{
			get
			{
				PdfPoint p = null;

				PdfCosArray coordinates = this.Dictionary[PdfNames.Coords] as PdfCosArray;

				if (coordinates != null)
				{
					double[] coords = coordinates.CloneView();
					p = new PdfPoint(coords[3], coords[4]);
				}

				return p;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				PdfCosArray coordinates = this.Dictionary[PdfNames.Coords] as PdfCosArray;
				coordinates[3] = new PdfCosNumber(value.X);
				coordinates[4] = new PdfCosNumber(value.Y);
			}
		}

		public double EndCircleRadius
		{
			get
			{
				double r = 0;

				PdfCosArray coordinates = this.Dictionary[PdfNames.Coords] as PdfCosArray;

				if (coordinates != null)
				{
					double[] coords = coordinates.CloneView();
					r = coords[5];
				}

				return r;
			}
			set
			{
				if (value < 0)
				{
					value = 0;
				}

				PdfCosArray coordinates = this.Dictionary[PdfNames.Coords] as PdfCosArray;
				coordinates[5] = new PdfCosNumber(value);
			}
		}

		public double[] Domain
		{
			get
			{
				double[] ret = null;

				PdfCosArray domain = this.Dictionary[PdfNames.Domain] as PdfCosArray;

				if (domain != null)
				{
					ret = domain.CloneView();
				}

				return ret;
			}
			set
			{
				// Null sets the Domain entry to null; a non-null array must have exactly two
				// entries or an exception is thrown.
				if (value != null)
				{
					if (value.Length != 2)
					{
						throw new System.ArgumentOutOfRangeException("value", "Domain should be array of 2 double numbers.");
					}
					else
					{
						//Trim to 0 - 1.
						if(value[0] < 0)
						{
							value[0] = 0;
						}
						if(value[0] > 1)
						{
							value[0] = 1;
						}
						if(value[1] < 0)
						{
							value[1] = 0;
						}
						if(value[1] > 1)
						{
							value[1] = 1;
						}

						// The clamping writes into the caller's array, so passing {-0.5, 2} stores
						// {0, 1} and leaves the passed array holding {0, 1} as well.
						this.Dictionary[PdfNames.Domain] = new PdfCosArray(value);
					}
				}
				else
				{
					this.Dictionary[PdfNames.Domain] = null;
				}
			}
		}

		public PdfColor StartColor
		{
			get
			{
				return m_startColor;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("value", "Start color cannot be null.");
				}

				m_startColor = value;

				this.ColorSpace = m_startColor.ColorSpace;
				// The field and the color space are assigned before the function type is checked.
				// The components become C0, the value the function yields at the start of its
				// domain.
				PdfExponentialFunction ef = this.Function as PdfExponentialFunction;

				if (ef != null)
				{
					ef.C0 = m_startColor.Components;
				}
				else
				{
					throw new ArgumentException("Invalid function type for start color setter.");
				}
            }
		}

		public PdfColor EndColor
		{
			get
			{
				return m_endColor;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("value", "End color cannot be null.");
				}

				m_endColor = value;

				this.ColorSpace = m_endColor.ColorSpace;
				PdfExponentialFunction ef = this.Function as PdfExponentialFunction;

				if (ef != null)
				{
					ef.C1 = m_endColor.Components;
				}
				else
				{
					throw new ArgumentException("Invalid function type for end color setter.");
				}
            }
		}

		public bool ExtendStart
		{
			get
			{
				bool extend = false;

				PdfCosArray extendArray = this.Dictionary[PdfNames.Extend] as PdfCosArray;

				if (extendArray != null)
				{
					// Extend counts only when the array has at least two entries; a shorter array,
					// or an entry that is not a boolean, reads as false.
					if (extendArray.Length >= 2)
					{
						PdfCosBoolean pdfBool = extendArray[0] as PdfCosBoolean;

						if (pdfBool != null)
						{
							extend = pdfBool.Value;
						}
					}
				}

				return extend;
			}
			set
			{
				PdfCosArray extendArray = this.Dictionary[PdfNames.Extend] as PdfCosArray;

				// A missing Extend array is created as [false, false], and a one-entry array gets
				// a second false, so that index 1 exists alongside index 0.
				if (extendArray == null)
				{ 
					extendArray = new PdfCosArray();
					extendArray.Add(new PdfCosBoolean(false));
					extendArray.Add(new PdfCosBoolean(false));
					this.Dictionary[PdfNames.Extend] = extendArray;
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
				bool extend = false;

				PdfCosArray extendArray = this.Dictionary[PdfNames.Extend] as PdfCosArray;

				if (extendArray != null)
				{
					if (extendArray.Length >= 2)
					{
						PdfCosBoolean pdfBool = extendArray[1] as PdfCosBoolean;

						if (pdfBool != null)
						{
							extend = pdfBool.Value;
						}
					}
				}

				return extend;
			}
			set
			{
				PdfCosArray extendArray = this.Dictionary[PdfNames.Extend] as PdfCosArray;

				if (extendArray == null)
				{
					extendArray = new PdfCosArray();
					extendArray.Add(new PdfCosBoolean(false));
					extendArray.Add(new PdfCosBoolean(false));
					this.Dictionary[PdfNames.Extend] = extendArray;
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
		#endregion

		#region Internal Methods

		internal override void ConvertToGray()
		{
			// Only RGB shadings change. ConnectPath receives the current RGB space before
			// ColorSpace switches to gray, so these two lines must stay in this order. ColorSpace
			// must be non-null here.
			if (this.ColorSpace.Type == PdfColorSpaceType.Rgb)
			{
				m_function.ConnectPath(this.ColorSpace);
				this.ColorSpace = PdfGrayColorSpace.Instance;
			}
		}

		#endregion
	}
}
