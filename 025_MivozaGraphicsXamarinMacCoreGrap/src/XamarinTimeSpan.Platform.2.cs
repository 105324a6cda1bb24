/*
 * Converts renderer types into CoreGraphics ones: operator lists into CGPath, matrices into
 * CGAffineTransform, double arrays into nfloat arrays, and PDF blend modes into CGBlendMode. It
 * also fills byte buffers with one value and tiles an RGBA pattern bitmap across a target surface.
 * The methods are static and share no state.
 */
using System;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class CoreGraphicsConverter
    {
        /// <summary>
        /// Walks the operators from OperatorsStart while taking coordinate pairs from PointsStart.
        /// Start and Line take one pair, Curve takes three, Curve2 and Curve3 take two, and Close
        /// takes none. An operator not listed takes nothing. x and y track the current point, which
        /// Curve2 needs.
        /// </summary>
        internal static CGPath ToCGPath(GraphicPath graphicPath)
        {
            var path = new CGPath();
            var x = (float)0;
            var y = (float)0;
            var x1 = (float)0;
            var y1 = (float)0;
            var x2 = (float)0;
            var y2 = (float)0;

            var pointIndex = graphicPath.PointsStart;
            var operatorIndex = graphicPath.OperatorsStart;
            while (operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount)
            {
                switch (graphicPath.Operators[operatorIndex])
                {
                    case GraphicOperatorType.Start:
                        // Points are narrowed to float, so coordinates lose double precision.
                        x = (float)graphicPath.Points[pointIndex++];
                        y = (float)graphicPath.Points[pointIndex++];
                        path.MoveToPoint(x, y);
                        break;

                    case GraphicOperatorType.Line:
                        x = (float)graphicPath.Points[pointIndex++];
                        y = (float)graphicPath.Points[pointIndex++];
                        path.AddLineToPoint(x, y);
                        break;

                    case GraphicOperatorType.Curve:
                        x1 = (float)graphicPath.Points[pointIndex++];
                        y1 = (float)graphicPath.Points[pointIndex++];
                        x2 = (float)graphicPath.Points[pointIndex++];
                        y2 = (float)graphicPath.Points[pointIndex++];
                        x = (float)graphicPath.Points[pointIndex++];
                        y = (float)graphicPath.Points[pointIndex++];
                        path.AddCurveToPoint(x1, y1, x2, y2, x, y);
                        break;

                    // The current point serves as the first control point, and the second pair
                    // read becomes the new current point.
                    case GraphicOperatorType.Curve2:
                        x2 = (float)graphicPath.Points[pointIndex++];
                        y2 = (float)graphicPath.Points[pointIndex++];
                        x1 = (float)graphicPath.Points[pointIndex++];
                        y1 = (float)graphicPath.Points[pointIndex++];
                        path.AddCurveToPoint(x, y, x2, y2, x1, y1);
                        x = x1;
                        y = y1;
                        break;

                    // The second control point is set equal to the end point.
                    case GraphicOperatorType.Curve3:
                        x1 = (float)graphicPath.Points[pointIndex++];
                        y1 = (float)graphicPath.Points[pointIndex++];
                        x = (float)graphicPath.Points[pointIndex++];
                        y = (float)graphicPath.Points[pointIndex++];
                        path.AddCurveToPoint(x1, y1, x, y, x, y);
                        break;

                    case GraphicOperatorType.Close:
                        path.CloseSubpath();
                        break;
                }
                operatorIndex++;
            }

            return path;
        }

        internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
        {
            // Passing through float limits each value to single precision, even where nfloat is
            // 64-bit.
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
        /// Sets the first min(32, length) bytes one at a time, then copies the filled prefix into
        /// the next gap, doubling the block each time. Because index equals blockSize at each copy,
        /// source and destination never overlap. For 100 bytes: 32 are set, 32 are copied at index
        /// 32, then 36 at index 64.
        /// </summary>
        internal static void FillBytes(byte[] buffer, byte value)
        {
            var blockSize = 32;
            var index = 0;
            var count = buffer.Length < blockSize ? buffer.Length : blockSize;
            while (index < count)
            {
                buffer[index++] = value;
            }

            count = buffer.Length;
            while (index < count)
            {
                System.Buffer.BlockCopy(buffer, 0, buffer, index, System.Math.Min(blockSize, count - index));
                index += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Converts element by element, so an empty input gives an empty array.
        /// </summary>
        internal static nfloat[] ToNFloatArray(double[] values)
        {
            var result = new nfloat[values.Length];
            for (var i = 0; i < values.Length; i++)
            {
                result[i] = (nfloat)values[i];
            }

            return result;
        }

        /// <summary>
        /// Treats both bitmaps as rows of width × 4 bytes and fills each target row from the left,
        /// repeating pattern row row % patternHeight. For a target width of 10 and a pattern width
        /// of 4, a row gets 4, 4 and 2 pixels. Pattern width and height must be above zero.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface pattern)
        {
            var targetBitmap = target.Bitmap;
            var targetWidth = target.Width;
            var targetHeight = target.Height;
            var patternBitmap = pattern.Bitmap;
            var patternWidth = pattern.Width;
            var patternHeight = pattern.Height;

            // Every row starts at column 0, so the tiles line up with the target's left edge and
            // top row.
            for (var row = 0; row < targetHeight; row++)
            {
                int column = 0;
                while (column < targetWidth)
                {
                    // Copies a pattern row each time; the last copy in a row is cut to the width
                    // left.
                    System.Buffer.BlockCopy(patternBitmap, row % patternHeight * patternWidth * 4, targetBitmap, (row * targetWidth + column) * 4, Math.Min(patternWidth, targetWidth - column) * 4);
                    column += patternWidth;
                }
            }
        }

        internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
        {
            // PdfBlendMode values not listed, Normal included, map to CGBlendMode.Normal.
            var result = CGBlendMode.Normal;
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
