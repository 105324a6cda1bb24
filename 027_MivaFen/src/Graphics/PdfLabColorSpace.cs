/*
 * Models a Lab color space kept as a two-element COS array: the Lab name and a dictionary holding
 * WhitePoint, BlackPoint and Range. The properties read and write those dictionary entries
 * directly. ConvertToRgb and DisableDevice both turn L, a and b into RGB with the same steps: the
 * inverse Lab curve, a fixed 3x3 matrix with per-channel scale factors, and a square root. The
 * first returns bytes and the second returns values from 0 to 1. NavigateLine wraps raw values in
 * a PdfLabColor, whose setters validate them.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    public class PdfLabColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Initializes new instance of Lab color space.
        /// </summary>
        /// <param name="cosArray">PDF COS object</param>
        internal PdfLabColorSpace(PdfCosArray cosArray)
            : base(cosArray)
        {
            // The array is used as given; slot 1 is expected to hold the parameter dictionary that
            // the properties read.
            this.type = PdfColorSpaceType.Lab;
        }

        /// <summary>
        /// Initializes new instance of Lab color space.
        /// </summary>
        public PdfLabColorSpace()
            : base(new PdfCosArray())
        {
            // Slot 1 must be the dictionary because every property casts ReduceResource[1] to
            // PdfCosDictionary.
            this.ReduceResource.Add(PdfNames.Lab);
            this.ReduceResource.Add(new PdfCosDictionary());
            // A white point is written at once, since its setter refuses null and the getter reads
            // it back from the dictionary.
            this.WhitePoint = new double[] { 0.9505, 1.0, 1.089 };
            this.type = PdfColorSpaceType.Lab;
        }

        internal PdfCosArray ReduceResource
        {
            get {    return AllocateMethod as PdfCosArray; }
        }

        /// <summary>
        /// Gets or sets white point for this Lab color. Value is double array with three values.
        /// </summary>
        public double[] WhitePoint
        {
            get
            {
                double[] wp = null;
                PdfCosArray arr = (this.ReduceResource[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;
                if (arr != null)
                {
                    // The COS array is turned into a double array; the getter returns null when
                    // the entry is absent.
                    wp = arr.UnregisterSymbol();
                }

                return wp;
            }
            set
            {
                // A white point is required, so null and arrays of any length other than 3 throw.
                if (value == null || value.Length != 3)
                {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(31513), ClientSettings.CloneDirectory(31534));
                }

                (this.ReduceResource[1] as PdfCosDictionary)[PdfNames.WhitePoint] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets black point for this Lab color. Value is double array with three values.
        /// </summary>
        public double[] BlackPoint
        {
            get
            {
                double[] bp = null;
                PdfCosArray arr = (this.ReduceResource[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;
                if (arr != null)
                {
                    bp = arr.UnregisterSymbol();
                }

                return bp;
            }

            set
            {
                // Null is allowed and removes the BlackPoint entry; any other length than 3
                // throws.
                if (value != null && value.Length != 3)
                {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(31611), ClientSettings.CloneDirectory(31632));
                }

                PdfCosDictionary dict = this.ReduceResource[1] as PdfCosDictionary;
                if (value != null)
                {
                    dict[PdfNames.BlackPoint] = new PdfCosArray(value);
                }
                else
                {
                    dict[PdfNames.BlackPoint] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets range values for this Lab color. Value is double array with four values.
        /// </summary>
        public double[] Range
        {
            get
            {
                double[] arr = null;
                PdfCosArray a = (this.ReduceResource[1] as PdfCosDictionary)[PdfNames.Range] as PdfCosArray;
                if (a != null)
                {
                    arr = a.UnregisterSymbol();
                }

                return arr;
            }
            set
            {
                // Null removes the Range entry; otherwise four values are needed, read by
                // PdfLabColor as a min, a max, b min, b max.
                if (value != null && value.Length != 4)
                {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(33982), ClientSettings.CloneDirectory(33993));
                }

                PdfCosDictionary dict = this.ReduceResource[1] as PdfCosDictionary;
                if (value != null)
                {
                    dict[PdfNames.Range] = new PdfCosArray(value);
                }
                else
                {
                    dict[PdfNames.Range] = null;
                }
            }
        }

        /// <summary>
        /// Gets a number representing the color arrangement.
        /// </summary>
        public override int ColorComponentCount
        {
            // Each Lab color has three components: L, a and b.
            get { return 3; }
        }

        /// <summary>
        /// Gets type of color space used to create this instance.
        /// </summary>
        internal override PdfColorSpaceType FindPlugin
        {
            // Lab colors are always reported as RGB, which matches the output of both conversion
            // methods.
            get { return PdfColorSpaceType.Rgb; }
        }

        /// <summary>
        /// Convert double color value to RGB. Internal use only.
        /// </summary>
        /// <param name="color">Color as double value.</param>
        /// <param name="colorOffset">Color offset in the color array.</param>
        /// <param name="rgb">RGB color.</param>
        /// <param name="rgbOffset">RGB color offset in the rgb array.</param>
        /// <param name="threadID">ID of rendering thread.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            double l = color[colorOffset];
            double a = color[colorOffset + 1];
            double b = color[colorOffset + 2];
            double fx, fy, fz, fx3, fy3, fz3;
            double r, g, bb;

            const double k_1 = 6.0 / 29;
            const double k_2 = 4.0 / 29;
            const double k_3 = 3 * k_1 * k_1;

            // The inverse Lab curve cubes f at or above 6/29 and uses the linear segment below it.
            // L 0 gives fy = 16/116 = 4/29, so the linear term is exactly 0 and the result is
            // black.
            fy = (l + 16) / 116;
            fx = fy + (a / 500);
            fz = fy - (b / 200);

            fx3 = fx >= k_1 ? fx * fx * fx : k_3 * (fx - k_2);
            fy3 = fy >= k_1 ? fy * fy * fy : k_3 * (fy - k_2);
            fz3 = fz >= k_1 ? fz * fz * fz : k_3 * (fz - k_2);

            // With L 100 and a = b = 0 all three cubes are 1; r is then (3.240449 - 1.537136 -
            // 0.498531) * 0.830026, about 1.0, and g and bb likewise come out near 1.0, so white
            // maps to 255, 255, 255.
            r = ((3.240449 * fx3) + (-1.537136 * fy3) + (-0.498531 * fz3)) * 0.830026;
            g = ((-0.969265 * fx3) + (1.876011 * fy3) + (0.041556f * fz3)) * 1.05452;
            bb = ((0.055643 * fx3) + (-0.204026 * fy3) + (1.057229 * fz3)) * 1.1003;

            // gamma
            rgb[rgbOffset] = (byte)((Math.Sqrt(r < 0d ? 0d : r > 1d ? 1d : r) * 255.0) + 0.5);
            // Each channel is clamped to 0 to 1, square-rooted, scaled to 255 and rounded by
            // adding 0.5 before truncation.
            rgb[rgbOffset + 1] = (byte)((Math.Sqrt(g < 0d ? 0d : g > 1d ? 1d : g) * 255.0) + 0.5);
            rgb[rgbOffset + 2] = (byte)((Math.Sqrt(bb < 0d ? 0d : bb > 1d ? 1d : bb) * 255.0) + 0.5);
        }

        /// <summary>
        /// Converts a color to device values. Internal use only.
        /// </summary>
        /// <param name="color">Color of color space.</param>
        /// <param name="colorOffset">Offset in color array.</param>
        /// <param name="deviceValue">Converted color.</param>
        /// <param name="deviceValueOffset">Offset in device value array.</param>
        internal override void DisableDevice(double[] color, int colorOffset, double[] deviceValue, int deviceValueOffset)
        {
            double l = color[colorOffset];
            double a = color[colorOffset + 1];
            double b = color[colorOffset + 2];
            double fx, fy, fz, fx3, fy3, fz3;
            double r, g, bb;

            const double k_1 = 6.0 / 29;
            const double k_2 = 4.0 / 29;
            const double k_3 = 3 * k_1 * k_1;

            // These are the same steps as ConvertToRgb, so both methods give matching colors for
            // the same input.
            fy = (l + 16) / 116;
            fx = fy + (a / 500);
            fz = fy - (b / 200);

            fx3 = fx >= k_1 ? fx * fx * fx : k_3 * (fx - k_2);
            fy3 = fy >= k_1 ? fy * fy * fy : k_3 * (fy - k_2);
            fz3 = fz >= k_1 ? fz * fz * fz : k_3 * (fz - k_2);

            r = ((3.240449 * fx3) + (-1.537136 * fy3) + (-0.498531 * fz3)) * 0.830026;
            g = ((-0.969265 * fx3) + (1.876011 * fy3) + (0.041556f * fz3)) * 1.05452;
            bb = ((0.055643 * fx3) + (-0.204026 * fy3) + (1.057229 * fz3)) * 1.1003;

            // gamma
            deviceValue[deviceValueOffset] = Math.Sqrt(r < 0d ? 0d : r > 1d ? 1d : r);
            deviceValue[deviceValueOffset + 1] = Math.Sqrt(g < 0d ? 0d : g > 1d ? 1d : g);
            deviceValue[deviceValueOffset + 2] = Math.Sqrt(bb < 0d ? 0d : bb > 1d ? 1d : bb);
        }

        /// <summary>
        /// Creates PDF color. Internal use only.
        /// </summary>
        /// <param name="color">Color as double value.</param>
        /// <returns>PDF color.</returns>
        internal override PdfColor NavigateLine(double[] color)
        {
            // The values pass through the PdfLabColor setters, so an L outside 0 to 100, or an a
            // or b outside this space's Range, throws here.
            return new PdfLabColor(this) { L = color[0], A = color[1], B = color[2] };
        }
    }
}
