/*
 * Converts the library's PDF rendering types into CoreGraphics types and provides byte-buffer
 * helpers for RGBA surfaces. ToPath walks a GraphicPath's operator codes and reads its flat point
 * array in step with them. ToTransform and ToBlendMode map matrix and blend values one to one, and
 * ToNFloatArray widens doubles for CoreGraphics calls. Fill and TileSurface write straight into
 * byte arrays, copying whole ranges with Buffer.BlockCopy instead of setting bytes one at a time.
 * No method keeps state between calls.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

using CoreGraphics;
using MivaFen.Rendering.RenderingSurfaces;
using System.Security;
using System.Runtime;
using System.Runtime.Versioning;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class CoreGraphicsHelper
    {
        public CoreGraphicsHelper()
        {
        }

        /// <summary>
        /// Builds a CGPath from OperatorsCount operator codes starting at OperatorsStart. Each code
        /// reads a fixed number of values from Points, starting at PointsStart, so the operators
        /// and points must line up or every later read lands on the wrong values.
        /// </summary>
        internal static CGPath ToPath(GraphicPath graphicPath)
        {
            CGPath path = new CGPath();
            // x and y hold the current point, which code 3 uses as its first control point. They
            // start at 0,0, so a code 3 before any move uses the origin.
            float x = 0, y = 0, x1, y1, x2, y2, x3, y3;

            int pointsStart = graphicPath.PointsStart;

            for (int j = graphicPath.OperatorsStart; j < (graphicPath.OperatorsStart + graphicPath.OperatorsCount); j++)
            {
                switch (graphicPath.Operators[j])
                {
                    // Code 0 starts a new subpath at the next two values.
                    case 0:
                        x = (float)graphicPath.Points[pointsStart++];
                        y = (float)graphicPath.Points[pointsStart++];
                        path.MoveToPoint(x, y);
                        break;
                    // Code 1 draws a straight line to the next two values.
                    case 1:
                        x = (float)graphicPath.Points[pointsStart++];
                        y = (float)graphicPath.Points[pointsStart++];
                        path.AddLineToPoint(x, y);
                        break;
                    // Code 2 is a full cubic curve: six values for two control points and the end
                    // point, and the end point becomes the current point.
                    case 2:
                        x1 = (float)graphicPath.Points[pointsStart++];
                        y1 = (float)graphicPath.Points[pointsStart++];
                        x2 = (float)graphicPath.Points[pointsStart++];
                        y2 = (float)graphicPath.Points[pointsStart++];
                        x3 = (float)graphicPath.Points[pointsStart++];
                        y3 = (float)graphicPath.Points[pointsStart++];
                        path.AddCurveToPoint(x1, y1, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    // Code 3 reads four values and uses the current point as the first control
                    // point. For example, current point (0,0) with values 10,10,20,0 gives
                    // controls (0,0) and (10,10) and ends at (20,0).
                    case 3:
                        x2 = (float)graphicPath.Points[pointsStart++];
                        y2 = (float)graphicPath.Points[pointsStart++];
                        x3 = (float)graphicPath.Points[pointsStart++];
                        y3 = (float)graphicPath.Points[pointsStart++];
                        path.AddCurveToPoint(x, y, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    // Code 4 reads four values and repeats the end point as the second control
                    // point.
                    case 4:
                        x1 = (float)graphicPath.Points[pointsStart++];
                        y1 = (float)graphicPath.Points[pointsStart++];
                        x3 = (float)graphicPath.Points[pointsStart++];
                        y3 = (float)graphicPath.Points[pointsStart++];
                        path.AddCurveToPoint(x1, y1, x3, y3, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    // Code 5 closes the subpath and reads no values; any code not listed is
                    // skipped and also reads nothing.
                    case 5:
                        path.CloseSubpath();
                        break;
                }
            }
            return path;
        }
        /// <summary>
        /// Copies the six matrix entries into the affine transform in the same order, narrowing
        /// each to float.
        /// </summary>
        internal static CGAffineTransform ToTransform(PdfMatrix matrix)
        {
            return new CGAffineTransform
            {
                A = (float)matrix.M11,
                B = (float)matrix.M12,
                C = (float)matrix.M21,
                D = (float)matrix.M22,
                Tx = (float)matrix.TX,
                Ty = (float)matrix.TY
            };
        }
        /// <summary>
        /// Sets every byte of buffer to value. It writes the first 32 bytes directly, then copies
        /// the filled prefix forward again and again, doubling the block size each pass. An empty
        /// buffer is left as is, and a buffer of 32 bytes or fewer is filled by the first loop
        /// alone.
        /// </summary>
        internal static void Fill(byte[] buffer, byte value)
        {
            int chunkSize = 32;
            int bitmapChunkSize = 0;

            int limit = chunkSize < buffer.Length ? chunkSize : buffer.Length;
            while (bitmapChunkSize < limit) buffer[bitmapChunkSize++] = value;

            // Each copy starts at offset 0 and is never longer than what is already filled. For a
            // 200-byte buffer, 32 bytes are written directly, then 32 bytes are copied to offset
            // 32, 64 bytes to offset 64, and 72 bytes to offset 128, which is cut to the bytes
            // left.
            limit = buffer.Length;

            while (bitmapChunkSize < limit)
            {
                Buffer.BlockCopy(buffer, 0, buffer, bitmapChunkSize, Math.Min(chunkSize, limit - bitmapChunkSize));
                bitmapChunkSize += chunkSize;
                chunkSize *= 2;
            }
        }

        /// <summary>
        /// Converts each double to nfloat, keeping the order and length; an empty array gives an
        /// empty result.
        /// </summary>
        internal static System.nfloat[] ToNFloatArray(double[] values)
        {
            System.nfloat[] result = new System.nfloat[values.Length];
            for (int i = 0; i < values.Length; i++) result[i] = (System.nfloat)values[i];
            return result;
        }

        /// <summary>
        /// Repeats the source image across the destination, assuming 4 bytes per pixel. Row destY
        /// takes source row destY % sourceHeight. Each row is copied as source rows starting at
        /// x = 0, sourceWidth, 2*sourceWidth and so on; the last copy is cut to the width left.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface source)
        {
            byte[] destBitmap = destination.Bitmap;
            int destWidth = destination.Width;
            int destHeight = destination.Height;
            byte[] sourceBitmap = source.Bitmap;
            int sourceWidth = source.Width;
            int sourceHeight = source.Height;

            for (int destY = 0; destY < destHeight; destY++)
            {
                int destX = 0;
                while (destX < destWidth)
                {
                    // The source offset is the start of source row destY % sourceHeight, and the
                    // byte count is cut to the destination width left. For example, a source 3
                    // pixels wide on a destination 8 pixels wide copies 3, 3 and then 2 pixels at
                    // x = 0, 3 and 6.
                    Buffer.BlockCopy(sourceBitmap, ((destY % sourceHeight) * sourceWidth * 4), destBitmap, (destY * destWidth + destX) * 4, (Math.Min(sourceWidth, destWidth - destX) * 4));
                    destX += sourceWidth;
                }
            }
        }

        /// <summary>
        /// Maps each PDF blend mode to the CoreGraphics mode of the same name. Any value not listed
        /// falls back to default(CGBlendMode), the enum's zero value, which is CGBlendMode.Normal.
        /// </summary>
        internal static CGBlendMode ToBlendMode(PdfBlendMode blendMode)
        {
            CGBlendMode result = default(CGBlendMode);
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
                default:
                    break;
            }
            return result;
        }
    }
}
