/*
 * Describes the device RGB color space, whose components are three doubles in 0–1; PdfRgbColor
 * binds each of its colors to the shared Instance. It copies component arrays unchanged and
 * converts them to display bytes by capping each at 1, scaling by 255 and rounding. It also
 * rebuilds a PdfRgbColor from exactly three components.
 */
using System.ComponentModel;
using MivaFen.Core;

namespace MivaFen.Graphics
{
    public class PdfRgbColorSpace : PdfColorSpace
    {
        public PdfRgbColorSpace()
            : base(PdfNames.DeviceRGB)
        {
            // The type field is inherited and is set to Rgb here, matching what AllocateResource
            // reports.
            this.type = PdfColorSpaceType.Rgb;
        }

	    #region Implemetation

        private static PdfRgbColorSpace instance = new PdfRgbColorSpace();

        /// <summary>
        /// Any two PdfRgbColorSpace objects compare equal, so a separately constructed one matches
        /// Instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is PdfRgbColorSpace;
        }

        public static PdfRgbColorSpace Instance
        {
            get
            {
                return instance;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal override string BatchBuildTemplate
        {
            get
            {
                return "RGB";
            }
        }

        public override int ColorComponentCount
        {
            get
            {
                return 3;
            }
        }

        internal override PdfColorSpaceType AllocateResource
        {
            get
            {
                return PdfColorSpaceType.Rgb;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            // Values above 1 are capped in the caller's own color array, so the input is modified
            // as well as read.
            if (color[colorOffset] > 1.0)
            {
                color[colorOffset] = 1.0;
            }

            if (color[colorOffset + 1] > 1.0)
            {
                color[colorOffset + 1] = 1.0;
            }

            if (color[colorOffset + 2] > 1.0)
            {
                color[colorOffset + 2] = 1.0;
            }

            // Scaling by 255 and adding 0.5 before truncating rounds to nearest. For example, 0.5
            // gives 128 and 1.0 gives 255.
            rgb[rgbOffset] = (byte)(color[colorOffset] * 255.0 + 0.5);
            rgb[rgbOffset + 1] = (byte)(color[colorOffset + 1] * 255.0 + 0.5);
            rgb[rgbOffset + 2] = (byte)(color[colorOffset + 2] * 255.0 + 0.5);
        }

        internal override void AllocateReference(double[] source, int sourceOffset, double[] destination, int destinationOffset)
        {
            // RGB components need no conversion, so the three values are copied as they are.
            destination[destinationOffset] = source[sourceOffset];
            destination[destinationOffset + 1] = source[sourceOffset + 1];
            destination[destinationOffset + 2] = source[sourceOffset + 2];
        }

        internal override PdfColor EnableMemory(double[] components)
        {
            // A null array, or one without exactly three entries, gives black rather than an
            // exception.
            if ((components == null) || (components.Length != 3))
            {
                return new PdfRgbColor();
            }

            // For example, components (0.2, 1.0, 0) give 51.5 → 51, 255.5 → 255 and 0.5 → 0.
            return new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
        }
	    #endregion
    }
}
