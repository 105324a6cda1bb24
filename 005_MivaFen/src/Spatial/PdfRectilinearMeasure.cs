using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Defines a rectilinear measure that describes how distances, areas, angles, and slopes on a plane map to real-world ground distances, areas, angle, and slopes.
	/// It is then PdfDictionary, with Subtype equals to RL.
	/// </summary>
	public class PdfRectilinearMeasure : PdfMeasure
	{
		/// <summary>
		/// These cached wrappers are filled by the setters, and by the loading constructor from the
		/// dictionary's X, Y, D, A, T and S arrays; a missing entry leaves its field null.
		/// </summary>
		private PdfNumberFormatCollection x;
		private PdfNumberFormatCollection y;
		private PdfNumberFormatCollection d;
		private PdfNumberFormatCollection a;
		private PdfNumberFormatCollection t;
		private PdfNumberFormatCollection s;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRectilinearMeasure"/> class.
		/// </summary>
		public PdfRectilinearMeasure()
		{
			// RL marks this measure dictionary as rectilinear.
			cosMeasure[PdfNames.Subtype] = PdfNames.RL;
		}

		internal PdfRectilinearMeasure(PdfCosDictionary cosDictionary)
		{
			this.cosMeasure = cosDictionary;

			PdfCosArray formats = cosDictionary[PdfNames.X] as PdfCosArray;
			this.x = formats != null ? new PdfNumberFormatCollection(formats) : null;
			formats = cosDictionary[PdfNames.Y] as PdfCosArray;
			this.y = formats != null ? new PdfNumberFormatCollection(formats) : null;
			formats = cosDictionary[PdfNames.D] as PdfCosArray;
			this.d = formats != null ? new PdfNumberFormatCollection(formats) : null;
			formats = cosDictionary[PdfNames.A] as PdfCosArray;
			this.a = formats != null ? new PdfNumberFormatCollection(formats) : null;
			formats = cosDictionary[PdfNames.T] as PdfCosArray;
			this.t = formats != null ? new PdfNumberFormatCollection(formats) : null;
			formats = cosDictionary[PdfNames.S] as PdfCosArray;
			this.s = formats != null ? new PdfNumberFormatCollection(formats) : null;
		}

		/// <summary>
		/// Gets or sets the text string specifying the scale ratio of the drawing.
		/// For example the scale 1 inch= 100 ft iswritten"1\u20321~=~100\u2032.
		/// </summary>
		/// <value>
		/// The scale ratio.
		/// </value>
		public string ScaleRatio
		{
			get { return cosMeasure.GetElementAsString(PdfNames.R); }
			set
			{
				// Null is refused, so R can be replaced but not removed.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				cosMeasure[PdfNames.R] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets the number format array that is used to convert change in X coordinate value to real-world units.
		/// </summary>
		/// <value>
		/// The number format array.
		/// </value>
		public PdfNumberFormatCollection X
		{
			get { return x; }
			set
			{
				// X, Distance and Area must be non-null. Y, Angle and Slope accept null, which
				// removes their entry.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				x = value;

				// The collection's own array is stored, so later adds and removes through the
				// collection appear in the dictionary.
				cosMeasure[PdfNames.X] = x.CosArray;
			}
		}

		/// <summary>
		/// Gets or sets the number format array that is used to convert change in Y coordinate value to real-world units. If Y have the same scale as X it should be ommited.
		/// </summary>
		/// <value>
		/// The y number format array.
		/// </value>
		public PdfNumberFormatCollection Y
		{
			get { return y; }
			set
			{
				y = value;

				if (y != null)
				{
					cosMeasure[PdfNames.Y] = y.CosArray;
				}
				else
				{
					cosMeasure[PdfNames.Y] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the number format array that is used to convert change in distance between two points to real-world units.
		/// </summary>
		/// <value>
		/// The distance number format array.
		/// </value>
		public PdfNumberFormatCollection Distance
		{
			get { return d; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				d = value;

				cosMeasure[PdfNames.D] = d.CosArray;
			}
		}

		/// <summary>
		/// Gets or sets the number format array that is used to convert change in an area on the plane to real-world units.
		/// </summary>
		/// <value>
		/// The area number format array.
		/// </value>
		public PdfNumberFormatCollection Area
		{
			get { return a; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				a = value;

				cosMeasure[PdfNames.A] = a.CosArray;
			}
		}

		/// <summary>
		/// Gets or sets the number format array that is used to convert change in angle to real-world units.
		/// </summary>
		/// <value>
		/// The angle number format array.
		/// </value>
		public PdfNumberFormatCollection Angle
		{
			get { return t; }
			set
			{
				t = value;

				if (t != null)
				{
					cosMeasure[PdfNames.T] = t.CosArray;
				}
				else
				{
					cosMeasure[PdfNames.T] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the number format array that is used to convert change in the slope to real-world units.
		/// </summary>
		/// <value>
		/// The slope number format array.
		/// </value>
		public PdfNumberFormatCollection Slope
		{
			get { return s; }
			set
			{
				s = value;

				if (s != null)
				{
					cosMeasure[PdfNames.S] = s.CosArray;
				}
				else
				{
					cosMeasure[PdfNames.S] = null;
				}
			}
		}

		/// <summary>
		/// Gets the pair of numbers that represents the normalized origin of the coordinate system that is used displaying the measurements.
		/// </summary>
		/// <value>
		/// The origin.
		/// </value>
		public PdfPoint Origin
		{
			get
			{
				PdfPoint point = null;

				// Origin is read-only here and has no setter.
				PdfCosArray origin = cosMeasure[PdfNames.O] as PdfCosArray;

				if (origin != null)
				{
					double[] coords = origin.ToDoubleArray();

					// Any array that does not hold exactly two numbers gives null, for example
					// [0.5] or [0, 0, 1].
					if (coords.Length == 2)
					{
						point = new PdfPoint(coords[0], coords[1]);
					}
				}

				return point;
			}
		}

		/// <summary>
		/// Gets or sets the square of the cosine of the inclination of the X axis for determining the X axis fractional measurements.
		/// </summary>
		/// <value>
		/// The CXY value.
		/// </value>
		public double CXY
		{
			// Assigning replaces the CXY entry with a new number each time.
			get { return cosMeasure.GetElementAsDouble(PdfNames.CXY); }
			set { cosMeasure[PdfNames.CXY] = new PdfCosNumber(value); }
		}
	}
}
