namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a CIE-Based ABC color.
    /// </summary>
    public class PdfLabColor : PdfColor
    {
        /// <summary>
        /// Storage for PdfLabColor.L property.
        /// </summary>
        private double lComponent;

        /// <summary>
        /// Storage for PdfLabColor.A property.
        /// </summary>
        private double aComponent;

        /// <summary>
        /// Storage for PdfLabColor.B property.
        /// </summary>
        private double bComponent;

        /// <summary>
        /// Initializes instance.
        /// </summary>
        /// <param name="colorSpace">Color space that color uses.</param>
        public PdfLabColor(PdfLabColorSpace colorSpace) : base(colorSpace)
        {
        }

        /// <summary>
        /// Gets or sets L component of the CIE-Based ABC Lab color.
        /// </summary>
        public double L
        {
            get
            {
                return this.lComponent;
            }
            set
            {
                // L is limited to 0..100, independently of the color space's Range.
                if (value < 0 || value > 100)
                {
                    throw new System.ArgumentOutOfRangeException("L", "L cannot be less than 0 or greater than 100");
                }

                this.lComponent = value;
            }
        }

        /// <summary>
        /// Gets or sets A component of the CIE-Based ABC Lab color.
        /// </summary>
        public double A
        {
            get
            {
                return this.aComponent;
            }
            set
            {
                PdfLabColorSpace colorSpace = this.ColorSpace as PdfLabColorSpace;

                // A and B are checked against Range only when Range is set. Range[0..1] bound A
                // and Range[2..3] bound B.
                if (colorSpace.Range != null)
                {
                    if (value < colorSpace.Range[0] || value > colorSpace.Range[1])
                    {
                        throw new System.ArgumentOutOfRangeException("A", "A cannot be outside the Lab colorspace range.");
                    }
                }

                this.aComponent = value;
            }
        }

        /// <summary>
        /// Gets or sets b component of the CIE-Based ABC Lab color.
        /// </summary>
        public double B
        {
            get
            {
                return this.bComponent;
            }
            set
            {
                PdfLabColorSpace colorSpace = this.ColorSpace as PdfLabColorSpace;

                if (colorSpace.Range != null)
                {
                    if (value < colorSpace.Range[2] || value > colorSpace.Range[3])
                    {
                        throw new System.ArgumentOutOfRangeException("B", "B cannot be outside the Lab colorspace range.");
                    }
                }

                this.bComponent = value;
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current PdfLabColor.
        /// </summary>
        /// <param name="obj">The object to compare with the current PdfLabColor.</param>
        /// <returns>true if the specified object is equals to the current PdfLabColor; 
        /// otherwise false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            PdfLabColor other = obj as PdfLabColor;

            if (other == null)
            {
                return false;
            }

            if (!this.ColorSpace.Equals(other.ColorSpace))
            {
                return false;
            }

            return (other.L == this.lComponent && other.A == this.aComponent && other.B == this.bComponent);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.  
        /// </summary>
        /// <returns>A hash code for the current PdfLabColor.</returns>
        public override int GetHashCode()
        {
            // The components are weighted by 100, 10 and 1. For example, (50, 10, 5) gives 5000 +
            // 100 + 5 = 5105. Distinct colors can collide.
            return (this.lComponent * 100 + this.aComponent * 10 + this.bComponent).GetHashCode();
        }

        /// <summary>
        /// Returns copy of the object.
        /// </summary>
        public override PdfColor Copy()
        {
            PdfLabColor result = new PdfLabColor(this.ColorSpace as PdfLabColorSpace);
            // The copy goes through the property setters, so every value is checked again against
            // the current Range and may throw.
            result.L = this.lComponent;
            result.A = this.aComponent;
            result.B = this.bComponent;
            return result;
        }

        /// <summary>
        /// Stores color components in the specified array object.
        /// </summary>
        /// <param name="array">Destination color component storage array.</param>
        /// <param name="offset">Starting position for color components.</param>
        /// <returns>Number of stored elements.</returns>
        internal override int GetComponents(double[] array, int offset)
        {
            array[offset] = this.lComponent;
            array[offset + 1] = this.aComponent;
            array[offset + 2] = this.bComponent;
            // Three components are written, in L, A, B order, and 3 is returned so the caller can
            // advance its offset.
            return 3;
        }
    }
}
