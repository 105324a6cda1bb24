/*
 * Static helpers that turn the renderer's own types into CoreGraphics ones and do small byte jobs
 * for the CoreGraphics surface. One helper rebuilds a GraphicPath as a CGPath, and another turns a
 * PdfMatrix into a CGAffineTransform. Others convert double arrays to nfloat arrays, fill a byte
 * buffer with one value, tile an RGBA surface into another, and map PDF blend modes to
 * CGBlendMode. The methods share no state and can be called in any order.
 */
using System;
using System.Linq;

using CoreGraphics;

using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Helpers;
using MivaFen.Core.Cos;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class ImageEditor
    {
        /// <summary>
        /// Walks OperatorsCount operators from OperatorsStart, each taking a fixed number of
        /// coordinates from Points starting at PointsStart. Move and Line take 2, a full curve
        /// takes 6, the two shortened curves take 4 each, and close takes none. Operator codes
        /// outside 0–5 add nothing and take no points.
        /// </summary>
        internal static CGPath RemovePane(GraphicPath graphicPath)
        {
            CGPath path = new CGPath();

            // The current point is kept because case 3 uses it as the first control point. If a
            // curve comes before any move, that control point is the origin.
            float currentX = 0;
            float currentY = 0;

            int pointIndex = graphicPath.PointsStart;
            int opIndex = graphicPath.OperatorsStart;

            float control1X, control1Y, control2X, control2Y, endX, endY;
            while (opIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount)
            {
                switch (graphicPath.Operators[opIndex])
                {
                    case 0:  // Move
                        currentX = (float)graphicPath.Points[pointIndex++];
                        currentY = (float)graphicPath.Points[pointIndex++];
                        path.MoveToPoint(currentX, currentY);
                        break;

                    case 1:  // Line
                        currentX = (float)graphicPath.Points[pointIndex++];
                        currentY = (float)graphicPath.Points[pointIndex++];
                        path.AddLineToPoint(currentX, currentY);
                        break;

                    case 2:  // Curve all points
                        control1X = (float)graphicPath.Points[pointIndex++];
                        control1Y = (float)graphicPath.Points[pointIndex++];
                        control2X = (float)graphicPath.Points[pointIndex++];
                        control2Y = (float)graphicPath.Points[pointIndex++];
                        endX = (float)graphicPath.Points[pointIndex++];
                        endY = (float)graphicPath.Points[pointIndex++];
                        path.AddCurveToPoint(control1X, control1Y, control2X, control2Y, endX, endY);
                        currentX = endX;
                        currentY = endY;
                        break;

                    // Example: with the current point at (0,0) and next points 1,2,3,4, this adds
                    // a curve with control points (0,0) and (1,2) that ends at (3,4).
                    case 3:  // Curve, replicating initial point
                        control2X = (float)graphicPath.Points[pointIndex++];
                        control2Y = (float)graphicPath.Points[pointIndex++];
                        endX = (float)graphicPath.Points[pointIndex++];
                        endY = (float)graphicPath.Points[pointIndex++];
                        path.AddCurveToPoint(currentX, currentY, control2X, control2Y, endX, endY);
                        currentX = endX;
                        currentY = endY;
                        break;

                    // The end point also serves as the second control point, so the curve eases
                    // into its end.
                    case 4:  // Curve, replicating last point
                        control1X = (float)graphicPath.Points[pointIndex++];
                        control1Y = (float)graphicPath.Points[pointIndex++];
                        endX = (float)graphicPath.Points[pointIndex++];
                        endY = (float)graphicPath.Points[pointIndex++];
                        path.AddCurveToPoint(control1X, control1Y, endX, endY, endX, endY);
                        currentX = endX;
                        currentY = endY;
                        break;

                    // The current point is not reset here, so a following case 3 starts from the
                    // last drawn end point, not from the start of the subpath.
                    case 5:  // Close subpath
                        path.CloseSubpath();
                        break;
                }
                opIndex++;
            }

            return path;
        }

        /// <summary>
        /// M11, M12, M21, M22, TX and TY map to a, b, c, d, tx and ty. Each value passes through
        /// float, so precision beyond float is lost even on 64-bit nfloat.
        /// </summary>
        internal static CGAffineTransform CloneOptions(PdfMatrix matrix)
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
        /// Fills the whole buffer with value by setting the first bytes directly and then copying
        /// the filled prefix forward in doubling blocks. For a 100-byte buffer, bytes 0–31 are set,
        /// 32 are copied to 32–63, and then min(64,36)=36 are copied to 64–99.
        /// </summary>
        internal static void CloneDialog(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int n = 0;
            // For buffers shorter than 32 bytes, this first loop fills everything and the copy
            // loop never runs. An empty buffer is left untouched.
            int position = blockSize < buffer.Length ? blockSize : buffer.Length;

            while (n < position)
            {
                buffer[n++] = value;
            }

            position = buffer.Length;
            // At each pass n equals blockSize and bytes [0,n) are already filled, so the copied
            // source range is always fully set.
            while (n < position)
            {
                Buffer.BlockCopy(buffer, 0, buffer, n, Math.Min(blockSize, position - n));
                n += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Converts element by element into an array of the same length. An empty input gives an
        /// empty array.
        /// </summary>
        internal static nfloat[] SplitCommand(double[] values)
        {
            nfloat[] array = new nfloat[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                array[i] = (nfloat)values[i];
            }

            return array;
        }

        /// <summary>
        /// Tiles image over bitmap, 4 bytes per pixel. Destination row y takes source row y %
        /// srcHeight, which is repeated across the row in runs of srcWidth pixels, with the last
        /// run clipped. For a destination width of 10 and a source width of 4, runs start at x 0, 4
        /// and 8 and copy 4, 4 and 2 pixels.
        /// </summary>
        internal static void SaveMethod(PdfRgbaByteRenderingSurface bitmap, PdfRgbaByteRenderingSurface image)
        {
            byte[] dest = bitmap.Bitmap;
            int destWidth = bitmap.Width, destHeight = bitmap.Height;

            byte[] src = image.Bitmap;
            int srcWidth = image.Width, srcHeight = image.Height;

            const int sizeOfColor = 4;

            for (int y = 0; y < destHeight; y++)
            {
                for (int x = 0, count; x < destWidth;)
                {
                    count = Math.Min(srcWidth, destWidth - x);
                    // Each run copies from column 0 of the chosen source row, so every tile is
                    // aligned to the top-left of the destination.
                    Buffer.BlockCopy(src, y % srcHeight * srcWidth * 4, dest, (y * destWidth + x) * sizeOfColor, count * 4);
                    x += srcWidth;
                }
            }
        }

        /// <summary>
        /// Maps each listed PDF blend mode to the CoreGraphics mode of the same name.
        /// </summary>
        internal static CGBlendMode DisableForm(PdfBlendMode blendMode)
        {
            // Any mode without a case, such as Normal, returns 0, which is CGBlendMode.Normal.
            CGBlendMode result = 0;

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
