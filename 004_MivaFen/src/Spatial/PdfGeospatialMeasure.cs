/*
 * Wraps a measure dictionary whose subtype is set to a geospatial name and exposes its entries as
 * typed properties that read from and write straight into that dictionary. The inherited
 * dictionary stores the bounds, the two point lists and the preferred-unit array. The two
 * coordinate-system fields hold wrapper objects, so their getters return what the setters stored
 * or what the dictionary constructor opened from the GCS and DCS entries. Point lists are kept
 * flat, two numbers per point. The three unit properties share one array: slot 0 holds distance,
 * slot 1 area and slot 2 angle.
 */
namespace MivaFen.Spatial
{
	using System;
	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;

	/// <summary>
	/// Represents a geospatial measurement.
	/// </summary>
	public class PdfGeospatialMeasure : PdfMeasure
	{
		/// <summary>
		/// Stays null until the setter runs or the dictionary constructor finds a GCS dictionary.
		/// </summary>
		private PdfCoordinateSystem coordinateSystem;
		private PdfCoordinateSystem displayCoordinateSystem;

		/// <summary>
		/// Initializes a new instance of the \PdfGeospatialMeasure class.
		/// </summary>
		public PdfGeospatialMeasure()
		{
			// The base constructor has already created the dictionary and its Type entry, so only
			// the subtype is added here.
			this.cosMeasure[PdfNames.Subtype] = PdfNames.GEO;
		}

		internal PdfGeospatialMeasure(PdfCosDictionary dictionary)
		{
			this.cosMeasure = dictionary;
			// A missing GCS entry, or one that is not a dictionary, leaves the coordinate system
			// null.
			PdfCosDictionary cosDict = this.cosMeasure[PdfNames.GCS] as PdfCosDictionary;
			if (cosDict != null)
			{
				this.coordinateSystem = PdfCoordinateSystem.OpenNode(cosDict);
			}

			cosDict = this.cosMeasure[PdfNames.DCS] as PdfCosDictionary;
			if (cosDict != null)
			{
				displayCoordinateSystem = PdfCoordinateSystem.OpenNode(cosDict);
			}
		}

