namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents color in CalRGB colorspace.
    /// </summary>
    public class PdfCalRgbColor : PdfColor
    {
        private double red;
        private double green;
        private double blue;

        /// <summary>
        /// Creates new instance of PdfCalRgbColor.
        /// </summary>
        /// <param name="colorSpace"></param>
        public PdfCalRgbColor(PdfCalRgbColorSpace colorSpace) : base(colorSpace) { }

        /// <summary>
        /// Gets or sets red level, 0.0 black red to 1.0 bright red.
        /// </summary>
        public double Red
        {
            get { return red; }
            set
            {
                // Limits are inclusive, and NaN is not rejected.
                if (value < 0 || value > 1)
                {
                    throw new System.ArgumentOutOfRangeException("Red", "Red cannot be less than 0 or greater than 1");
                }
                red = value;
            }
        }

        /// <summary>
        /// Gets or sets green level, 0.0 black green to 1.0 bright green.
        /// </summary>
        public double Green
        {
            get { return green; }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new System.ArgumentOutOfRangeException("Green", "Green cannot be less than 0 or greater than 1");
                }
                green = value;
            }
        }

        /// <summary>
        /// Gets or sets blue level, 0.0 black blue to 1.0 bright blue.
        /// </summary>
        public double Blue
        {
            get { return blue; }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new System.ArgumentOutOfRangeException("Blue", "Blue cannot be less than 0 or greater than 1");
                }
                blue = value;
            }
        }

        /// <summary>
        /// Checks if this color is equal to another.
        /// </summary>
        /// <param name="obj">Color to check versus.</param>
        /// <returns>True if both object are equal, False otherwise.</returns>
        public override bool Equals(object obj)
        {
            PdfCalRgbColor result = obj as PdfCalRgbColor;
            if (result == null)
            {
                return false;
            }

            if (!ColorSpace.Equals(result.ColorSpace))
            {
                return false;
            }

            // All three channels are compared exactly, and both colors must share an equal color
            // space.
            return result.Red == Red && result.Green == Green && result.Blue == Blue;
        }

        public override int GetHashCode()
        {
            // Weighted sum of the channels, so different colors can hash the same, for example red
            // 0.01 and blue 1.0 both give 1.0; equal colors always hash the same.
            return (red * 100.0 + green * 10.0 + blue).GetHashCode();
        }

        /// <summary>
        /// Retrieves copy of this color.
        /// </summary>
        /// <returns>Copy of this color.</returns>
        public override PdfColor Copy()
        {
            // Copying goes through the setters, so the value checks run again; every stored value
            // already passed them.
            return new PdfCalRgbColor(ColorSpace as PdfCalRgbColorSpace) { Red = Red, Green = Green, Blue = Blue };
        }

        /// <summary>
        /// Writes red, green and blue in that order and returns 3, the number of slots used.
        /// </summary>
        internal override int UncheckAssembly(double[] components, int offset)
        {
            components[offset] = red;
            components[offset + 1] = green;
            components[offset + 2] = blue;
            return 3;
        }
    }
}
