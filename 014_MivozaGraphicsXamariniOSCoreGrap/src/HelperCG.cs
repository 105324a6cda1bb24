/*
 * Converts the library's PDF drawing data into Core Graphics equivalents and does small
 * byte-buffer jobs for the renderer. ToCGPath replays a compact operator list into a CGPath, while
 * ToCGAffineTransform and ToCGBlendMode map a matrix and a blend mode field by field or case by
 * case. ToNFloatArray narrows doubles to the platform nfloat. FillBytes and TileSurface work
 * directly on byte arrays, and TileSurface treats both surfaces as tightly packed rows of 4-byte
 * pixels. All methods are static and keep no state between calls.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

using RectangleF = CoreGraphics.CGRect;
using SizeF = CoreGraphics.CGSize;
using PointF = CoreGraphics.CGPoint;
using Bitmap = UIKit.UIImage;
using Image = UIKit.UIImage;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class HelperCG
    {
        /// <summary>
        /// Only the slice of the shared Operators and Points arrays that starts at OperatorsStart
        /// and PointsStart belongs to this path. Each operator consumes a fixed number of
        /// coordinates in order: move and line take 2, c takes 6, v and y take 4, and h takes none.
        /// pointIndex must advance by exactly that much, or every later operator reads the wrong
        /// numbers.
        /// </summary>
        internal static CGPath ToCGPath(GraphicPath graphicPath)
        {
            CGPath path = new CGPath();
            // The current point is tracked because the v operator uses it as its first control
            // point; if the path opens with v, that point is the origin.
            float LastX = 0, LastY = 0;

            int pointIndex = graphicPath.PointsStart;

            for (int i = graphicPath.OperatorsStart; i < graphicPath.OperatorsStart + graphicPath.OperatorsCount;
                i++)
            {
                // Operator codes outside 0 to 5 add nothing to the path and consume no points.
                switch (graphicPath.Operators[i])
                {
                    case 0: //m, move
                    {
                        LastX = (float) graphicPath.Points[pointIndex++];
                        LastY = (float) graphicPath.Points[pointIndex++];
                        path.MoveToPoint(LastX, LastY);
                    }
                        break;

                    case 1: //l, line
                    {
                        LastX = (float) graphicPath.Points[pointIndex++];
                        LastY = (float) graphicPath.Points[pointIndex++];
                        path.AddLineToPoint(LastX, LastY);
                    }
                        break;

                    case 2: //c, curve
                    {
                        float x1 = (float) graphicPath.Points[pointIndex++];
                        float y1 = (float) graphicPath.Points[pointIndex++];
                        float x2 = (float) graphicPath.Points[pointIndex++];
                        float y2 = (float) graphicPath.Points[pointIndex++];
                        float x3 = (float) graphicPath.Points[pointIndex++];
                        float y3 = (float) graphicPath.Points[pointIndex++];
                        path.AddCurveToPoint(x1, y1, x2, y2, x3, y3);
                        LastX = x3;
                        LastY = y3;
                    }
                        break;

                    // The first control point is the current point, so only the second control
                    // point and the end point are read. For example, current point (0,0) with data
                    // 10,20,30,40 gives controls (0,0) and (10,20) and ends at (30,40).
                    case 3: //v, curve
                    {
                        float x2 = (float) graphicPath.Points[pointIndex++];
                        float y2 = (float) graphicPath.Points[pointIndex++];
                        float x3 = (float) graphicPath.Points[pointIndex++];
                        float y3 = (float) graphicPath.Points[pointIndex++];
                        path.AddCurveToPoint(LastX, LastY, x2, y2, x3, y3);
                        LastX = x3;
                        LastY = y3;
                    }
                        break;

                    // The second control point coincides with the end point, which is why x3,y3 is
                    // passed twice.
                    case 4: //y, curve
                    {
                        float x1 = (float) graphicPath.Points[pointIndex++];
                        float y1 = (float) graphicPath.Points[pointIndex++];

                        float x3 = (float) graphicPath.Points[pointIndex++];
                        float y3 = (float) graphicPath.Points[pointIndex++];

                        path.AddCurveToPoint(x1, y1, x3, y3, x3, y3);
                        LastX = x3;
                        LastY = y3;
                    }
                        break;

                    case 5: //h, closeSubpath
                    {
                        path.CloseSubpath();
                    }
                        break;
                }
            }
            return path;
        }

        /// <summary>
        /// Copies the six coefficients in the order Core Graphics expects, so a point (x, y) maps
        /// to (A·x + C·y + Tx, B·x + D·y + Ty); each value passes through float on the way.
        /// </summary>
        internal static CGAffineTransform ToCGAffineTransform(PdfMatrix pdfMatrix)
        {
            var matrix = new CGAffineTransform
            {
                A = (float)pdfMatrix.M11,
                B = (float)pdfMatrix.M12,
                C = (float)pdfMatrix.M21,
                D = (float)pdfMatrix.M22,
                Tx = (float)pdfMatrix.TX,
                Ty = (float)pdfMatrix.TY
            };
            return matrix;
        }

        /// <summary>
        /// Sets every byte of buffer to value. It writes at most the first 32 bytes one at a time,
        /// then repeatedly copies the already filled prefix onto the rest, doubling the block each
        /// pass. An empty buffer is left untouched.
        /// </summary>
        internal static void FillBytes(byte[] buffer, byte value)
        {
            int SIZE = 32;
            int index = 0;
            int length = SIZE < buffer.Length ? SIZE : buffer.Length;
            while (index < length)
                buffer[index++] = value;

            length = buffer.Length;
            // At each pass index equals SIZE, so the source range 0..SIZE-1 is already filled and
            // never overlaps the destination. For example, with 100 bytes, 32 are set directly,
            // then 32 are copied to offset 32, then the remaining 36 to offset 64.
            while (index < length)
            {
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(SIZE, length - index));
                index += SIZE;
                SIZE *= 2;
            }
        }

        /// <summary>
        /// Converts element by element into nfloat, whose width follows the platform; a null array
        /// throws when its Length is read.
        /// </summary>
        internal static nfloat[] ToNFloatArray(double[] values)
        {
            nfloat[] result = new nfloat[values.Length];

            for (int i = 0; i < values.Length; i++)
                result[i] = (nfloat) values[i];

            return result;
        }

        /// <summary>
        /// Overwrites every pixel of surface with the tile repeated across and down, starting at
        /// the top-left corner. Both bitmaps are read as rows of Width pixels at 4 bytes each, with
        /// no row padding.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface surface,
            PdfRgbaByteRenderingSurface tile)
        {
            byte[] sourceBitmap = surface.Bitmap;
            int sourceCx = surface.Width;
            int sourceCy = surface.Height;

            byte[] tileBitmap = tile.Bitmap;
            int tileCx = tile.Width;
            int tileCy = tile.Height;

            for (int y = 0; y < sourceCy; y++)
            {
                // Each step copies a tile row of up to tileCx pixels, starting at column x and
                // clamped to the surface width.
                for (int x = 0; x < sourceCx; x += tileCx)
                {
                    // Row y always takes tile row y % tileCy from its first column. With a
                    // 10-pixel-wide surface and a 4-pixel tile, the copies start at x = 0, 4 and
                    // 8, and the last copies only 2 pixels.
                    Buffer.BlockCopy(tileBitmap, (((y % tileCy) * tileCx)) * 4, sourceBitmap,
                        (((y * sourceCx) + x) * 4), Math.Min(tileCx, sourceCx - x) * 4);
                }
            }
        }

        /// <summary>
        /// Maps each listed PDF blend mode to the Core Graphics mode of the same name; any other
        /// value falls through to 0, which is CGBlendMode.Normal.
        /// </summary>
        internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
        {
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
