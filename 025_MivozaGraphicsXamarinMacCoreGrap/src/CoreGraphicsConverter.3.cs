/*
 * Converts rendering-library values into CoreGraphics equivalents and provides byte-buffer helpers
 * for bitmap surfaces. ToCGPath replays a path's operator codes, pulling coordinates from a shared
 * point array, and rebuilds them as a CGPath. ToCGAffineTransform and ToCGBlendMode map matrix
 * entries and blend modes one to one. FillBuffer and TileSurface fill raw byte arrays with bulk
 * copies. The members are static and keep no state between calls.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using CG = CoreGraphics;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    /// <summary>
    /// Static helpers only; nothing here reads or writes instance state.
    /// </summary>
    internal class CoreGraphicsConverter
    {
        /// <summary>
        /// Operator codes as stored in GraphicPath.Operators; each one also fixes how many doubles
        /// the point cursor consumes (MoveTo and LineTo 2, CurveTo 6, the two short curve forms 4,
        /// Close 0).
        /// </summary>
        private const int MoveToOperator = 0;
        private const int LineToOperator = 1;
        private const int CurveToOperator = 2;
        private const int CurveToFromCurrentPointOperator = 3;
        private const int CurveToEndPointOperator = 4;
        private const int CloseSubpathOperator = 5;

        /// <summary>
        /// Walks OperatorsCount operators from OperatorsStart, advancing a separate point cursor
        /// from PointsStart by the count each operator needs, so a miscounted operator shifts every
        /// later coordinate.
        /// </summary>
        internal static CG.CGPath ToCGPath(GraphicPath graphicPath)
        {
            var path = new CG.CGPath();

            // Tracks the last end point, which the short curve form at code 3 uses as its first
            // control point; it starts at the origin.
            float currentX = 0;
            float currentY = 0;
            int pointIndex = graphicPath.PointsStart;
            int operatorIndex = graphicPath.OperatorsStart;

            while (operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount)
            {
                switch (graphicPath.Operators[operatorIndex])
                {
                    // Doubles are narrowed to float before reaching CGPath, so precision beyond
                    // float is lost.
                    case MoveToOperator:
                        currentX = (float) graphicPath.Points[pointIndex++];
                        currentY = (float) graphicPath.Points[pointIndex++];
                        path.MoveToPoint(currentX, currentY);
                        break;
                    case LineToOperator:
                        currentX = (float) graphicPath.Points[pointIndex++];
                        currentY = (float) graphicPath.Points[pointIndex++];
                        path.AddLineToPoint(currentX, currentY);
                        break;
                    case CurveToOperator:
                        float x1 = (float)graphicPath.Points[pointIndex++];
                        float y1 = (float)graphicPath.Points[pointIndex++];
                        float x2 = (float)graphicPath.Points[pointIndex++];
                        float y2 = (float)graphicPath.Points[pointIndex++];
                        float x3 = (float)graphicPath.Points[pointIndex++];
                        float y3 = (float)graphicPath.Points[pointIndex++];
                        path.AddCurveToPoint(x1, y1, x2,
                            y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // First control point is the current point, so only four doubles are read; for
                    // example, current point (0,0) with points 10,20,30,40 yields a curve
                    // (0,0),(10,20),(30,40).
                    case CurveToFromCurrentPointOperator:
                        x2 = (float) graphicPath.Points[pointIndex++];
                        y2 = (float) graphicPath.Points[pointIndex++];
                        x3 = (float) graphicPath.Points[pointIndex++];
                        y3 = (float) graphicPath.Points[pointIndex++];
                        path.AddCurveToPoint(currentX, currentY, x2,
                            y2,
                            x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // Second control point is set equal to the end point (x3,y3), so again only
                    // four doubles are read.
                    case CurveToEndPointOperator:
                        x1 = (float) graphicPath.Points[pointIndex++];
                        y1 = (float) graphicPath.Points[pointIndex++];
                        x3 = (float) graphicPath.Points[pointIndex++];
                        y3 = (float) graphicPath.Points[pointIndex++];
                        path.AddCurveToPoint(x1, y1, x3, y3,
                            x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // Consumes no points and leaves the tracked current point unchanged; an
                    // unknown operator code also consumes nothing and adds nothing.
                    case CloseSubpathOperator:
                        path.CloseSubpath();
                        break;
                }

                operatorIndex++;
            }

            return path;
        }

        /// <summary>
        /// Maps M11, M12, M21, M22, TX, TY to A, B, C, D, Tx, Ty in that order, passing through
        /// float first, so values are rounded to float precision even where nfloat is 64-bit.
        /// </summary>
        internal static CG.CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
        {
            return new CG.CGAffineTransform
            {
                A = (nfloat) (float) matrix.M11,
                B = (nfloat) (float) matrix.M12,
                C = (nfloat) (float) matrix.M21,
                D = (nfloat) (float) matrix.M22,
                Tx = (nfloat) (float) matrix.TX,
                Ty = (nfloat) (float) matrix.TY,
            };
        }

        /// <summary>
        /// Fills every byte with value by writing the first 32 bytes directly, then doubling the
        /// filled span with BlockCopy from the start of the array.
        /// </summary>
        internal static void FillBuffer(byte[] buffer, byte value)
        {
            int blockSize = 32;

            int index = 0;

            int count = blockSize < buffer.Length ? blockSize : buffer.Length;
            while (index < count)
            {
                buffer[index++] = value;
            }

            count = buffer.Length;

            // Each copy reads only the already-filled prefix into the next region, so source and
            // target never overlap; for a 200-byte buffer the copies land at 32 (32 bytes), 64 (64
            // bytes) and 128 (the remaining 72).
            while (index < count)
            {
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, count - index));
                index += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// nfloat is 32 or 64 bits depending on the platform, so each double may be narrowed; an
        /// empty input gives an empty array.
        /// </summary>
        internal static nfloat[] ToNFloatArray(double[] values)
        {
            nfloat[] result = new nfloat[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (nfloat) values[i];
            }

            return result;
        }

        /// <summary>
        /// Repeats tile across target with 4 bytes per pixel; target row y is filled from tile row
        /// y % tileHeight, starting at column 0 of the tile each time.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface tile)
        {
            byte[] targetBitmap = target.Bitmap;
            int targetWidth = target.Width;
            int targetHeight = target.Height;

            byte[] tileBitmap = tile.Bitmap;
            int tileWidth = tile.Width;
            int tileHeight = tile.Height;

            for (int y = 0; y < targetHeight; y++)
            {
                // Each pass copies one tile row, cut to the width left, and steps x by tileWidth.
                for (int x = 0; x < targetWidth; x += tileWidth)
                {
                    // For target width 10 and tile width 4, copies start at x = 0, 4 and 8 with 4,
                    // 4 and 2 pixels, so the last copy never runs past the row.
                    Buffer.BlockCopy(
                        tileBitmap,
                        ((y % tileHeight) * tileWidth * 4),
                        targetBitmap,
                        ((y * targetWidth + x) * 4),
                        Math.Min(tileWidth, targetWidth - x) * 4);
                }
            }
        }

        /// <summary>
        /// Maps each listed PDF blend mode to the CoreGraphics mode of the same name; any other
        /// value, such as Normal, falls through and returns 0, which is CGBlendMode.Normal.
        /// </summary>
        internal static CG.CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
        {
            CG.CGBlendMode result = 0;

            switch (blendMode)
            {
                case PdfBlendMode.Multiply:
                    result = CG.CGBlendMode.Multiply;
                    break;
                case PdfBlendMode.Screen:
                    result = CG.CGBlendMode.Screen;
                    break;
                case PdfBlendMode.Overlay:
                    result = CG.CGBlendMode.Overlay;
                    break;
                case PdfBlendMode.Darken:
                    result = CG.CGBlendMode.Darken;
                    break;
                case PdfBlendMode.Lighten:
                    result = CG.CGBlendMode.Lighten;
                    break;
                case PdfBlendMode.ColorDodge:
                    result = CG.CGBlendMode.ColorDodge;
                    break;
                case PdfBlendMode.ColorBurn:
                    result = CG.CGBlendMode.ColorBurn;
                    break;
                case PdfBlendMode.HardLight:
                    result = CG.CGBlendMode.HardLight;
                    break;
                case PdfBlendMode.SoftLight:
                    result = CG.CGBlendMode.SoftLight;
                    break;
                case PdfBlendMode.Difference:
                    result = CG.CGBlendMode.Difference;
                    break;
                case PdfBlendMode.Exclusion:
                    result = CG.CGBlendMode.Exclusion;
                    break;
                case PdfBlendMode.Hue:
                    result = CG.CGBlendMode.Hue;
                    break;
                case PdfBlendMode.Saturation:
                    result = CG.CGBlendMode.Saturation;
                    break;
                case PdfBlendMode.Color:
                    result = CG.CGBlendMode.Color;
                    break;
                case PdfBlendMode.Luminosity:
                    result = CG.CGBlendMode.Luminosity;
                    break;
            }

            return result;
        }
    }
}
