/*
 * Converts rendering-library values into their Core Graphics equivalents: operator-coded paths
 * become CGPath, matrices become CGAffineTransform, blend modes become CGBlendMode and double
 * arrays become nfloat arrays. Two byte-level helpers fill a buffer with one value and repeat an
 * RGBA tile across a surface bitmap. Every method is static and keeps no state, so calls need no
 * particular order.
 */
using System;
using System.Linq;
using CoreGraphics;
using UIKit;
using CoreText;
using CoreImage;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Fonts;
using MivaFen.Graphics;
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
     internal class CoreGraphicsHelper
    {
        public CoreGraphicsHelper()
        {
        }
        /// <summary>
        /// Walks OperatorsCount operator codes from OperatorsStart while a separate cursor takes
        /// coordinates from PointsStart, so the point array must hold exactly the values each
        /// operator consumes; codes outside 0–5 are skipped without taking any points, and an empty
        /// operator range gives an empty path.
        /// </summary>
        internal static CGPath ToCGPath(GraphicPath path)
        {
            CGPath cgPath = new CGPath();
            // The tracked current point is only read by code 3, which uses it as the first control
            // point; before any move it is the origin.
            float x = 0f;
            float y = 0f;
            float x1, y1, x2, y2, x3, y3;
            int pointIndex = path.PointsStart;
            for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
            {
                switch (path.Operators[operatorIndex])
                {
                    // Move and line each take two values (one point) and make that point current.
                    case 0: // move to
                        x = (float)path.Points[pointIndex++];
                        y = (float)path.Points[pointIndex++];
                        cgPath.MoveToPoint(x, y);
                        break;
                    case 1: // line to
                        x = (float)path.Points[pointIndex++];
                        y = (float)path.Points[pointIndex++];
                        cgPath.AddLineToPoint(x, y);
                        break;
                    // A full cubic takes six values, and its end point becomes the current point.
                    case 2: // curve to
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        cgPath.AddCurveToPoint(x1, y1, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    // Example: with the current point at (0,0) and values 10,0,10,10, the curve
                    // gets control points (0,0) and (10,0) and ends at (10,10).
                    case 3: // curve to, first control point is the current point
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        cgPath.AddCurveToPoint(x, y, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    // Takes four values, and the end point is passed twice, once as the second
                    // control point and once as the end.
                    case 4: // curve to, second control point is the end point
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        cgPath.AddCurveToPoint(x1, y1, x3, y3, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    // Takes no points and leaves the tracked x and y unchanged.
                    case 5: // close path
                        cgPath.CloseSubpath();
                        break;
                }
            }
            return cgPath;
        }
        /// <summary>
        /// M11, M12, M21, M22, TX and TY map in order to A, B, C, D, Tx and Ty, each narrowed to
        /// float.
        /// </summary>
        internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
        {
            CGAffineTransform transform = new CGAffineTransform()
            {
                A = (float)matrix.M11,
                B = (float)matrix.M12,
                C = (float)matrix.M21,
                D = (float)matrix.M22,
                Tx = (float)matrix.TX,
                Ty = (float)matrix.TY
            };
            return transform;
        }
        /// <summary>
        /// Sets up to the first 32 bytes one at a time, then doubles the filled prefix with block
        /// copies. Example: for 100 bytes, 32 are set, a copy fills 32–63, and the last copy fills
        /// the remaining 36 bytes; an empty buffer is left as it is.
        /// </summary>
        internal static void FillBytes(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int position = 0;
            int end = blockSize < buffer.Length ? blockSize : buffer.Length;
            while (position < end)
            {
                buffer[position++] = value;
            }
            end = buffer.Length;
            while (position < end)
            {
                // The position always equals the block size here, so the source range 0..blockSize
                // has already been filled.
                Buffer.BlockCopy(buffer, 0, buffer, position, Math.Min(blockSize, end - position));
                position = position + blockSize;
                blockSize *= 2;
            }
        }
        /// <summary>
        /// Casts element by element into a new array of the same length; an empty input gives an
        /// empty array.
        /// </summary>
        internal static nfloat[] ToNFloatArray(double[] values)
        {
            nfloat[] result = new nfloat[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (nfloat)(values[i]);
            }
            return result;
        }
        /// <summary>
        /// Both bitmaps are read as 4 bytes per pixel with rows packed at width × 4. Each
        /// destination row takes tile row (row % tileHeight) and repeats it across the row from
        /// column 0, so the tile is anchored at the top-left corner. Example: for a destination
        /// width of 10 and a tile width of 4, the copies are 4, 4 and 2 pixels wide, at columns 0,
        /// 4 and 8.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface tile)
        {
            byte[] destinationBitmap = destination.Bitmap;
            int destinationWidth = destination.Width;
            int destinationHeight = destination.Height;
            byte[] tileBitmap = tile.Bitmap;
            int tileWidth = tile.Width;
            int tileHeight = tile.Height;
            for (int row = 0; row < destinationHeight; row++)
            {
                for (int column = 0; column < destinationWidth; column = column + tileWidth)
                {
                    // The copy length is clipped to the pixels left in the destination row, so the
                    // last tile in a row is cut off at the right edge.
                    Buffer.BlockCopy(tileBitmap, (row % tileHeight) * tileWidth * 4, destinationBitmap, (row * destinationWidth + column) * 4, Math.Min(tileWidth, destinationWidth - column) * 4);
                }
            }
        }
        /// <summary>
        /// Each listed PDF mode maps to the CGBlendMode of the same name; any other value, Normal
        /// included, falls through to Normal.
        /// </summary>
        internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
        {
            CGBlendMode result = CGBlendMode.Normal;
            switch (blendMode)
            {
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
                case PdfBlendMode.Darken:
                    result = CGBlendMode.Darken;
                    break;
                case PdfBlendMode.Multiply:
                    result = CGBlendMode.Multiply;
                    break;
                case PdfBlendMode.ColorBurn:
                    result = CGBlendMode.ColorBurn;
                    break;
                case PdfBlendMode.Lighten:
                    result = CGBlendMode.Lighten;
                    break;
                case PdfBlendMode.Screen:
                    result = CGBlendMode.Screen;
                    break;
                case PdfBlendMode.ColorDodge:
                    result = CGBlendMode.ColorDodge;
                    break;
                case PdfBlendMode.SoftLight:
                    result = CGBlendMode.SoftLight;
                    break;
                case PdfBlendMode.Overlay:
                    result = CGBlendMode.Overlay;
                    break;
                case PdfBlendMode.HardLight:
                    result = CGBlendMode.HardLight;
                    break;
                case PdfBlendMode.Difference:
                    result = CGBlendMode.Difference;
                    break;
                case PdfBlendMode.Exclusion:
                    result = CGBlendMode.Exclusion;
                    break;
            }
            return result;
        }

    }
}
