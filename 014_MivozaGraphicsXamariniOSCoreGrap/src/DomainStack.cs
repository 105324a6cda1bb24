/*
 * Static helpers that turn library rendering values into CoreGraphics ones: path operators into a
 * CGPath, a matrix into a CGAffineTransform, blend modes into CGBlendMode and double arrays into
 * nfloat arrays. Two helpers work on raw byte buffers instead: one fills a buffer with a single
 * value, and one repeats a tile bitmap across a larger RGBA surface. The methods keep no shared
 * state, and each works only on its arguments.
 */
using System;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class DomainStack
    {
        internal static CGPath CheckClient(GraphicPath graphicPath)
        {
            CGPath path = new CGPath();

            // x and y hold the current point, because operator 3 uses it as its first control
            // point; every point-consuming operator except 2 and 4 updates it directly, and those
            // update it after adding the curve.
            float x = 0, y = 0, x1, y1, xControl, yControl, x2, y2, x3, y3;

            // Points are read as x,y pairs starting at PointsStart, and each operator advances
            // pointIndex by its own count, so the operator and point arrays must stay in step.
            int pointIndex = graphicPath.PointsStart;

            for (int operatorIndex = graphicPath.OperatorsStart; operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount; operatorIndex++)
            {
                switch (graphicPath.Operators[operatorIndex])
                {
                    // Move: consumes one pair and starts a new subpath.
                    case 0:

                        x = (float) graphicPath.Points[pointIndex++];
                        y = (float) graphicPath.Points[pointIndex++];

                        path.MoveToPoint(x, y);

                        break;

                    // Line: consumes one pair.
                    case 1:

                        x = (float) graphicPath.Points[pointIndex++];
                        y = (float) graphicPath.Points[pointIndex++];

                        path.AddLineToPoint(x, y);

                        break;

                    // Cubic curve: consumes three pairs, two control points and the end point.
                    case 2:

                        x1 = (float) graphicPath.Points[pointIndex++];
                        y1 = (float) graphicPath.Points[pointIndex++];

                        x2 = (float) graphicPath.Points[pointIndex++];
                        y2 = (float) graphicPath.Points[pointIndex++];

                        x3 = (float) graphicPath.Points[pointIndex++];
                        y3 = (float) graphicPath.Points[pointIndex++];

                        path.AddCurveToPoint(x1, y1, x2, y2, x3, y3);

                        x = x3;
                        y = y3;

                        break;

                    // Consumes two pairs; the current point is passed as the first control point
                    // and the read pair as the second.
                    case 3:

                        xControl = (float) graphicPath.Points[pointIndex++];
                        yControl = (float) graphicPath.Points[pointIndex++];

                        x3 = (float) graphicPath.Points[pointIndex++];
                        y3 = (float) graphicPath.Points[pointIndex++];

                        path.AddCurveToPoint(x, y, xControl, yControl, x3, y3);

                        x = x3;
                        y = y3;

                        break;

                    // Consumes two pairs; the end point is passed again as the second control
                    // point.
                    case 4:

                        x1 = (float) graphicPath.Points[pointIndex++];
                        y1 = (float) graphicPath.Points[pointIndex++];

                        x3 = (float) graphicPath.Points[pointIndex++];
                        y3 = (float) graphicPath.Points[pointIndex++];

                        path.AddCurveToPoint(x1, y1, x3, y3, x3, y3);

                        x = x3;
                        y = y3;

                        break;

                    // Close consumes no points; any operator value outside 0 to 5 is skipped
                    // without consuming points either.
                    case 5:

                        path.CloseSubpath();

                        break;
                }

            }

            return path;
        }

        internal static CGAffineTransform AttachDevice(PdfMatrix matrix)
        {
            // M11, M12, M21, M22, TX and TY map in order onto A, B, C, D, Tx and Ty, each narrowed
            // to float.
            CGAffineTransform transform = new CGAffineTransform();

            transform.A = (float)matrix.M11;
            transform.B = (float)matrix.M12;
            transform.C = (float)matrix.M21;
            transform.D = (float)matrix.M22;
            transform.Tx = (float)matrix.TX;
            transform.Ty = (float)matrix.TY;

            return transform;
        }

        internal static void LoadConfig(byte[] buffer, byte value)
        {
            // The first up to 32 bytes are written one by one, and the rest is filled by copying
            // the already filled prefix, doubling it each step.
            int blockSize = 32;

            int index = 0, limit = blockSize < buffer.Length ? blockSize : buffer.Length;

            while (index < limit)
            {
                buffer[index++] = value;
            }

            limit = buffer.Length;

            // After each copy, index equals blockSize, so the source prefix is always fully
            // filled. For a 100-byte buffer: 32 written, 32 copied to 32, then min(64, 36) = 36
            // copied to 64.
            while (index < limit)
            {
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, limit - index));

                index += blockSize;

                blockSize *= 2;
            }
        }

        internal static nfloat[] OrderPage(double[] values)
        {
            // The result has the same length as the input, so an empty array gives an empty
            // result.
            nfloat[] result = new nfloat[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (nfloat)values[i];
            }

            return result;
        }

        internal static void TestPage(PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface tile)
        {
            byte[] targetBitmap = target.Bitmap;

            int targetWidth = target.Width;

            int targetHeight = target.Height;

            byte[] tileBitmap = tile.Bitmap;

            int tileWidth = tile.Width;

            int tileHeight = tile.Height;

            // Each target row takes tile row (row % tileHeight), copied at column steps of
            // tileWidth, with 4 bytes per pixel. With a tile height of 10, target row 23 takes
            // tile row 3.
            for (int row = 0; row < targetHeight; row++)
            {
                for (int column = 0; column < targetWidth; column += tileWidth)
                {
                    Buffer.BlockCopy(tileBitmap, (row % tileHeight) * tileWidth * 4, targetBitmap, (row * targetWidth + column) * 4, tileWidth * 4);
                }
            }
        }

        internal static CGBlendMode JoinMenu(PdfBlendMode blendMode)
        {
            // Normal is returned for any value not matched below.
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

                case PdfBlendMode.Hue:

                    result = CGBlendMode.Hue;

                    break;

                case PdfBlendMode.Saturation:

                    result = CGBlendMode.Saturation;

                    break;

                case PdfBlendMode.Luminosity:

                    result = CGBlendMode.Luminosity;

                    break;

                case PdfBlendMode.Color:

                    result = CGBlendMode.Color;

                    break;

                case PdfBlendMode.Exclusion:

                    result = CGBlendMode.Exclusion;

                    break;

            }

            return result;
        }
    }
}
