/*
 * Converts the renderer's own path, matrix and blend-mode types into their CoreGraphics
 * equivalents. It also supplies byte-level helpers that fill a buffer with one value and repeat an
 * RGBA tile across a surface. Every method is static and keeps no state, so they can be called in
 * any order. The conversions narrow double values to float or nfloat as CoreGraphics expects.
 */
using System;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
        internal class CoreGraphicsHelper
        {
                /// <summary>
                /// Walks the operators from OperatorsStart and takes a fixed number of values from
                /// Points for each one: two for MoveTo and LineTo, six for Bezier3, four for each
                /// Bezier2 form, and none for CloseSubpath. The two indexes advance in step, so
                /// Points must match the operator sequence exactly. An operator value not handled
                /// by the switch takes no points and is skipped.
                /// </summary>
                internal static CGPath ToCGPath(GraphicPath path)
                {
                        var cgPath = new CGPath();

                        // Holds the last end point read, which Bezier2Type1 uses as its first
                        // control point. If a path begins with such a curve, that control point is
                        // the origin.
                        float currentX = 0;
                        float currentY = 0;

                        float x1, y1, x2, y2, x3, y3;

                        int pointIndex = path.PointsStart;
                        int operatorIndex = path.OperatorsStart;

                        while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
                        {
                                switch (path.Operators[operatorIndex])
                                {
                                        case GraphicPathOperators.MoveTo:
                                                // MoveTo and LineTo both update the current point so
                                                // that a later Bezier2Type1 curve starts from it.
                                                currentX = (float)path.Points[pointIndex++];
                                                currentY = (float)path.Points[pointIndex++];
                                                cgPath.MoveToPoint(currentX, currentY);
                                                break;
                                        case GraphicPathOperators.LineTo:
                                                currentX = (float)path.Points[pointIndex++];
                                                currentY = (float)path.Points[pointIndex++];
                                                cgPath.AddLineToPoint(currentX, currentY);
                                                break;
                                        // Bezier3 reads both control points and the end point
                                        // explicitly, then makes the end point current.
                                        case GraphicPathOperators.Bezier3:
                                                x1 = (float)path.Points[pointIndex++];
                                                y1 = (float)path.Points[pointIndex++];
                                                x2 = (float)path.Points[pointIndex++];
                                                y2 = (float)path.Points[pointIndex++];
                                                x3 = (float)path.Points[pointIndex++];
                                                y3 = (float)path.Points[pointIndex++];
                                                cgPath.AddCurveToPoint(x1, y1, x2, y2, x3, y3);
                                                currentX = x3;
                                                currentY = y3;
                                                break;
                                        // The first control point is the current point, so only
                                        // the second control point and the end point are read. For
                                        // example, from (0,0) with values 10, 20, 30, 40, the
                                        // curve has controls (0,0) and (10,20) and ends at
                                        // (30,40).
                                        case GraphicPathOperators.Bezier2Type1:
                                                x2 = (float)path.Points[pointIndex++];
                                                y2 = (float)path.Points[pointIndex++];
                                                x3 = (float)path.Points[pointIndex++];
                                                y3 = (float)path.Points[pointIndex++];
                                                cgPath.AddCurveToPoint(currentX, currentY, x2, y2, x3, y3);
                                                currentX = x3;
                                                currentY = y3;
                                                break;
                                        // The second control point coincides with the end point,
                                        // so the end point is passed twice to AddCurveToPoint.
                                        case GraphicPathOperators.Bezier2Type2:
                                                x1 = (float)path.Points[pointIndex++];
                                                y1 = (float)path.Points[pointIndex++];
                                                x3 = (float)path.Points[pointIndex++];
                                                y3 = (float)path.Points[pointIndex++];
                                                cgPath.AddCurveToPoint(x1, y1, x3, y3, x3, y3);
                                                currentX = x3;
                                                currentY = y3;
                                                break;
                                        // Closing leaves currentX and currentY at the last point
                                        // read, and that point is what a following Bezier2Type1
                                        // uses.
                                        case GraphicPathOperators.CloseSubpath:
                                                cgPath.CloseSubpath();
                                                break;
                                }
                                operatorIndex++;
                        }
                        return cgPath;
                }

                /// <summary>
                /// Copies M11, M12, M21, M22, TX and TY into the a, b, c, d, tx and ty slots in
                /// that order, narrowing each to float.
                /// </summary>
                internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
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
                /// Sets the first 32 bytes one at a time, then copies the already-filled prefix
                /// onto the bytes that follow, doubling the copy size each round. For a 200-byte
                /// buffer, bytes 0–31 are set, then 32 bytes are copied to offset 32 and 64 bytes
                /// to offset 64. The last copy, at offset 128, is clipped to 72 bytes. An empty
                /// buffer skips both loops.
                /// </summary>
                internal static void FillBuffer(byte[] buffer, byte value)
                {
                        int blockSize = 32;
                        int index = 0;
                        int limit = blockSize < buffer.Length ? blockSize : buffer.Length;

                        while (index < limit)
                        {
                                buffer[index++] = value;
                        }

                        limit = buffer.Length;

                        // blockSize equals index on every pass, so each copy reads only bytes that
                        // are already filled.
                        while (index < limit)
                        {
                                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, limit - index));
                                index += blockSize;
                                blockSize *= 2;
                        }
                }

                /// <summary>
                /// Narrows each double into a new nfloat array of the same length; an empty input
                /// gives an empty array.
                /// </summary>
                internal static nfloat[] ToNFloatArray(double[] values)
                {
                        var result = new nfloat[values.Length];

                        for (int i = 0; i < values.Length; i++)
                        {
                                result[i] = (nfloat)values[i];
                        }

                        return result;
                }

                /// <summary>
                /// Treats both bitmaps as 4 bytes per pixel with rows packed back to back. Target
                /// row y takes tile row y modulo tileHeight, copied again and again from the left
                /// edge. For example, with a 10-pixel target row and a 4-pixel tile, copies of 16,
                /// 16 and 8 bytes land at pixels 0, 4 and 8. A tile wider than the target gives one
                /// clipped copy per row.
                /// </summary>
                internal static void TileSurface(PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface tile)
                {
                        // The casts read Bitmap, Width and Height through the base surface types
                        // that declare them.
                        byte[] targetBitmap = ((PdfByteRenderingSurface)target).Bitmap;
                        int targetWidth = ((PdfRenderingSurface)target).Width;
                        int targetHeight = ((PdfRenderingSurface)target).Height;

                        byte[] tileBitmap = ((PdfByteRenderingSurface)tile).Bitmap;
                        int tileWidth = ((PdfRenderingSurface)tile).Width;
                        int tileHeight = ((PdfRenderingSurface)tile).Height;

                        for (int y = 0; y < targetHeight; y++)
                        {
                                int x = 0;
                                while (x < targetWidth)
                                {
                                        // Each copy is a full tile row, except that the last copy
                                        // in a row is clipped to the pixels remaining in that row.
                                        Buffer.BlockCopy(tileBitmap, y % tileHeight * tileWidth * 4, targetBitmap, (y * targetWidth + x) * 4, Math.Min(tileWidth, targetWidth - x) * 4);
                                        x += tileWidth;
                                }
                        }
                }

                /// <summary>
                /// Maps each listed PDF blend mode to the CoreGraphics mode of the same name. Any
                /// value not listed, Normal included, yields CGBlendMode.Normal.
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
