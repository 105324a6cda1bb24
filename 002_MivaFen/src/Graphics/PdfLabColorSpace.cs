/*
 * Models a PDF Lab color space as a two-entry array: the Lab name followed by a parameter
 * dictionary that holds WhitePoint, BlackPoint and Range. The array-backed properties read and
 * write entries of that dictionary directly, so every change lands in the underlying array.
 * ConvertToRgb and ConvertComponents apply the same inverse CIE L*a*b* transform, emitting bytes
 * or doubles respectively. CreateColor builds a color bound to this space from operand values.
 */
using System;
using System.ComponentModel;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public class PdfLabColorSpace : PdfColorSpace
    {
        #region implicit declaration

        /// <summary>
        /// Wraps an existing array. The property accessors assume index 1 of that array is the
        /// parameter dictionary.
        /// </summary>
        internal PdfLabColorSpace(PdfCosArray syncObjectToken) : base(syncObjectToken)
        {
            type = PdfColorSpaceType.Lab;
        }

        /// <summary>
        /// Builds a fresh array. Adding the name first and the dictionary second gives the index 1
        /// layout that every property accessor relies on. WhitePoint is set last because its setter
        /// writes into that dictionary.
        /// </summary>
        public PdfLabColorSpace() : base(new PdfCosArray())
        {
            CosArray.Add(PdfNames.Lab);

            CosArray.Add(new PdfCosDictionary());
            WhitePoint = new double[] { 0.9505, 1.0, 1.089 };
            type = PdfColorSpaceType.Lab;
        }

        internal PdfCosArray CosArray
        {
            get { return (InternalCosObject as PdfCosArray); }
        }
        #endregion


        #region properties

        public double[] WhitePoint
        {
            get
            {
                double[] whitePoint = null;

                // Returns null when the key is absent or its value is not an array.
                PdfCosArray whitePointInternal = (CosArray[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;
                if (whitePointInternal != null)
                {
                    whitePoint = whitePointInternal.ToDoubleArray();
                }

                return (whitePoint);
            }
            set
            {
                // Null or any length other than 3 is rejected, so WhitePoint cannot be cleared
                // through this setter.
                if (value == null || (value != null && value.Length != 3))
                {
                    throw new ArgumentOutOfRangeException("WhitePoint", "WhitePoint array must have 3 elements.");
                }

                (CosArray[1] as PdfCosDictionary)[PdfNames.WhitePoint] = new PdfCosArray(value);
            }
        }

        public double[] BlackPoint
        {
            get
            {
                double[] blackPoint = null;

                PdfCosArray blackPointInternal = (CosArray[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;
                if (blackPointInternal != null)
                {
                    blackPoint = blackPointInternal.ToDoubleArray();
                }

                return (blackPoint);
            }
            set
            {
                // Unlike WhitePoint, null is accepted here and stores null under the key instead
                // of throwing.
                if (value != null && (value != null && value.Length != 3))
                {
                    throw new ArgumentOutOfRangeException("BlackPoint", "BlackPoint array must have 3 elements.");
                }

                PdfCosDictionary dictionary = CosArray[1] as PdfCosDictionary;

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
                double[] range = null;

                PdfCosArray rangeInternal = (CosArray[1] as PdfCosDictionary)[PdfNames.Range] as PdfCosArray;
                if (rangeInternal != null)
                {
                    range = rangeInternal.ToDoubleArray();
                }

                return (range);
            }
            set
            {
                // Range takes four values, whereas the point properties take three.
                if (value != null && (value != null && value.Length != 4))
                {
                    throw new ArgumentOutOfRangeException("Range", "Range array must have 4 elements.");
                }

                PdfCosDictionary dictionary = CosArray[1] as PdfCosDictionary;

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

        /// <summary>
        /// Three components, read in the order L, a, b by the conversion methods below.
        /// </summary>
        public override int ColorComponentCount
        {
            get { return 3; }
        }

        internal override PdfColorSpaceType InternalType
        {
            get { return (PdfColorSpaceType.Rgb); }
        }

        #endregion

        #region methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
        {
            double colorL = color[colorOffset];
            double colorA = color[colorOffset + 1];
            double colorB = color[colorOffset + 2];

            // Inverse of the Lab f function. A value at or above 6/29 is cubed; below it the
            // linear segment is used. For example, L=0 gives fy=16/116=4/29, which falls on the
            // linear branch and yields 0.
            double fy = (colorL + 16.0) / 116.0;
            double fx = fy + (colorA / 500.0);
            double fz = fy - (colorB / 200.0);

            double X = ((fx >= 6.0 / 29.0) ? fx * fx * fx : (108.0 / 841.0) * (fx - 4.0 / 29.0));
            double Y = ((fy >= 6.0 / 29.0) ? fy * fy * fy : (108.0 / 841.0) * (fy - 4.0 / 29.0));
            double Z = ((fz >= 6.0 / 29.0) ? fz * fz * fz : (108.0 / 841.0) * (fz - 4.0 / 29.0));
            // Each channel is the linear combination scaled by its own factor. For L=100, a=0,
            // b=0, X=Y=Z=1 and red is 1.204782×0.830026≈1.0; green and blue come out near 1.0 the
            // same way.
            double colorR = (3.240449 * X + -1.537136 * Y + -0.498531 * Z) * 0.830026;
            double colorG = (-0.969265 * X + 1.876011 * Y + 0.04155600070953369 * Z) * 1.05452;
            double colorBA = (0.055643 * X + -0.204026 * Y + 1.057229 * Z) * 1.1003;

            // Each channel is clamped to [0,1], passed through a square root and scaled to 0–255.
            // Adding 0.5 rounds before the byte cast truncates; the maximum 255.5 truncates to
            // 255, so the cast cannot overflow.
            rgb[rgbOffset] = (byte)(Math.Sqrt((colorR < 0.0) ? 0.0 : (colorR > 1.0) ? 1.0 : colorR) * 255.0 + 0.5);
            rgb[rgbOffset + 1] = (byte)(Math.Sqrt((colorG < 0.0) ? 0.0 : (colorG > 1.0) ? 1.0 : colorG) * 255.0 + 0.5);
            rgb[rgbOffset + 2] = (byte)(Math.Sqrt((colorBA < 0.0) ? 0.0 : (colorBA > 1.0) ? 1.0 : colorBA) * 255.0 + 0.5);
        }

        /// <summary>
        /// Repeats ConvertToRgb's math step for step, but writes the square-rooted values in [0,1]
        /// as doubles instead of bytes. A change to one method's formula must be mirrored in the
        /// other.
        /// </summary>
        internal override void ConvertComponents(double[] converterParameters, int converterParametersOffset, double[] newMatrix, int newMatrixOffset)
        {
            double colorL = converterParameters[converterParametersOffset];
            double colorA = converterParameters[converterParametersOffset + 1];
            double colorB = converterParameters[converterParametersOffset + 2];

            double fy = (colorL + 16.0) / 116.0;
            double fx = fy + (colorA / 500.0);
            double fz = fy - (colorB / 200.0);

            double X = ((fx >= 6.0 / 29.0) ? fx * fx * fx : (108.0 / 841.0) * (fx - 4.0 / 29.0));
            double Y = ((fy >= 6.0 / 29.0) ? fy * fy * fy : (108.0 / 841.0) * (fy - 4.0 / 29.0));
            double Z = ((fz >= 6.0 / 29.0) ? fz * fz * fz : (108.0 / 841.0) * (fz - 4.0 / 29.0));
            double colorR = (3.240449 * X + -1.537136 * Y + -0.498531 * Z) * 0.830026;
            double colorG = (-0.969265 * X + 1.876011 * Y + 0.04155600070953369 * Z) * 1.05452;
            double colorBA = (0.055643 * X + -0.204026 * Y + 1.057229 * Z) * 1.1003;

            newMatrix[newMatrixOffset] = Math.Sqrt((colorR < 0.0) ? 0.0 : (colorR > 1.0) ? 1.0 : colorR);
            newMatrix[newMatrixOffset + 1] = Math.Sqrt((colorG < 0.0) ? 0.0 : (colorG > 1.0) ? 1.0 : colorG);
            newMatrix[newMatrixOffset + 2] = Math.Sqrt((colorBA < 0.0) ? 0.0 : (colorBA > 1.0) ? 1.0 : colorBA);
        }

        internal override PdfColor CreateColor(double[] operandColorComponents)
        {
            // Reads only the first three operands; the array must hold at least three values or
            // indexing throws.
            return (new PdfLabColor(this) { L = operandColorComponents[0], A = operandColorComponents[1], B = operandColorComponents[2] });
        }

        #endregion
    }
}
