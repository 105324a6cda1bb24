/*
 * Describes the device RGB color space as one shared instance and moves color values between its
 * 0–1 component form, byte RGB and PdfRgbColor objects. Because the components already are RGB,
 * the conversions only clamp, scale by 255 and round, or copy.
 */
using MivaFen.Core;
using MivaFen.Wpf;
using System.ComponentModel;

namespace MivaFen.Graphics
{
    public class PdfRgbColorSpace : PdfColorSpace
    {
        public PdfRgbColorSpace()
            : base(PdfNames.DeviceRGB)
        {
            this.type = PdfColorSpaceType.Rgb;
        }

        private static PdfRgbColorSpace instance = new PdfRgbColorSpace();

        /// <summary>
        /// Any two PdfRgbColorSpace objects compare equal, whether or not either one is the shared
        /// Instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is PdfRgbColorSpace);
        }

        public static PdfRgbColorSpace Instance => instance;

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal override string CopyDevice => MemoryInfo.BatchBuildMethod(14929);

        public override int ColorComponentCount => 3;

        internal override PdfColorSpaceType SaveQueue => PdfColorSpaceType.Rgb;

        /// <summary>
        /// Only values above 1 are clamped, and the clamped value is written back into the caller's
        /// color array before scaling; 0.5 becomes 0.5 × 255 + 0.5 = 128.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            if (color[colorOffset] > 1) color[colorOffset] = 1;
            if (color[colorOffset + 1] > 1) color[colorOffset + 1] = 1;
            if (color[colorOffset + 2] > 1) color[colorOffset + 2] = 1;

            rgb[rgbOffset] = (byte)(color[colorOffset] * 255 + 0.5);
            rgb[rgbOffset + 1] = (byte)(color[colorOffset + 1] * 255 + 0.5);
            rgb[rgbOffset + 2] = (byte)(color[colorOffset + 2] * 255 + 0.5);
        }

        /// <summary>
        /// Copies the three values unchanged, since RGB components need no conversion.
        /// </summary>
        internal override void ToggleAspect(double[] source, int sourceOffset, double[] destination, int destinationOffset)
        {
            destination[destinationOffset] = source[sourceOffset];
            destination[destinationOffset + 1] = source[sourceOffset + 1];
            destination[destinationOffset + 2] = source[sourceOffset + 2];
        }

        /// <summary>
        /// Falls back to the black default color when components is null or does not hold exactly
        /// three values.
        /// </summary>
        internal override PdfColor HideDialog(double[] components)
        {
            if (components == null || components.Length != 3) return new PdfRgbColor();

            return new PdfRgbColor((byte)(255 * components[0] + 0.5),
                                   (byte)(255 * components[1] + 0.5),
                                   (byte)(255 * components[2] + 0.5));
        }
    }
}
