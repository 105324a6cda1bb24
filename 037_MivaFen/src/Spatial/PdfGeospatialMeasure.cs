/*
 * Exposes a geospatial measure dictionary as typed properties. Point arrays are unpacked from flat
 * number arrays and packed back into them. The GCS and DCS entries are wrapped as
 * coordinate-system objects cached in two fields. The three preferred display units share one
 * three-slot PDU array. The internal constructor builds the cached coordinate systems once from a
 * parsed dictionary. Later setters update both the cache and the dictionary, so dictionary edits
 * made by other means do not show up in CoordinateSystem or DisplayCoordinateSystem.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Class defines geopatial map measurement systems.
	/// </summary>
	public class PdfGeospatialMeasure : PdfMeasure
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfGeospatialMeasure()
        {
			// Only Subtype is added here, because the base constructor already set Type to Measure
			// on the new dictionary.
			cosMeasure[PdfNames.Subtype] = PdfNames.GEO;
		}


		internal PdfGeospatialMeasure(PdfCosDictionary cosDictionary)
        {
			// Replaces the dictionary the base constructor created, so the parsed entries back
			// every property.
			this.cosMeasure = cosDictionary;

			// Create returns null for a GCS dictionary whose Type matches neither known value, so
			// CoordinateSystem can read back null even though its setter rejects null.
			PdfCosDictionary cs = cosDictionary[PdfNames.GCS] as PdfCosDictionary;
			if (cs != null)
			{
				this.coordinateSystem = PdfCoordinateSystem.Create(cs);
			}

			// The same local is reused for DCS; a missing or non-dictionary entry leaves
			// displayCoordinateSystem null.
			cs = cosDictionary[PdfNames.DCS] as PdfCosDictionary;
			if (cs != null)
			{
				this.displayCoordinateSystem = PdfCoordinateSystem.Create(cs);
			}
		}


		/// <summary>
		/// Bounding box of a rectangular area to which the geospatial measurement system applies specified in the form of two point objects.
		/// </summary>
		public PdfPoint[] Bounds
		{
			get
			{
				PdfPoint[] _bounds = null;

				PdfCosArray bounds = cosMeasure[PdfNames.Bounds] as PdfCosArray;
				if (bounds != null)
				{
					double[] array = bounds.CloneView();
					// Halving pairs consecutive numbers into points; for example, five numbers
					// give two points and the fifth number is ignored.
					_bounds = new PdfPoint[array.Length >> 1];
					for(int i = 0; i < _bounds.Length; i++)
					{
						// Point i takes elements 2i and 2i+1 as X and Y, so [0, 0, 100, 50] gives
						// (0,0) and (100,50).
						_bounds[i] = new PdfPoint(array[i << 1], array[(i << 1) + 1]);
					}
				}

				return _bounds;
			}
			set
			{
				if (value != null)
				{
					double[] arrayValue = new double[value.Length << 1];
					for (int i = 0; i < value.Length; i++)
					{
						// A null point leaves its two slots at 0, so it is written as (0,0) rather
						// than skipped.
						if (value[i] != null)
						{
							arrayValue[i << 1] = value[i].X;
							arrayValue[(i << 1) + 1] = value[i].Y;
						}
					}

					cosMeasure[PdfNames.Bounds] = new PdfCosArray(arrayValue);
				}
				else
				{
					cosMeasure[PdfNames.Bounds] = null;
				}
			}
		}


		/// <summary>
		/// Gets or sets a coordinate system upon which the cartesian data for the parent geospatial measurement system is based.
		/// </summary>
		public PdfCoordinateSystem CoordinateSystem
		{
			get
			{
				return coordinateSystem;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Value can not be null.");
				}

				// The cached object is set before its dictionary is stored under GCS, so the
				// getter returns the same instance that was passed in.
				this.coordinateSystem = value;
				cosMeasure[PdfNames.GCS] = coordinateSystem.ConnectTemplate;
			}
		}


		/// <summary>
		/// Gets or sets a coordinate system that gives the coordinate system in which coordinates should be displayed.
		/// </summary>
		public PdfCoordinateSystem DisplayCoordinateSystem
		{
			get
			{
				return displayCoordinateSystem;
			}
			set
			{
				this.displayCoordinateSystem = value;
				// Unlike CoordinateSystem, this setter accepts null and writes null to DCS.
				if (displayCoordinateSystem != null)
				{
					cosMeasure[PdfNames.DCS] = displayCoordinateSystem.ConnectTemplate;
				}
				else
				{
					cosMeasure[PdfNames.DCS] = null;
				}
			}
		}


		/// <summary>
		/// Gets or sets the preferred unit in which distances should be displayed
		/// </summary>
		public PdfPreferredDisplayUnit PreferredDistanceDisplayUnit
		{
			get
			{
				// Metre is the fallback when PDU is missing or empty, or when its first element
				// matches none of the six tags below.
				PdfPreferredDisplayUnit value = PdfPreferredDisplayUnit.Metre;

				PdfCosArray pdu = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (pdu != null)
				{
					if (pdu.Length > 0)
					{
						string tag = pdu.GetElementAsString(0);
						if (tag == "m")
						{
							value = PdfPreferredDisplayUnit.Metre;
						}
						else if (tag == "km")
						{
							value = PdfPreferredDisplayUnit.Kilometre;
						}
						else if (tag == "ft")
						{
							value = PdfPreferredDisplayUnit.Foot;
						}
						else if (tag == "us-ft")
						{
							value = PdfPreferredDisplayUnit.USFoot;
						}
						else if (tag == "mi")
						{
							value = PdfPreferredDisplayUnit.Mile;
						}
						else if (tag == "nm")
						{
							value = PdfPreferredDisplayUnit.NauticalMile;
						}
					}
				}

				return value;
			}
			set
			{
				// Only integer values 1 through 6 pass this check; the area and angular setters
				// accept 101–106 and 201–202, so a unit from another group is rejected.
				if ((int)value < 1 || (int)value > 6)
				{
					throw new ArgumentOutOfRangeException("PreferredDistanceDisplayUnit");
				}

				PdfCosArray pdu = cosMeasure[PdfNames.PDU] as PdfCosArray;
				// A missing PDU is created as M, SQM and DEG, so setting one unit also fixes
				// defaults for the other two slots.
				if (pdu == null)
				{
					pdu = new PdfCosArray();
					pdu.Add(PdfNames.M);
					pdu.Add(PdfNames.SQM);
					pdu.Add(PdfNames.DEG);
					cosMeasure[PdfNames.PDU] = pdu;
				}

				// Padding to three elements with PdfCosNull.DisableDrive lets the index write
				// below succeed on a shorter array read from a file.
				while (pdu.Length < 3)
				{
					pdu.Add(PdfCosNull.DisableDrive);
				}

				// This initial value would be stored only for a value that passes the range check
				// but matches no branch.
				PdfCosObject tag = PdfCosNull.DisableDrive;
				if (value == PdfPreferredDisplayUnit.Metre)
				{
					tag = PdfNames.M;
				}
				else if (value == PdfPreferredDisplayUnit.Kilometre)
				{
					tag = PdfNames.KM;
				}
				else if (value == PdfPreferredDisplayUnit.Foot)
				{
					tag = PdfNames.FT;
				}
				else if (value == PdfPreferredDisplayUnit.USFoot)
				{
					tag = PdfNames.USFT;
				}
				else if (value == PdfPreferredDisplayUnit.Mile)
				{
					tag = PdfNames.MI;
				}
				else if (value == PdfPreferredDisplayUnit.NauticalMile)
				{
					tag = PdfNames.NM;
				}

				// Only slot 0 changes; slots 1 and 2 keep the area and angular units.
				pdu[0] = tag;
			}
		}


		/// <summary>
		/// Gets or sets the preferred unit in which areas should be displayed
		/// </summary>
		public PdfPreferredDisplayUnit PreferredAreaDisplayUnit
		{
			get
			{
				// The area unit lives in PDU slot 1; SquareMetre is returned when PDU is missing
				// or that element matches none of the tags.
				PdfPreferredDisplayUnit value = PdfPreferredDisplayUnit.SquareMetre;

				PdfCosArray pdu = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (pdu != null)
				{
					if (pdu.Length > 0)
					{
						string tag = pdu.GetElementAsString(1);
						if (tag == "sq m")
						{
							value = PdfPreferredDisplayUnit.SquareMetre;
						}
						else if (tag == "ha")
						{
							value = PdfPreferredDisplayUnit.Hectare;
						}
						else if (tag == "sq km")
						{
							value = PdfPreferredDisplayUnit.SquareKilometre;
						}
						else if (tag == "sq ft")
						{
							value = PdfPreferredDisplayUnit.SquareUSFoot;
						}
						else if (tag == "acre")
						{
							value = PdfPreferredDisplayUnit.Acre;
						}
						else if (tag == "sq mi")
						{
							value = PdfPreferredDisplayUnit.SquareMile;
						}
					}
				}

				return value;
			}
			set
			{
				// The range check, creation of the default array and padding work as in the
				// distance setter.
				if ((int)value < 101 || (int)value > 106)
				{
					throw new ArgumentOutOfRangeException("PreferredAreaDisplayUnit");
				}

				PdfCosArray pdu = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (pdu == null)
				{
					pdu = new PdfCosArray();
					pdu.Add(PdfNames.M);
					pdu.Add(PdfNames.SQM);
					pdu.Add(PdfNames.DEG);
					cosMeasure[PdfNames.PDU] = pdu;
				}

				while (pdu.Length < 3)
				{
					pdu.Add(PdfCosNull.DisableDrive);
				}

				PdfCosObject tag = PdfCosNull.DisableDrive;
				if (value == PdfPreferredDisplayUnit.SquareMetre)
				{
					tag = PdfNames.SQM;
				}
				else if (value == PdfPreferredDisplayUnit.Hectare)
				{
					tag = PdfNames.HA;
				}
				else if (value == PdfPreferredDisplayUnit.SquareKilometre)
				{
					tag = PdfNames.SQKM;
				}
				else if (value == PdfPreferredDisplayUnit.SquareUSFoot)
				{
					tag = PdfNames.SQFT;
				}
				else if (value == PdfPreferredDisplayUnit.Acre)
				{
					tag = PdfNames.A;
				}
				else if (value == PdfPreferredDisplayUnit.SquareMile)
				{
					tag = PdfNames.SQMI;
				}

				// Only slot 1 changes, leaving the distance and angular units in slots 0 and 2.
				pdu[1] = tag;
			}
		}


		/// <summary>
		/// Gets or sets the preferred unit in which angular distances measured in degrees of arc should be displayed
		/// </summary>
		public PdfPreferredDisplayUnit PreferredAngularDisplayUnit
		{
			get
			{
				PdfPreferredDisplayUnit value = PdfPreferredDisplayUnit.Degree;

				PdfCosArray pdu = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (pdu != null)
				{
					if (pdu.Length > 0)
					{
						// Slot 2 holds the angular unit; anything other than the two tags reads
						// back as Degree.
						string tag = pdu.GetElementAsString(2);
						if (tag == "deg")
						{
							value = PdfPreferredDisplayUnit.Degree;
						}
						else if (tag == "grad")
						{
							value = PdfPreferredDisplayUnit.Grad;
						}
					}
				}

				return value;
			}
			set
			{
				if ((int)value < 201 || (int)value > 202)
				{
					throw new ArgumentOutOfRangeException("PreferredAngularDisplayUnit");
				}

				PdfCosArray pdu = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (pdu == null)
				{
					pdu = new PdfCosArray();
					pdu.Add(PdfNames.M);
					pdu.Add(PdfNames.SQM);
					pdu.Add(PdfNames.DEG);
					cosMeasure[PdfNames.PDU] = pdu;
				}

				while (pdu.Length < 3)
				{
					pdu.Add(PdfCosNull.DisableDrive);
				}

				PdfCosObject tag = PdfCosNull.DisableDrive;
				if (value == PdfPreferredDisplayUnit.Degree)
				{
					tag = PdfNames.DEG;
				}
				else if (value == PdfPreferredDisplayUnit.Grad)
				{
					tag = PdfNames.GRD;
				}

				pdu[2] = tag;
			}
		}


		/// <summary>
		/// The array of points that define points in geographic coordinates.
		/// </summary>
		public PdfPoint[] GeographicPoints
		{
			get
			{
				PdfPoint[] _points = null;

				PdfCosArray point = cosMeasure[PdfNames.GPTS] as PdfCosArray;
				if (point != null)
				{
					double[] array = point.CloneView();
					_points = new PdfPoint[array.Length >> 1];
					for (int i = 0; i < _points.Length; i++)
					{
						// GPTS pairs are stored Y first, then X, so the getter swaps them back:
						// stored [50, 10] becomes PdfPoint(10, 50).
						_points[i] = new PdfPoint(array[(i << 1) + 1], array[i << 1]);
					}
				}

				return _points;
			}
			set
			{
				if (value == null)
				{
					// Unlike Bounds and LocalPoints, a null array throws instead of writing null
					// to the entry.
					throw new ArgumentNullException("Value can not be null.");
				}

				double[] arrayValue = new double[value.Length << 1];
				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] != null)
					{
						// Writing Y before X mirrors the getter, so the point (X=10, Y=50) is
						// stored as [50, 10] and reads back unchanged.
						arrayValue[i << 1] = value[i].Y;
						arrayValue[(i << 1) + 1] = value[i].X;
					}
				}

				cosMeasure[PdfNames.GPTS] = new PdfCosArray(arrayValue);
			}
		}


		/// <summary>
		/// The array of two-dimensional points in local (projected) coordinates that correspond to the geographic coordinates array of the GPTS entry.
		/// </summary>
		public PdfPoint[] LocalPoints
		{
			get
			{
				PdfPoint[] _points = null;

				PdfCosArray point = cosMeasure[PdfNames.LPTS] as PdfCosArray;
				if (point != null)
				{
					double[] array = point.CloneView();
					_points = new PdfPoint[array.Length >> 1];
					for (int i = 0; i < _points.Length; i++)
					{
						// LPTS keeps X before Y, the same layout as Bounds, so no swap is needed
						// here, unlike GeographicPoints.
						_points[i] = new PdfPoint(array[i << 1], array[(i << 1) + 1]);
					}
				}

				return _points;
			}
			set
			{
				if (value != null)
				{
					double[] arrayValue = new double[value.Length << 1];
					for (int i = 0; i < value.Length; i++)
					{
						if (value[i] != null)
						{
							arrayValue[i << 1] = value[i].X;
							arrayValue[(i << 1) + 1] = value[i].Y;
						}
					}

					cosMeasure[PdfNames.LPTS] = new PdfCosArray(arrayValue);
				}
				else
				{
					cosMeasure[PdfNames.LPTS] = null;
				}
			}
		}


		/// <summary>
		/// Cached wrappers for the GCS and DCS entries, filled by the internal constructor or by
		/// the setters; the public constructor leaves both null.
		/// </summary>
		private PdfCoordinateSystem coordinateSystem;
		private PdfCoordinateSystem displayCoordinateSystem;
	}
}