		/// <summary>
		/// Gets or sets the bounds.
		/// </summary>
		public MivaFen.Graphics.PdfPoint[] Bounds
		{
			get
			{
				MivaFen.Graphics.PdfPoint[] points = null;
				PdfCosArray cosArray = this.cosMeasure[PdfNames.Bounds] as PdfCosArray;
				if (cosArray != null)
				{
					// The call yields the array's entries as doubles, which are then paired into
					// points.
					double[] array = cosArray.DeleteBuilder();

					// Integer division drops an unpaired trailing number, so five numbers give two
					// points.
					points = new MivaFen.Graphics.PdfPoint[array.Length / 2];
					for (int i = 0; i < points.Length; i++)
					{
						// Pairs are read in (x, y) order: [10, 20, 30, 40] gives (10, 20) and (30,
						// 40).
						points[i] = new MivaFen.Graphics.PdfPoint(array[2 * i], array[2 * i + 1]);
					}
				}

				return points;
			}

			set
			{
				// Assigning null stores null under Bounds instead of an empty array.
				if (value != null)
				{
					double[] positions = new double[2 * value.Length];
					for (int i = 0; i < value.Length; i++)
					{
						// A null element is skipped, so its two slots keep the array's default
						// zeros and it is written as (0, 0).
						if (value[i] != null)
						{
							positions[2 * i] = value[i].X;
							positions[2 * i + 1] = value[i].Y;
						}
					}
					this.cosMeasure[PdfNames.Bounds] = new PdfCosArray(positions);
				}
				else
				{
					this.cosMeasure[PdfNames.Bounds] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the geographic coordinate system.
		/// </summary>
		public PdfCoordinateSystem CoordinateSystem
		{
			get
			{
				return this.coordinateSystem;
			}

			set
			{
				// This property cannot be cleared. Null throws, unlike DisplayCoordinateSystem.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				this.coordinateSystem = value;
				// The wrapper's FreeDialog value is what goes into the dictionary, so the field
				// and the GCS entry are updated together.
				this.cosMeasure[PdfNames.GCS] = this.coordinateSystem.FreeDialog;
			}
		}

		/// <summary>
		/// Gets or sets the display coordinate system.
		/// </summary>
		public PdfCoordinateSystem DisplayCoordinateSystem
		{
			get
			{
				return this.displayCoordinateSystem;
			}

			set
			{
				// Null is accepted here and clears the DCS entry.
				this.displayCoordinateSystem = value;
				if (this.displayCoordinateSystem != null)
				{
					this.cosMeasure[PdfNames.DCS] = this.displayCoordinateSystem.FreeDialog;
				}
				else
				{
					this.cosMeasure[PdfNames.DCS] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the preferred display unit for distances.
		/// </summary>
		public PdfPreferredDisplayUnit PreferredDistanceDisplayUnit
		{
			get
			{
				// Metre is returned when the array is missing or empty, or when slot 0 holds a
				// string not listed below.
				PdfPreferredDisplayUnit unit = PdfPreferredDisplayUnit.Metre;
				PdfCosArray cosArray = this.cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (cosArray != null)
				{
					if (cosArray.Length > 0)
					{
						string value = cosArray.GetElementAsString(0);
						// Only m, km, ft, us-ft, mi and nm are recognised. Any other string keeps
						// the default.
						if (value == "m")
						{
							unit = PdfPreferredDisplayUnit.Metre;
						}
						else if (value == "km")
						{
							unit = PdfPreferredDisplayUnit.Kilometre;
						}
						else if (value == "ft")
						{
							unit = PdfPreferredDisplayUnit.Foot;
						}
						else if (value == "us-ft")
						{
							unit = PdfPreferredDisplayUnit.USFoot;
						}
						else if (value == "mi")
						{
							unit = PdfPreferredDisplayUnit.Mile;
						}
						else if (value == "nm")
						{
							unit = PdfPreferredDisplayUnit.NauticalMile;
						}
					}
				}

				return unit;
			}

			set
			{
				// Only distance values whose integer is 1 through 6 pass. Anything else throws
				// before the dictionary is touched.
				if ((int)value < 1 || (int)value > 6)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				PdfCosArray cosArray = this.cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (cosArray == null)
				{
					// A new array is seeded with the M, SQM and DEG names, so the other two slots
					// are never left empty.
					cosArray = new PdfCosArray();
					cosArray.Add(PdfNames.M);
					cosArray.Add(PdfNames.SQM);
					cosArray.Add(PdfNames.DEG);
					this.cosMeasure[PdfNames.PDU] = cosArray;
				}

				// A shorter existing array is padded with null objects so all three slots exist.
				// For example, a one-entry array gains two nulls.
				while (cosArray.Length < 3)
				{
					cosArray.Add(PdfCosNull.AddFile);
				}

				// This stays the null object only if the value matches none of the branches.
				PdfCosObject mappedUnit = PdfCosNull.AddFile;
				if (value == PdfPreferredDisplayUnit.Metre)
				{
					mappedUnit = PdfNames.M;
				}
				else if (value == PdfPreferredDisplayUnit.Kilometre)
				{
					mappedUnit = PdfNames.KM;
				}
				else if (value == PdfPreferredDisplayUnit.Foot)
				{
					mappedUnit = PdfNames.FT;
				}
				else if (value == PdfPreferredDisplayUnit.USFoot)
				{
					mappedUnit = PdfNames.USFT;
				}
				else if (value == PdfPreferredDisplayUnit.Mile)
				{
					mappedUnit = PdfNames.MI;
				}
				else if (value == PdfPreferredDisplayUnit.NauticalMile)
				{
					mappedUnit = PdfNames.NM;
				}

				// Only the distance slot is replaced. The area and angle entries keep their
				// values.
				cosArray[0] = mappedUnit;
			}
		}

		/// <summary>
		/// Gets or sets the preferred display unit for areas.
		/// </summary>
		public PdfPreferredDisplayUnit PreferredAreaDisplayUnit
		{
			get
			{
				// SquareMetre is returned when the array is missing or empty, or when slot 1 is
				// not recognised.
				PdfPreferredDisplayUnit unit = PdfPreferredDisplayUnit.SquareMetre;
				PdfCosArray cosArray = this.cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (cosArray != null)
				{
					if (cosArray.Length > 0)
					{
						string value = cosArray.GetElementAsString(1);
						if (value == "sq m")
						{
							unit = PdfPreferredDisplayUnit.SquareMetre;
						}
						else if (value == "ha")
						{
							unit = PdfPreferredDisplayUnit.Hectare;
						}
						else if (value == "sq km")
						{
							unit = PdfPreferredDisplayUnit.SquareKilometre;
						}
						else if (value == "sq ft")
						{
							unit = PdfPreferredDisplayUnit.SquareUSFoot;
						}
						else if (value == "a")
						{
							unit = PdfPreferredDisplayUnit.Acre;
						}
						else if (value == "sq mi")
						{
							unit = PdfPreferredDisplayUnit.SquareMile;
						}
					}
				}

				return unit;
			}

			set
			{
				// Area values must fall in 101 through 106. The check is done before any array is
				// created.
				if ((int)value < 101 || (int)value > 106)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				PdfCosArray cosArray = this.cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (cosArray == null)
				{
					cosArray = new PdfCosArray();
					cosArray.Add(PdfNames.M);
					cosArray.Add(PdfNames.SQM);
					cosArray.Add(PdfNames.DEG);
					this.cosMeasure[PdfNames.PDU] = cosArray;
				}

				while (cosArray.Length < 3)
				{
					cosArray.Add(PdfCosNull.AddFile);
				}

				PdfCosObject mappedUnit = PdfCosNull.AddFile;
				if (value == PdfPreferredDisplayUnit.SquareMetre)
				{
					mappedUnit = PdfNames.SQM;
				}
				else if (value == PdfPreferredDisplayUnit.Hectare)
				{
					mappedUnit = PdfNames.HA;
				}
				else if (value == PdfPreferredDisplayUnit.SquareKilometre)
				{
					mappedUnit = PdfNames.SQKM;
				}
				else if (value == PdfPreferredDisplayUnit.SquareUSFoot)
				{
					mappedUnit = PdfNames.SQFT;
				}
				else if (value == PdfPreferredDisplayUnit.Acre)
				{
					mappedUnit = PdfNames.A;
				}
				else if (value == PdfPreferredDisplayUnit.SquareMile)
				{
					mappedUnit = PdfNames.SQMI;
				}

				// Only slot 1 changes, so the distance and angle units stay the same.
				cosArray[1] = mappedUnit;
			}
		}

		/// <summary>
		/// Gets or sets the preferred display unit for angles.
		/// </summary>
		public PdfPreferredDisplayUnit PreferredAngularDisplayUnit
		{
			get
			{
				// Degree is the default. Only "deg" and "grad" in slot 2 are recognised.
				PdfPreferredDisplayUnit unit = PdfPreferredDisplayUnit.Degree;
				PdfCosArray cosArray = this.cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (cosArray != null)
				{
					if (cosArray.Length > 0)
					{
						string value = cosArray.GetElementAsString(2);
						if (value == "deg")
						{
							unit = PdfPreferredDisplayUnit.Degree;
						}
						else if (value == "grad")
						{
							unit = PdfPreferredDisplayUnit.Grad;
						}
					}
				}

				return unit;
			}

			set
			{
				// Angle values must be 201 or 202.
				if ((int)value < 201 || (int)value > 202)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				PdfCosArray cosArray = this.cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (cosArray == null)
				{
					cosArray = new PdfCosArray();
					cosArray.Add(PdfNames.M);
					cosArray.Add(PdfNames.SQM);
					cosArray.Add(PdfNames.DEG);
					this.cosMeasure[PdfNames.PDU] = cosArray;
				}

				while (cosArray.Length < 3)
				{
					cosArray.Add(PdfCosNull.AddFile);
				}

				PdfCosObject mappedUnit = PdfCosNull.AddFile;
				if (value == PdfPreferredDisplayUnit.Degree)
				{
					mappedUnit = PdfNames.DEG;
				}
				else if (value == PdfPreferredDisplayUnit.Grad)
				{
					mappedUnit = PdfNames.GRD;
				}

				cosArray[2] = mappedUnit;
			}
		}

		/// <summary>
		/// Gets or sets the geographic points.
		/// </summary>
		public MivaFen.Graphics.PdfPoint[] GeographicPoints
		{
			get
			{
				MivaFen.Graphics.PdfPoint[] points = null;
				PdfCosArray cosArray = this.cosMeasure[PdfNames.GPTS] as PdfCosArray;
				if (cosArray != null)
				{
					double[] array = cosArray.DeleteBuilder();

					points = new MivaFen.Graphics.PdfPoint[array.Length / 2];
					for (int i = 0; i < points.Length; i++)
					{
						// Geographic pairs are stored second-number-first, so [1, 2] becomes the
						// point (2, 1).
						points[i] = new MivaFen.Graphics.PdfPoint(array[2 * i + 1], array[2 * i]);
					}
				}

				return points;
			}

			set
			{
				// Null throws here, whereas Bounds and LocalPoints store null.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				double[] positions = new double[2 * value.Length];
				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] != null)
					{
						// Y is written before X, which mirrors the getter, so a stored point reads
						// back unchanged.
						positions[2 * i] = value[i].Y;
						positions[2 * i + 1] = value[i].X;
					}
				}
				this.cosMeasure[PdfNames.GPTS] = new PdfCosArray(positions);
			}
		}

		/// <summary>
		/// Gets or sets the local points.
		/// </summary>
		public MivaFen.Graphics.PdfPoint[] LocalPoints
		{
			get
			{
				MivaFen.Graphics.PdfPoint[] points = null;
				PdfCosArray cosArray = this.cosMeasure[PdfNames.LPTS] as PdfCosArray;
				if (cosArray != null)
				{
					double[] array = cosArray.DeleteBuilder();

					points = new MivaFen.Graphics.PdfPoint[array.Length / 2];
					for (int i = 0; i < points.Length; i++)
					{
						// Local points use plain (x, y) order, unlike GeographicPoints.
						points[i] = new MivaFen.Graphics.PdfPoint(array[2 * i], array[2 * i + 1]);
					}
				}

				return points;
			}

			set
			{
				// As with Bounds, null elements become (0, 0), and a null array stores null under
				// LPTS.
				if (value != null)
				{
					double[] positions = new double[2 * value.Length];
					for (int i = 0; i < value.Length; i++)
					{
						if (value[i] != null)
						{
							positions[2 * i] = value[i].X;
							positions[2 * i + 1] = value[i].Y;
						}
					}
					this.cosMeasure[PdfNames.LPTS] = new PdfCosArray(positions);
				}
				else
				{
					this.cosMeasure[PdfNames.LPTS] = null;
				}
			}
		}
	}
}
