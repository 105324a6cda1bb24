namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents gray color in CalGray colorspace.
    /// </summary>
    public class PdfCalGrayColor : PdfColor
    {
        private double gray;

        /// <summary>
        /// Creates new instance of PdfCalGrayColor.
        /// </summary>
        /// <param name="colorSpace">Color space associated with this color.</param>
        public PdfCalGrayColor(PdfCalGrayColorSpace colorSpace) : base(colorSpace) { }

        /// <summary>
        /// Gets or sets gray level, 0.0 black gray to 1.0 white gray.
        /// </summary>
        public double Gray
        {
            get { return gray; }
            set
            {
                // Both bounds are inclusive; NaN passes this check because every comparison with
                // NaN is false.
                if (value < 0 || value > 1)
                {
                    throw new System.ArgumentOutOfRangeException("Gray", "Gray cannot be less than 0 or greater than 1");
                }
                gray = value;
            }
        }

        /// <summary>
        /// Checks if this color is equal to another.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            PdfCalGrayColor calGrayColor = obj as PdfCalGrayColor;
            if (calGrayColor == null)
            {
                return false;
            }

            if (!ColorSpace.Equals(calGrayColor.ColorSpace))
            {
                return false;
            }

            // Gray levels are compared exactly, without tolerance.
            return calGrayColor.Gray == Gray;
        }

        public override int GetHashCode()
        {
            // Equal colors have equal gray, so they hash the same; the color space is left out of
            // the hash.
            return gray.GetHashCode();
        }

        /// <summary>
        /// Retrieves copy of this color.
        /// </summary>
        /// <returns>Copy of this color.</returns>
        public override PdfColor Copy()
        {
            return new PdfCalGrayColor(ColorSpace as PdfCalGrayColorSpace) { Gray = Gray };
        }

        /// <summary>
        /// Writes one component and returns 1, the number of slots used, so callers can advance the
        /// offset.
        /// </summary>
        internal override int UncheckAssembly(double[] components, int offset)
        {
            components[offset] = gray;
            return 1;
        }
    }
}
