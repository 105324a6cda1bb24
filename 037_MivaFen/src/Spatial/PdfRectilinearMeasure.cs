/*
 * Wraps a measure dictionary with Subtype RL, whose formats for axes, distance, area, angle and
 * slope are kept as number format collections. Each collection setter stores the collection in a
 * field and puts its COS array under a one-letter key. Later edits to that collection go through
 * its overrides into that same array. Origin and the scale ratio are read straight from
 * cosMeasure.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents rectilinear measure.
    /// </summary>
    public class PdfRectilinearMeasure : PdfMeasure
    {
        /// <summary>
        /// These fields hold only collections assigned through the setters. The dictionary
        /// constructor fills none of them, so their getters return null until a setter runs.
        /// </summary>
        private PdfNumberFormatCollection xFormats;
        private PdfNumberFormatCollection yFormats;
        private PdfNumberFormatCollection distanceFormats;
        private PdfNumberFormatCollection areaFormats;
        private PdfNumberFormatCollection angleFormats;
        private PdfNumberFormatCollection slopeFormats;

        /// <summary>
        /// Creates a new instance of <see cref="PdfRectilinearMeasure"/>
        /// </summary>
        public PdfRectilinearMeasure()
        {
            cosMeasure[PdfNames.Subtype] = PdfNames.RL;
        }

        internal PdfRectilinearMeasure(PdfCosDictionary dictionary)
        {
            cosMeasure = dictionary;
        }

        public string ScaleRatio
        {
            get
            {
                return cosMeasure.DetachIcon("R", null);
            }
            set
            {
                if (value == null)
                    throw new System.ArgumentNullException("value");

                // The ratio is stored as a PDF string under R. A null value is rejected instead of
                // clearing the key.
                cosMeasure[PdfNames.R] = new PdfCosString(value);
            }
        }

        public PdfNumberFormatCollection X
        {
            get
            {
                return xFormats;
            }
            set
            {
                if (value == null)
                    throw new System.ArgumentNullException("value");

                xFormats = value;
                // X, Distance and Area throw on null, while Y, Angle and Slope accept null and
                // write null to their key.
                cosMeasure[PdfNames.X] = xFormats.BatchBuildMethod;
            }
        }

        public PdfNumberFormatCollection Y
        {
            get { return yFormats; }
            set
            {
                yFormats = value;
                // A null value writes null under Y instead of storing a collection's array.
                if (yFormats != null)
                    cosMeasure[PdfNames.Y] = yFormats.BatchBuildMethod;
                else
                    cosMeasure[PdfNames.Y] = null;
            }
        }

        public PdfNumberFormatCollection Distance
        {
            get
            {
                return distanceFormats;
            }
            set
            {
                if (value == null)
                    throw new System.ArgumentNullException("value");

                distanceFormats = value;
                cosMeasure[PdfNames.D] = distanceFormats.BatchBuildMethod;
            }
        }

        public PdfNumberFormatCollection Area
        {
            get
            {
                return areaFormats;
            }
            set
            {
                if (value == null)
                    throw new System.ArgumentNullException("value");

                areaFormats = value;
                cosMeasure[PdfNames.A] = areaFormats.BatchBuildMethod;
            }
        }

        public PdfNumberFormatCollection Angle
        {
            get
            {
                return angleFormats;
            }
            set
            {
                angleFormats = value;
                // The angle formats go under key T. The same null handling as Y applies here.
                if (angleFormats != null)
                    cosMeasure[PdfNames.T] = angleFormats.BatchBuildMethod;
                else
                    cosMeasure[PdfNames.T] = null;
            }
        }

        public PdfNumberFormatCollection Slope
        {
            get { return slopeFormats; }
            set
            {
                slopeFormats = value;
                // The slope formats go under key S, with the same null handling as Y.
                if (slopeFormats != null)
                    cosMeasure[PdfNames.S] = slopeFormats.BatchBuildMethod;
                else
                    cosMeasure[PdfNames.S] = null;
            }
        }

        public PdfPoint Origin
        {
            get
            {
                PdfPoint origin = null;

                var cosPointArray = cosMeasure[PdfNames.O] as PdfCosArray;
                if (cosPointArray != null)
                {
                    var xypair = cosPointArray.CloneView();
                    // Only a two-element O array yields a point. For example, [10 20] gives (10,
                    // 20), while a missing array or any other length returns null.
                    if (xypair.Length == 2)
                    {
                        origin = new PdfPoint(xypair[0], xypair[1]);
                    }
                }
                return origin;
            }
        }

        public double CXY
        {
            get
            {
                return cosMeasure.OrderView("CXY", 0);
            }
            set
            {
                // The value is stored as a PDF number under CXY. The getter reads the same key
                // through OrderView with 0 as its second argument.
                cosMeasure[PdfNames.CXY] = new PdfCosNumber(value);
            }
        }
    }
}
