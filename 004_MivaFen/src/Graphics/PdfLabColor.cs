namespace MivaFen.Graphics
{
    using System;
    using MivaFen.Xamarin.Android;

    /// <summary>
    /// Represents the L*a*b* color associated with color space.
    /// </summary>
    public class PdfLabColor : PdfColor
    {
        // [0..100] for lum
        private double lightness;

        // defaults to [-100..100] for chroma (see below)
        private double aValue;

        // defaults to [-100..100] for chroma (see below)
        private double bValue;

        /// <summary>
        /// Initialized a new instance of <see cref="PdfLabColor"/> with the specified color space.
        /// </summary>
        /// <param name="colorSpace">Color space with which this color is associated.</param>
        public PdfLabColor(PdfLabColorSpace colorSpace)
            : base(colorSpace)
        {
        }

        /// <summary>
        /// Gets or sets the luminance. Range is set to [0..100].
        /// </summary>
        public double L
        {
            get
            {
                return this.lightness;
            }

            set
            {
                // Lightness is checked against the fixed range 0..100, whatever the colour space.
                if (value < 0 || value > 100)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(33841), FunctionResolver.OpenNode(33844));
                }

                this.lightness = value;
            }
        }

        /// <summary>
        /// Gets or sets colorimetric value a. 
        /// Range can be narrowed via associated PdfLabColorSpace object (Range). Default range is [-100..100].
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Value is out of associated color space range.</exception>
        public double A
        {
            get
            {
                return this.aValue;
            }

            set
            {
                var colorSpace = this.ColorSpace as PdfLabColorSpace;
                // a is checked only when the space defines Range; without a Range, any value is
                // accepted. Range[0] and Range[1] bound a.
                if (colorSpace.Range != null)
                {
                    if (value < colorSpace.Range[0] || value > colorSpace.Range[1])
                    {
                        throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(15088), FunctionResolver.OpenNode(33931));
                    }
                }

                this.aValue = value;
            }
        }

        /// <summary>
        /// Gets or sets colorimetric value b. 
        /// Range can be narrowed via associated PdfLabColorSpace object (Range). Default range is [-100..100].
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Value is out of associated color space range.</exception>
        public double B
        {
            get
            {
                return this.bValue;
            }

            set
            {
                var colorSpace = this.ColorSpace as PdfLabColorSpace;
                if (colorSpace.Range != null)
                {
                    // Range[2] and Range[3] bound b.
                    if (value < colorSpace.Range[2] || value > colorSpace.Range[3])
                    {
                        throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(12252), FunctionResolver.OpenNode(34022));
                    }
                }

                this.bValue = value;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="PdfLabColor"/> instance is equal to the current instance.
        /// </summary>
        /// <param name="obj">The <see cref="PdfLabColor"/> instance with which to compare.</param>
        /// <returns>True if <see cref="PdfLabColor"/> instance is equal to the current instance.</returns>
        public override bool Equals(object obj)
        {
            var lab = obj as PdfLabColor;
            if (lab == null)
            {
                return false;
            }

            // Colours in different spaces are never equal, even with the same components. Values
            // are compared exactly, with no tolerance.
            if (!this.ColorSpace.Equals(lab.ColorSpace))
            {
                return false;
            }

            return lab.L == this.lightness && lab.A == this.aValue && lab.B == this.bValue;
        }

        /// <summary>
        /// Serves as a hash function.
        /// </summary>
        /// <returns>An integer value that specifies the hash value for this instance.</returns>
        public override int GetHashCode()
        {
            // Equal colours hash alike because the same three fields feed the hash. Distinct
            // colours can collide: L=0, a=10, b=0 and L=1, a=0, b=0 both give 100.
            return ((this.lightness * 100) + (this.aValue * 10) + this.bValue).GetHashCode();
        }

        /// <summary>
        /// Creates a flat copy of the color object.
        /// </summary>
        public override PdfColor Copy()
        {
            var copy = new PdfLabColor(this.ColorSpace as PdfLabColorSpace);

            // Going through the setters re-checks a and b against the current Range of the space,
            // so copying throws if that Range was narrowed after the values were set.
            copy.L = this.lightness;
            copy.A = this.aValue;
            copy.B = this.bValue;

            return copy;
        }

        /// <summary>
        /// Populates the array with color component values.
        /// </summary>
        /// <param name="array">Array to populate.</param>
        /// <param name="index">Zero-based index within an array to start populating from.</param>
        /// <returns>The number of color components.</returns>
        /// <remarks>
        /// Array must have available space to fit all color components.
        /// </remarks>
        internal override int AttachAspect(double[] array, int index)
        {
            // The caller must leave room for three slots starting at index.
            array[index] = this.lightness;
            array[index + 1] = this.aValue;
            array[index + 2] = this.bValue;

            return 3;
        }
    }
}
