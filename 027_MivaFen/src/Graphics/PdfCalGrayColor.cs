namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents DeviceCalGray color in calibrated gray space.
    /// </summary>
    public class PdfCalGrayColor : PdfColor
    {
        private double m_Gray;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCalGrayColor"/> class.
        /// </summary>
        /// <param name="colorSpace">gray color space</param>
        public PdfCalGrayColor(PdfCalGrayColorSpace colorSpace)
            : base(colorSpace)
        { }

        /// <summary>
        /// Gets or sets shade of gray from 0 (black) to 1 (white).
        /// </summary>
        /// <value>
        /// The gray.
        /// </value>
        public double Gray
        {
            get { return m_Gray; }
            set
            {
                // Values outside the 0 to 1 range are rejected and the stored gray is left
                // unchanged.
                if (value < 0 || value > 1)
                {
                    throw new System.ArgumentOutOfRangeException(MivaFen.Mono.ClientSettings.CloneDirectory(31415), MivaFen.Mono.ClientSettings.CloneDirectory(
31424));
                }
                m_Gray = value;
            }
        }

        #region System.Object...

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            PdfCalGrayColor color = obj as PdfCalGrayColor;
            if (color == null)
                return false;

            // Colors of equal gray in different color spaces are not equal.
            if (!this.ColorSpace.Equals(color.ColorSpace))
                return false;

            return color.Gray == this.Gray;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes only the gray value; equal colors therefore share a hash.
            return m_Gray.GetHashCode();
        }

        #endregion System.Object...

        #region PdfColor methods...

        /// <summary>
        /// Makes copy of this instance.
        /// </summary>
        /// <returns>copy of this instance</returns>
        public override PdfColor Copy()
        {
            // The color space is shared by reference, not copied.
            return new PdfCalGrayColor(this.ColorSpace as PdfCalGrayColorSpace) { Gray = this.Gray };
        }

        /// <summary>
        /// Gets internal color values.
        /// </summary>
        /// <param name="colorValues">color values</param>
        /// <param name="i">start index in color values array</param>
        /// <returns>
        /// Color values count.
        /// </returns>
        internal override int DisableDevice(double[] colorValues, int i)
        {
            colorValues[i] = m_Gray;
            // Calibrated gray contributes exactly one component.
            return 1;
        }

        #endregion PdfColor methods...
    }
}
