/*
 * Wraps a geospatial measure dictionary of subtype GEO and converts between its flat number arrays
 * and PdfPoint arrays. The inherited cosMeasure dictionary holds Bounds, the point lists and the
 * preferred units, and every access reads or writes it. The two coordinate system wrappers are
 * cached in fields and are also stored in the dictionary under GCS and DCS. For a parsed measure,
 * PdfCoordinateSystem.UnregisterClient creates those wrappers once in the constructor. Later
 * changes must go through the property setters so that the fields and the dictionary entries stay
 * in step.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Contents;
using MivaFen.Core;
using MivaFen.Graphics;
using System;

namespace MivaFen.Spatial
{
    public class PdfGeospatialMeasure : PdfMeasure
    {
        public PdfGeospatialMeasure()
            :base()
        {
            cosMeasure[PdfNames.Subtype] = (PdfNames.GEO);
        }

        /// <summary>
        /// Stays null for a new measure until CoordinateSystem is set. For a parsed measure it also
        /// stays null when GCS is missing, is not a dictionary, or has an unrecognized Type.
        /// </summary>
        private PdfCoordinateSystem coordinateSystem;
        private PdfCoordinateSystem displayCoordinateSystem;

        /// <summary>
        /// The implicit base constructor builds a fresh Measure dictionary, which the assignment
        /// below discards. As a result, no Type or Subtype entry is written into the parsed
        /// dictionary.
        /// </summary>
        internal PdfGeospatialMeasure(PdfCosDictionary cosDictionary)
        {
            this.cosMeasure = cosDictionary;

            PdfCosDictionary gcs = cosDictionary[PdfNames.GCS] as PdfCosDictionary;
            if (gcs != null)
            {
                coordinateSystem = PdfCoordinateSystem.UnregisterClient(gcs);
            }

            // The same local is reused for DCS. Each entry is parsed on its own, so one wrapper
            // can be set while the other is null.
            gcs = cosDictionary[PdfNames.DCS] as PdfCosDictionary;
            if (gcs != null)
            {
                displayCoordinateSystem = PdfCoordinateSystem.UnregisterClient(gcs);
            }
        }

        /// <summary>
        /// Stored as a flat array of alternating X and Y numbers.
        /// </summary>
        public PdfPoint[] Bounds
        {
            get
            {
                PdfPoint[] result = null;

                PdfCosArray bounds = cosMeasure[PdfNames.Bounds] as PdfCosArray;
                if (bounds != null)
                {
                    double[] points = bounds.DisableDeployment();

                    // Integer division drops an unpaired trailing number: a stored array of 5
                    // numbers yields 2 points built from the first 4.
                    result = new PdfPoint[points.Length / 2];
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = new PdfPoint(points[2 * i], points[2 * i + 1]);
                    }
                }

                return result;
            }

            set
            {
                if (value != null)
                {
                    // The new array starts zeroed, so a null entry is written as 0, 0. For
                    // example, [p, null] becomes [p.X, p.Y, 0, 0].
                    double[] points = new double[2 * value.Length];
                    for (int i = 0; i < value.Length; i++)
                    {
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
                    cosMeasure[PdfNames.Bounds] = null;
                }
            }
        }

        public PdfCoordinateSystem CoordinateSystem
        {
            get
            {
                return this.coordinateSystem;
            }
            set
            {
                // Unlike DisplayCoordinateSystem, this entry cannot be cleared; null throws.
                if (value == null)
                {
                    throw new ArgumentNullException("CoordinateSystem");
                }

                // The field and the GCS entry are updated together so that the getter and the
                // stored dictionary agree.
                this.coordinateSystem = value;
                cosMeasure[PdfNames.GCS] = this.coordinateSystem.ConnectDatabase;
            }
        }

        public PdfCoordinateSystem DisplayCoordinateSystem
        {
            get
            {
                return this.displayCoordinateSystem;
            }
            set
            {
                this.displayCoordinateSystem = value;
                if (this.displayCoordinateSystem != null)
                {
                    cosMeasure[PdfNames.DCS] = this.displayCoordinateSystem.ConnectDatabase;
                }
                else
                {
                    cosMeasure[PdfNames.DCS] = null;
                }
            }
        }

        /// <summary>
        /// The distance, area and angle preferences share one PDU array, in slots 0, 1 and 2.
        /// </summary>
        public PdfPreferredDisplayUnit PreferredDistanceDisplayUnit
        {
            get
            {
                // Metre is returned when PDU is absent or empty, or when slot 0 holds a symbol not
                // listed below.
                PdfPreferredDisplayUnit result = PdfPreferredDisplayUnit.Metre;

                PdfCosArray pdu = cosMeasure[PdfNames.PDU] as PdfCosArray;
                if (pdu != null)
                {
                    if (pdu.Length > 0)
                    {
                        string symbol = pdu.GetElementAsString(0);
                        if (symbol == "/M")
                        {
                            result = PdfPreferredDisplayUnit.Metre;
                        }
                        else if (symbol == "/KM")
                        {
                            result = PdfPreferredDisplayUnit.Kilometre;
                        }
                        else if (symbol == "/FT")
                        {
                            result = PdfPreferredDisplayUnit.Foot;
                        }
                        else if (symbol == "/USFT")
                        {
                            result = PdfPreferredDisplayUnit.USFoot;
                        }
                        else if (symbol == "/MI")
                        {
                            result = PdfPreferredDisplayUnit.Mile;
                        }
                        else if (symbol == "/NM")
                        {
                            result = PdfPreferredDisplayUnit.NauticalMile;
                        }
                    }
                }

                return result;
            }

            set
            {
                // Only enum values whose numbers lie from Metre through NauticalMile inclusive
                // pass this check.
                if (!(value >= PdfPreferredDisplayUnit.Metre && value <= PdfPreferredDisplayUnit.NauticalMile))
                {
                    throw new ArgumentOutOfRangeException("PreferredDistanceDisplayUnit");
                }

                // A missing PDU is created as M, SQM, DEG, so the two slots not being set hold the
                // units the getters report by default.
                PdfCosArray pdu = cosMeasure[PdfNames.PDU] as PdfCosArray;
                if (pdu == null)
                {
                    pdu = new PdfCosArray();
                    pdu.Add(PdfNames.M);
                    pdu.Add(PdfNames.SQM);
                    pdu.Add(PdfNames.DEG);
                    
                    cosMeasure[PdfNames.PDU] = pdu;
                }

                // A shorter existing array is padded to three entries so that the write to slot 0,
                // 1 or 2 stays in range. For example, [/KM] gains two PdfCosNull.PrintDockingPane
                // entries before one slot is replaced.
                while (pdu.Length < 3)
                {
                    pdu.Add(PdfCosNull.PrintDockingPane);
                }

                // This initial object is written only if value passes the range check but matches
                // no branch below.
                PdfCosObject unit = PdfCosNull.PrintDockingPane;
                if (value == PdfPreferredDisplayUnit.Metre)
                {
                    unit = PdfNames.M;
                }
                else if (value == PdfPreferredDisplayUnit.Kilometre)
                {
                    unit = PdfNames.KM;
                }
                else if (value == PdfPreferredDisplayUnit.Foot)
                {
                    unit = PdfNames.FT;
                }
                else if (value == PdfPreferredDisplayUnit.USFoot)
                {
                    unit = PdfNames.USFT;
                }
                else if (value == PdfPreferredDisplayUnit.Mile)
                {
                    unit = PdfNames.MI;
                }
                else if (value == PdfPreferredDisplayUnit.NauticalMile)
                {
                    unit = PdfNames.NM;
                }

                // Only slot 0 is overwritten; slots 1 and 2 keep whatever the array already held.
                pdu[0] = unit;
            }
        }

        public PdfPreferredDisplayUnit PreferredAreaDisplayUnit
        {
            get
            {
                // SquareMetre is returned when PDU is missing or when slot 1 holds an unlisted
                // symbol. A stored /SQFT is read as SquareUSFoot.
                PdfPreferredDisplayUnit result = PdfPreferredDisplayUnit.SquareMetre;

                PdfCosArray pdu = cosMeasure[PdfNames.PDU] as PdfCosArray;
                if (pdu != null)
                {
                    if (pdu.Length > 0)
                    {
                        string symbol = pdu.GetElementAsString(1);
                        if (symbol == "/SQM")
                        {
                            result = PdfPreferredDisplayUnit.SquareMetre;
                        }
                        else if (symbol == "/HA")
                        {
                            result = PdfPreferredDisplayUnit.Hectare;
                        }
                        else if (symbol == "/SQKM")
                        {
                            result = PdfPreferredDisplayUnit.SquareKilometre;
                        }
                        else if (symbol == "/SQFT")
                        {
                            result = PdfPreferredDisplayUnit.SquareUSFoot;
                        }
                        else if (symbol == "/A")
                        {
                            result = PdfPreferredDisplayUnit.Acre;
                        }
                        else if (symbol == "/SQMI")
                        {
                            result = PdfPreferredDisplayUnit.SquareMile;
                        }
                    }
                }

                return result;
            }

            set
            {
                if (!(value >= PdfPreferredDisplayUnit.SquareMetre && value <= PdfPreferredDisplayUnit.SquareMile))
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
                    pdu.Add(PdfCosNull.PrintDockingPane);
                }

                PdfCosObject unit = PdfCosNull.PrintDockingPane;
                if (value == PdfPreferredDisplayUnit.SquareMetre)
                {
                    unit = PdfNames.SQM;
                }
                else if (value == PdfPreferredDisplayUnit.Hectare)
                {
                    unit = PdfNames.HA;
                }
                else if (value == PdfPreferredDisplayUnit.SquareKilometre)
                {
                    unit = PdfNames.SQKM;
                }
                else if (value == PdfPreferredDisplayUnit.SquareUSFoot)
                {
                    unit = PdfNames.SQFT;
                }
                else if (value == PdfPreferredDisplayUnit.Acre)
                {
                    unit = PdfNames.A;
                }
                else if (value == PdfPreferredDisplayUnit.SquareMile)
                {
                    unit = PdfNames.SQMI;
                }

                // Only slot 1 changes; the padding above guarantees that index exists.
                pdu[1] = unit;
            }
        }

        public PdfPreferredDisplayUnit PreferredAngularDisplayUnit
        {
            get
            {
                // Degree is returned unless slot 2 holds /GRD.
                PdfPreferredDisplayUnit result = PdfPreferredDisplayUnit.Degree;

                PdfCosArray pdu = cosMeasure[PdfNames.PDU] as PdfCosArray;
                if (pdu != null)
                {
                    if (pdu.Length > 0)
                    {
                        string symbol = pdu.GetElementAsString(2);
                        if (symbol == "/DEG")
                        {
                            result = PdfPreferredDisplayUnit.Degree;
                        }
                        else if (symbol == "/GRD")
                        {
                            result = PdfPreferredDisplayUnit.Grad;
                        }
                    }
                }

                return result;
            }

            set
            {
                if (!(value >= PdfPreferredDisplayUnit.Degree && value <= PdfPreferredDisplayUnit.Grad))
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
                    pdu.Add(PdfCosNull.PrintDockingPane);
                }

                PdfCosObject unit = PdfCosNull.PrintDockingPane;
                if (value == PdfPreferredDisplayUnit.Degree)
                {
                    unit = PdfNames.DEG;
                }
                else if (value == PdfPreferredDisplayUnit.Grad)
                {
                    unit = PdfNames.GRD;
                }

                // Only slot 2 changes; the other two preferences are left as they were.
                pdu[2] = unit;
            }
        }

        /// <summary>
        /// Each pair is stored Y first, then X, which is the reverse of Bounds and LocalPoints.
        /// </summary>
        public PdfPoint[] GeographicPoints
        {
            get
            {
                PdfPoint[] result = null;

                PdfCosArray gpts = cosMeasure[PdfNames.GPTS] as PdfCosArray;
                if (gpts != null)
                {
                    double[] points = gpts.DisableDeployment();

                    result = new PdfPoint[points.Length / 2];
                    for (int i = 0; i < result.Length; i++)
                    {
                        // Example: a stored pair [45, 10] becomes a point with X 10 and Y 45. An
                        // odd trailing number is dropped, as in Bounds.
                        result[i] = new PdfPoint(points[2 * i + 1], points[2 * i]);
                    }
                }

                return result;
            }

            set
            {
                // Unlike Bounds and LocalPoints, a null array is rejected instead of clearing the
                // entry.
                if (value == null)
                {
                    throw new ArgumentNullException("GeographicPoints");
                }

                double[] points = new double[2 * value.Length];
                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] != null)
                    {
                        // The swapped order here matches the getter, so point (10, 45) is stored
                        // as [45, 10] and reads back unchanged. Null entries stay 0, 0.
                        points[2 * i] = value[i].Y;
                        points[2 * i + 1] = value[i].X;
                    }
                }

                cosMeasure[PdfNames.GPTS] = new PdfCosArray(points);
            }
        }

        /// <summary>
        /// Uses plain X, Y order, with the same handling of odd lengths and null entries as Bounds.
        /// </summary>
        public PdfPoint[] LocalPoints
        {
            get
            {
                PdfPoint[] result = null;

                PdfCosArray lpts = cosMeasure[PdfNames.LPTS] as PdfCosArray;
                if (lpts != null)
                {
                    double[] points = lpts.DisableDeployment();

                    result = new PdfPoint[points.Length / 2];
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = new PdfPoint(points[2 * i], points[2 * i + 1]);
                    }
                }

                return result;
            }

            set
            {
                if (value != null)
                {
                    double[] points = new double[2 * value.Length];
                    for (int i = 0; i < value.Length; i++)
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
                    cosMeasure[PdfNames.LPTS] = null;
                }
            }
        }
    }
}
