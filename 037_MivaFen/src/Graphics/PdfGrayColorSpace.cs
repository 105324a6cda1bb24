using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Wpf;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Provides PDF primary gray color space.
    /// </summary>
    public class PdfGrayColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfGrayColorSpace" />constructor.
        /// </summary>
        public PdfGrayColorSpace()
            : base(PdfNames.DeviceGray)
        {
            type = PdfColorSpaceType.Gray;
        }
        /// <summary>
        /// One shared instance is used by gray colors and as a fallback alternate, so it must carry
        /// no state of its own.
        /// </summary>
        private static PdfGrayColorSpace instance = new PdfGrayColorSpace();
        /// <summary>
        /// Returns a Boolean value indicating whether the current instance of the PdfGrayColorSpace
        /// class is equal to a supplied object.
        /// </summary>
        /// <param name="obj">An object to compare with the current PdfGrayColorSpace instance.</param>
        /// <returns>A Boolean value indicating whether the current PdfGrayColorSpace instance is
        /// equal to a supplied object.</returns>
        public override bool Equals(object obj)
        {
            // All gray spaces are equal to each other, but the hash comes from the base class and
            // may differ between instances.
            return obj is PdfGrayColorSpace;
        }

        /// <summary>
        /// Gets an instance of the <see cref="PdfGrayColorSpace" /> class.
        /// </summary>
        /// <value>The instance.</value>
        public static PdfGrayColorSpace Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Returns a hash code for the PdfGrayColorSpace class.
        /// </summary>
        /// <returns>A hash code for the PdfGrayColorSpace class.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gets the name of the color space.
        /// </summary>
        internal override string CopyDevice
        {
            get
            {
                return MemoryInfo.BatchBuildMethod(14906);
            }
        }

        /// <summary>
        /// Gets the count of the color space color components.
        /// </summary>
        public override int ColorComponentCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Gets the PdfColorSpaceType.
        /// </summary>
        internal override PdfColorSpaceType SaveQueue
        {
            get
            {
                return PdfColorSpaceType.Gray;
            }
        }

        /// <summary>
        /// Converts provided color to rgb.
        /// </summary>
        /// <param name="color">Source color.</param>
        /// <param name="colorOffset">Offset of color components in source color.</param>
        /// <param name="rgb">Color in rgb color space.</param>
        /// <param name="rgbOffset">Offset of color components in resulting color array.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            // The value is clamped in the caller's array, so out-of-range input is changed in
            // place.
            if (color[colorOffset] < 0d)
            {
                color[colorOffset] = 0d;
            }
            if (color[colorOffset] > 1d)
            {
                color[colorOffset] = 1d;
            }
            // Adding 0.5 before the cast rounds to the nearest byte: 0.5 gives 128 instead of 127.
            rgb[rgbOffset] = rgb[rgbOffset + 1] = rgb[rgbOffset + 2] = (byte)((color[colorOffset] * 255) + 0.5);
        }

        /// <summary>
        /// Writes color values into provided array.
        /// </summary>
        /// <param name="buffer">Array to write color values into.</param>
        /// <param name="offset">Offset from which write should start.</param>
        internal override void ToggleAspect(double[] buffer, int offset, double[] data, int localOffset)
        {
            data[localOffset] = buffer[offset];
        }

        /// <summary>
        /// Creates PdfColor from double array.
        /// </summary>
        /// <param name="value">Color components.</param>
        /// <returns>PdfColor</returns>
        internal override PdfColor HideDialog(double[] value)
        {
            if (value == null || value.Length == 0)
            {
                // An empty or null array gives black (0) instead of throwing.
                value = new double[1];
            }
            return new PdfGrayColor(value[0]);
        }

    }
}
