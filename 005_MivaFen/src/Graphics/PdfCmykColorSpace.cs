/*
 * Represents the device CMYK color space under the DeviceCMYK name, with four components per
 * color. A shared instance is created when the type is first used, yet any PdfCmykColorSpace
 * compares equal to any other. ChangeResource passes components through unchanged, and
 * InternalCreateColor builds a color from four values. ConvertToRgb uses a shared helper and then
 * scales and rounds the result to 8-bit channels.
 */
using MivaFen.Core;
using System.ComponentModel;

namespace MivaFen.Graphics
{
    public class PdfCmykColorSpace : PdfColorSpace
    {
        #region Constructors

        public PdfCmykColorSpace()
            : base(PdfNames.DeviceCMYK)
        {
            type = PdfColorSpaceType.Cmyk;
        }

        #endregion

        #region Variables
        /// <summary>
        /// Built by the static initializer; the public constructor can still create further
        /// instances.
        /// </summary>
        private static PdfCmykColorSpace instance = new PdfCmykColorSpace();
        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            // No state is compared, so any two instances are equal.
            return obj is PdfCmykColorSpace;
        }

        #endregion

        #region Properties

        public static PdfCmykColorSpace Instance
        {
            get
            {
                return instance;
            }
        }

        internal override string XmlTag
        {
            get
            {
                return "#vtOpAIPIkfn6FjS";
            }
        }

        #endregion

        #region Methods

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Properties

        public override int ColorComponentCount
        {
            get
            {
                return 4;
            }
        }

        internal override PdfColorSpaceType InternalType
        {
            get
            {
                return PdfColorSpaceType.Cmyk;
            }
        }

        #endregion

        #region Methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            double r = 0;
            double g = 0;
            double b = 0;

            // The helper reads the components at colorOffset and returns red, green and blue
            // through the ref parameters.
            PdfColorUtility.ConvertCmykToRgb(color, colorOffset, ref r, ref g, ref b);

            // Scales to 0..255, rounding half up, so r = 0.5 gives 128. No clamping is done here.
            rgb[rgbOffset] = (byte)(r * 255 + 0.5);
            rgb[rgbOffset + 1] = (byte)(g * 255 + 0.5);
            rgb[rgbOffset + 2] = (byte)(b * 255 + 0.5);
        }

        internal override void ChangeResource(double[] sourceColor, int sourceColorOffset, double[] destColor, int destColorOffset)
        {
            // Copies the four components as they are, so the destination needs four free slots
            // from destColorOffset.
            destColor[destColorOffset] = sourceColor[sourceColorOffset];
            destColor[destColorOffset + 1] = sourceColor[sourceColorOffset + 1];
            destColor[destColorOffset + 2] = sourceColor[sourceColorOffset + 2];
            destColor[destColorOffset + 3] = sourceColor[sourceColorOffset + 3];
        }

        internal override PdfColor InternalCreateColor(double[] values)
        {
            // The first four values are passed in order; an array shorter than four throws
            // IndexOutOfRangeException.
            return new PdfCmykColor(values[0], values[1], values[2], values[3]);
        }

        #endregion
    }
}
