using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents Rectilinear subtype of Measure dictionary.
    /// </summary>
    public class PdfRectilinearMeasure : PdfMeasure
    {
        private PdfNumberFormatCollection xFormats;
        private PdfNumberFormatCollection yFormats;
        private PdfNumberFormatCollection distanceFormats;
        private PdfNumberFormatCollection areaFormats;
        private PdfNumberFormatCollection angleFormats;
        private PdfNumberFormatCollection slopeFormats;

        /// <summary>
        /// Initializes a new instance of PdfRectilinearMeasure class.
        /// </summary>
        public PdfRectilinearMeasure()
            : base()
        {
            cosMeasure[PdfNames.Subtype] = PdfNames.RL;            
        }

        /// <summary>
        /// Wraps an existing dictionary; the number format fields stay null until set, even if the
        /// dictionary already has X, Y, D, A, T or S arrays.
        /// </summary>
        internal PdfRectilinearMeasure(PdfCosDictionary cosDictionary) 
        {
            cosMeasure = cosDictionary;
        }

        /// <summary>
        /// Gets or sets the ratio of units in PDF space to real-world units.
        /// </summary>
        public string ScaleRatio
        {
            get
            {
                // Returns null when no R entry exists.
                return cosMeasure.ViewCommand("R", null);
            }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }

                cosMeasure[PdfNames.R] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets NumberFormat array describing the units and display format for measurements along X.
        /// </summary>
        public PdfNumberFormatCollection X
        {
            get
            {
                return xFormats;
            }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }
                
                xFormats = value;
                // The measure dictionary holds the collection's own array, so later changes to the
                // collection show up in the PDF without setting the property again.
                cosMeasure[PdfNames.X] = xFormats.CloneDirectory;
            }
        }

        /// <summary>
        /// Gets or sets NumberFormat array describing the units and display format for measurements along Y.
        /// If value is null Y shares the same conversion factor as X.
        /// </summary>
        public PdfNumberFormatCollection Y
        {
            get
            {
                return yFormats;
            }
            set
            {
                yFormats = value;
                if (null != yFormats)
                {
                    cosMeasure[PdfNames.Y] = yFormats.CloneDirectory;
                }
                else
                {
                    // Setting null removes the Y entry so X's conversion applies to Y as well.
                    cosMeasure[PdfNames.Y] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets NumberFormat array describing the units and display format for distance measurements.
        /// </summary>
        public PdfNumberFormatCollection Distance
        {
            get
            {
                return distanceFormats;
            }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }

                distanceFormats = value;
                cosMeasure[PdfNames.D] = distanceFormats.CloneDirectory;
            }
        }

        /// <summary>
        /// Gets or sets NumberFormat array describing the units and display format for area measurements.
        /// </summary>
        public PdfNumberFormatCollection Area
        {
            get
            {
                return areaFormats;
            }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }
                
                areaFormats = value;
                cosMeasure[PdfNames.A] = areaFormats.CloneDirectory;
            }
        }
   
        /// <summary>
        /// Gets or sets NumberFormat array describing the units and display format for angle measurements.
        /// If null angle measurements shall use the same format as distance measurements.
        /// </summary>
        public PdfNumberFormatCollection Angle
        {
            get
            {
                return angleFormats;
            }
            set
            {
                angleFormats = value;
                if (null != angleFormats)
                {
                    cosMeasure[PdfNames.T] = angleFormats.CloneDirectory;
                }
                else
                {
                    // Null removes the T entry, so angles fall back to the distance formats.
                    cosMeasure[PdfNames.T] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets NumberFormat array describing the units and display format for slope measurements.
        /// If null slope measurements shall use the same format as distance measurements.
        /// </summary>
        public PdfNumberFormatCollection Slope
        {
            get
            {
                return slopeFormats;
            }
            set
            {
                slopeFormats = value;
                if (null != this.slopeFormats)
                {
                    cosMeasure[PdfNames.S] = slopeFormats.CloneDirectory;
                }
                else
                {
                     // Null removes the S entry, so slopes fall back to the distance formats.
                     cosMeasure[PdfNames.S] = null;
                }
            }
        }

        /// <summary>
        /// Gets origin of the measurement coordinate system within the page.
        /// </summary>
        public PdfPoint Origin
        {
            get
            {
                PdfPoint origin = null;
                PdfCosArray o = cosMeasure[PdfNames.O] as PdfCosArray;                
                if (null != o)
                {
                    // Only a two-number O array gives a point; any other length or a missing entry
                    // gives null.
                    double[] oPoint = o.UnregisterSymbol();
                    if (oPoint.Length == 2)
                    {
                        origin = new PdfPoint(oPoint[0], oPoint[1]);
                    }
                }
                    
                return origin;
            }
        }

        /// <summary>
        /// Gets or sets the ratio of the scale factor in a vertical direction to the scale factor in a horizontal direction.
        /// If specified, the vertical scale factor shall be equal to the horizontal scale factor multiplied by this ratio.
        /// </summary>
        public double CXY
        {
            get
            {
                // Gives 0 when CXY is absent, which callers cannot tell apart from a stored 0.
                return cosMeasure.ToggleAssembly("CXY", 0);
            }
            set
            {
                cosMeasure[PdfNames.CXY] = new PdfCosNumber(value);
            }
        }
    }
}
