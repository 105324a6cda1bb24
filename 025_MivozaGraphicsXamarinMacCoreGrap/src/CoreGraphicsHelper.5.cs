/*
 * Static helpers that turn the renderer's own types into CoreGraphics ones. Path operator streams
 * become CGPath objects, PDF matrices become affine transforms, colour components become nfloat
 * arrays, and PDF blend modes become CGBlendMode values. Two byte-level helpers fill a buffer with
 * one value and tile one RGBA surface into another. No state is shared between the methods, so
 * they can be called in any order.
 */
using CoreGraphics;
using System;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class CoreGraphicsHelper
    {
        /// <summary>
        /// Operator codes as stored in GraphicPath.Operators. Each code uses a fixed number of
        /// coordinate values from Points.
        /// </summary>
        private const byte MoveToOperator = 0;
        private const byte LineToOperator = 1;
        private const byte CurveToOperator = 2;
        private const byte CurveToFromCurrentPointOperator = 3;
        private const byte CurveToEndPointOperator = 4;
        private const byte ClosePathOperator = 5;

        // Converts a rendering path into a CoreGraphics path.
        internal static CGPath ToCGPath(GraphicPath gp)
        {
            var path = new CGPath();

            // The current point starts at the origin. Operator 3 reads it as its first control
            // point.
            float currX = 0, currY = 0;

            // p walks the flat x,y list of Points separately from the operator index. Each case
            // advances p by exactly as many values as it reads.
            int p = gp.PointsStart;
            // Only the operators from OperatorsStart to OperatorsStart + OperatorsCount are read.
            // A code that matches no case adds nothing and uses no points.
            for (int o = gp.OperatorsStart; o < gp.OperatorsStart + gp.OperatorsCount; ++o)
            {
                switch (gp.Operators[o])
                {
                    case MoveToOperator:
                        currX = (float)gp.Points[p++];
                        currY = (float)gp.Points[p++];
                        path.MoveToPoint(currX, currY);
                        break;
                    case LineToOperator:
                        currX = (float)gp.Points[p++];
                        currY = (float)gp.Points[p++];
                        path.AddLineToPoint(currX, currY);
                        break;
                    case CurveToOperator:
                        {
                            var x1 = (float)gp.Points[p++];
                            var y1 = (float)gp.Points[p++];
                            var x2 = (float)gp.Points[p++];
                            var y2 = (float)gp.Points[p++];
                            var x3 = (float)gp.Points[p++];
                            var y3 = (float)gp.Points[p++];

                            path.AddCurveToPoint(x1, y1, x2, y2, x3, y3);
                            currX = x3;
                            currY = y3;
                            break;
                        }
                    // Here only the second control point and the end point are stored. The first
                    // control point is the current point.
                    case CurveToFromCurrentPointOperator:
                        {

                            var x2 = (float)gp.Points[p++];
                            var y2 = (float)gp.Points[p++];
                            var x3 = (float)gp.Points[p++];
                            var y3 = (float)gp.Points[p++];

                            path.AddCurveToPoint(currX, currY, x2, y2, x3, y3);
                            currX = x3;
                            currY = y3;
                            break;
                        }
                    // Only the first control point and the end point are stored. The end point is
                    // also used as the second control point.
                    case CurveToEndPointOperator:
                        {

                            var x1 = (float)gp.Points[p++];
                            var y1 = (float)gp.Points[p++];
                            var cx2 = (float)gp.Points[p++];
                            var cy2 = (float)gp.Points[p++];

                            currX = cx2;
                            currY = cy2;

                            path.AddCurveToPoint(x1, y1, cx2, cy2, cx2, cy2);
                            break;
                        }
                    // Closing the subpath uses no points and leaves currX and currY unchanged.
                    case ClosePathOperator:
                        path.CloseSubpath();
                        break;
                }
            }

            return path;
        }

        // Converts a PDF matrix into a CoreGraphics affine transform
        internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
        {
            // The six matrix values are copied one to one: M11, M12, M21 and M22 become A, B, C
            // and D, and TX, TY become the translation.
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

        // Fills a given array of bytes with the single byte that is passed as an argument. Do this efficiently.
        internal static void FillArray(byte[] array, byte value)
        {
            int block = 32, index = 0;
            // For arrays shorter than 32 bytes, this first loop fills the whole array and the copy
            // loop does not run.
            int length = Math.Min(block, array.Length);

            // Fill the initial array element with the byte value, and then each following element sequentially.
            while (index < length)
                array[index++] = value;

            length = array.Length;

            // Then, copy the first 32 array elements, in order, to following array elements.
            // Doubling each time in order to copy blocks of memory at a time until nearly the entire byte array is filled.
            // This is a very fast way to fill the array.
            while (index < length)
            {
                // Whenever this runs, index equals block, so the source range [0, block) is
                // already filled. For a 100-byte array: bytes 32–63 are copied from 0–31, then 36
                // bytes go to 64–99 and index becomes 128.
                Buffer.BlockCopy(array, 0, array, index, Math.Min(block, length - index));
                index += block;
                block *= 2;
            }
        }

        // Converts color components into an nfloat array.
        internal static nfloat[] ToNFloatArray(double[] color)
        {
            // The values are cast one by one. nfloat is single or double precision depending on
            // the platform.
            var c = new nfloat[color.Length];
            for (int i = 0; i < color.Length; ++i)
                c[i] = (nfloat)color[i];
            return c;
        }

        // Fills the output surface by repeating the pixel rows of the input surface.
        internal static void TileSurface
        (
            PdfRgbaByteRenderingSurface outSurface,
            PdfRgbaByteRenderingSurface inSurface
        )
        {
            // Both bitmaps are RGBA with 4 bytes per pixel and no row padding, as the offsets (y *
            // width + x) * 4 assume.
            byte[] outSurfaceBitmap = outSurface.Bitmap;
            int width = outSurface.Width, height = outSurface.Height;
            byte[] inSurfaceBitmap = inSurface.Bitmap;
            int iWidth = inSurface.Width, iHeight = inSurface.Height;

            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width;)
                {
                    // Copies one input row per step; the last copy in a row is clipped to the
                    // output width.
                    Buffer.BlockCopy(inSurfaceBitmap, y % iHeight * iWidth * 4, outSurfaceBitmap, (y * width + x) * 4, Math.Min(iWidth, width - x) * 4);
                    // For an output width of 10 and an input width of 4, the copies start at x =
                    // 0, 4 and 8. The last copy moves 2 pixels. Output row y always reads input
                    // row y % iHeight from column 0.
                    x += iWidth;
                }
            }
        }

        // Converts a PDF blend mode into one recognized by CoreGraphics
        internal static CGBlendMode ToCGBlendMode(PdfBlendMode from)
        {
            // Normal, and any mode without a case below, stays CGBlendMode.Normal.
            var to = CGBlendMode.Normal;
            switch (from)
            {
                case PdfBlendMode.Multiply:
                    to = CGBlendMode.Multiply;
                    break;
                case PdfBlendMode.Screen:
                    to = CGBlendMode.Screen;
                    break;
                case PdfBlendMode.Overlay:
                    to = CGBlendMode.Overlay;
                    break;
                case PdfBlendMode.Darken:
                    to = CGBlendMode.Darken;
                    break;
                case PdfBlendMode.Lighten:
                    to = CGBlendMode.Lighten;
                    break;
                case PdfBlendMode.ColorDodge:
                    to = CGBlendMode.ColorDodge;
                    break;
                case PdfBlendMode.ColorBurn:
                    to = CGBlendMode.ColorBurn;
                    break;
                case PdfBlendMode.SoftLight:
                    to = CGBlendMode.SoftLight;
                    break;
                case PdfBlendMode.HardLight:
                    to = CGBlendMode.HardLight;
                    break;
                case PdfBlendMode.Difference:
                    to = CGBlendMode.Difference;
                    break;
                case PdfBlendMode.Exclusion:
                    to = CGBlendMode.Exclusion;
                    break;
                case PdfBlendMode.Hue:
                    to = CGBlendMode.Hue;
                    break;
                case PdfBlendMode.Saturation:
                    to = CGBlendMode.Saturation;
                    break;
                case PdfBlendMode.Color:
                    to = CGBlendMode.Color;
                    break;
                case PdfBlendMode.Luminosity:
                    to = CGBlendMode.Luminosity;
                    break;
            }

            return to;
        }
    }
}
