/*
 * Represents the device CMYK color space with four components per color. A shared instance is
 * available, and any two instances compare equal. ConvertToRgb hands the work to PdfColorUtility
 * and scales its three results to bytes. DisableDevice copies the four components unchanged, and
 * NavigateLine builds a PdfCmykColor from them.
 */
namespace MivaFen.Graphics
{
    using System.ComponentModel;
    using MivaFen.Core;

    public class PdfCmykColorSpace : PdfColorSpace
    {
        #region Constructors (1) 

        /// <summary>
        /// The base class gets the DeviceCMYK name rather than an array of parameters.
        /// </summary>
        public PdfCmykColorSpace()
            : base(PdfNames.DeviceCMYK)
        {
            type = PdfColorSpaceType.Cmyk;
        }

        #endregion Constructors 

        #region Fields (1) 

        /// <summary>
        /// Created when the type is initialised; the public constructor can still make more
        /// instances, and Equals treats them all alike.
        /// </summary>
        private static PdfCmykColorSpace instance = new PdfCmykColorSpace();

        #endregion Fields 

        #region Methods (1) 

        public override bool Equals(object obj)
        {
            // Any PdfCmykColorSpace equals this one, since the class stores no parameters of its
            // own.
            return obj is PdfCmykColorSpace;
        }

        #endregion Methods 

        #region Properties (4) 

        public static PdfCmykColorSpace Instance
        {
            get
            {
                return instance;
            }
        }

        internal override string ExitActivity
        {
            get
            {
                return "DeviceCMYK";
            }
        }

        #endregion Properties 

        #region Methods (1) 

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Methods 

        #region Properties (5) 

        public override int ColorComponentCount
        {
            get
            {
                return 4;
            }
        }

        internal override PdfColorSpaceType FindPlugin
        {
            get
            {
                return PdfColorSpaceType.Cmyk;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            double redComponent = 0;
            double blueComponent = 0;
            double greenComponent = 0;
            // Go by position, not by local names: the first ref output fills rgbOffset, the second
            // rgbOffset + 1 and the third rgbOffset + 2.
            PdfColorUtility.ConvertCmykToRgb(color, colorOffset, ref redComponent, ref blueComponent, ref greenComponent);

            // Adding 0.5 before the cast rounds to nearest: 0.5 becomes 127.5 + 0.5, stored as
            // 128.
            rgb[rgbOffset] = (byte)(redComponent * 255 + 0.5);
            rgb[rgbOffset + 1] = (byte)(blueComponent * 255 + 0.5);
            rgb[rgbOffset + 2] = (byte)(greenComponent * 255 + 0.5);
        }

        internal override void DisableDevice(double[] color, int colorOffset, double[] output, int outputOffset)
        {
            // The four CMYK components pass through unchanged.
            output[outputOffset] = color[colorOffset];
            output[outputOffset + 1] = color[colorOffset + 1];
            output[outputOffset + 2] = color[colorOffset + 2];
            output[outputOffset + 3] = color[colorOffset + 3];
        }

        internal override PdfColor NavigateLine(double[] components)
        {
            // Only the first four entries are read, so the array must hold at least four.
            return new PdfCmykColor(components[0], components[1], components[2], components[3]);
        }

        #endregion Properties 
    }
}
