/*
 * Wraps a PDF Lab color space array: a name followed by a parameter dictionary whose WhitePoint,
 * BlackPoint and Range entries the properties read and write directly. Both conversions to RGB run
 * the same fixed-constant arithmetic from L*, a*, b*: ConvertToRgb writes bytes and ChangeResource
 * writes 0..1 doubles. CreateColor builds a PdfLabColor whose setters check values against this
 * space's Range.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.ComponentModel;

namespace MivaFen.Graphics
{
    /// <summary>
    /// CIE-based L*a*b* color space.
    /// </summary>
    public class PdfLabColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Wraps a parsed array and assumes slot 1 is the dictionary; every property casts slot 1
        /// and fails if it is not a dictionary.
        /// </summary>
        internal PdfLabColorSpace(PdfCosArray cosColorSpace)
            : base(cosColorSpace)
        {
            this.type = PdfColorSpaceType.Lab;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfLabColorSpace"/> class.
        /// </summary>
        public PdfLabColorSpace()
            : base(new PdfCosArray())
        {
            // Slot 0 is the name and slot 1 the parameter dictionary; the properties below index
            // slot 1 directly.
            CosLab.Add(PdfNames.Lab);
            CosLab.Add(new PdfCosDictionary());
            // A white point is set at once so that the dictionary built here always carries one.
            WhitePoint = new [] { 0.9505, 1.0, 1.0890 };

            this.type = PdfColorSpaceType.Lab;
        }

        internal PdfCosArray CosLab
        {
            get { return this.CosColorSpace as PdfCosArray; }
        }

        /// <summary>
        /// Gets and sets whitepoint values of color space.
        /// </summary>
        public double[] WhitePoint
        {
            get
            {
                double[] value = null;

                // Returns null when the entry is missing or is not an array.
                PdfCosArray whitePoint = (CosLab[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;
                if (whitePoint != null)
                {
                    value = whitePoint.ToDoubleArray();
                }

                return value;
            }
            set
            {
                // Unlike BlackPoint and Range, null is rejected here, so the white point entry
                // cannot be removed through this setter.
                if ((value == null) || (value.Length != 3))
                {
                    throw new ArgumentOutOfRangeException(PdfResources.Value3ElementsArrayRequiredText, "WhitePoint");
                }

                (CosLab[1] as PdfCosDictionary)[PdfNames.WhitePoint] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets and sets blackpoint values of color space.
        /// </summary>
        public double[] BlackPoint
        {
            get
            {
                double[] value = null;

                PdfCosArray blackPoint = (CosLab[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;
                if (blackPoint != null)
                {
                    value = blackPoint.ToDoubleArray();
                }

                return value;
            }
            set
            {
                // Null is allowed and removes the entry; any non-null value must have exactly
                // three numbers.
                if ((value != null) && (value.Length != 3))
                {
                    throw new ArgumentOutOfRangeException(PdfResources.Value3ElementsArrayRequiredText, "BlackPoint");
                }

                PdfCosDictionary d = CosLab[1] as PdfCosDictionary;

                if (value != null)
                {
                    d[PdfNames.BlackPoint] = new PdfCosArray(value);
                }
                else
                {
                    // Assigning null to the dictionary key removes the black point.
                    d[PdfNames.BlackPoint] = null;
                }
            }
        }

        /// <summary>
        /// Gets and sets range values of color space.
        /// </summary>
        public double[] Range
        {
            get
            {
                double[] value = null;

                // Null when absent; PdfLabColor then skips its a* and b* range checks.
                PdfCosArray range = (CosLab[1] as PdfCosDictionary)[PdfNames.Range] as PdfCosArray;
                if (range != null)
                {
                    value = range.ToDoubleArray();
                }

                return value;
            }
            set
            {
                // Four numbers are needed because PdfLabColor reads [0],[1] as the a* bounds and
                // [2],[3] as the b* bounds.
                if (value != null)
                {
                    if (value.Length != 4)
                    {
                        throw new ArgumentOutOfRangeException(PdfResources.Value4ElementsArrayRequiredText, "Range");
                    }
                }

                PdfCosDictionary d = CosLab[1] as PdfCosDictionary;

                if (value != null)
                {
                    d[PdfNames.Range] = new PdfCosArray(value);
                }
                else
                {
                    d[PdfNames.Range] = null;
                }
            }
        }

        /// <summary>
        /// Number of color components in color space.
        /// </summary>
        public override int ColorComponentCount
        {
            // Always three values: L*, a* and b*.
            get { return 3; }
        }

        internal override PdfColorSpaceType ColorUsage
        {
            // Lab colors are handled as RGB output, matching the conversions below.
            get { return PdfColorSpaceType.Rgb; }
        }


        /// <summary>
        /// Convert Lab color to rgb.
        /// </summary>
        /// <param name="color">Lab color</param>
        /// <param name="colorOffset">color array offset</param>
        /// <param name="rgb">destination rgb array</param>
        /// <param name="rgbOffset">destination array offset</param>
        /// <param name="threadID">unused</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            double l = color[colorOffset];      // L
            double a = color[colorOffset + 1];      // A
            double b = color[colorOffset + 2];      // B

            // Only the fixed constants in this method are used; WhitePoint, BlackPoint and Range
            // from the dictionary are never read, so changing them does not change the result.
            double var_Y = (l + 16.0) / 116.0;
            double var_X = var_Y + a / 500.0;
            double var_Z = var_Y - b / 200.0;

            double var_Y3 = var_Y * var_Y * var_Y;
            double var_X3 = var_X * var_X * var_X;
            double var_Z3 = var_Z * var_Z * var_Z;

            // Each of X, Y and Z takes the cube above the threshold and the linear formula below
            // it; for L* = 0, Y sits on the linear side and becomes 0.
            var_X = var_X >= 0.20689655172413793 ? var_X3 : 0.12841854934601665 * (var_X - 16d / 116d);
            var_Y = var_Y >= 0.20689655172413793 ? var_Y3 : 0.12841854934601665 * (var_Y - 16d / 116d);
            var_Z = var_Z >= 0.20689655172413793 ? var_Z3 : 0.12841854934601665 * (var_Z - 16d / 116d);

            const double white_X = 0.830026;
            const double white_Y = 1.054520;
            const double white_Z = 1.100300;

            // For L* = 100 with a* = b* = 0, X, Y and Z are all 1, and r, g and b each come out
            // just above 1.0.
            double r = (3.2404490 * var_X - 1.5371360 * var_Y - 0.4985310 * var_Z) * white_X;
            double g = (-0.9692650 * var_X + 1.8760110 * var_Y + 0.04155600070953369 * var_Z) * white_Y;
            double b1 = (0.0556430 * var_X - 0.2040260 * var_Y + 1.0572290 * var_Z) * white_Z;

            // Each channel is clamped to 0..1, square-rooted, then scaled to 0..255 with +0.5
            // rounding; the L* = 100 case clamps to 1 and gives 255,255,255, while L* = 0 gives
            // 0,0,0.
            rgb[rgbOffset] = (byte)(Math.Sqrt(r < 0 ? 0 : r > 1.0 ? 1.0 : r) * 255.0 + 0.5);
            rgb[rgbOffset + 1] = (byte)(Math.Sqrt(g < 0 ? 0 : g > 1.0 ? 1.0 : g) * 255.0 + 0.5);
            rgb[rgbOffset + 2] = (byte)(Math.Sqrt(b1 < 0 ? 0 : b1 > 1.0 ? 1.0 : b1) * 255.0 + 0.5);
        }

        /// <summary>
        /// Same arithmetic as ConvertToRgb, but it writes the clamped, square-rooted channels as
        /// 0..1 doubles with no byte scaling.
        /// </summary>
        internal override void ChangeResource(double[] color, int colorOffset, double[] rgb, int rgbOffset)
        {
            double l = color[colorOffset];      // L
            double a = color[colorOffset + 1];      // A
            double b = color[colorOffset + 2];      // B

            double var_Y = (l + 16.0) / 116.0;
            double var_X = var_Y + a / 500.0;
            double var_Z = var_Y - b / 200.0;

            double var_Y3 = var_Y * var_Y * var_Y;
            double var_X3 = var_X * var_X * var_X;
            double var_Z3 = var_Z * var_Z * var_Z;

            var_X = var_X >= 0.20689655172413793 ? var_X3 : 0.12841854934601665 * (var_X - 16d / 116d);
            var_Y = var_Y >= 0.20689655172413793 ? var_Y3 : 0.12841854934601665 * (var_Y - 16d / 116d);
            var_Z = var_Z >= 0.20689655172413793 ? var_Z3 : 0.12841854934601665 * (var_Z - 16d / 116d);

            const double white_X = 0.830026;
            const double white_Y = 1.054520;
            const double white_Z = 1.100300;

            double r = (3.2404490 * var_X - 1.5371360 * var_Y - 0.4985310 * var_Z) * white_X;
            double g = (-0.9692650 * var_X + 1.8760110 * var_Y + 0.04155600070953369 * var_Z) * white_Y;
            double b1 = (0.0556430 * var_X - 0.2040260 * var_Y + 1.0572290 * var_Z) * white_Z;

            // Clamping before the square root keeps negative channels from producing NaN.
            rgb[rgbOffset] = Math.Sqrt(r < 0 ? 0 : r > 1.0 ? 1.0 : r);
            rgb[rgbOffset + 1] = Math.Sqrt(g < 0 ? 0 : g > 1.0 ? 1.0 : g);
            rgb[rgbOffset + 2] = Math.Sqrt(b1 < 0 ? 0 : b1 > 1.0 ? 1.0 : b1);
        }

        internal override PdfColor CreateColor(double[] values)
        {
            return new PdfLabColor(this)
                       {
                           L = values[0],
                           A = values[1],
                           B = values[2]
                       };
        }
    }
}
