/*
 * Converts the library's path, matrix and blend-mode values into Core Graphics objects and
 * supplies byte-buffer helpers used when drawing into RGBA rendering surfaces. Every method is
 * static and independent: none keeps state between calls, so they can be called in any order.
 */
using CoreGraphics;
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics {
    internal class CoreGraphicsHelper {
        /// <summary>
        /// Walks OperatorsCount operator codes from OperatorsStart and takes coordinates from
        /// Points, starting at PointsStart, as each operator needs them: moves and lines take two
        /// values, full curves six, the shortened curves four and a close none. Codes other than 0
        /// to 5 are skipped without using any points. For example, operators 0, 1, 5 with points 0,
        /// 0, 10, 0 give a move to (0,0), a line to (10,0) and a close.
        /// </summary>
        internal static CGPath ToCGPath(GraphicPath path) {
            CGPath cgPath = new CGPath();
            // The current point is tracked so that operator 3 can use it as its first control
            // point.
            float currentX = 0f;
            float currentY = 0f;

            var vertex = path.PointsStart;
            var operatorIndex = path.OperatorsStart;
            while (operatorIndex < path.OperatorsStart + path.OperatorsCount) {
                switch (path.Operators[operatorIndex]) {
                case 0:
                    //Move
                    currentX = (float)path.Points[vertex++];
                    currentY = (float)path.Points[vertex++];
                    cgPath.MoveToPoint(currentX, currentY);
                    break;
                case 1:
                    //Line
                    currentX = (float)path.Points[vertex++];
                    currentY = (float)path.Points[vertex++];
                    cgPath.AddLineToPoint(currentX, currentY);
                    break;
                case 2:
                    //BezierCurveToControlPoint1ControlPoint2EndPoint
                    float cp1X = (float)path.Points[vertex++];
                    float cp1Y = (float)path.Points[vertex++];
                    float cp2X = (float)path.Points[vertex++];
                    float cp2Y = (float)path.Points[vertex++];
                    float endX = (float)path.Points[vertex++];
                    float endY = (float)path.Points[vertex++];

                    cgPath.AddCurveToPoint(cp1X, cp1Y, cp2X, cp2Y, endX, endY);
                    currentX = endX;
                    currentY = endY;
                    break;
                case 3:
                    //BezierCurveToControlPoint2EndPoint
                    cp2X = (float)path.Points[vertex++];
                    cp2Y = (float)path.Points[vertex++];
                    endX = (float)path.Points[vertex++];
                    endY = (float)path.Points[vertex++];
                    // The current point stands in for the missing first control point.
                    cgPath.AddCurveToPoint(currentX, currentY, cp2X, cp2Y, endX, endY);
                    currentX = endX;
                    currentY = endY;
                    break;
                case 4:
                    //BezierCurveToControlPoint1EndPoint
                    cp1X = (float)path.Points[vertex++];
                    cp1Y = (float)path.Points[vertex++];
                    endX = (float)path.Points[vertex++];
                    endY = (float)path.Points[vertex++];
                    // The end point doubles as the second control point.
                    cgPath.AddCurveToPoint(cp1X, cp1Y, endX, endY, endX, endY);
                    currentX = endX;
                    currentY = endY;
                    break;
                case 5:
                    cgPath.CloseSubpath();
                    break;
                }

                operatorIndex++;
            }

            return cgPath;
        }

        /// <summary>
        /// Copies M11, M12, M21, M22, TX and TY into A, B, C, D, Tx and Ty; each value passes
        /// through float, so only single precision survives even where nfloat is 64-bit.
        /// </summary>
        internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix) {
            return new CGAffineTransform() {
                A = (nfloat)(float)matrix.M11,
                B = (nfloat)(float)matrix.M12,
                C = (nfloat)(float)matrix.M21,
                D = (nfloat)(float)matrix.M22,
                Tx = (nfloat)(float)matrix.TX,
                Ty = (nfloat)(float)matrix.TY
            };
        }

        /// <summary>
        /// Sets every byte of buffer to value by writing at most the first 32 bytes one at a time,
        /// then copying the filled prefix forward in blocks that double each round. With a 100-byte
        /// buffer, bytes 0 to 31 are written, then 32 bytes go to 32..63, then 36 bytes (the rest,
        /// less than the 64 allowed) go to 64..99. An empty buffer is left as it is.
        /// </summary>
        internal static void FillBytes(byte[] buffer, byte value) {
            var blockSize = 32;
            var index = 0;
            var end = (blockSize < buffer.Length) ? blockSize : buffer.Length;

            while (index < end) {
                buffer[index++] = value;
            }

            end = buffer.Length;

            // Once the buffer is longer than 32 bytes, index equals blockSize at each copy, so the
            // source range 0..blockSize is already filled.
            while (index < end) {
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, end - index));

                index += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Converts each double to nfloat in order; the result has the same length, so an empty
        /// input gives an empty array.
        /// </summary>
        internal static nfloat[] ToNFloatArray(double[] values) {
            var array = new nfloat[values.Length];

            for (var i = 0; i < values.Length; i++) {
                array[i] = (nfloat)values[i];
            }

            return array;
        }

        /// <summary>
        /// Fills the whole target by repeating the pattern in both directions from the top-left
        /// corner: target row y takes pattern row y modulo the pattern height, copied across from x
        /// = 0. Both bitmaps are read as packed rows of width times 4 bytes. For a 10-pixel-wide
        /// target and a 4-pixel-wide pattern, each row gets copies of 4, 4 and 2 pixels.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface pattern) {
            var bitmap = target.Bitmap;
            var targetWidth = target.Width;
            var targetHeight = target.Height;
            var patternBitmap = pattern.Bitmap;
            var patternWidth = pattern.Width;
            var patternHeight = pattern.Height;
            var y = 0;

            while (y < targetHeight) {
                var x = 0;

                while (x < targetWidth) {
                    // Copies a pattern row each time; the last copy in a row is cut to the width
                    // left.
                    Buffer.BlockCopy(patternBitmap, y % patternHeight * patternWidth * 4, bitmap, (y * targetWidth + x) * 4, Math.Min(patternWidth, targetWidth - x) * 4);
                    x += patternWidth;
                }

                y++;
            }
        }

        /// <summary>
        /// Maps each listed PDF blend mode to the Core Graphics mode of the same name; any other
        /// value, including Normal, gives CGBlendMode.Normal.
        /// </summary>
        internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode) {
            var result = CGBlendMode.Normal;

            switch (blendMode) {
            case PdfBlendMode.ColorBurn:
                result = CGBlendMode.ColorBurn;
                break;
            case PdfBlendMode.ColorDodge:
                result = CGBlendMode.ColorDodge;
                break;
            case PdfBlendMode.Darken:
                result = CGBlendMode.Darken;
                break;
            case PdfBlendMode.Difference:
                result = CGBlendMode.Difference;
                break;
            case PdfBlendMode.Exclusion:
                result = CGBlendMode.Exclusion;
                break;
            case PdfBlendMode.HardLight:
                result = CGBlendMode.HardLight;
                break;
            case PdfBlendMode.Hue:
                result = CGBlendMode.Hue;
                break;
            case PdfBlendMode.Luminosity:
                result = CGBlendMode.Luminosity;
                break;
            case PdfBlendMode.Color:
                result = CGBlendMode.Color;
                break;
            case PdfBlendMode.Lighten:
                result = CGBlendMode.Lighten;
                break;
            case PdfBlendMode.Multiply:
                result = CGBlendMode.Multiply;
                break;
            case PdfBlendMode.Overlay:
                result = CGBlendMode.Overlay;
                break;
            case PdfBlendMode.Saturation:
                result = CGBlendMode.Saturation;
                break;
            case PdfBlendMode.Screen:
                result = CGBlendMode.Screen;
                break;
            case PdfBlendMode.SoftLight:
                result = CGBlendMode.SoftLight;
                break;
            }

            return result;
        }
    }
}
