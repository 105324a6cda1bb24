/*
 * Models a PDF Lab color space as a two-entry COS array: the name, and a dictionary holding
 * WhitePoint, an optional BlackPoint and an optional Range, which the properties read and write
 * directly. Colors are converted to RGB by the inverse CIE L*a*b* formula, then a fixed linear
 * matrix with per-channel scaling, clamping and a square root. ConvertToRgb yields bytes and
 * ToggleAspect yields 0..1 doubles. HideDialog builds PdfLabColor objects, whose setters check the
 * values.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public class PdfLabColorSpace : PdfColorSpace
    {
        internal PdfLabColorSpace(PdfCosArray array)
            : base(array)
        {
            type = PdfColorSpaceType.Lab;
        }

        public PdfLabColorSpace()
            : base(new PdfCosArray())
        {
            // Only WhitePoint is set; BlackPoint and Range start absent, so their getters return
            // null.
            array.Add(PdfNames.Lab);
            array.Add(new PdfCosDictionary());
            WhitePoint = new[] { 0.9505, 1, 1.089 };

            type = PdfColorSpaceType.Lab;
        }

        internal PdfCosArray array
        {
            get { return ChangeEditor as PdfCosArray; }
        }

        public double[] WhitePoint
        {
            get
            {
                double[] values = null;

                // Slot 1 must be a dictionary; an absent or non-array WhitePoint entry yields
                // null.
                var pointArray = ((array[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray);
                if (pointArray != null)
                {
                    values = pointArray.CloneView();
                }

                return values;
            }
            set
            {
                // Null and wrong-length arrays both raise ArgumentOutOfRangeException.
                if (value == null || value.Length != 3)
                {
                    throw new ArgumentOutOfRangeException("WhitePoint", "WhitePoint value must be an array with 3 numbers [xw yw zw].");
                }

                (array[1] as PdfCosDictionary)[PdfNames.WhitePoint] = new PdfCosArray(value);
            }
        }

        public double[] BlackPoint
        {
            get
            {
                double[] values = null;

                var pointArray = ((array[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray);
                if (pointArray != null)
                {
                    values = pointArray.CloneView();
                }

                return values;
            }
            set
            {
                if (value != null)
                {
                    if (value.Length != 3)
                    {
                        throw new ArgumentOutOfRangeException("BlackPoint", "BlackPoint value must be null or an array with 3 numbers [xb yb zb].");
                    }
                }

                // Null is accepted and stored for the entry; any other value needs exactly three
                // numbers.
                var dictionary = array[1] as PdfCosDictionary;
                if (value != null)
                {
                    dictionary[PdfNames.BlackPoint] = new PdfCosArray(value);
                }
                else
                {
                    dictionary[PdfNames.BlackPoint] = null;
                }
            }
        }

        public double[] Range
        {
            get
            {
                double[] values = null;

                // Null here means no range, and PdfLabColor then skips its a and b checks.
                var rangeArray = ((array[1] as PdfCosDictionary)[PdfNames.Range] as PdfCosArray);
                if (rangeArray != null)
                {
                    values = rangeArray.CloneView();
                }

                return values;
            }
            set
            {
                // Layout is [amin amax bmin bmax], matching the indexes PdfLabColor checks.
                if (value != null)
                {
                    if (value.Length != 4)
                    {
                        throw new ArgumentOutOfRangeException("Range", "Range value must be null or an array with 4 numbers [amin amax bmin bmax].");
                    }
                }

                var dictionary = array[1] as PdfCosDictionary;
                if (value != null)
                {
                    dictionary[PdfNames.Range] = new PdfCosArray(value);
                }
                else
                {
                    dictionary[PdfNames.Range] = null;
                }
            }
        }

        public override int ColorComponentCount
        {
            get { return 3; }
        }

        internal override PdfColorSpaceType SaveQueue
        {
            // Reports Rgb rather than Lab.
            get { return PdfColorSpaceType.Rgb; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            // The components are read starting at colorOffset.
            var l = color[colorOffset];
            var astar = color[colorOffset + 1];
            var bstar = color[colorOffset + 2];

            // Undoes the L*a*b* encoding: values at or above 6/29 are cubed, and lower ones follow
            // a linear segment. With L=0 and a=b=0, tmp is 16/116 = 4/29, on the linear side, so
            // all three come out 0 and the result is black.
            var tmp = (l + 16.0) / 116.0;
            var tmpX = tmp + astar / 500.0;
            var tmpZ = tmp - bstar / 200.0;

            var fX = tmpX >= 6.0 / 29 ? tmpX * tmpX * tmpX : 3 * (6.0 / 29) * (6.0 / 29) * (tmpX - 4.0 / 29);
            var fY = tmp >= 6.0 / 29 ? tmp * tmp * tmp : 3 * (6.0 / 29) * (6.0 / 29) * (tmp - 4.0 / 29);
            var fZ = tmpZ >= 6.0 / 29 ? tmpZ * tmpZ * tmpZ : 3 * (6.0 / 29) * (6.0 / 29) * (tmpZ - 4.0 / 29);

            // With L=100 and a=b=0, fX, fY and fZ are all 1, and each row times its factor comes
            // to about 1.0000, so after clamping every channel is 255.
            var r = (3.240449 * fX - 1.537136 * fY - 0.498531 * fZ) * 0.830026;
            var g = (-0.969265 * fX + 1.876011 * fY + 0.0415560f * fZ) * 1.054520;
            var b = (0.055643 * fX - 0.204026 * fY + 1.057229 * fZ) * 1.100300;

            // Each channel is clamped to 0..1, square-rooted and scaled, with +0.5 rounding to the
            // nearest byte; e.g. 0.25 gives 0.5*255+0.5, which is 128.
            rgb[rgbOffset] = (byte)(Math.Sqrt(r < 0 ? 0 : (r > 1 ? 1 : r)) * 255 + 0.5);
            rgb[rgbOffset + 1] = (byte)(Math.Sqrt(g < 0 ? 0 : (g > 1 ? 1 : g)) * 255 + 0.5);
            rgb[rgbOffset + 2] = (byte)(Math.Sqrt(b < 0 ? 0 : (b > 1 ? 1 : b)) * 255 + 0.5);
        }

        internal override void ToggleAspect(double[] srcColor, int srcColorOffset, double[] destColor, int destColorOffset)
        {
            // Uses the same formula as ConvertToRgb, but the result stays as 0..1 doubles without
            // the 255 scaling.
            var l = srcColor[0];
            var astar = srcColor[1];
            var bstar = srcColor[2];

            var tmp = (l + 16.0) / 116.0;
            var tmpX = tmp + astar / 500.0;
            var tmpZ = tmp - bstar / 200.0;

            var fX = tmpX >= 6.0 / 29 ? tmpX * tmpX * tmpX : 3 * (6.0 / 29) * (6.0 / 29) * (tmpX - 4.0 / 29);
            var fY = tmp >= 6.0 / 29 ? tmp * tmp * tmp : 3 * (6.0 / 29) * (6.0 / 29) * (tmp - 4.0 / 29);
            var fZ = tmpZ >= 6.0 / 29 ? tmpZ * tmpZ * tmpZ : 3 * (6.0 / 29) * (6.0 / 29) * (tmpZ - 4.0 / 29);

            var r = (3.240449 * fX - 1.537136 * fY - 0.498531 * fZ) * 0.830026;
            var g = (-0.969265 * fX + 1.876011 * fY + 0.0415560f * fZ) * 1.054520;
            var b = (0.055643 * fX - 0.204026 * fY + 1.057229 * fZ) * 1.100300;

            destColor[destColorOffset] = Math.Sqrt(r < 0 ? 0 : (r > 1 ? 1 : r));
            destColor[destColorOffset + 1] = Math.Sqrt(g < 0 ? 0 : (g > 1 ? 1 : g));
            destColor[destColorOffset + 2] = Math.Sqrt(b < 0 ? 0 : (b > 1 ? 1 : b));
        }

        internal override PdfColor HideDialog(double[] color)
        {
            // Values go through PdfLabColor's setters, so an L outside 0..100, or an a or b
            // outside Range, throws here.
            return new PdfLabColor(this) { L = color[0], A = color[1], B = color[2] };
        }
    }
}
