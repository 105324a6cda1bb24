/*
 * A rectilinear measure built on PdfMeasure's cosMeasure dictionary. Each
 * PdfNumberFormatCollection property caches its collection in a field and stores that collection's
 * own NumberFormatsArray in the dictionary. Later edits to the collection therefore reach the
 * dictionary through the collection's InsertItem, SetItem and RemoveItem overrides. Scalar
 * properties write PdfCosString or PdfCosNumber values under their keys, and Origin reads the O
 * array as a two-value point.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
    public class PdfRectilinearMeasure : PdfMeasure
    {
        /// <summary>
        /// These six fields are set only by the property setters. The wrapping constructor leaves
        /// them null, so the getters return null even when the dictionary already holds X, Y, D, A,
        /// T or S.
        /// </summary>
        private PdfNumberFormatCollection xnumberFormats;
        private PdfNumberFormatCollection ynumberFormats;
        private PdfNumberFormatCollection distanceNumberFormats;
        private PdfNumberFormatCollection areaNumberFormats;
        private PdfNumberFormatCollection angleformats;
        private PdfNumberFormatCollection slopateformats;

        public PdfRectilinearMeasure()
        {
            // A new measure is marked with Subtype RL on the base class's cosMeasure dictionary.
            this.cosMeasure[PdfNames.Subtype] = PdfNames.RL;
        }

        internal PdfRectilinearMeasure(PdfCosDictionary measureDictionary)
        {
            // Adopts the given dictionary as is; its Subtype is not checked and no collections are
            // read from it.
            base.cosMeasure = measureDictionary;
        }

        public string ScaleRatio
        {
            get
            {
                return this.cosMeasure.ClearEditor("R", null);
            }
            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this.cosMeasure[PdfNames.R] = new PdfCosString(value);
            }
        }

        public PdfNumberFormatCollection X
        {
            get
            {
                return this.xnumberFormats;
            }
            set
            {
                // X, Distance and Area reject null. Y, Angle and Slope accept it and set their
                // dictionary entry to null.
                if(value == null)
                {
                    throw new ArgumentNullException("value");
                }
                this.xnumberFormats = value;
                // The dictionary holds the collection's array itself, so a format added to X
                // afterwards also appears under the X key.
                this.cosMeasure[PdfNames.X] = this.xnumberFormats.NumberFormatsArray;
            }
        }

        /// <summary>
        /// Gets or sets coordinate measurement in y direction.
        /// </summary>
        public PdfNumberFormatCollection Y
        {
            get
            {
                return this.ynumberFormats;
            }
            set
            {
                this.ynumberFormats = value;
                // Setting null clears the cached field and sets the Y entry to null in the
                // dictionary.
                if (this.ynumberFormats != null)
                    this.cosMeasure[PdfNames.Y] = this.ynumberFormats.NumberFormatsArray;
                else
                    this.cosMeasure[PdfNames.Y] = null;
            }
        }

        /// <summary>
        /// Gets or sets distance measurement for measuring distances that are neither strictly vertical nor horizontal.
        /// </summary>
        public PdfNumberFormatCollection Distance
        {
            get
            {
                return this.distanceNumberFormats;
            }
            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("value");
                }
                this.distanceNumberFormats = value;
                this.cosMeasure[PdfNames.D] = this.distanceNumberFormats.NumberFormatsArray;
            }
        }

        /// <summary>
        /// Gets or sets area measurement.
        /// </summary>
        public PdfNumberFormatCollection Area
        {
            get
            {
                return this.areaNumberFormats;
            }
            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("value");
                }
                this.areaNumberFormats = value;
                // As with X, the collection's array is shared with the dictionary, here under the
                // A key.
                this.cosMeasure[PdfNames.A] = this.areaNumberFormats.NumberFormatsArray;
            }
        }

        /// <summary>
        /// Gets or sets angle measurement.
        /// </summary>
        public PdfNumberFormatCollection Angle
        {
            get
            {
                return this.angleformats;
            }
            set
            {
                this.angleformats = value;
                if (this.angleformats != null)
                    this.cosMeasure[PdfNames.T] = this.angleformats.NumberFormatsArray;
                else
                    this.cosMeasure[PdfNames.T] = null;
            }
        }

        /// <summary>
        /// Gets or sets slope measurement.
        /// </summary>
        public PdfNumberFormatCollection Slope
        {
            get
            {
                return this.slopateformats;
            }
            set
            {
                this.slopateformats = value;
                // Follows the same pattern as Y and Angle: a null value is passed to the
                // dictionary under S.
                if (this.slopateformats != null)
                    this.cosMeasure[PdfNames.S] = this.slopateformats.NumberFormatsArray;
                else
                    this.cosMeasure[PdfNames.S] = null;
            }
        }

        /// <summary>
        /// Gets measurement origin point.
        /// </summary>
        public PdfPoint Origin
        {
            get
            {
                PdfPoint point = null;
                // Returns null when O is absent, is not an array, or does not yield exactly two
                // values. For example, [10 20] gives the point (10, 20), while [10 20 30] gives
                // null.
                var o = this.cosMeasure[PdfNames.O] as PdfCosArray;

                if(o != null)
                {
                    var values = o.ExtractCommand();
                    if (values.Length == 2)
                    {
                        point = new PdfPoint(values[0], values[1]);
                    }
                }

                return point;
            }
        }

        /// <summary>
        /// Gets or sets the CXY conversion factor of the measure.
        /// </summary>
        public double CXY
        {
            get
            {
                return this.cosMeasure.ToggleStream("CXY", 0);
            }
            set
            {
                // Each set replaces the CXY entry with a new PdfCosNumber.
                this.cosMeasure[PdfNames.CXY] = new PdfCosNumber(value);
            }
        }
    }
}
