namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a PDF DeviceGray color.
    /// </summary>
    public class PdfGrayColor : PdfColor
    {
        /// <summary>
        /// Storage for <see cref="PdfGrayColor.G"/> property.
        /// </summary>
        private double gray;

        /// <summary>
        /// Initializes instance.
        /// </summary>
        public PdfGrayColor() : base(new PdfGrayColorSpace())
        {
            // The default gray is 0.
            this.gray = 0;
        }

        /// <summary>
        /// Initializes instance.
        /// </summary>
        /// <param name="g">The gray level, in the range 0.0 to 1.0.</param>
        public PdfGrayColor(double g) : this()
        {
            // The constructor assigns the field directly, so the 0..1 check in G is skipped and an
            // out-of-range level can be stored.
            this.gray = g;
        }

        /// <summary>
        /// gray - gray component of the color
        /// </summary>
        public double G
        {
            get
            {
                return this.gray;
            }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new System.ArgumentOutOfRangeException("G", "G cannot be less than 0 or greater than 1");
                }

                this.gray = value;
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current PdfGrayColor.
        /// </summary>
        /// <param name="obj">The object to compare with current PdfGrayColor.</param>
        /// <returns>true if the specified object is equals to the current PdfGrayColor; 
        /// otherwise false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            PdfGrayColor other = obj as PdfGrayColor;

            if (other == null)
            {
                return false;
            }

            // Exact double equality is used, which matches GetHashCode because that hashes the
            // same field.
            return other.gray == this.gray;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current PdfGrayColor.</returns>
        public override int GetHashCode()
        {
            return this.gray.GetHashCode();
        }

        /// <summary>
        /// Returns copy of the object.
        /// </summary>
        public override PdfColor Copy()
        {
            // The field is passed through the constructor, so the copy keeps even a value that G
            // would reject.
            return new PdfGrayColor(this.gray);
        }

        /// <summary>
        /// Stores color components in the specified array object.
        /// </summary>
        /// <param name="array">Destination color component storage array.</param>
        /// <param name="offset">Starting position for color components.</param>
        /// <returns>Number of stored elements.</returns>
        internal override int GetComponents(double[] array, int offset)
        {
            // Gray writes one component and returns 1, which the caller uses to advance its
            // offset.
            array[offset] = this.gray;
            return 1;
        }
    }
}
