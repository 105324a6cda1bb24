using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents a rectilinear measure dictionary (PDF32000-1:2008 12.9.3.2).
    /// </summary>
    public class PdfRectilinearMeasure : PdfMeasure
    {
        PdfNumberFormatCollection x;
        PdfNumberFormatCollection y;
        PdfNumberFormatCollection distance;
        PdfNumberFormatCollection area;
        PdfNumberFormatCollection angle;
        PdfNumberFormatCollection slope;

        /// <summary>
        /// Initializes new instance of the PdfRectilinearMeasure class.
        /// </summary>
        public PdfRectilinearMeasure()
            : base()
        {
            this.cosMeasure[PdfNames.Subtype] = PdfNames.RL;
        }

        /// <summary>
        /// The wrapped dictionary replaces the one from the base constructor. The six format fields
        /// wrap the dictionary's X, Y, D, A, T and S arrays; a missing entry leaves its field null.
        /// </summary>
        internal PdfRectilinearMeasure(PdfCosDictionary dictionary)
            : base()
        {
            this.cosMeasure = dictionary;

            PdfCosArray formats = dictionary[PdfNames.X] as PdfCosArray;
            this.x = formats != null ? new PdfNumberFormatCollection(formats) : null;
            formats = dictionary[PdfNames.Y] as PdfCosArray;
            this.y = formats != null ? new PdfNumberFormatCollection(formats) : null;
            formats = dictionary[PdfNames.D] as PdfCosArray;
            this.distance = formats != null ? new PdfNumberFormatCollection(formats) : null;
            formats = dictionary[PdfNames.A] as PdfCosArray;
            this.area = formats != null ? new PdfNumberFormatCollection(formats) : null;
            formats = dictionary[PdfNames.T] as PdfCosArray;
            this.angle = formats != null ? new PdfNumberFormatCollection(formats) : null;
            formats = dictionary[PdfNames.S] as PdfCosArray;
            this.slope = formats != null ? new PdfNumberFormatCollection(formats) : null;
        }

        /// <summary>
        /// Gets or sets the text that represents the scale ratio of the measured units (PDF32000-1:2008 12.9.3.2).
        /// </summary>
        public string ScaleRatio
        {
            // The key is passed as text here, but the setter writes through PdfNames.R. Both must
            // name the same entry.
            get { return this.cosMeasure.GetKeyValueAsString("/R", null); }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("ScaleRatio");
                }

                this.cosMeasure[PdfNames.R] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets value, in real-world units, for an increment along the x-axis of the page  (PDF32000-1:2008 12.9.3.2).
        /// </summary>
        public PdfNumberFormatCollection X
        {
            get { return this.x; }

            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("X");                    
                }

                this.x = value;
                // The wrapper and its dictionary are stored together, so edits made through the
                // collection later show up in the measure.
                this.cosMeasure[PdfNames.X] = this.x.CosArray;
            }
        }

        /// <summary>
        /// Gets or sets value, in real-world units, for an increment along the y-axis of the page  (PDF32000-1:2008 12.9.3.2).
        /// </summary>
        public PdfNumberFormatCollection Y
        {
            get { return this.y; }

            set
            {
                // Y, Angle and Slope are optional and may be cleared with null. X, Distance and
                // Area are required and reject null.
                this.y = value;

                if (this.y != null)
                {
                    this.cosMeasure[PdfNames.Y] = this.y.CosArray;
                }
                else
                {
                    // Assigning null to the entry is how an optional key is cleared.
                    this.cosMeasure[PdfNames.Y] = null;
                }
                
            }
        }

        /// <summary>
        /// Gets or sets value, in real-world units, for an increment along an oblique measurement line (PDF32000-1:2008 12.9.3.2). Shall be used to express linear distances.
        /// </summary>
        public PdfNumberFormatCollection Distance
        {
            get { return this.distance; }

            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("Distance");                    
                }

                this.distance = value;
                this.cosMeasure[PdfNames.D] = this.distance.CosArray;
            }
        }

        /// <summary>
        /// Gets or sets value that specifies the units of area (the x-y plane) corresponding to one unit of area of the page (PDF32000-1:2008 12.9.3.2).
        /// </summary>
        public PdfNumberFormatCollection Area
        {
            get { return this.area; }

            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("Area");
                }

                this.area = value;
                this.cosMeasure[PdfNames.A] = this.area.CosArray;
            }
        }

        /// <summary>
        /// Gets or sets value that specifies the units of angle corresponding to one unit of angle of the page (PDF32000-1:2008 12.9.3.2).
        /// </summary>
        public PdfNumberFormatCollection Angle
        {
            get { return this.angle; }

            set
            {
                this.angle = value;

                if (this.angle != null)
                {
                    this.cosMeasure[PdfNames.T] = this.angle.CosArray;
                }
                else
                {
                    this.cosMeasure[PdfNames.T] = null;
                } 
            }
        }

        /// <summary>
        /// Gets or sets value that specifies the units of slope corresponding to one unit of measure on the page (PDF32000-1:2008 12.9.3.2).
        /// </summary>
        public PdfNumberFormatCollection Slope
        {
            get { return this.slope; }

            set
            {
                this.slope = value;
                if (this.slope != null)
                {
                    this.cosMeasure[PdfNames.S] = this.slope.CosArray;
                }
                else
                {
                    this.cosMeasure[PdfNames.S] = null;
                } 
            }
        }

        /// <summary>
        /// Gets the (x,y)  coordinates of the origin (0,0) of the measurement system (PDF32000-1:2008 12.9.3.2).
        /// </summary>
        public PdfPoint Origin
        {
            get
            {
                PdfPoint result = null;
                PdfCosArray origin = this.cosMeasure[PdfNames.O] as PdfCosArray;

                if (origin != null)
                {
                    // Any origin that does not hold exactly two numbers gives null instead of a
                    // partial point. For example, [10 20] gives the point (10, 20), while [10]
                    // gives null.
                    double[] xyOrigin = origin.ToDoubleArray();

                    if (xyOrigin.Length == 2)
                    {
                        result = new PdfPoint(xyOrigin[0], xyOrigin[1]);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the offset between the 0 position on the measurement coordinate system and the 0 position on the geospatial coordinate system, where Y at 0 refers to the lower right corner of page  (PDF32000-1:2008 12.9.3.2).
        /// </summary>
        public double CXY
        {
            // Returns 0 when the CXY entry is missing, so a missing entry cannot be told apart
            // from an explicit 0.
            get { return this.cosMeasure.GetKeyValueAsNumber("/CXY", 0); }
            set { this.cosMeasure[PdfNames.CXY] = new PdfCosNumber(value); }
        }

    }
}
