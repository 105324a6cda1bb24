/*
 * Converts the rendering library's path, matrix and blend-mode values into their CoreGraphics
 * equivalents. It also supplies raw byte-buffer helpers for raster work: filling an array with one
 * value, widening doubles to nfloat, and tiling one RGBA surface across another. Every method is
 * static and keeps no state between calls. The path conversion walks a slice of the operator array
 * while a separate cursor moves through the point array, so points are consumed strictly in
 * operator order.
 */
using System;
using System.Linq;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Core.Cos;

using CGAffineTransform = CoreGraphics.CGAffineTransform;
using CGBlendMode = CoreGraphics.CGBlendMode;
using CGContext = CoreGraphics.CGContext;
using CGPath = CoreGraphics.CGPath;
using CGPDFBox = CoreGraphics.CGPDFBox;
using CGPDFDocument = CoreGraphics.CGPDFDocument;
using CGPDFPage = CoreGraphics.CGPDFPage;
using CGPoint = System.Drawing.PointF;
using CGSize = System.Drawing.Size;
using CGRect = System.Drawing.Rectangle;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    /// <summary>
    /// Holds helper methods to convert cross-platform graphics objects into platform graphics objects.
    /// </summary>
    internal class PlatformConverter
    {
        /// <summary>
        /// Creates native path object from cross-platform path object.
        /// </summary>
        internal static CGPath ToNativePath(GraphicPath path)
        {
            CGPath result = new CGPath();

            // The current point is tracked because operator 3 builds its curve from it; it must be
            // updated after every drawing operator or the next such curve would start from a stale
            // position.
            float pointX = 0.0f;
            float pointY = 0.0f;
            float[] buffer = null;

            // This cursor moves independently of the operator loop. Each operator consumes a fixed
            // number of doubles: 2 for operators 0 and 1, 6 for operator 2, 4 for operators 3 and
            // 4, and none for operator 5. For example, operators [0, 1, 5] starting at PointsStart
            // 0 read indices 0 to 3.
            int pointsIndex = path.PointsStart;

            // Only the slice from OperatorsStart for OperatorsCount entries is read. Codes outside
            // 0 to 5 match no case and consume no points.
            for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
            {
                switch (path.Operators[i])
                {
                    // MoveTo operator.
                    case 0:
                        pointX = (float)path.Points[pointsIndex++];
                        pointY = (float)path.Points[pointsIndex++];
                        result.MoveToPoint(pointX, pointY);
                        break;

                    // LineTo operator.
                    case 1:
                        pointX = (float)path.Points[pointsIndex++];
                        pointY = (float)path.Points[pointsIndex++];
                        result.AddLineToPoint(pointX, pointY);
                        break;

                    // BezierTo operator.
                    case 2:

                        buffer = new float[6];
                        buffer[0] = (float)path.Points[pointsIndex++];
                        buffer[1] = (float)path.Points[pointsIndex++];
                        buffer[2] = (float)path.Points[pointsIndex++];
                        buffer[3] = (float)path.Points[pointsIndex++];
                        buffer[4] = (float)path.Points[pointsIndex++];
                        buffer[5] = (float)path.Points[pointsIndex++];

                        result.AddCurveToPoint(buffer[0], buffer[1], buffer[2], buffer[3], buffer[4], buffer[5]);

                        pointX = buffer[4];
                        pointY = buffer[5];

                        break;

                    // BezierTo3 operator.
                    case 3:

                        // Only the second control point and the end point are stored for operator
                        // 3. The first control point passed to CoreGraphics is the current point.
                        buffer = new float[4];
                        buffer[0] = (float)path.Points[pointsIndex++];
                        buffer[1] = (float)path.Points[pointsIndex++];
                        buffer[2] = (float)path.Points[pointsIndex++];
                        buffer[3] = (float)path.Points[pointsIndex++];

                        result.AddCurveToPoint(pointX, pointY, buffer[0], buffer[1], buffer[2], buffer[3]);

                        pointX = buffer[2];
                        pointY = buffer[3];

                        break;

                    // BezierTo1 operator.
                    case 4:

                        buffer = new float[4];
                        buffer[0] = (float)path.Points[pointsIndex++];
                        buffer[1] = (float)path.Points[pointsIndex++];
                        buffer[2] = (float)path.Points[pointsIndex++];
                        buffer[3] = (float)path.Points[pointsIndex++];

                        // For operator 4, the stored pair is the first control point, and the end
                        // point is repeated as the second control point.
                        result.AddCurveToPoint(buffer[0], buffer[1], buffer[2], buffer[3], buffer[2], buffer[3]);

                        pointX = buffer[2];
                        pointY = buffer[3];

                        break;

                    // Close operator.
                    case 5:
                        result.CloseSubpath();
                        break;
                }
            }

            return result;


        }

        /// <summary>
        /// Creates native matrix object from cross-platform matrix object.
        /// </summary>
        internal static CGAffineTransform ToNativeMatrix(PdfMatrix matrix)
        {
            // The affine transform fields map M11, M12, M21, M22, TX and TY onto A, B, C, D, Tx
            // and Ty in that order, each narrowed from double to float.
            return new CGAffineTransform { A = (float)matrix.M11, B = (float)matrix.M12, C = (float)matrix.M21, D = (float)matrix.M22, Tx = (float)matrix.TX, Ty = (float)matrix.TY };
        }

        /// <summary>
        /// Fills the array with the given value.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="value"></param>
        internal static void FillArray(byte[] array, byte value)
        {
            // Writes the value directly into at most the first 32 bytes. It then repeatedly copies
            // the already-filled prefix forward, doubling the copy size each time. At every copy
            // index equals size, so the source range is always fully filled. Example with 100
            // bytes: bytes 0–31 are set, 32 bytes are copied to index 32, then min(64, 36) = 36
            // bytes are copied to index 64.
            int size = 32;
            int index = 0;

            int length = size < array.Length ? size : array.Length;

            while (index < length)
                array[index++] = value;

            length = array.Length;
            // Arrays of 32 bytes or fewer are fully set by the first loop, so this loop does not
            // run for them.
            while (index < length)
            {
                System.Buffer.BlockCopy(array, 0, array, index, Math.Min(size, length - index));
                index += size;
                size *= 2;
            }
        }

        /// <summary>
        /// Creates native float array from double array.
        /// </summary>
        internal static System.nfloat[] ToNFloatArray(double[] values)
        {
            // Each double is converted to nfloat, which is the float type CoreGraphics calls take.
            System.nfloat[] buffer = new System.nfloat[values.Length];
            for (int i = 0; i < values.Length; i++)
                buffer[i] = (System.nfloat)values[i];

            return buffer;
        }

        /// <summary>
        /// Fills viewport by tiling viewportSurface.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface viewport, PdfRgbaByteRenderingSurface viewportSurface)
        {
            // Byte offsets treat both bitmaps as 4 bytes per pixel, with each row exactly Width *
            // 4 bytes long and no padding.
            byte[] viewportBitmap = viewport.Bitmap;
            int viewportBitmapWidth = viewport.Width;
            int viewportBitmapHeight = viewport.Height;

            byte[] viewportSurfaceBitmap = viewportSurface.Bitmap;
            int viewportSurfaceBitmapWidth = viewportSurface.Width;
            int viewportSurfaceBitmapHeight = viewportSurface.Height;

            for (int y = 0; y < viewportBitmapHeight; y++)
            {
                // Every destination row is filled with copies of one source row, picked by y
                // modulo the source height. When the row does not divide evenly into source-width
                // steps, the last copy is cut short at the row end.
                for (int x = 0; x < viewportBitmapWidth; x += viewportSurfaceBitmapWidth)
                {
                    // Every copy starts at column 0 of the chosen source row. Example: a
                    // destination width of 10 with a source width of 4 copies 4, 4 and then 2
                    // pixels. Destination row 5 with a source height of 3 reads source row 2,
                    // which begins at byte offset 2 * 4 * 4 = 32.
                    System.Buffer.BlockCopy(viewportSurfaceBitmap, (y % viewportSurfaceBitmapHeight) * viewportSurfaceBitmapWidth * 4, viewportBitmap, (y * viewportBitmapWidth + x) * 4, Math.Min(viewportSurfaceBitmapWidth, viewportBitmapWidth - x) * 4);
                }
            }
        }

        /// <summary>
        /// Creates blend mode.
        /// </summary>
        internal static CGBlendMode ToNativeBlendMode(PdfBlendMode blendMode)
        {
            // Normal is the default, so PdfBlendMode.Normal and any value not listed below both
            // produce CGBlendMode.Normal.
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
