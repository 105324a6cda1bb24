using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
    /// <summary>
    ///     Represents the geospatial measure to be used for map measurement.
    ///     Measure dictionaries include information about how quantities represented in user space translate to real
    ///     dimensions in the world.
    /// </summary>
    public class PdfGeospatialMeasure : PdfMeasure
    {
        #region Private Fields
        /// <summary>
        /// This mirrors the GCS entry of cosMeasure. The CoordinateSystem setter keeps both in
        /// step.
        /// </summary>
        private PdfCoordinateSystem coordinateSystem;
        private PdfCoordinateSystem displayCoordinateSystem;
        #endregion

        #region Constructor(s)

        /// <summary>
        ///     Initializes a new instance of the <see cref="PdfGeospatialMeasure" /> class.
        /// </summary>
        public PdfGeospatialMeasure()
        {
            cosMeasure[PdfNames.Subtype] = PdfNames.GEO;
        }

        /// <summary>
        /// The base constructor first creates a new dictionary, which is replaced here. The Subtype
        /// entry of the loaded dictionary is kept unchanged.
        /// </summary>
        internal PdfGeospatialMeasure(PdfCosDictionary dictionary)
        {
            //used when loading from existing document
            cosMeasure = dictionary;

            // When the GCS or DCS entry is missing, not a dictionary, or has an unknown Type, the
            // matching field stays null.
            var cosDictionary = dictionary[PdfNames.GCS] as PdfCosDictionary;

            if (cosDictionary != null)
                coordinateSystem = PdfCoordinateSystem.NavigateProcess(cosDictionary);

            cosDictionary = dictionary[PdfNames.DCS] as PdfCosDictionary;

            if (cosDictionary != null)
                displayCoordinateSystem = PdfCoordinateSystem.NavigateProcess(cosDictionary);
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets an array of 8 numbers giving the geospatial bounds of the map as a geospatial polygon.
        /// </summary>
        /// <value>An array of 8 numbers giving the geospatial bounds of the map as a geospatial polygon.</value>
        public PdfPoint[] Bounds
        {
            get
            {
                PdfPoint[] result = null;

                var cosArray = cosMeasure[PdfNames.Bounds] as PdfCosArray;

                if (cosArray != null)
                {
                    var decimalValues = cosArray.PublishToolbox();

                    // Values are paired as (X, Y). An odd count drops the last value; for example,
                    // 9 numbers give 4 points.
                    result = new PdfPoint[decimalValues.Length/2];

                    for (var i = 0; i < result.Length; i++)
                        result[i] = new PdfPoint(decimalValues[2*i], decimalValues[2*i + 1]);
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    var array = new double[2*value.Length];

                    // Null points are written as (0, 0), because the array starts zero-filled.
                    for (var i = 0; i < value.Length; i++)
                        if (value[i] != null)
                        {
                            array[2*i] = value[i].X;
                            array[2*i + 1] = value[i].Y;
                        }

                    cosMeasure[PdfNames.Bounds] = new PdfCosArray(array);
                }
                else
                {
                    // Assigning null stores a null entry for Bounds, so the getter then returns
                    // null.
                    cosMeasure[PdfNames.Bounds] = null;
                }
            }
        }

        /// <summary>
        ///     Gets or sets <see cref="PdfCoordinateSystem" /> for GPTS.
        ///     Shall be required if GPTS is present.
        ///     Default is <b>EPSG 4326 WGS 84 World Geodetic System 1984, used in GPS; Unit:Degree</b>
        /// </summary>
        /// <value>An <see cref="PdfCoordinateSystem" /> for GPTS.</value>
        public PdfCoordinateSystem CoordinateSystem
        {
            get { return coordinateSystem; }
            set
            {
                // Null is rejected, so once set, the GCS entry cannot be cleared through this
                // property.
                if (value == null)
                    throw new ArgumentNullException(nameof(value));

                coordinateSystem = value;
                // The coordinate system's own dictionary is stored here, so later edits to that
                // object show up in this measure.
                cosMeasure[PdfNames.GCS] = coordinateSystem.BatchBuildLine;
            }
        }

        /// <summary>
        ///     Gets or sets optional DCS coordinate system for geospatial data on map.
        ///     When absent, viewers may assume that display is being done against some
        ///     view of the Earth.
        ///     Default value: absent.
        /// </summary>
        /// <value>An optional <see cref="PdfCoordinateSystem"/> for geospatial data on map.</value>
        public PdfCoordinateSystem DisplayCoordinateSystem
        {
            get { return displayCoordinateSystem; }
            set
            {
                displayCoordinateSystem = value;

                if (displayCoordinateSystem != null)
                    cosMeasure[PdfNames.DCS] = displayCoordinateSystem.BatchBuildLine;
                else
                    cosMeasure[PdfNames.DCS] = null;
            }
        }

        /// <summary>
        ///     Gets or sets units of preferred distance measurement unit.
        ///     Must be one of the following:
        ///     Metre, Kilometre, Foot, USFoot, Mile, NauticalMile.
        ///     Default is Metre.
        /// </summary>
        /// <value>An units of preferred distance measurement unit.</value>
        public PdfPreferredDisplayUnit PreferredDistanceDisplayUnit
        {
            get
            {
                // This returns Metre when PDU is absent or empty, or when the first entry is not
                // one of the listed codes.
                var result = PdfPreferredDisplayUnit.Metre;

                var cosArray = cosMeasure[PdfNames.PDU] as PdfCosArray;

                if (cosArray != null)
                    if (cosArray.Length > 0)
                    {
                        var text = cosArray.GetElementAsString(0);

                        if (text == "M")
                            result = PdfPreferredDisplayUnit.Metre;
                        else if (text == "KM")
                            result = PdfPreferredDisplayUnit.Kilometre;
                        else if (text == "FT")
                            result = PdfPreferredDisplayUnit.Foot;
                        else if (text == "USFT")
                            result = PdfPreferredDisplayUnit.USFoot;
                        else if (text == "MI")
                            result = PdfPreferredDisplayUnit.Mile;
                        else if (text == "NM")
                            result = PdfPreferredDisplayUnit.NauticalMile;
                    }

                return result;
            }
            set
            {
                // This range check assumes the distance members are declared in order from Metre
                // to NauticalMile in the enum.
                if (value < PdfPreferredDisplayUnit.Metre || value > PdfPreferredDisplayUnit.NauticalMile)
                    throw new ArgumentOutOfRangeException(nameof(value));

                var cosArray = cosMeasure[PdfNames.PDU] as PdfCosArray;

                // A new PDU array starts with the defaults M, SQM and DEG. Setting one unit
                // therefore still leaves valid entries for the other two.
                if (cosArray == null)
                {
                    cosArray = new PdfCosArray();

                    cosArray.Add(PdfNames.M);
                    cosArray.Add(PdfNames.SQM);
                    cosArray.Add(PdfNames.DEG);

                    cosMeasure[PdfNames.PDU] = cosArray;
                }

                // A loaded PDU array may be shorter than three entries. It is padded so that
                // indices 0 to 2 can be assigned.
                while (cosArray.Length < 3)
                    cosArray.Add(PdfCosNull.DisposeActivator);

                PdfCosObject unitName = PdfCosNull.DisposeActivator;

                if (value == PdfPreferredDisplayUnit.Metre)
                    unitName = PdfNames.M;
                else if (value == PdfPreferredDisplayUnit.Kilometre)
                    unitName = PdfNames.KM;
                else if (value == PdfPreferredDisplayUnit.Foot)
                    unitName = PdfNames.FT;
                else if (value == PdfPreferredDisplayUnit.USFoot)
                    unitName = PdfNames.USFT;
                else if (value == PdfPreferredDisplayUnit.Mile)
                    unitName = PdfNames.MI;
                else if (value == PdfPreferredDisplayUnit.NauticalMile)
                    unitName = PdfNames.NM;

                // Index 0 holds distance, 1 holds area and 2 holds angle. Only this slot changes;
                // the other two keep their values.
                cosArray[0] = unitName;
            }
        }

        /// <summary>
        ///     Gets or sets units of preferred area measurement.
        ///     Must be one of the following:
        ///     SquareMetre, Hectare, SquareKilometre, SquareUSFoot, Acre, SquareMile.
        ///     Default is SquareMetre.
        /// </summary>
        /// <value>The units of preferred area measurement.</value>
        public PdfPreferredDisplayUnit PreferredAreaDisplayUnit
        {
            get
            {
                var result = PdfPreferredDisplayUnit.SquareMetre;

                var cosArray = cosMeasure[PdfNames.PDU] as PdfCosArray;

                // The guard tests only Length > 0, yet index 1 is read. This relies on
                // GetElementAsString handling a PDU array with a single entry.
                if (cosArray != null)
                    if (cosArray.Length > 0)
                    {
                        // This returns SquareMetre when the second entry is not one of the listed
                        // codes.
                        var text = cosArray.GetElementAsString(1);

                        if (text == "SQM")
                            result = PdfPreferredDisplayUnit.SquareMetre;
                        else if (text == "HA")
                            result = PdfPreferredDisplayUnit.Hectare;
                        else if (text == "SQKM")
                            result = PdfPreferredDisplayUnit.SquareKilometre;
                        else if (text == "SQFT")
                            result = PdfPreferredDisplayUnit.SquareUSFoot;
                        else if (text == "A")
                            result = PdfPreferredDisplayUnit.Acre;
                        else if (text == "SQMI")
                            result = PdfPreferredDisplayUnit.SquareMile;
                    }

                return result;
            }
            set
            {
                // This assumes the area members sit contiguously from SquareMetre to SquareMile in
                // the enum.
                if (value < PdfPreferredDisplayUnit.SquareMetre || value > PdfPreferredDisplayUnit.SquareMile)
                    throw new ArgumentOutOfRangeException(nameof(value));

                var cosArray = cosMeasure[PdfNames.PDU] as PdfCosArray;

                if (cosArray == null)
                {
                    cosArray = new PdfCosArray();

                    cosArray.Add(PdfNames.M);
                    cosArray.Add(PdfNames.SQM);
                    cosArray.Add(PdfNames.DEG);

                    cosMeasure[PdfNames.PDU] = cosArray;
                }

                while (cosArray.Length < 3)
                    cosArray.Add(PdfCosNull.DisposeActivator);

                PdfCosObject unitName = PdfCosNull.DisposeActivator;
                if (value == PdfPreferredDisplayUnit.SquareMetre)
                    unitName = PdfNames.SQM;
                else if (value == PdfPreferredDisplayUnit.Hectare)
                    unitName = PdfNames.HA;
                else if (value == PdfPreferredDisplayUnit.SquareKilometre)
                    unitName = PdfNames.SQKM;
                else if (value == PdfPreferredDisplayUnit.SquareUSFoot)
                    unitName = PdfNames.SQFT;
                else if (value == PdfPreferredDisplayUnit.Acre)
                    unitName = PdfNames.A;
                else if (value == PdfPreferredDisplayUnit.SquareMile) unitName = PdfNames.SQMI;

                // Only the area slot, index 1, is replaced.
                cosArray[1] = unitName;
            }
        }

        /// <summary>
        ///     Gets or sets units of preferred angular measurement.
        ///     Must be one of the following:
        ///     Degree, Grad.
        ///     Default is Degree.
        /// </summary>
        /// <value>The units of preferred angular measurement.</value>
        public PdfPreferredDisplayUnit PreferredAngularDisplayUnit
        {
            get
            {
                var result = PdfPreferredDisplayUnit.Degree;

                var cosArray = cosMeasure[PdfNames.PDU] as PdfCosArray;

                if (cosArray != null)
                    if (cosArray.Length > 0)
                    {
                        // Index 2 is read under the same Length > 0 guard as the area getter. Any
                        // unrecognised code falls back to Degree.
                        var text = cosArray.GetElementAsString(2);

                        if (text == "DEG")
                            result = PdfPreferredDisplayUnit.Degree;
                        else if (text == "GRD") result = PdfPreferredDisplayUnit.Grad;
                    }

                return result;
            }
            set
            {
                // This assumes Degree and Grad are adjacent in the enum, in that order.
                if (value < PdfPreferredDisplayUnit.Degree || value > PdfPreferredDisplayUnit.Grad)
                    throw new ArgumentOutOfRangeException(nameof(value));

                var cosArray = cosMeasure[PdfNames.PDU] as PdfCosArray;

                if (cosArray == null)
                {
                    cosArray = new PdfCosArray();

                    cosArray.Add(PdfNames.M);
                    cosArray.Add(PdfNames.SQM);
                    cosArray.Add(PdfNames.DEG);

                    cosMeasure[PdfNames.PDU] = cosArray;
                }

                while (cosArray.Length < 3)
                    cosArray.Add(PdfCosNull.DisposeActivator);

                PdfCosObject unitName = PdfCosNull.DisposeActivator;
                if (value == PdfPreferredDisplayUnit.Degree)
                    unitName = PdfNames.DEG;
                else if (value == PdfPreferredDisplayUnit.Grad) unitName = PdfNames.GRD;

                // Only the angle slot, index 2, is replaced.
                cosArray[2] = unitName;
            }
        }

        /// <summary>
        ///     Gets or sets a set of points defining geospatial range of coverage of the map (per PointType-table).
        ///     Default is projection range.
        /// </summary>
        /// <value>The set of points defining geospatial range of coverage of the map (per PointType-table).</value>
        public PdfPoint[] GeographicPoints
        {
            get
            {
                PdfPoint[] result = null;

                var cosArray = cosMeasure[PdfNames.GPTS] as PdfCosArray;

                if (cosArray != null)
                {
                    var decimalValues = cosArray.PublishToolbox();

                    // GPTS stores each point as latitude then longitude. The getter therefore
                    // builds each point as (second value, first value). For example, [10, 20]
                    // reads as X = 20, Y = 10.
                    result = new PdfPoint[decimalValues.Length/2];

                    for (var i = 0; i < result.Length; i++)
                        result[i] = new PdfPoint(decimalValues[2*i + 1], decimalValues[2*i]);
                }

                return result;
            }
            set
            {
                // Null is rejected, unlike Bounds and LocalPoints, so the GPTS entry cannot be
                // cleared through this property.
                if (value == null) throw new ArgumentNullException(nameof(value));

                var array = new double[2*value.Length];

                for (var i = 0; i < value.Length; i++)
                    if (value[i] != null)
                    {
                        // Y is written first and X second, the mirror of the getter, so a round
                        // trip keeps X and Y.
                        array[2*i] = value[i].Y;
                        array[2*i + 1] = value[i].X;
                    }

                cosMeasure[PdfNames.GPTS] = new PdfCosArray(array);
            }
        }

        /// <summary>
        ///     Gets or sets a set of points defining geospatial range of coverage of the map (per LPTS-table).
        ///     Default is measure range.
        /// </summary>
        /// <value>The set of points defining geospatial range of coverage of the map (per LPTS-table).</value>
        public PdfPoint[] LocalPoints
        {
            get
            {
                PdfPoint[] result = null;

                var cosArray = cosMeasure[PdfNames.LPTS] as PdfCosArray;

                if (cosArray != null)
                {
                    var decimalValues = cosArray.PublishToolbox();

                    // LPTS is stored in (X, Y) order, unlike GPTS. An odd count drops the final
                    // value.
                    result = new PdfPoint[decimalValues.Length/2];

                    for (var i = 0; i < result.Length; i++)
                        result[i] = new PdfPoint(decimalValues[2*i], decimalValues[2*i + 1]);
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    var array = new double[2*value.Length];

                    for (var i = 0; i < value.Length; i++)
                        if (value[i] != null)
                        {
                            // Null points are written as (0, 0).
                            array[2*i] = value[i].X;
                            array[2*i + 1] = value[i].Y;
                        }

                    cosMeasure[PdfNames.LPTS] = new PdfCosArray(array);
                }
                else
                {
                    cosMeasure[PdfNames.LPTS] = null;
                }
            }
        }

        #endregion
    }
}
