/*
 * Exposes a geospatial measure dictionary as typed properties, and nearly every property reads or
 * writes the cosMeasure entries (Bounds, PDU, GPTS, LPTS) each time it is accessed. Point lists
 * are kept as flat number arrays of coordinate pairs and converted to and from PdfPoint arrays on
 * each access. The three preferred display units share one three-slot PDU array, one slot per unit
 * kind, which is created with defaults on the first write. Coordinate systems work differently:
 * they are kept as objects in fields, built once when a dictionary is loaded, and their setters
 * keep the GCS and DCS entries in step.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents the PDF Geospatial Measure.
    /// </summary>
    public class PdfGeospatialMeasure : PdfMeasure
    {
		/// <summary>
		/// Cached wrapper for the GCS entry, set by the loading constructor or the CoordinateSystem
		/// setter; it is null when the entry was missing or its Type was not recognised.
		/// </summary>
		private PdfCoordinateSystem coordinateSystem;
		private PdfCoordinateSystem displayCoordinateSystem;
		/// <summary>
		/// Initializes a new instance of the PdfGeospatialMeasure class.
		/// </summary>
		public PdfGeospatialMeasure()
		{
			// Subtype GEO is what PdfMeasure.CreateMeasure checks to rebuild this class when the
			// measure is read back.
			cosMeasure[PdfNames.Subtype] = PdfNames.GEO;
		}
        /// <summary>
        /// Used when reading an existing measure: the dictionary is adopted as it is, and the GCS
        /// and DCS entries are wrapped only here, so later direct edits to those dictionary entries
        /// are not seen by the coordinate system properties.
        /// </summary>
        internal PdfGeospatialMeasure(PdfCosDictionary dictionary)
        {
            cosMeasure = dictionary;
            PdfCosDictionary csDictionary = this.cosMeasure[PdfNames.GCS] as
				PdfCosDictionary;
			if (csDictionary != null)
			{
				// CreateCoordinateSystem returns null when Type is neither GEOGCS nor PROJCS, so
				// the field can stay null even when the entry exists.
				this.coordinateSystem = PdfCoordinateSystem.CreateCoordinateSystem(csDictionary);
			}
			csDictionary = cosMeasure[PdfNames.DCS] as
				PdfCosDictionary;
			if (csDictionary != null)
			{
				displayCoordinateSystem = PdfCoordinateSystem.CreateCoordinateSystem(csDictionary);
			}
		}
        /// <summary>
        /// Gets or sets the array of points that represent measure bounds.
        /// </summary>
        /// <value>
        /// The array of points that represent measure bounds.
        /// </value>
        public PdfPoint[] Bounds
		{
			get
			{
				// Null, not an empty array, is returned when the Bounds entry is absent or is not
				// an array.
				PdfPoint[] points = null;
                PdfCosArray pdfCosArray = cosMeasure[PdfNames.Bounds] as
				PdfCosArray;
				if (pdfCosArray != null)
				{
					double[] array = pdfCosArray.ToDoubleArray();
					// Integer division pairs the numbers as x, y, so an odd trailing value is
					// dropped; for example, 5 numbers give 2 points and the fifth is ignored.
					points = new PdfPoint[array.Length / 2];
					for (int i = 0; i < points.Length; i++)
					{
						points[i] = new PdfPoint(array[2 * i], array[2 * i + 1]);
					}
				}
				return points;
			}
			set
			{
				// A null array removes the Bounds entry, and a non-null one replaces the whole
				// entry rather than editing it.
				if (value != null)
				{
					double[] array = new double[2 * value.Length];
					for (int i = 0; i < value.Length; i++)
					{
						// A null element is not skipped: its pair stays 0, 0 in the flat array, so
						// the point count is kept.
						if (value[i] != null)
						{
							array[2 * i] = value[i].X;
							array[2 * i + 1] = value[i].Y;
						}
					}
                    cosMeasure[PdfNames.Bounds] = new
					PdfCosArray(array);
				}
				else
				{
                    cosMeasure[PdfNames.Bounds] = null;
				}
			}
		}
        /// <summary>
        /// Gets or sets the coordinate system.
        /// </summary>
        /// <value>
        /// The coordinate system.
        /// </value>
        public PdfCoordinateSystem CoordinateSystem
		{
			get
			{
				return coordinateSystem;
			}
			set
			{
				// Unlike the display system, the main coordinate system cannot be cleared; null
				// throws and the GCS entry is left unchanged.
				if (value == null)
				{
					throw new
					ArgumentNullException("CoordinateSystem");
				}
				coordinateSystem = value;
				// The entry holds the coordinate system's own dictionary object, so later changes
				// to EPSG or WellKnownText on that object show up in the measure.
				cosMeasure[PdfNames.GCS] =
					coordinateSystem.CosDictionary;
			}
		}
        /// <summary>
        /// Gets or sets display coordinate system.
        /// </summary>
        /// <value>
        /// Displays coordinate system.
        /// </value>
        public PdfCoordinateSystem DisplayCoordinateSystem
		{
			get
			{
				return displayCoordinateSystem;
			}
			set
			{
				displayCoordinateSystem = value;
				// Null clears the DCS entry, so the field and the dictionary agree in both cases.
				if (displayCoordinateSystem != null)
				{
                    cosMeasure[PdfNames.DCS] =
						displayCoordinateSystem.CosDictionary;
				}
				else
				{
                    cosMeasure[PdfNames.DCS] = null;
				}
			}
		}
        /// <summary>
        /// Gets or sets preferred distances display unit.
        /// </summary>
        /// <value>
        /// The distances display unit.
        /// </value>
        public PdfPreferredDisplayUnit PreferredDistanceDisplayUnit
		{
			get
			{
				// Metre is returned when PDU is missing or empty, or when its first slot holds a
				// name not listed below; for example, a PDU of [/KM /HA] gives Kilometre.
				PdfPreferredDisplayUnit unit =
					PdfPreferredDisplayUnit.Metre;
                PdfCosArray pdfCosArray =cosMeasure[PdfNames.PDU] as
					PdfCosArray;
				if (pdfCosArray != null)
				{
					if (pdfCosArray.Length > 0)
					{
						string elementAsString =
							pdfCosArray.GetElementAsString(0);
						if (elementAsString == "/M")
						{
							unit = PdfPreferredDisplayUnit.Metre;
						}
						else if (elementAsString == "/KM")
						{
							unit = PdfPreferredDisplayUnit.Kilometre;
						}
						else if (elementAsString == "/FT")
						{
							unit = PdfPreferredDisplayUnit.Foot;
						}
						else if (elementAsString == "/USFT")
						{
							unit = PdfPreferredDisplayUnit.USFoot;
						}
						else if (elementAsString == "/MI")
						{
							unit = PdfPreferredDisplayUnit.Mile;
						}
						else if (elementAsString == "/NM")
						{
							unit = PdfPreferredDisplayUnit.NauticalMile;
						}
					}
				}
				return unit;
			}
			set
			{
				// Only enum values whose integer is 1 to 6 are accepted as distance units;
				// anything else throws before the dictionary is touched.
				if ((int)value < 1 || (int)value > 6)
				{
					throw new
					ArgumentOutOfRangeException("PreferredDistanceDisplayUnit");
				}
                PdfCosArray pdfCosArray = cosMeasure[PdfNames.PDU] as
					PdfCosArray;
				// With no PDU array, one is created with metre, square metre and degree defaults,
				// so setting one kind of unit still leaves values in the other two slots.
				if (pdfCosArray == null)
				{
                    pdfCosArray = new PdfCosArray();
                    pdfCosArray.Add(PdfNames.M);
                    pdfCosArray.Add(PdfNames.SQM);
                    pdfCosArray.Add(PdfNames.DEG);
                    cosMeasure[PdfNames.PDU] =
						pdfCosArray;
				}
                // An existing shorter array is padded with nulls to three slots so the indexed
                // writes at 0, 1 and 2 are in range; for example, [/KM /HA] becomes [/KM /HA
                // null].
                while (pdfCosArray.Length < 3)
				{
					pdfCosArray.Add(PdfCosNull.Instance);
				}
				// This starts as the null object, so an in-range value with no matching branch
				// writes null into the slot.
				PdfCosObject value2 = PdfCosNull.Instance;
				if (value == PdfPreferredDisplayUnit.Metre)
				{
					value2 = PdfNames.M;
				}
				else if (value == PdfPreferredDisplayUnit.Kilometre)
				{
					value2 = PdfNames.KM;
				}
				else if (value == PdfPreferredDisplayUnit.Foot)
				{
					value2 = PdfNames.FT;
				}
				else if (value == PdfPreferredDisplayUnit.USFoot)
				{
					value2 = PdfNames.USFT;
				}
				else if (value == PdfPreferredDisplayUnit.Mile)
				{
					value2 = PdfNames.MI;
				}
				else if (value == PdfPreferredDisplayUnit.NauticalMile)
				{
					value2 = PdfNames.NM;
				}
                // Only slot 0 is overwritten; the area and angular slots keep their current
                // values.
                pdfCosArray[0] = value2;
			}
		}
        /// <summary>
        /// Gets or sets preferred area display unit.
        /// </summary>
        /// <value>
        /// The area display unit.
        /// </value>
        public PdfPreferredDisplayUnit PreferredAreaDisplayUnit
		{
			get
			{
				PdfPreferredDisplayUnit unit =
					PdfPreferredDisplayUnit.SquareMetre;
                PdfCosArray pdfCosArray = cosMeasure[PdfNames.PDU] as
					PdfCosArray;
				if (pdfCosArray != null)
				{
					// The area unit is in slot 1, so an array with a single element falls back to
					// SquareMetre.
					if (pdfCosArray.Length > 1)
					{
						string elementAsString =
							pdfCosArray.GetElementAsString(1);
						if (elementAsString == "/SQM")
						{
							unit =
								PdfPreferredDisplayUnit.SquareMetre;
						}
						else if (elementAsString == "/HA")
						{
							unit =
								PdfPreferredDisplayUnit.Hectare;
						}
						else if (elementAsString == "/SQKM")
						{
							unit =
								PdfPreferredDisplayUnit.SquareKilometre;
						}
						else if (elementAsString == "/SQFT")
						{
							// The name /SQFT maps to SquareUSFoot here, the same pairing the
							// setter writes.
							unit =
								PdfPreferredDisplayUnit.SquareUSFoot;
						}
						else if (elementAsString == "/A")
						{
							unit =
								PdfPreferredDisplayUnit.Acre;
						}
						else if (elementAsString == "/SQMI")
						{
							unit =
								PdfPreferredDisplayUnit.SquareMile;
						}
					}
				}
				return unit;
			}
			set
			{
				// Area units are accepted only for enum values whose integer lies between 101 and
				// 106.
				if ((int)value < 101 || (int)value > 106)
				{
					throw new
					ArgumentOutOfRangeException("PreferredAreaDisplayUnit");
				}
                PdfCosArray pdfCosArray = cosMeasure[PdfNames.PDU] as
					PdfCosArray;
				if (pdfCosArray == null)
				{
                    pdfCosArray = new PdfCosArray();
                    pdfCosArray.Add(PdfNames.M);
                    pdfCosArray.Add(PdfNames.SQM);
                    pdfCosArray.Add(PdfNames.DEG);
                    cosMeasure[PdfNames.PDU] =
						pdfCosArray;
				}
                while (pdfCosArray.Length < 3)
				{
					pdfCosArray.Add(PdfCosNull.Instance);
				}
				PdfCosObject value2 = PdfCosNull.Instance;
				if (value == PdfPreferredDisplayUnit.SquareMetre)
				{
					value2 = PdfNames.SQM;
				}
				else if (value == PdfPreferredDisplayUnit.Hectare)
				{
					value2 = PdfNames.HA;
				}
				else if (value == PdfPreferredDisplayUnit.SquareKilometre)
				{
					value2 = PdfNames.SQKM;
				}
				else if (value == PdfPreferredDisplayUnit.SquareUSFoot)
				{
					value2 = PdfNames.SQFT;
				}
				else if (value == PdfPreferredDisplayUnit.Acre)
				{
					value2 = PdfNames.A;
				}
				else if (value == PdfPreferredDisplayUnit.SquareMile)
				{
					value2 = PdfNames.SQMI;
				}
                // Only slot 1 changes; slots 0 and 2 keep their values, or the defaults or nulls
                // added above.
                pdfCosArray[1] = value2;
			}
		}
        /// <summary>
        /// Gets or sets preferred angular display unit.
        /// </summary>
        /// <value>
        /// Preferred angular display unit.
        /// </value>
        public PdfPreferredDisplayUnit PreferredAngularDisplayUnit
		{
			get
			{
				PdfPreferredDisplayUnit unit =
					PdfPreferredDisplayUnit.Degree;
                 var pdfCosArray = cosMeasure[PdfNames.PDU] as
					PdfCosArray;
				if (pdfCosArray != null)
				{
					// The angular unit is in slot 2; arrays shorter than three elements, and names
					// other than /DEG or /GRD, give Degree.
					if (pdfCosArray.Length > 2)
					{
						string elementAsString =
							pdfCosArray.GetElementAsString(2);
						if (elementAsString == "/DEG")
						{
							unit = PdfPreferredDisplayUnit.Degree;
						}
						else if (elementAsString == "/GRD")
						{
							unit = PdfPreferredDisplayUnit.Grad;
						}
					}
				}
				return unit;
			}
			set
			{
				// Only the integers 201 and 202 are accepted as angular units.
				if ((int)value < 201 || (int)value > 202)
				{
					throw new
					ArgumentOutOfRangeException("PreferredAngularDisplayUnit");
				}
                PdfCosArray pdfCosArray = cosMeasure[PdfNames.PDU] as
					PdfCosArray;
				if (pdfCosArray == null)
				{
                    pdfCosArray = new PdfCosArray();
                    pdfCosArray.Add(PdfNames.M);
                    pdfCosArray.Add(PdfNames.SQM);
                    pdfCosArray.Add(PdfNames.DEG);
                    cosMeasure[PdfNames.PDU] =
						pdfCosArray;
				}
                while (pdfCosArray.Length < 3)
				{
					pdfCosArray.Add(PdfCosNull.Instance);
				}
				PdfCosObject value2 = PdfCosNull.Instance;
				if (value == PdfPreferredDisplayUnit.Degree)
				{
					value2 = PdfNames.DEG;
				}
				else if (value == PdfPreferredDisplayUnit.Grad)
				{
					value2 = PdfNames.GRD;
				}
                // Only slot 2 is overwritten; the distance and area slots are left as they were.
                pdfCosArray[2] = value2;
			}
		}
        /// <summary>
        /// Gets or sets geographic points of array of points that represent measure bounds.
        /// </summary>
        /// <value>
        /// Geographic points.
        /// </value>
        public PdfPoint[] GeographicPoints
        {
            get
            {
                PdfPoint[] array = null;
                PdfCosArray pdfCosArray = cosMeasure[PdfNames.GPTS] as
                    PdfCosArray;
                if (pdfCosArray != null)
                {
                    double[] array2 =
                       pdfCosArray.ToDoubleArray();
                    array = new PdfPoint[array2.Length / 2];
                    for (int i = 0; i < array.Length; i++)
                    {
                        // Each stored pair is read with the second number as X and the first as Y,
                        // the reverse of Bounds and LocalPoints; for example, stored [10 20]
                        // yields X 20, Y 10.
                        array[i] =
                            new PdfPoint(array2[2 * i + 1], array2[2 * i]);
                    }
                }
                return array;
            }
            set
            {
                // Unlike Bounds and LocalPoints, a null value throws instead of removing the GPTS
                // entry.
                if (value == null)
                {
                    throw new ArgumentNullException("GeographicPoints");
                }
                double[] array = new double[2 * value.Length];
                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] != null)
                    {
                        // Y is written before X, mirroring the getter, so a point read back has
                        // the same X and Y; null elements stay 0, 0.
                        array[2 * i] = value[i].Y;
                        array[2 * i + 1] = value[i].X;
                    }
                }
                cosMeasure[PdfNames.GPTS] = new PdfCosArray(array);
            }
        }
        /// <summary>
        /// Gets or sets local points of array of points that represent measure bounds.
        /// </summary>
        /// <value>
        /// Local points.
        /// </value>
        public PdfPoint[] LocalPoints
		{
			get
			{
				PdfPoint[] points = null;
                PdfCosArray pdfCosArray =
					cosMeasure[PdfNames.LPTS] as PdfCosArray;
				if (pdfCosArray != null)
				{
					// This uses the same flat x, y pairing as Bounds, so an odd trailing number is
					// dropped.
					double[] array = pdfCosArray.ToDoubleArray();
					points = new PdfPoint[array.Length / 2];
					for (int i = 0; i < points.Length; i++)
					{
						points[i] = new PdfPoint(array[2 * i], array[2 * i + 1]);
					}
				}
				return points;
			}
			set
			{
				// Null removes the LPTS entry; otherwise the whole entry is replaced, and null
				// elements are written as 0, 0.
				if (value != null)
				{
					double[] array = new double[2 * value.Length];
					for (int i = 0; i < value.Length; i++)
					{
						if (value[i] != null)
						{
							array[2 * i] = value[i].X;
							array[2 * i + 1] = value[i].Y;
						}
					}
                    cosMeasure[PdfNames.LPTS] = new
					PdfCosArray(array);
				}
				else
				{
                    cosMeasure[PdfNames.LPTS] = null;
				}
			}
		}
	}
}
