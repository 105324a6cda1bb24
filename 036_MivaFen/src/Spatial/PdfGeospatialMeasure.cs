/*
 * Wraps a geospatial measure dictionary and exposes its entries as typed properties, reading and
 * writing the cosMeasure dictionary inherited from PdfMeasure on each access instead of caching
 * values. Point arrays are flattened to and from flat number arrays of coordinate pairs. The
 * distance, area and angular display units share one three-slot PDU array, each property owning a
 * single slot. Only the two coordinate systems are also kept in fields. The public constructor
 * builds an empty measure, and the internal one wraps a parsed dictionary when
 * PdfMeasure.FromCosDictionary matches its subtype.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents a geospatial measure dictionary.
	/// </summary>
	public class PdfGeospatialMeasure : PdfMeasure
	{
		/// <summary>
		/// Wrapper for the dictionary under GCS, kept so the getter returns the same object on each
		/// read; after loading it stays null when GCS is absent, is not a dictionary, or has a type
		/// PdfCoordinateSystem.FromCosDictionary does not recognize.
		/// </summary>
		private PdfCoordinateSystem coordinateSystem;
		/// <summary>
		/// Wrapper for the DCS dictionary, filled the same way as the field above and null when DCS
		/// is absent or unrecognized.
		/// </summary>
		private PdfCoordinateSystem displayCoordinateSystem;

		/// <summary>
		/// Gets or sets bounds that specify the region in which the measurement system applies.
		/// </summary>
		public PdfPoint[] Bounds
		{
			// Rebuilds the points on every read, pairing the flat elements as (x, y); for [0 0 0 1
			// 1 1 1 0] this gives (0,0), (0,1), (1,1), (1,0). An odd trailing element is dropped
			// by the integer division, and a missing entry yields null, not an empty array.
			get
			{
				PdfPoint[] points = null;
				PdfCosArray bounds = cosMeasure[PdfNames.Bounds] as PdfCosArray;
				if (bounds != null)
				{
					double[] boundsElements = bounds.ExtractCommand();
					points = new PdfPoint[boundsElements.Length / 2];
					for (int elementIndex = 0; elementIndex < points.Length; elementIndex++)
					{
						points[elementIndex] = new PdfPoint(boundsElements[2 * elementIndex], boundsElements[2 * elementIndex + 1]);
					}
				}
				return points;
			}
			// Flattens the points in x, y order; a null element leaves its pair at 0, 0 because a
			// new double array starts zeroed. Assigning null removes the entry.
			set
			{
				if (value != null)
				{
					double[] boundsElements = new double[2 * value.Length];
					for (int elementIndex = 0; elementIndex < value.Length; elementIndex++)
					{
						if (value[elementIndex] != null)
						{
							boundsElements[2 * elementIndex] = value[elementIndex].X;
							boundsElements[2 * elementIndex + 1] = value[elementIndex].Y;
						}
					}
					cosMeasure[PdfNames.Bounds] = new PdfCosArray(boundsElements);
				}
				else
				{
					cosMeasure[PdfNames.Bounds] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the geographic coordinate system the measurements apply to.
		/// Value must not be null.
		/// </summary>
		public PdfCoordinateSystem CoordinateSystem
		{
			get
			{
				return coordinateSystem;
			}
			// Null is refused, so this setter cannot clear GCS; the field and the dictionary entry
			// are set together so reads through either stay in step.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(Win.ActivatorEditor.ConnectActivity(23195));
				}
				coordinateSystem = value;
				cosMeasure[PdfNames.GCS] = coordinateSystem.CosDictionary;
			}
		}

		/// <summary>
		/// Gets or sets the coordinate system or the optional display device for which measurements are needed.
		/// </summary>
		public PdfCoordinateSystem DisplayCoordinateSystem
		{
			get
			{
				return displayCoordinateSystem;
			}
			// Unlike CoordinateSystem, null is accepted here and removes the DCS entry.
			set
			{
				displayCoordinateSystem = value;
				if (displayCoordinateSystem != null)
				{
					cosMeasure[PdfNames.DCS] = displayCoordinateSystem.CosDictionary;
				}
				else
				{
					cosMeasure[PdfNames.DCS] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the units in which most distance measurements will be displayed.
		/// Default is Metre.
		/// </summary>
		public PdfPreferredDisplayUnit PreferredDistanceDisplayUnit
		{
			// Reads slot 0 of PDU; a missing or empty array, or a name matching none of the six
			// checked units, falls back to Metre.
			get
			{
				PdfPreferredDisplayUnit preferredDistanceDisplayUnit = PdfPreferredDisplayUnit.Metre;
				PdfCosArray preferredDisplayUnit = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (preferredDisplayUnit != null)
				{
                    if (preferredDisplayUnit.Length > 0)
					{
						string distanceDisplayUnit = preferredDisplayUnit.GetElementAsString(0);
						if (distanceDisplayUnit == Win.ActivatorEditor.ConnectActivity(23228))
						{
							preferredDistanceDisplayUnit = PdfPreferredDisplayUnit.Metre;
						}
						else if (distanceDisplayUnit == Win.ActivatorEditor.ConnectActivity(23233))
						{
							preferredDistanceDisplayUnit = PdfPreferredDisplayUnit.Kilometre;
						}
						else if (distanceDisplayUnit == Win.ActivatorEditor.ConnectActivity(23240))
						{
							preferredDistanceDisplayUnit = PdfPreferredDisplayUnit.Foot;
						}
						else if (distanceDisplayUnit == Win.ActivatorEditor.ConnectActivity(23247))
						{
							preferredDistanceDisplayUnit = PdfPreferredDisplayUnit.USFoot;
						}
						else if (distanceDisplayUnit == Win.ActivatorEditor.ConnectActivity(23258))
						{
							preferredDistanceDisplayUnit = PdfPreferredDisplayUnit.Mile;
						}
						else if (distanceDisplayUnit == Win.ActivatorEditor.ConnectActivity(23265))
						{
							preferredDistanceDisplayUnit = PdfPreferredDisplayUnit.NauticalMile;
						}
					}
				}
				return preferredDistanceDisplayUnit;
			}
			// The range check accepts only enum values ordered from Metre to NauticalMile
			// inclusive.
			set
			{
				if (value < PdfPreferredDisplayUnit.Metre || value > PdfPreferredDisplayUnit.NauticalMile)
				{
					throw new ArgumentOutOfRangeException(Win.ActivatorEditor.ConnectActivity(23272));
				}
				PdfCosArray preferredDisplayUnit = cosMeasure[PdfNames.PDU] as PdfCosArray;
				// A new PDU array is seeded with defaults for all three slots so setting one unit
				// leaves the others at M, SQM and DEG; setting Kilometre on a new measure gives
				// [KM SQM DEG].
				if (preferredDisplayUnit == null)
				{
					preferredDisplayUnit = new PdfCosArray();
					preferredDisplayUnit.Add(PdfNames.M);
					preferredDisplayUnit.Add(PdfNames.SQM);
					preferredDisplayUnit.Add(PdfNames.DEG);
					cosMeasure[PdfNames.PDU] = preferredDisplayUnit;
				}
				// Pads a shorter existing array with null objects so the indexed write at slot 0,
				// and at slots 1 and 2 in the sibling setters, stays within bounds.
				while (preferredDisplayUnit.Length < 3)
				{
					preferredDisplayUnit.Add(PdfCosNull.OrderStream);
				}
				// Starts as the null object, so an in-range value that no branch matches writes a
				// null into slot 0.
				PdfCosObject preferredDistanceDisplayUnit = PdfCosNull.OrderStream;
				if (value == PdfPreferredDisplayUnit.Metre)
				{
					preferredDistanceDisplayUnit = PdfNames.M;
				}
				else if (value == PdfPreferredDisplayUnit.Kilometre)
				{
					preferredDistanceDisplayUnit = PdfNames.KM;
				}
				else if (value == PdfPreferredDisplayUnit.Foot)
				{
					preferredDistanceDisplayUnit = PdfNames.FT;
				}
				else if (value == PdfPreferredDisplayUnit.USFoot)
				{
					preferredDistanceDisplayUnit = PdfNames.USFT;
				}
				else if (value == PdfPreferredDisplayUnit.Mile)
				{
					preferredDistanceDisplayUnit = PdfNames.MI;
				}
				else if (value == PdfPreferredDisplayUnit.NauticalMile)
				{
					preferredDistanceDisplayUnit = PdfNames.NM;
				}
				// Only slot 0 changes; the area and angular slots keep what they held.
				preferredDisplayUnit[0] = preferredDistanceDisplayUnit;
			}
		}

		/// <summary>
		/// Gets or sets the units in which most area measurements will be displayed.
		/// Default is SquareMetre.
		/// </summary>
		public PdfPreferredDisplayUnit PreferredAreaDisplayUnit
		{
			// Reads slot 1 of PDU and falls back to SquareMetre when the array is missing or the
			// name matches none of the six checked units.
			get
			{
				PdfPreferredDisplayUnit preferredAreaDisplayUnit = PdfPreferredDisplayUnit.SquareMetre;
				PdfCosArray preferredDisplayUnit = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (preferredDisplayUnit != null && preferredDisplayUnit.Length > 0)
				{
					string areaDisplayUnit = preferredDisplayUnit.GetElementAsString(1);
					if (areaDisplayUnit == Win.ActivatorEditor.ConnectActivity(23329))
					{
						preferredAreaDisplayUnit = PdfPreferredDisplayUnit.SquareMetre;
					}
					else if (areaDisplayUnit == Win.ActivatorEditor.ConnectActivity(23338))
					{
						preferredAreaDisplayUnit = PdfPreferredDisplayUnit.Hectare;
					}
					else if (areaDisplayUnit == Win.ActivatorEditor.ConnectActivity(23345))
					{
						preferredAreaDisplayUnit = PdfPreferredDisplayUnit.SquareKilometre;
					}
					else if (areaDisplayUnit == Win.ActivatorEditor.ConnectActivity(23356))
					{
						preferredAreaDisplayUnit = PdfPreferredDisplayUnit.SquareUSFoot;
					}
					else if (areaDisplayUnit == Win.ActivatorEditor.ConnectActivity(13687))
					{
						preferredAreaDisplayUnit = PdfPreferredDisplayUnit.Acre;
					}
					else if (areaDisplayUnit == Win.ActivatorEditor.ConnectActivity(23367))
					{
						preferredAreaDisplayUnit = PdfPreferredDisplayUnit.SquareMile;
					}
				}
				return preferredAreaDisplayUnit;
			}
			set
			{
				// Accepts only enum values ordered from SquareMetre to SquareMile inclusive.
				if (value < PdfPreferredDisplayUnit.SquareMetre || value > PdfPreferredDisplayUnit.SquareMile)
				{
					throw new ArgumentOutOfRangeException(Win.ActivatorEditor.ConnectActivity(23378));
				}
				// Same creation and padding as the distance setter, so the other two slots keep
				// their values or defaults.
				PdfCosArray preferredDisplayUnit = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (preferredDisplayUnit == null)
				{
					preferredDisplayUnit = new PdfCosArray();
					preferredDisplayUnit.Add(PdfNames.M);
					preferredDisplayUnit.Add(PdfNames.SQM);
					preferredDisplayUnit.Add(PdfNames.DEG);
					cosMeasure[PdfNames.PDU] = preferredDisplayUnit;
				}
				while (preferredDisplayUnit.Length < 3)
				{
					preferredDisplayUnit.Add(PdfCosNull.OrderStream);
				}
				PdfCosObject preferredAreaDisplayUnit = PdfCosNull.OrderStream;
				if (value == PdfPreferredDisplayUnit.SquareMetre)
				{
					preferredAreaDisplayUnit = PdfNames.SQM;
				}
				else if (value == PdfPreferredDisplayUnit.Hectare)
				{
					preferredAreaDisplayUnit = PdfNames.HA;
				}
				else if (value == PdfPreferredDisplayUnit.SquareKilometre)
				{
					preferredAreaDisplayUnit = PdfNames.SQKM;
				}
				else if (value == PdfPreferredDisplayUnit.SquareUSFoot)
				{
					preferredAreaDisplayUnit = PdfNames.SQFT;
				}
				else if (value == PdfPreferredDisplayUnit.Acre)
				{
					preferredAreaDisplayUnit = PdfNames.A;
				}
				else if (value == PdfPreferredDisplayUnit.SquareMile)
				{
					preferredAreaDisplayUnit = PdfNames.SQMI;
				}
				// Only slot 1 changes; Hectare on a new measure gives [M HA DEG].
				preferredDisplayUnit[1] = preferredAreaDisplayUnit;
			}
		}

		/// <summary>
		/// Gets or sets the units in which angular measurements other than slope will be displayed.
		/// Default is Degree.
		/// </summary>
		public PdfPreferredDisplayUnit PreferredAngularDisplayUnit
		{
			// Reads slot 2; only two angular names are checked, and anything else, including an
			// absent array, reads as Degree.
			get
			{
				PdfPreferredDisplayUnit preferredAngularDisplayUnit = PdfPreferredDisplayUnit.Degree;
				PdfCosArray preferredDisplayUnit = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (preferredDisplayUnit != null)
				{
                    if (preferredDisplayUnit.Length > 0)
					{
						string angularDisplayUnit = preferredDisplayUnit.GetElementAsString(2);
						if (angularDisplayUnit == Win.ActivatorEditor.ConnectActivity(23427))
						{
							preferredAngularDisplayUnit = PdfPreferredDisplayUnit.Degree;
						}
						else if (angularDisplayUnit == Win.ActivatorEditor.ConnectActivity(23436))
						{
							preferredAngularDisplayUnit = PdfPreferredDisplayUnit.Grad;
						}
					}
				}
				return preferredAngularDisplayUnit;
			}
			set
			{
				// Accepts only enum values from Degree to Grad inclusive.
				if (value < PdfPreferredDisplayUnit.Degree || value > PdfPreferredDisplayUnit.Grad)
				{
					throw new ArgumentOutOfRangeException(Win.ActivatorEditor.ConnectActivity(23445));
				}
				PdfCosArray preferredDisplayUnit = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (preferredDisplayUnit == null)
				{
					preferredDisplayUnit = new PdfCosArray();
					preferredDisplayUnit.Add(PdfNames.M);
					preferredDisplayUnit.Add(PdfNames.SQM);
					preferredDisplayUnit.Add(PdfNames.DEG);
					cosMeasure[PdfNames.PDU] = preferredDisplayUnit;
				}
				while (preferredDisplayUnit.Length < 3)
				{
					preferredDisplayUnit.Add(PdfCosNull.OrderStream);
				}
				PdfCosObject preferredAngularDisplayUnit = PdfCosNull.OrderStream;
				if (value == PdfPreferredDisplayUnit.Degree)
				{
					preferredAngularDisplayUnit = PdfNames.DEG;
				}
				else if (value == PdfPreferredDisplayUnit.Grad)
				{
					preferredAngularDisplayUnit = PdfNames.GRD;
				}
				// Only slot 2 changes; Grad on a new measure gives [M SQM GRD].
				preferredDisplayUnit[2] = preferredAngularDisplayUnit;
			}
		}

		/// <summary>
		/// Gets or sets an array of pairs of real numbers giving the geographic coordinates that corresponding to the normalized points [0, 0],
		/// [0, 1], [1, 0], and [1, 1].
		/// </summary>
		public PdfPoint[] GeographicPoints
		{
			// Each stored pair is read second element first: the flat array holds y before x, so
			// [a b c d] becomes the points (b, a) and (d, c). The setter writes the same swapped
			// order, so a point round-trips unchanged.
			get
			{
				PdfPoint[] geospatialPoints = null;
				PdfCosArray gpts = cosMeasure[PdfNames.GPTS] as PdfCosArray;
				if (gpts != null)
				{
					double[] boundsElements = gpts.ExtractCommand();
					geospatialPoints = new PdfPoint[boundsElements.Length / 2];
					for (int elementIndex = 0; elementIndex < geospatialPoints.Length; elementIndex++)
					{
						geospatialPoints[elementIndex] = new PdfPoint(boundsElements[2 * elementIndex + 1], boundsElements[2 * elementIndex]);
					}
				}
				return geospatialPoints;
			}
			set
			{
				// Unlike Bounds and LocalPoints, null is refused instead of removing the entry; a
				// null element inside the array still writes 0, 0.
				if (value == null)
				{
					throw new ArgumentNullException(Win.ActivatorEditor.ConnectActivity(23500));
				}
				double[] gptsElements = new double[2 * value.Length];
				for (int elementIndex = 0; elementIndex < value.Length; elementIndex++)
				{
					if (value[elementIndex] != null)
					{
						gptsElements[2 * elementIndex] = value[elementIndex].Y;
						gptsElements[2 * elementIndex + 1] = value[elementIndex].X;
					}
				}
				cosMeasure[PdfNames.GPTS] = new PdfCosArray(gptsElements);
			}
		}

		/// <summary>
		/// Gets or sets an array of pairs of real numbers giving an optional set of coordinates in a local coordinate system corresponding to
		/// the points given by GeographicPoints.
		/// </summary>
		public PdfPoint[] LocalPoints
		{
			// Uses the plain x, y pair order of Bounds, not the swapped order of GeographicPoints;
			// a missing entry yields null.
			get
			{
				PdfPoint[] localPoints = null;
				PdfCosArray lpts = cosMeasure[PdfNames.LPTS] as PdfCosArray;
				if (lpts != null)
				{
					double[] boundsElements = lpts.ExtractCommand();
					localPoints = new PdfPoint[boundsElements.Length / 2];
					for (int elementIndex = 0; elementIndex < localPoints.Length; elementIndex++)
					{
						localPoints[elementIndex] = new PdfPoint(boundsElements[2 * elementIndex], boundsElements[2 * elementIndex + 1]);
					}
				}
				return localPoints;
			}
			// Null removes the LPTS entry; null elements become 0, 0 as in Bounds.
			set
			{
				if (value != null)
				{
					double[] boundsElements = new double[2 * value.Length];
					for (int elementIndex = 0; elementIndex < value.Length; elementIndex++)
					{
						if (value[elementIndex] != null)
						{
							boundsElements[2 * elementIndex] = value[elementIndex].X;
							boundsElements[2 * elementIndex + 1] = value[elementIndex].Y;
						}
					}
					cosMeasure[PdfNames.LPTS] = new PdfCosArray(boundsElements);
				}
				else
				{
					cosMeasure[PdfNames.LPTS] = null;
				}
			}
		}

		/// <summary>
		/// Constructs new instance of PdfGeospatialMeasure class.
		/// </summary>
		public PdfGeospatialMeasure()
		{
			// The base constructor has already created the dictionary and set its Type; this
			// subtype is the entry PdfMeasure.FromCosDictionary inspects when a dictionary is read
			// back.
			cosMeasure[PdfNames.Subtype] = PdfNames.GEO;
		}

		/// <summary>
		/// Wraps an existing dictionary as is: the base constructor's fresh dictionary is replaced,
		/// so no Type or Subtype entry is added here.
		/// </summary>
		internal PdfGeospatialMeasure(PdfCosDictionary cosDictionary)
		{
			cosMeasure = cosDictionary;
			// GCS and DCS entries that are absent or not dictionaries leave the matching field
			// null.
			PdfCosDictionary cs = cosDictionary[PdfNames.GCS] as PdfCosDictionary;
			if (cs != null)
			{
				coordinateSystem = PdfCoordinateSystem.FromCosDictionary(cs);
			}
			cs = cosDictionary[PdfNames.DCS] as PdfCosDictionary;
			if (cs != null)
			{
				displayCoordinateSystem = PdfCoordinateSystem.FromCosDictionary(cs);
			}
		}
	}
}
