/*
 * Models a geospatial measure on top of PdfMeasure, whose cosMeasure dictionary holds all
 * persisted state. GCS and DCS sub-dictionaries are turned into coordinate-system objects once, at
 * construction, and the setters afterwards update both those cached objects and the dictionary
 * entries. Point arrays are stored flat as number pairs and rebuilt into PdfPoint arrays on every
 * read. The three preferred units share one three-slot PDU array, which each unit setter creates
 * or pads before writing its own slot.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Spatial
{
    public class PdfGeospatialMeasure : PdfMeasure
    {
        /// <summary>
        /// The getters return these cached wrappers rather than reparsing, so GCS or DCS entries
        /// changed directly in the dictionary after construction are not reflected here.
        /// </summary>
        private PdfCoordinateSystem coordinateSystem;
        private PdfCoordinateSystem displayCoordinateSystem;

        /// <summary>
        /// The base constructor has already created the dictionary and set its Type, so only the
        /// Subtype is added.
        /// </summary>
        public PdfGeospatialMeasure() {
            cosMeasure[PdfNames.Subtype] = PdfNames.GEO;
        }

        /// <summary>
        /// Replaces the base dictionary with the parsed one, which keeps its own Type and Subtype.
        /// A GCS or DCS entry that is not a dictionary leaves the field null, and so does one whose
        /// Type the factory does not recognise.
        /// </summary>
        internal PdfGeospatialMeasure(PdfCosDictionary dictionary) {
            cosMeasure = dictionary;

            PdfCosDictionary directory = dictionary[PdfNames.GCS] as PdfCosDictionary;
            if (directory != null) {
                coordinateSystem = PdfCoordinateSystem.CloneDirectory(directory);
            }

            directory = dictionary[PdfNames.DCS] as PdfCosDictionary;

            if (directory != null) {
                displayCoordinateSystem = PdfCoordinateSystem.CloneDirectory(directory);
            }
        }

        /// <summary>
        /// Returns null when no Bounds array exists. Otherwise values are taken as X,Y pairs, and
        /// integer division drops a trailing odd value: 5 numbers give 2 points, and the fifth is
        /// ignored.
        /// </summary>
        public PdfPoint[] Bounds {
            get {
                PdfPoint[] points = null;
                PdfCosArray array = cosMeasure[PdfNames.Bounds] as PdfCosArray;

                if (array != null)
                {
                    double[] values = array.UnregisterSymbol();
                    points = new PdfPoint[values.Length / 2];
                    for (int i = 0; i < points.Length; i++)
                    {
                        points[i] = new PdfPoint(values[2 * i], values[2 * i + 1]);
                    }
                }

                return points;
            }
            // Each point becomes two consecutive numbers. A null element keeps the zeros the new
            // array starts with, so it is written as (0, 0).
            set {
                if (value != null) {
                    double[] values = new double[2 * value.Length];
                    for (int i = 0; i < value.Length; i++) {
                        if (value[i] != null) {
                            values[2 * i] = value[i].X;
                            values[2 * i + 1] = value[i].Y;
                        }
                    }

                    // A new array object replaces the entry on each set, so an array read earlier
                    // is not updated.
                    cosMeasure[PdfNames.Bounds] = new PdfCosArray(values);
                }
                else cosMeasure[PdfNames.Bounds] = null;
            }
        }

        /// <summary>
        /// The getter can return null for a parsed measure without a usable GCS, but the setter
        /// refuses null.
        /// </summary>
        public PdfCoordinateSystem CoordinateSystem {
            get { return coordinateSystem; }
            set {
                if (value == null) throw new ArgumentNullException(ClientSettings.CloneDirectory(23706));
                coordinateSystem = value;
                // Stores the coordinate system's own dictionary reference, so later EPSG or
                // WellKnownText changes appear in this measure's GCS entry.
                cosMeasure[PdfNames.GCS] = coordinateSystem.BatchBuildTeltanex;
            }
        }

        public PdfCoordinateSystem DisplayCoordinateSystem {
            get { return displayCoordinateSystem; }
            set {
                // Unlike CoordinateSystem, null is allowed here and clears the DCS entry by
                // assigning null.
                displayCoordinateSystem = value;
                if (displayCoordinateSystem != null) cosMeasure[PdfNames.DCS] = displayCoordinateSystem.BatchBuildTeltanex;
                else cosMeasure[PdfNames.DCS] = null;
            }
        }

        public PdfPreferredDisplayUnit PreferredDistanceDisplayUnit {
            get {
                // Metre is returned when PDU is missing, is empty, or has a first element that
                // matches none of the looked-up strings.
                PdfPreferredDisplayUnit displayUnit = PdfPreferredDisplayUnit.Metre;
                PdfCosArray array = cosMeasure[PdfNames.PDU] as PdfCosArray;
                if (array != null) {
                    if (array.Length > 0) {
                        string element = array.GetElementAsString(0);
                        if (element == ClientSettings.CloneDirectory(23739)) displayUnit = PdfPreferredDisplayUnit.Metre;
                        else if (element == ClientSettings.CloneDirectory(23744)) displayUnit = PdfPreferredDisplayUnit.Kilometre;
                        else if (element == ClientSettings.CloneDirectory(23751)) displayUnit = PdfPreferredDisplayUnit.Foot;
                        else if (element == ClientSettings.CloneDirectory(23758)) displayUnit = PdfPreferredDisplayUnit.USFoot;
                        else if (element == ClientSettings.CloneDirectory(23769)) displayUnit = PdfPreferredDisplayUnit.Mile;
                        else if (element == ClientSettings.CloneDirectory(23776)) displayUnit = PdfPreferredDisplayUnit.NauticalMile;
                    }
                }

                return displayUnit;
            }
            set {
                // Only values numerically from Metre to NauticalMile inclusive pass; anything
                // outside that range throws before the array is touched.
                if (value < PdfPreferredDisplayUnit.Metre || value > PdfPreferredDisplayUnit.NauticalMile) {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(23783));
                }

                PdfCosArray array = cosMeasure[PdfNames.PDU] as PdfCosArray;
                // A missing PDU array is created with a default in each of its three slots, so
                // setting one unit leaves the other two defined.
                if (array == null)
                {
                    array = new PdfCosArray();
                    array.Add(PdfNames.M);
                    array.Add(PdfNames.SQM);
                    array.Add(PdfNames.DEG);
                    cosMeasure[PdfNames.PDU] = array;
                }

                // A shorter parsed array is padded with null objects so that the index assignment
                // below is in range. For example, a one-element array becomes three elements, with
                // slots 1 and 2 null.
                while (array.Length < 3) {
                    array.Add(PdfCosNull.CleanAssembly);
                }

                // Starts as the null object and is replaced by whichever branch matches value.
                PdfCosObject cosObject = PdfCosNull.CleanAssembly;

                if (value == PdfPreferredDisplayUnit.Metre) cosObject = PdfNames.M;
                else if (value == PdfPreferredDisplayUnit.Kilometre) cosObject = PdfNames.KM;
                else if (value == PdfPreferredDisplayUnit.Foot) cosObject = PdfNames.FT;
                else if (value == PdfPreferredDisplayUnit.USFoot) cosObject = PdfNames.USFT;
                else if (value == PdfPreferredDisplayUnit.Mile) cosObject = PdfNames.MI;
                else if (value == PdfPreferredDisplayUnit.NauticalMile) cosObject = PdfNames.NM;

                // Only slot 0 changes; the area and angular slots keep what they held.
                array[0] = cosObject;
            }
        }

        public PdfPreferredDisplayUnit PreferredAreaDisplayUnit {
            get {
                // Reads slot 1 and falls back to SquareMetre, in the same way the distance getter
                // falls back to Metre.
                PdfPreferredDisplayUnit displayUnit = PdfPreferredDisplayUnit.SquareMetre;
                PdfCosArray array = cosMeasure[PdfNames.PDU] as PdfCosArray;
                if (array != null) {
                    if (array.Length > 0) {
                        string element = array.GetElementAsString(1);
                        if (element == ClientSettings.CloneDirectory(23840)) displayUnit = PdfPreferredDisplayUnit.SquareMetre;
                        else if (element == ClientSettings.CloneDirectory(23849)) displayUnit = PdfPreferredDisplayUnit.Hectare;
                        else if (element == ClientSettings.CloneDirectory(23856)) displayUnit = PdfPreferredDisplayUnit.SquareKilometre;
                        else if (element == ClientSettings.CloneDirectory(23867)) displayUnit = PdfPreferredDisplayUnit.SquareUSFoot;
                        else if (element == ClientSettings.CloneDirectory(13138)) displayUnit = PdfPreferredDisplayUnit.Acre;
                        else if (element == ClientSettings.CloneDirectory(23878)) displayUnit = PdfPreferredDisplayUnit.SquareMile;
                    }
                }

                return displayUnit;
            }
            set {
                // Accepts only values from SquareMetre to SquareMile; the create-and-pad steps
                // below mirror the distance setter.
                if (value < PdfPreferredDisplayUnit.SquareMetre || value > PdfPreferredDisplayUnit.SquareMile) {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(23889));
                }

                PdfCosArray array = cosMeasure[PdfNames.PDU] as PdfCosArray;
                if (array == null)
                {
                    array = new PdfCosArray();
                    array.Add(PdfNames.M);
                    array.Add(PdfNames.SQM);
                    array.Add(PdfNames.DEG);
                    cosMeasure[PdfNames.PDU] = array;
                }

                while (array.Length < 3) {
                    array.Add(PdfCosNull.CleanAssembly);
                }

                PdfCosObject cosObject = PdfCosNull.CleanAssembly;
                if (value == PdfPreferredDisplayUnit.SquareMetre) cosObject = PdfNames.SQM;
                else if (value == PdfPreferredDisplayUnit.Hectare) cosObject = PdfNames.HA;
                else if (value == PdfPreferredDisplayUnit.SquareKilometre) cosObject = PdfNames.SQKM;
                else if (value == PdfPreferredDisplayUnit.SquareUSFoot) cosObject = PdfNames.SQFT;
                else if (value == PdfPreferredDisplayUnit.Acre) cosObject = PdfNames.A;
                else if (value == PdfPreferredDisplayUnit.SquareMile) cosObject = PdfNames.SQMI;

                // Only the area slot is replaced.
                array[1] = cosObject;
            }
        }

        public PdfPreferredDisplayUnit PreferredAngularDisplayUnit {
            get {
                // Slot 2 holds the angular unit, and Degree is the fallback.
                PdfPreferredDisplayUnit displayUnit = PdfPreferredDisplayUnit.Degree;
                PdfCosArray array = cosMeasure[PdfNames.PDU] as PdfCosArray;
                if (array != null) {
                    if (array.Length > 0) {
                        string element = array.GetElementAsString(2);
                        if (element == ClientSettings.CloneDirectory(23938)) displayUnit = PdfPreferredDisplayUnit.Degree;
                        else if (element == ClientSettings.CloneDirectory(23947)) displayUnit = PdfPreferredDisplayUnit.Grad;
                    }
                }

                return displayUnit;
            }
            set {
                // Accepts only Degree through Grad; the rest mirrors the other unit setters and
                // writes slot 2.
                if (value < PdfPreferredDisplayUnit.Degree || value > PdfPreferredDisplayUnit.Grad) {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(23956));
                }

                PdfCosArray array = cosMeasure[PdfNames.PDU] as PdfCosArray;
                if (array == null)
                {
                    array = new PdfCosArray();
                    array.Add(PdfNames.M);
                    array.Add(PdfNames.SQM);
                    array.Add(PdfNames.DEG);
                    cosMeasure[PdfNames.PDU] = array;
                }

                while (array.Length < 3) {
                    array.Add(PdfCosNull.CleanAssembly);
                }

                PdfCosObject cosObject = PdfCosNull.CleanAssembly;
                if (value == PdfPreferredDisplayUnit.Degree) cosObject = PdfNames.DEG;
                else if (value == PdfPreferredDisplayUnit.Grad) cosObject = PdfNames.GRD;

                array[2] = cosObject;
            }
        }

        public PdfPoint[] GeographicPoints {
            get {
                PdfPoint[] points = null;
                PdfCosArray array = cosMeasure[PdfNames.GPTS] as PdfCosArray;

                if (array != null)
                {
                    double[] values = array.UnregisterSymbol();
                    points = new PdfPoint[values.Length / 2];
                    for (int i = 0; i < points.Length; i++)
                    {
                        // Stored pairs hold Y first, then X, so X is taken from the odd index: a
                        // stored [50, 10] reads back as X = 10, Y = 50.
                        points[i] = new PdfPoint(values[2 * i + 1], values[2 * i]);
                    }
                }

                return points;
            }
            set {
                // Unlike Bounds and LocalPoints, null is rejected instead of clearing the entry.
                if (value == null) {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(24011));
                }

                double[] values = new double[2 * value.Length];
                for (int i = 0; i < value.Length; i++) {
                    if (value[i] != null) {
                        // Writes Y before X, the reverse of Bounds and LocalPoints, so the
                        // getter's swap restores the original point; a null element is stored as
                        // (0, 0).
                        values[2 * i] = value[i].Y;
                        values[2 * i + 1] = value[i].X;
                    }
                }

                cosMeasure[PdfNames.GPTS] = new PdfCosArray(values);
            }
        }

        /// <summary>
        /// Uses the same flat X,Y layout and null handling as Bounds, stored under LPTS; a trailing
        /// odd value is dropped on read.
        /// </summary>
        public PdfPoint[] LocalPoints {
            get {
                PdfPoint[] points = null;
                PdfCosArray array = cosMeasure[PdfNames.LPTS] as PdfCosArray;

                if (array != null)
                {
                    double[] values = array.UnregisterSymbol();
                    points = new PdfPoint[values.Length / 2];
                    for (int i = 0; i < points.Length; i++)
                    {
                        points[i] = new PdfPoint(values[2 * i], values[2 * i + 1]);
                    }
                }

                return points;
            }
            set {
                if (value != null) {
                    double[] values = new double[2 * value.Length];
                    for (int i = 0; i < value.Length; i++) {
                        if (value[i] != null) {
                            values[2 * i] = value[i].X;
                            values[2 * i + 1] = value[i].Y;
                        }
                    }

                    cosMeasure[PdfNames.LPTS] = new PdfCosArray(values);
                }
                else cosMeasure[PdfNames.LPTS] = null;
            }
        }
    }
}
