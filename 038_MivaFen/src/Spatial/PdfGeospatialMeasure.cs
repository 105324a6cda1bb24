/*
 * Wraps a measure dictionary for two-dimensional geospatial measurement, reading and writing its
 * entries directly through the inherited cosMeasure dictionary. Point lists are stored as flat
 * arrays of number pairs. The coordinate systems are kept as wrapper objects next to their
 * dictionaries. The distance, area and angle display units share one three-slot array. Instances
 * come from the public constructor, which only marks the subtype, or from
 * PdfMeasure.FromCosDictionary, which passes an existing dictionary to the internal constructor so
 * it can rebuild the cached coordinate systems.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents measurement on two-dimensional geospatial coordinates.
	/// </summary>
	public class PdfGeospatialMeasure : PdfMeasure
	{
		#region .ctor
		/// <summary>
		/// Creates new instance of PdfGeoSpatialMeasure class.
		/// </summary>
		public PdfGeospatialMeasure()
		{
			// The base constructor has already created the dictionary and set its Type. Both
			// coordinate-system fields stay null until their setters are called.
			cosMeasure[PdfNames.Subtype] = PdfNames.GEO;
		}

		/// <summary>
		/// The base constructor still runs first and builds a fresh dictionary, which this
		/// assignment replaces with the parsed one.
		/// </summary>
		internal PdfGeospatialMeasure(PdfCosDictionary cosMeasure)
		{
			this.cosMeasure = cosMeasure;
			// FromCosDictionary returns null when the Type name is missing or not one of the two
			// recognised kinds, so geoCS can stay null even when a GCS dictionary exists.
			PdfCosDictionary cosGeoCSDictionary = cosMeasure[PdfNames.GCS] as PdfCosDictionary;
			if (cosGeoCSDictionary != null)
			{
				geoCS = PdfCoordinateSystem.FromCosDictionary(cosGeoCSDictionary);
			}

			// Reuses the same local variable for the display coordinate system. A missing or
			// non-dictionary DCS entry leaves dCS null.
			cosGeoCSDictionary = cosMeasure[PdfNames.DCS] as PdfCosDictionary;

			if (cosGeoCSDictionary != null)
			{
				dCS = PdfCoordinateSystem.FromCosDictionary(cosGeoCSDictionary);
			}
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets bounds.
		/// </summary>
		public PdfPoint[] Bounds
		{
			get
			{
				PdfPoint[] pdfBounds = null;
				PdfCosArray cosArray = cosMeasure[PdfNames.Bounds] as PdfCosArray;

				if (cosArray != null)
				{
					// Numbers are paired in order as (X, Y). Integer division drops a trailing odd
					// number, so five numbers give two points and the fifth is ignored.
					double[] pointsArray = cosArray.SelectDialog();
					pdfBounds = new PdfPoint[pointsArray.Length / 2];
					for (int i = 0; i < pdfBounds.Length; ++i)
					{
						pdfBounds[i] = new PdfPoint(pointsArray[2 * i], pointsArray[2 * i + 1]);
					}
				}
				// Returns null, not an empty array, when there is no Bounds array.
				return pdfBounds;
			}
			set
			{
				if (value != null)
				{
					double[] points = new double[2 * value.Length];
					for (int i = 0; i < value.Length; ++i)
					{
						// A null point is skipped, so its two slots keep the default 0 and read
						// back as (0, 0).
						if (value[i] != null)
						{
							points[2 * i] = value[i].X;
							points[2 * i + 1] = value[i].Y;
						}
					}
					cosMeasure[PdfNames.Bounds] = new PdfCosArray(points);
				}
				else
				{
					// Unlike GeographicPoints, a null value here is accepted and stored under the
					// key rather than rejected.
					cosMeasure[PdfNames.Bounds] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets geospatial coordinate system.
		/// </summary>
		public PdfCoordinateSystem CoordinateSystem
		{
			get
			{
				// Returns the cached wrapper, not a fresh read of the GCS entry, so changes made
				// straight to the dictionary are not reflected here.
				return geoCS;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(FileCollection.DetachQueue(23848));
				}

				geoCS = value;
				// The wrapper is cached and its dictionary is written under GCS together, so the
				// getter and the stored entry agree.
				cosMeasure[PdfNames.GCS] = geoCS.CosDictionary;
			}
		}

		/// <summary>
		/// Gets or sets display coordinate system used when interactively querying points.
		/// </summary>
		public PdfCoordinateSystem DisplayCoordinateSystem
		{
			get
			{
				return dCS;
			}
			set
			{
				// Null is allowed here, unlike CoordinateSystem, and is written through to the DCS
				// entry.
				dCS = value;
				if (dCS != null)
				{
					cosMeasure[PdfNames.DCS] = dCS.CosDictionary;
				}
				else
				{
					cosMeasure[PdfNames.DCS] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets a preferred display unit of measurement for distance.
		/// </summary>
		public PdfPreferredDisplayUnit PreferredDistanceDisplayUnit
		{
			get
			{
				// Falls back to Metre when the array is absent or empty, or when its first element
				// matches none of the six compared strings.
				PdfPreferredDisplayUnit unit = PdfPreferredDisplayUnit.Metre;
				PdfCosArray cosPDU = cosMeasure[PdfNames.PDU] as PdfCosArray;

				if (cosPDU != null)
				{
					if (cosPDU.Length > 0)
					{
						string unitStr = cosPDU.GetElementAsString(0);
						if (unitStr == FileCollection.DetachQueue(23881))
						{
							unit = PdfPreferredDisplayUnit.Metre;
						}
						else if (unitStr == FileCollection.DetachQueue(23886))
						{
							unit = PdfPreferredDisplayUnit.Kilometre;
						}
						else if (unitStr == FileCollection.DetachQueue(23893))
						{
							unit = PdfPreferredDisplayUnit.Foot;
						}
						else if (unitStr == FileCollection.DetachQueue(23900))
						{
							unit = PdfPreferredDisplayUnit.USFoot;
						}
						else if (unitStr == FileCollection.DetachQueue(23911))
						{
							unit = PdfPreferredDisplayUnit.Mile;
						}
						else if (unitStr == FileCollection.DetachQueue(23918))
						{
							unit = PdfPreferredDisplayUnit.NauticalMile;
						}
					}
				}
				return unit;
			}
			set
			{
				// Distance units occupy enum values 1 to 6. Area units (101–106) and angular units
				// (201–202) are rejected here, so each unit kind can only go into its own slot.
				if ((int)value < 1 || (int)value > 6) throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(23925));

				PdfCosArray measurementUnit = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (measurementUnit == null)
				{
					// A new array starts with a default for every slot, distance, area then angle,
					// so setting one unit still leaves valid values in the other two.
					measurementUnit = new PdfCosArray();
					measurementUnit.Add(PdfNames.M);
					measurementUnit.Add(PdfNames.SQM);
					measurementUnit.Add(PdfNames.DEG);
					cosMeasure[PdfNames.PDU] = measurementUnit;
				}

				// An existing shorter array is padded with nulls to three elements, so the write
				// to index 0, 1 or 2 stays in range. For example, a one-element array gains two
				// null slots.
				while (measurementUnit.Length < 3)
				{
					measurementUnit.Add(PdfCosNull.UpdateOptions);
				}

				// Stays null if no branch matches, and then a null is written into the slot.
				PdfCosObject prefferedUnit = PdfCosNull.UpdateOptions;

				if (value == PdfPreferredDisplayUnit.Metre)
				{
					prefferedUnit = PdfNames.M;
				}
				else if (value == PdfPreferredDisplayUnit.Kilometre)
				{
					prefferedUnit = PdfNames.KM;
				}
				else if (value == PdfPreferredDisplayUnit.Foot)
				{
					prefferedUnit = PdfNames.FT;
				}
				else if (value == PdfPreferredDisplayUnit.USFoot)
				{
					prefferedUnit = PdfNames.USFT;
				}
				else if (value == PdfPreferredDisplayUnit.Mile)
				{
					prefferedUnit = PdfNames.MI;
				}
				else if (value == PdfPreferredDisplayUnit.NauticalMile)
				{
					prefferedUnit = PdfNames.NM;
				}
				measurementUnit[0] = prefferedUnit;
			}
		}

		/// <summary>
		/// Gets or sets a preferred display unit of measurement for area/volume.
		/// </summary>
		public PdfPreferredDisplayUnit PreferredAreaDisplayUnit
		{
			get
			{
				// Defaults to SquareMetre, and any unmatched second element also yields it.
				PdfPreferredDisplayUnit unit = PdfPreferredDisplayUnit.SquareMetre;
				PdfCosArray cosPDU = cosMeasure[PdfNames.PDU] as PdfCosArray;

				if (cosPDU != null)
				{
					if (cosPDU.Length > 0)
					{
						// Area is stored in the second slot of the shared array, index 1.
						string unitStr = cosPDU.GetElementAsString(1);
						if (unitStr == FileCollection.DetachQueue(23982))
						{
							unit = PdfPreferredDisplayUnit.SquareMetre;
						}
						else if (unitStr == FileCollection.DetachQueue(23991))
						{
							unit = PdfPreferredDisplayUnit.Hectare;
						}
						else if (unitStr == FileCollection.DetachQueue(23998))
						{
							unit = PdfPreferredDisplayUnit.SquareKilometre;
						}
						else if (unitStr == FileCollection.DetachQueue(24009))
						{
							unit = PdfPreferredDisplayUnit.SquareUSFoot;
						}
						else if (unitStr == FileCollection.DetachQueue(13138))
						{
							unit = PdfPreferredDisplayUnit.Acre;
						}
						else if (unitStr == FileCollection.DetachQueue(24020))
						{
							unit = PdfPreferredDisplayUnit.SquareMile;
						}
					}
				}
				return unit;
			}
			set
			{
				// Accepts only the area block of enum values, 101 to 106.
				if ((int)value < 101 || (int)value > 106)
				{
					throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(24031));
				}

				PdfCosArray measurementUnit = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (measurementUnit == null)
				{
					measurementUnit = new PdfCosArray();
					measurementUnit.Add(PdfNames.M);
					measurementUnit.Add(PdfNames.SQM);
					measurementUnit.Add(PdfNames.DEG);
					cosMeasure[PdfNames.PDU] = measurementUnit;
				}

				while (measurementUnit.Length < 3)
				{
					measurementUnit.Add(PdfCosNull.UpdateOptions);
				}

				PdfCosObject prefferedUnit = PdfCosNull.UpdateOptions;

				if (value == PdfPreferredDisplayUnit.SquareMetre)
				{
					prefferedUnit = PdfNames.SQM;
				}
				else if (value == PdfPreferredDisplayUnit.Hectare)
				{
					prefferedUnit = PdfNames.HA;
				}
				else if (value == PdfPreferredDisplayUnit.SquareKilometre)
				{
					prefferedUnit = PdfNames.SQKM;
				}
				else if (value == PdfPreferredDisplayUnit.SquareUSFoot)
				{
					prefferedUnit = PdfNames.SQFT;
				}
				else if (value == PdfPreferredDisplayUnit.Acre)
				{
					prefferedUnit = PdfNames.A;
				}
				else if (value == PdfPreferredDisplayUnit.SquareMile)
				{
					prefferedUnit = PdfNames.SQMI;
				}
				// Only slot 1 changes; the distance and angle entries are left as they were.
				measurementUnit[1] = prefferedUnit;
			}
		}

		/// <summary>
		/// Gets or sets a preferred display unit of measurement for angular measurement.
		/// </summary>
		public PdfPreferredDisplayUnit PreferredAngularDisplayUnit
		{
			get
			{
				PdfPreferredDisplayUnit unit = PdfPreferredDisplayUnit.Degree;
				PdfCosArray cosPDU = cosMeasure[PdfNames.PDU] as PdfCosArray;

				if (cosPDU != null)
				{
					if (cosPDU.Length > 0)
					{
						// The angular unit lives in the third slot, index 2. Unmatched values keep
						// the Degree default.
						string unitStr = cosPDU.GetElementAsString(2);
						if (unitStr == FileCollection.DetachQueue(24080))
						{
							unit = PdfPreferredDisplayUnit.Degree;
						}
						else if (unitStr == FileCollection.DetachQueue(24089))
						{
							unit = PdfPreferredDisplayUnit.Grad;
						}
					}
				}
				return unit;
			}
			set
			{
				// Only the two angular enum values, 201 and 202, pass.
				if ((int)value < 201 || (int)value > 202)
				{
					throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(24098));
				}

				PdfCosArray measurementUnit = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (measurementUnit == null)
				{
					measurementUnit = new PdfCosArray();
					measurementUnit.Add(PdfNames.M);
					measurementUnit.Add(PdfNames.SQM);
					measurementUnit.Add(PdfNames.DEG);
					cosMeasure[PdfNames.PDU] = measurementUnit;
				}

				while (measurementUnit.Length < 3)
				{
					measurementUnit.Add(PdfCosNull.UpdateOptions);
				}

				PdfCosObject prefferedUnit = PdfCosNull.UpdateOptions;

				if (value == PdfPreferredDisplayUnit.Degree)
				{
					prefferedUnit = PdfNames.DEG;
				}
				else if (value == PdfPreferredDisplayUnit.Grad)
				{
					prefferedUnit = PdfNames.GRD;
				}
				// Writes slot 2 only, leaving the distance and area entries untouched.
				measurementUnit[2] = prefferedUnit;
			}
		}

		/// <summary>
		/// Gets or sets geographic points on the Earth's surface.
		/// </summary>
		public PdfPoint[] GeographicPoints
		{
			get
			{
				PdfPoint[] points = null;
				PdfCosArray cosArray = cosMeasure[PdfNames.GPTS] as PdfCosArray;
				
				if (cosArray != null)
				{
					double[] pointsArray = cosArray.SelectDialog();
					points = new PdfPoint[pointsArray.Length / 2];
					for (int i = 0; i < points.Length; ++i)
					{
						// Stored pairs put Y first, so the second number becomes X. For example,
						// stored [40, -74] reads back as PdfPoint(-74, 40).
						points[i] = new PdfPoint(pointsArray[2 * i + 1], pointsArray[2 * i]);
					}
				}
				return points;
			}
			set
			{
				if (value == null)
				{
					// Null is rejected here, whereas Bounds and LocalPoints accept it.
					throw new ArgumentNullException(FileCollection.DetachQueue(24153));
				}

				double[] points = new double[2 * value.Length];
				for (int i = 0; i < value.Length; ++i)
				{
					if (value[i] != null)
					{
						// Writes Y before X, mirroring the getter, so a point round-trips
						// unchanged. A null point leaves (0, 0).
						points[2 * i] = value[i].Y;
						points[2 * i + 1] = value[i].X;
					}
				}
				cosMeasure[PdfNames.GPTS] = new PdfCosArray(points);
			}
		}

		/// <summary>
		/// Gets or sets local points.
		/// </summary>
		public PdfPoint[] LocalPoints
		{
			get
			{
				PdfPoint[] points = null;
				PdfCosArray cosArray = cosMeasure[PdfNames.LPTS] as PdfCosArray;
				
				if (cosArray != null)
				{
					double[] pointsArray = cosArray.SelectDialog();
					points = new PdfPoint[pointsArray.Length / 2];
					for (int i = 0; i < points.Length; ++i)
					{
						// Local points keep stored order, X then Y, unlike GeographicPoints.
						points[i] = new PdfPoint(pointsArray[2 * i], pointsArray[2 * i + 1]);
					}
				}
				return points;
			}
			set
			{
				if (value != null)
				{
					double[] points = new double[2 * value.Length];
					for (int i = 0; i < value.Length; ++i)
					{
						if (value[i] != null)
						{
							points[2 * i] = value[i].X;
							points[2 * i + 1] = value[i].Y;
						}
					}
					cosMeasure[PdfNames.LPTS] = new PdfCosArray(points);
				}
				else
				{
					// A null value is stored under LPTS instead of throwing.
					cosMeasure[PdfNames.LPTS] = null;
				}
			}
		}
		#endregion

		#region Private Fields
		/// <summary>
		/// Cached wrappers for the GCS and DCS entries, filled by the internal constructor and kept
		/// in step by the setters.
		/// </summary>
		private PdfCoordinateSystem geoCS;
		private PdfCoordinateSystem dCS;
		#endregion
	}
}
