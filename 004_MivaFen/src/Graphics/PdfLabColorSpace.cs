namespace MivaFen.Graphics
{
    using Core;
    using Core.Cos;
    using System;
    using System.ComponentModel;
    using MivaFen.Xamarin.Android;

    /// <summary>
    /// Represents the CIE-based three-component L*a*b* color space in which one component is luminance and the other two are chromaticity components.
    /// </summary>
    /// <remarks>
    /// Since the L*a*b* color space is not device-dependent, no conversion is needed, and it is not limited to any particular hardware devices.
    /// </remarks>
    public class PdfLabColorSpace : PdfColorSpace
    {
        internal PdfLabColorSpace(PdfCosArray array)
            : base(array)
        {
            this.type = PdfColorSpaceType.Lab;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="PdfLabColorSpace"/> with default L*a*b* values.
        /// </summary>
        public PdfLabColorSpace()
            : base(new PdfCosArray())
        {
            // The array is [Lab, parameters]. Every property reads slot 1 as the parameter
            // dictionary, so the dictionary must be added second.
            this.TestOptions.Add(PdfNames.Lab);

            var pars = new PdfCosDictionary();
            this.TestOptions.Add(pars);

            // Only the white point is written here; BlackPoint and Range stay absent until they
            // are set.
            this.WhitePoint = new[] { 0.9505, 1.0000, 1.0890 };

            this.type = PdfColorSpaceType.Lab;
        }

        /// <summary>
        /// Gets CIE [Lab, pars].
        /// </summary>
        internal PdfCosArray TestOptions => this.BatchBuildTreeNode as PdfCosArray;

        /// <summary>
        /// Gets or sets XYZ coordinates of white reference point as double[3].
        /// </summary>
        /// <remarks>
        /// The non-negative values default to [0.9505, 1.0000, 1.0890].
        /// The expectation is that WhitePoint[1] == 1, however, that attribute is not verified.
        /// </remarks>
        public double[] WhitePoint
        {
            get
            {
                double[] d = null;

                var xp = this.TestOptions[1] as PdfCosDictionary;
                var wp = xp[PdfNames.WhitePoint] as PdfCosArray;
                // The getter returns null when the entry is absent; no default is substituted.
                if (wp != null)
                {
                    d = wp.DeleteBuilder();
                }

                return d;
            }

            set
            {
                // Exactly three values are needed. Null is rejected here, unlike in BlackPoint and
                // Range.
                if (value == null || value.Length != 3)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(31644), FunctionResolver.OpenNode(31665));
                }

                var pars = this.TestOptions[1] as PdfCosDictionary;
                pars[PdfNames.WhitePoint] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets XYZ coordinates of black reference point as double[3].
        /// </summary>
        /// <remarks>
        /// All three values shall be non-negative. Default is [0, 0, 0].
        /// Alternatively, can be set to null as a convenience.
        /// </remarks>
        public double[] BlackPoint
        {
            get
            {
                double[] d = null;

                var xp = this.TestOptions[1] as PdfCosDictionary;
                var wp = xp[PdfNames.BlackPoint] as PdfCosArray;
                if (wp != null)
                {
                    d = wp.DeleteBuilder();
                }

                return d;
            }

            set
            {
                if (value != null && value.Length != 3)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(31742), FunctionResolver.OpenNode(31763));
                }

                var pars = this.TestOptions[1] as PdfCosDictionary;
                if (value != null)
                {
                    pars[PdfNames.BlackPoint] = new PdfCosArray(value);
                }
                else
                {
                    // Assigning null removes the entry instead of storing an empty array.
                    pars[PdfNames.BlackPoint] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the range of valid a* and b* values:
        /// {amin, amax, bmin, bmax}.
        /// </summary>
        /// <remarks>
        /// amin shall be less than amax; bmin shall be less than bmax.
        /// Default interval is [-100, 100].
        /// Alternatively, can be set to null as a convenience.
        /// </remarks>
        public double[] Range
        {
            get
            {
                double[] d = null;

                var xp = this.TestOptions[1] as PdfCosDictionary;
                var wp = xp[PdfNames.Range] as PdfCosArray;
                if (wp != null)
                {
                    d = wp.DeleteBuilder();
                }

                return d;
            }

            set
            {
                if (value != null)
                {
                    if (value.Length != 4)
                    {
                        // Exactly four values are required: amin, amax, bmin, bmax.
                        throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(34113), FunctionResolver.OpenNode(34124));
                    }
                }

                var pars = this.TestOptions[1] as PdfCosDictionary;
                if (value != null)
                {
                    pars[PdfNames.Range] = new PdfCosArray(value);
                }
                else
                {
                    // Removing Range lets PdfLabColor accept any a and b.
                    pars[PdfNames.Range] = null;
                }
            }
        }

        /// <summary>
        /// Gets a number of color component in this color space.
        /// </summary>
        public override int ColorComponentCount => 3;

        /// <summary>
        /// Gets a color space type that will be used when shading or drawing.
        /// </summary>
        internal override PdfColorSpaceType SearchView => PdfColorSpaceType.Rgb;

        /// <summary>
        /// Converts the L*a*b* color into an RGB color.
        /// This is not intended to be called by the application code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            double l = color[colorOffset];
            double a = color[colorOffset + 1];
            double b = color[colorOffset + 2];
            double x;

            // Worked example: L=100, a=0, b=0 gives fy, x and fx all equal to 1, so xr, yr and zr
            // are 1. Each row then sums to about 1 after its trailing factor, giving 255 per
            // channel. L=0 gives fy = 16/116, which takes the lower branch and yields 0.
            var fy = (l + 16) / 116.0;
            x = fy + (a / 500.0);
            var fx = fy - (b / 200.0);

            // Below the threshold the cube is replaced by a linear term that is zero at 16/116, so
            // dark inputs give small finite results.
            var xr = (x >= 0.206896551724137931) ? x * x * x : 0.128418549346016646 * (x - 16 / 116.0);
            var yr = (fy >= 0.206896551724137931) ? fy * fy * fy : 0.128418549346016646 * (fy - 16 / 116.0);
            var zr = (fx >= 0.206896551724137931) ? fx * fx * fx : 0.128418549346016646 * (fx - 16 / 116.0);

            var red = ((3.240449 * xr) + (-1.537136 * yr) + (-0.498531 * zr)) * 0.830026;
            var green = ((-0.969265 * xr) + (1.876011 * yr) + (0.04155600070953369 * zr)) * 1.05452;
            var blue = ((0.055643 * xr) + (-0.204026 * yr) + (1.057229 * zr)) * 1.1003;

            // Each channel is clamped to 0..1 before the square root, then scaled and rounded by
            // adding 0.5, so the byte stays within 0..255. For example, 0.25 gives a square root
            // of 0.5 and a byte of 128.
            rgb[rgbOffset] = (byte)((Math.Sqrt(red < 0 ? 0 : red > 1 ? 1 : red) * 0xFF) + 0.5);
            rgb[rgbOffset + 1] = (byte)((Math.Sqrt(green < 0 ? 0 : green > 1 ? 1 : green) * 0xFF) + 0.5);
            rgb[rgbOffset + 2] = (byte)((Math.Sqrt(blue < 0 ? 0 : blue > 1 ? 1 : blue) * 0xFF) + 0.5);
        }

        internal override void AttachAspect(double[] color, int colorOffset, double[] result, int resultOffset)
        {
            double l = color[colorOffset];
            double a = color[colorOffset + 1];
            double b = color[colorOffset + 2];
            double x;
            var fy = (l + 16) / 116.0;
            x = fy + (a / 500.0);
            var fx = fy - (b / 200.0);

            var xr = (x >= 0.206896551724137931) ? x * x * x : 0.128418549346016646 * (x - 16 / 116.0);
            var yr = (fy >= 0.206896551724137931) ? fy * fy * fy : 0.128418549346016646 * (fy - 16 / 116.0);
            var zr = (fx >= 0.206896551724137931) ? fx * fx * fx : 0.128418549346016646 * (fx - 16 / 116.0);

            var red = ((3.240449 * xr) + (-1.537136 * yr) + (-0.498531 * zr)) * 0.830026;
            var green = ((-0.969265 * xr) + (1.876011 * yr) + (0.04155600070953369 * zr)) * 1.05452;
            var blue = ((0.055643 * xr) + (-0.204026 * yr) + (1.057229 * zr)) * 1.1003;

            // This is the same conversion as ConvertToRgb, but the clamped, square-rooted values
            // are kept as 0..1 fractions instead of bytes.
            result[resultOffset] = Math.Sqrt(red < 0 ? 0 : red > 1 ? 1 : red);
            result[resultOffset + 1] = Math.Sqrt(green < 0 ? 0 : green > 1 ? 1 : green);
            result[resultOffset + 2] = Math.Sqrt(blue < 0 ? 0 : blue > 1 ? 1 : blue);
        }

        internal override PdfColor SplitTeltanex(double[] components)
        {
            var color = new PdfLabColor(this);

            // The setters validate, so L outside 0..100, or a and b outside Range, throw here.
            color.L = components[0];
            color.A = components[1];
            color.B = components[2];
            return color;
        }
    }
}
