/*
 * Converts rendering-library paths, matrices, number arrays and blend modes into their
 * CoreGraphics forms, fills byte arrays with one value, and tiles one RGBA byte surface across
 * another. Every method is static and independent, sharing no state, so callers may use them in
 * any order. Values held as double pass through float on the way to nfloat, so CoreGraphics gets
 * single precision.
 */
#pragma warning disable 1591

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    using System;
    using global::CoreGraphics;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;

    internal class CoreGraphicsHelper
    {
		/// <summary>
		/// Walks the operators from OperatorsStart for OperatorsCount entries, while one cursor
		/// consumes coordinates from Points starting at PointsStart, so each operator must be
		/// followed by exactly the number of values its case reads (2, 2, 6, 4, 4, 0). lastX/lastY
		/// track the current point, which cases 3 and 4 use to fill in a missing control point.
		/// Example: operators 0,1,5 with points 10,20,30,40 give move to (10,20), line to (30,40),
		/// close, leaving the cursor four values past PointsStart. An operator code outside 0 to 5
		/// is skipped and consumes no points.
		/// </summary>
		internal static CGPath ToCGPath(GraphicPath painterPath)
        {
            CGPath result = new CGPath();

            float lastX = 0, lastY = 0;
            float x0, y0, x1, y1, x2, y2;

            int pointIndex = painterPath.PointsStart;

            for (int i = painterPath.OperatorsStart; i < painterPath.OperatorsStart + painterPath.OperatorsCount; i++)
            {
                switch (painterPath.Operators[i])
                {
                    case 0: // move to

                        lastX = (float)painterPath.Points[pointIndex++];
                        lastY = (float)painterPath.Points[pointIndex++];

                        result.MoveToPoint((nfloat)lastX, (nfloat)lastY);
                        break;

                    case 1: // line to

                        lastX = (float)painterPath.Points[pointIndex++];
                        lastY = (float)painterPath.Points[pointIndex++];

                        result.AddLineToPoint((nfloat)lastX, (nfloat)lastY);
                        break;

                    case 2: // cubic curve to (x1 y1 x2 y2 x3 y3)

                        x0 = (float)painterPath.Points[pointIndex++];
                        y0 = (float)painterPath.Points[pointIndex++];
                        x1 = (float)painterPath.Points[pointIndex++];
                        y1 = (float)painterPath.Points[pointIndex++];
                        x2 = (float)painterPath.Points[pointIndex++];
                        y2 = (float)painterPath.Points[pointIndex++];

                        result.AddCurveToPoint((nfloat)x0, (nfloat)y0, (nfloat)x1, (nfloat)y1, (nfloat)x2, (nfloat)y2);

                        // The end point becomes the current point, because a later case 3 uses it
                        // as its first control point.
                        lastX = x2;
                        lastY = y2;

                        break;

                    case 3: // cubic curve to (x1 y1 x2 y2)

                        x1 = (float)painterPath.Points[pointIndex++];
                        y1 = (float)painterPath.Points[pointIndex++];
                        x2 = (float)painterPath.Points[pointIndex++];
                        y2 = (float)painterPath.Points[pointIndex++];

                        // The first control point is the current point, so only the second control
                        // point and the end point are read.
                        result.AddCurveToPoint((nfloat)lastX, (nfloat)lastY, (nfloat)x1, (nfloat)y1, (nfloat)x2, (nfloat)y2);

                        lastX = x2;
                        lastY = y2;

                        break;

                    case 4: // cubic curve to (x2 y2 x3 y3) 

                        x0 = (float)painterPath.Points[pointIndex++];
                        y0 = (float)painterPath.Points[pointIndex++];
                        x2 = (float)painterPath.Points[pointIndex++];
                        y2 = (float)painterPath.Points[pointIndex++];

                        // The end point is passed again as the second control point.
                        result.AddCurveToPoint((nfloat)x0, (nfloat)y0, (nfloat)x2, (nfloat)y2, (nfloat)x2, (nfloat)y2);

                        lastX = x2;
                        lastY = y2;

                        break;

                    case 5: //close path

                        // Closing does not change lastX/lastY, so they keep the last point drawn
                        // before the close.
                        result.CloseSubpath();
                        break;
                }
            }

            return result;
        }

		/// <summary>
		/// Copies the six matrix entries into the matching CoreGraphics fields, with
		/// M11/M12/M21/M22 going to A/B/C/D and TX/TY to the translation.
		/// </summary>
		internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
        {
            return new CGAffineTransform()
            {
                A = (nfloat)(float)matrix.M11,
                B = (nfloat)(float)matrix.M12,
                C = (nfloat)(float)matrix.M21,
                D = (nfloat)(float)matrix.M22,

                Tx = (nfloat)(float)matrix.TX,
                Ty = (nfloat)(float)matrix.TY
            };
        }

		/// <summary>
		/// Writes val into the first 32 bytes, or into the whole array if it is shorter, then
		/// repeatedly copies the already-filled prefix to just after itself, doubling the block
		/// each time. Before each copy, index equals block, so the source range is always already
		/// filled. Example for length 100: bytes 0 to 31 are set one by one, then 32 bytes are
		/// copied to offset 32, then min(64, 36) = 36 bytes to offset 64, and the loop ends at
		/// index 128. An empty array is left untouched.
		/// </summary>
		internal static void FillArray(byte[] array, byte val)
        {
            int block = 32;   // start with blocks of 32 bytes
            int index = 0;

            int end = block < array.Length ? block : array.Length;

            while (index < end)
            {
                array[index++] = val;
            }

            end = array.Length;

            while (index < end)
            {
                System.Buffer.BlockCopy(array, 0, array, index, System.Math.Min(block, end - index));
                index += block;
                block *= 2; // increase the block size
            }
        }

		/// <summary>
		/// Returns a new array of the same length, with each double cast to nfloat, so an empty
		/// input gives an empty result.
		/// </summary>
		internal static nfloat[] ToNFloatArray(double[] array)
        {
            nfloat[] result = new nfloat[array.Length];

            for (int i = 0; i < array.Length; i++)
            {
                result[i] = (nfloat)array[i];
            }

            return result;
        }

		/// <summary>
		/// Rows are read as tightly packed, 4 bytes per pixel, with row y at offset y * width * 4.
		/// Destination row y takes source row y % sourceHeight, so source rows repeat vertically.
		/// Across a row, the source row is copied at x = 0, sourceWidth, 2 * sourceWidth and so on.
		/// Example: a destination 10 pixels wide and a source 4 wide give copies of 4, 4 and 2
		/// pixels.
		/// </summary>
		internal static void TileSurface(PdfRgbaByteRenderingSurface destinationSurface, PdfRgbaByteRenderingSurface sourceSurface)
        {
            byte[] destBitmap = destinationSurface.Bitmap;

            int destinationWidth = destinationSurface.Width;
            int destinationHeight = destinationSurface.Height;

            byte[] sourceBitmap = sourceSurface.Bitmap;

            int sourceWidth = sourceSurface.Width;
            int sourceHeight = sourceSurface.Height;

            for (int y = 0; y < destinationHeight; y++)
            {
                for (int x = 0; x < destinationWidth; x += sourceWidth)
                {
                    // Each copy is a source row; the last copy in a row is cut to the width left.
                    System.Buffer.BlockCopy(sourceBitmap, (y % sourceHeight) * sourceWidth * 4, destBitmap, (y * destinationWidth + x) * 4, Math.Min(sourceWidth, destinationWidth - x) * 4);
                }
            }
        }

		/// <summary>
		/// Maps each PDF blend mode listed to the CoreGraphics mode with the same name. Any other
		/// value, Normal included, keeps the initial CGBlendMode.Normal.
		/// </summary>
		internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
        {
            CGBlendMode result = CGBlendMode.Normal;

            switch (blendMode)
            {
                case PdfBlendMode.Multiply:

                    result = CGBlendMode.Multiply;
                    break;

                case PdfBlendMode.Screen:

                    result = CGBlendMode.Screen;
                    break;

                case PdfBlendMode.Overlay:

                    result = CGBlendMode.Overlay;
                    break;

                case PdfBlendMode.Darken:

                    result = CGBlendMode.Darken;
                    break;

                case PdfBlendMode.Lighten:

                    result = CGBlendMode.Lighten;
                    break;

                case PdfBlendMode.ColorDodge:

                    result = CGBlendMode.ColorDodge;
                    break;

                case PdfBlendMode.ColorBurn:

                    result = CGBlendMode.ColorBurn;
                    break;

                case PdfBlendMode.HardLight:

                    result = CGBlendMode.HardLight;
                    break;

                case PdfBlendMode.SoftLight:

                    result = CGBlendMode.SoftLight;
                    break;

                case PdfBlendMode.Difference:

                    result = CGBlendMode.Difference;
                    break;

                case PdfBlendMode.Exclusion:

                    result = CGBlendMode.Exclusion;
                    break;

                case PdfBlendMode.Hue:

                    result = CGBlendMode.Hue;
                    break;

                case PdfBlendMode.Saturation:

                    result = CGBlendMode.Saturation;
                    break;

                case PdfBlendMode.Color:

                    result = CGBlendMode.Color;
                    break;

                case PdfBlendMode.Luminosity:

                    result = CGBlendMode.Luminosity;
                    break;
            }

            return result;
        }
    }
}
#pragma warning restore 1591
