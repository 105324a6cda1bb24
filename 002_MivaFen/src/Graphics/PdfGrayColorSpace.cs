using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a DeviceGray color space.
    /// </summary>
    public class PdfGrayColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Initializes instance.
        /// </summary>
        private static PdfGrayColorSpace instance = new PdfGrayColorSpace();

        public PdfGrayColorSpace() : base(PdfNames.DeviceGray)
        {
            this.type = PdfColorSpaceType.Gray;
        }

        /// <summary>
        /// A shared DeviceGray color space.
        /// </summary>
        public static PdfGrayColorSpace Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current PdfGrayColorSpace.
        /// </summary>
        /// <param name="obj">The object to compare with the current PdfGrayColorSpace.</param>
        public override bool Equals(object obj)
        {
            // Every DeviceGray space is interchangeable, so any instance of this type is equal to
            // any other.
            return obj is PdfGrayColorSpace;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current PdfGrayColorSpace.</returns>
        public override int GetHashCode()
        {
            // Every PdfGrayColorSpace compares equal, so objects that are equal here may still get
            // different base hash codes.
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns the /DeviceGray PDF color space name for the DeviceGray color space.
        /// </summary>
        internal override string Name
        {
            get
            {
                return "/DeviceGray";
            }
        }

        /// <summary>
        /// Return the number of components for the DeviceGray color space.
        /// </summary>
        public override int ColorComponentCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Gets the actual native color space type of the color space.
        /// </summary>
        internal override PdfColorSpaceType InternalType
        {
            get
            {
                return PdfColorSpaceType.Gray;
            }
        }

        /// <summary>
        /// Converts specific color in this color space to RGB.
        /// </summary>
        /// <param name="color">Color components.</param>
        /// <param name="colorOffset">Color components starting position.</param>
        /// <param name="rgb">Result RGB value.</param>
        /// <param name="rgbOffset">RGB value starting position.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
        {
            // Components are clamped into 0..1 in place, so the caller's array is modified.
            if (color[colorOffset] < 0)
            {
                color[colorOffset] = 0;
            }

            if (color[colorOffset] > 1)
            {
                color[colorOffset] = 1;
            }

            // The scale rounds to the nearest byte. For example, 0.5 gives 0.5 * 255 + 0.5 =
            // 128.0, which is 128, and the same value goes to R, G and B.
            rgb[rgbOffset] = rgb[rgbOffset + 1] = rgb[rgbOffset + 2] = (byte)(color[colorOffset] * 255 + 0.5);
        }

        /// <summary>
        /// Converts native color to other color space color components.
        /// </summary>
        /// <param name="color">Source color components.</param>
        /// <param name="colorOffset">Color components starting offset.</param>
        /// <param name="otherColor">Other color space color components.</param>
        /// <param name="otherColorOffset">Other color components starting offset.</param>
        internal override void ConvertComponents(double[] color, int colorOffset, double[] otherColor, int otherColorOffset)
        {
            // The gray value is copied unchanged as the single output component.
            otherColor[otherColorOffset] = color[colorOffset];
        }

        /// <summary>
        /// Converts color components to color.
        /// </summary>
        /// <param name="colorComponents">Color components.</param>
        internal override PdfColor CreateColor(double[] colorComponents)
        {
            // A null or empty input yields a black color, level 0.
            if (colorComponents == null || colorComponents.Length == 0)
            {
                colorComponents = new double[1];
            }

            return new PdfGrayColor(colorComponents[0]);
        }
    }
}
