/*
 * Represents the device CMYK color space as a shared singleton named DeviceCMYK with four
 * components per color. It converts to RGB bytes through PdfColorUtility and passes components
 * straight through for monochrome output.
 */
using System.ComponentModel;
using MivaFen.Core;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Cmyk color space.
    /// </summary>
    public class PdfCmykColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Initialized new instance of PdfCmykColorSpace class.
        /// </summary>
        public PdfCmykColorSpace()
            : base(PdfNames.DeviceCMYK)
        {
            type = PdfColorSpaceType.Cmyk;
        }

        /// <summary>
        /// Created once when the type loads; since Equals compares by type alone, this instance
        /// equals any other PdfCmykColorSpace.
        /// </summary>
        private static PdfCmykColorSpace _instance = new PdfCmykColorSpace();

        public override bool Equals(object obj)
        {
            return obj is PdfCmykColorSpace;
        }

        /// <summary>
        /// Gets Cmyk color space instance.
        /// </summary>
        public static PdfCmykColorSpace Instance
        {
            get { return _instance; }
        }

        internal override string DefaultDecodeArray
        {
            // Holds one 0 to 1 pair for each of the four components.
            get { return "[0 1 0 1 0 1 0 1]"; }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override int ColorComponentCount
        {
            get { return 4; }
        }

        internal override PdfColorSpaceType TargetType
        {
            get { return PdfColorSpaceType.Cmyk; }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            double red = 0.0;
            double green = 0.0;
            double blue = 0.0;

            PdfColorUtility.ConvertCmykToRgb(color, colorOffset, ref red, ref green, ref blue);

            // Scales each channel to a byte with rounding: 0.5 gives 127.5 + 0.5 = 128, which
            // truncates to 128.
            rgb[rgbOffset] = (byte)(red * 255 + 0.5);
            rgb[rgbOffset + 1] = (byte)(green * 255 + 0.5);
            rgb[rgbOffset + 2] = (byte)(blue * 255 + 0.5);
        }
        
        internal override void ConvertToMonochrome(double[] color, int colorOffset, double[] monochrome, int monochromeOffset)
        {
            // Copies all four components unchanged, so the monochrome buffer needs four slots from
            // the offset, unlike CalGray, which writes one.
            monochrome[monochromeOffset] = color[colorOffset];
            monochrome[monochromeOffset + 1] = color[colorOffset + 1];
            monochrome[monochromeOffset + 2] = color[colorOffset + 2];
            monochrome[monochromeOffset + 3] = color[colorOffset + 3];
        }

        internal override PdfColor GetColor(double[] components)
        {
            // Reads only the first four components, so the array must hold at least four.
            return new PdfCmykColor(components[0], components[1], components[2], components[3]);
        }
    }
}
