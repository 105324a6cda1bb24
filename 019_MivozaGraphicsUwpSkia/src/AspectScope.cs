/*
 * Static helpers that turn the library's path, matrix, number and image data into forms that
 * SkiaSharp drawing can use. Path conversion walks a run of operator codes while moving a single
 * cursor forward through the point list, and it tracks the last end point because one curve form
 * reuses it as a control point. Image conversion reads the first strip of the image stream as rows
 * padded to whole bytes and unpacks pixels from the high bits first. It writes the pixels row by
 * row as packed ARGB ints into a new surface, either as one colour gated by a bit mask or through
 * a four-byte-per-entry palette. The helpers share no state, and each returns a newly created
 * object.
 */
using System;
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class AspectScope
    {
        /// <summary>
        /// Operator codes found in GraphicPath.Operators. Each code uses a fixed number of doubles
        /// from Points: 2 for move and line, 6 for the full curve, 4 for each of the two shortened
        /// curves, and 0 for close.
        /// </summary>
        private const int MoveToOperator = 0;
        private const int LineToOperator = 1;
        private const int CurveOperator = 2;
        private const int Curve23Operator = 3;
        private const int Curve13Operator = 4;
        private const int CloseOperator = 5;

        public AspectScope()
        {
        }

        /// <summary>
        /// Replays OperatorsCount codes, starting at OperatorsStart, into a new SKPath, reading
        /// coordinates from PointsStart onward. The point cursor only moves forward, so the points
        /// must appear in the same order as the operators. Codes outside 0 to 5 are skipped and use
        /// no points.
        /// </summary>
        internal static SKPath DisableNode(GraphicPath path)
        {
            var graphicsPath = new SKPath();
            // Starts at the origin, so a Curve23 segment that comes before any move uses (0,0) as
            // its first control point.
            float lastX = 0;
            float lastY = 0;

            var points = path.PointsStart;
            var operators = path.OperatorsStart;
            while (operators < (path.OperatorsStart + path.OperatorsCount))
            {
                switch (path.Operators[operators])
                {
                    case MoveToOperator:
                        lastX = (float)path.Points[points++];
                        lastY = (float)path.Points[points++];
                        graphicsPath.MoveTo(lastX, lastY);
                        break;
                    case LineToOperator:
                        lastX = (float)path.Points[points++];
                        lastY = (float)path.Points[points++];
                        graphicsPath.LineTo(lastX, lastY);
                        break;
                    case CurveOperator:
                        // Full cubic segment: first control point, second control point, then end
                        // point, for six values in all.
                        float currentY;
                        float currentY1;
                        float currentX;
                        float currentX1;
                        currentX = (float)path.Points[points++];
                        currentY = (float)path.Points[points++];
                        currentX1 = (float)path.Points[points++];
                        currentY1 = (float)path.Points[points++];
                        var endX = (float)path.Points[points++];
                        var endY = (float)path.Points[points++];
                        graphicsPath.CubicTo(currentX, currentY, currentX1, currentY1, endX, endY);
                        lastX = endX;
                        lastY = endY;
                        break;
                    // Only the second control point and the end point are stored; the first
                    // control point is the current point (lastX, lastY).
                    case Curve23Operator:
                        currentX1 = (float)path.Points[points++];
                        currentY1 = (float)path.Points[points++];
                        endX = (float)path.Points[points++];
                        endY = (float)path.Points[points++];
                        graphicsPath.CubicTo(lastX, lastY, currentX1, currentY1, endX, endY);
                        lastX = endX;
                        lastY = endY;
                        break;
                    // The second control point is the end point: stored values (1,2,5,6) give
                    // CubicTo(1,2,5,6,5,6).
                    case Curve13Operator:
                        currentX = (float)path.Points[points++];
                        currentY = (float)path.Points[points++];
                        endX = (float)path.Points[points++];
                        endY = (float)path.Points[points++];
                        graphicsPath.CubicTo(currentX, currentY, endX, endY, endX, endY);
                        lastX = endX;
                        lastY = endY;
                        break;
                    // Close leaves lastX and lastY unchanged, so a Curve23 segment after it still
                    // starts from the last end point.
                    case CloseOperator:
                        graphicsPath.Close();
                        break;
                }
                operators++;
            }
            return graphicsPath;
        }

        /// <summary>
        /// Skia maps column vectors with x' = ScaleX·x + SkewX·y + TransX, while the PDF form gives
        /// x' = M11·x + M21·y + TX. For that reason M21 goes to SkewX and M12 goes to SkewY.
        /// </summary>
        internal static SKMatrix ResolveControl(PdfMatrix pdfMatrix)
        {
            SKMatrix matrix = new SKMatrix();
            // A new SKMatrix struct is all zeros. Persp2 must be 1 so the perspective divisor is 1
            // and the transform stays affine.
            matrix.Persp2 = 1.0f;
            matrix.ScaleX = (float)pdfMatrix.M11;
            matrix.SkewX = (float)pdfMatrix.M21;
            matrix.SkewY = (float)pdfMatrix.M12;
            matrix.ScaleY = (float)pdfMatrix.M22;
            matrix.TransX = (float)pdfMatrix.TX;
            matrix.TransY = (float)pdfMatrix.TY;
            return matrix;
        }

        /// <summary>
        /// Returns a new float array of the same length, narrowing each element by cast. Magnitudes
        /// beyond float range become infinity, and an empty input gives an empty array.
        /// </summary>
        internal static float[] CheckToolbox(double[] values)
        {
            var numArray1 = new float[values.Length];
            for (var index = 0; index < values.Length; ++index)
                numArray1[index] = (float)values[index];
            return numArray1;
        }

        /// <summary>
        /// Treats the first strip as a 1-bit mask and fills every pixel with the RGB taken from
        /// color[0..2]. Set bits get alpha color[3] and clear bits get alpha 0. A source image of
        /// another type makes the as-casts yield null, and the next member access throws.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> HideBookmark(GraphicImage image, byte[] color)
        {
            var renderingSurface1 = image.Image as ImageRenderingSurface;
            var visual1 = renderingSurface1.VisualImage.ImageStream as PdfImageStream;
            var width = renderingSurface1.Width;
            var height = renderingSurface1.Height;
            int index1;
            int index2;
            int index3;
            int num2;
            int num64;
            var source = visual1.Strips[0];
            // Row stride in bytes, rounded up. Width 10 gives (10+7)/8 = 2 bytes, and the last six
            // bits of the second byte are padding.
            var bitsPerRow = (width + 7) / 8;
            var renderingSurface2 = new PdfArgbRenderingSurface<int>(width, height);
            var bitmap1 = renderingSurface2.Bitmap;
            for (index3 = 0; index3 < height; ++index3)
            {
                for (index2 = 0; index2 < width; index2 += 8)
                {
                    var index4 = index3 * bitsPerRow + index2 / 8;
                    // The last byte of a row can hold fewer than 8 pixels. With width 10, the byte
                    // at index2 = 8 yields Math.Min(2, 8) = 2 pixels.
                    for (num64 = Math.Min(width - index2, 8),
                             index1 = 0; index1 < num64; ++index1)
                    {
                        // Subtraction binds tighter than the shift, so this is (byte >> (7 -
                        // index1)) & 1, and bit 7 is the leftmost pixel. The byte 0x80 gives 1 for
                        // the first pixel and 0 for the other seven.
                        num2 = source[index4] >> 7 - index1 & 1;
                        // Packs A, R, G, B from the high byte down. An alpha above 127 sets the
                        // sign bit, so the int is negative but still holds the intended bit
                        // pattern.
                        bitmap1[index3 * width + index2 + index1] = (color[3] * num2 << 24) +
                                                                    (color[0] << 16) + (color[1] << 8) +
                                                                    color[2];
                    }
                }
            }

            return renderingSurface2;
        }

        /// <summary>
        /// Expands an indexed image through a palette stored as four bytes per entry, in the order
        /// R, G, B, A. An index whose entry would run past the palette's end becomes 0, which is
        /// transparent black. Bit depths other than 8, 4, 2 or 1 match no case, and the surface is
        /// returned with no pixels written.
        /// </summary>
        internal static PdfArgbIntRenderingSurface AllocateSymbol(GraphicImage image)
        {
            var renderingSurface1 = image.Image as ImageRenderingSurface;
            var visual1 = renderingSurface1.VisualImage.ImageStream as PdfImageStream;
            var width = renderingSurface1.Width;
            var height = renderingSurface1.Height;
            int index1;
            int index2;
            int index3;
            int num2;
            int num3;
            int num64;
            var palette = renderingSurface1.VisualImage.Palette;
            var renderingSurface2 = new PdfArgbIntRenderingSurface(width, height);
            var bitmap1 = renderingSurface2.Bitmap;
            var source = visual1.Strips[0];
            var num6 = 0;
            var num7 = 0;
            int num8;
            switch (renderingSurface1.VisualImage.BitsPerComponent)
            {
                // One byte per pixel with no row padding, so the source index and the destination
                // index are the same.
                case 8:
                    for (index3 = 0; index3 < height; ++index3)
                    {
                        for (index2 = 0; index2 < width; ++index2)
                        {
                            var index4 = index3 * width + index2;
                            var index5 = source[index4];
                            // Bounds check: index 5 needs palette bytes 20 to 23, so it is used
                            // only if 23 < palette.Length.
                            bitmap1[index4] = 4 * index5 + 3 < palette.Length
                                ? (palette[4 * index5 + 3] << 24) + (palette[4 * index5 + 0] << 16) +
                                  (palette[4 * index5 + 1] << 8) + palette[4 * index5 + 2]
                                : 0;
                        }
                    }

                    break;
                case 4:
                    // Two pixels per byte, with the row stride rounded up: width 5 gives 3 bytes,
                    // and the low nibble of the last byte is padding.
                    num8 = (width + 1) / 2;
                    for (index3 = 0; index3 < height; ++index3)
                    {
                        for (index2 = 0; index2 < width; index2 += 2)
                        {
                            var index4 = index3 * num8 + index2 / 2;
                            num2 = Math.Min(width - index2, 2);
                            for (index1 = 0; index1 < num2; ++index1)
                            {
                                // High nibble first: index1 0 shifts by 4 and index1 1 shifts by
                                // 0, so the byte 0xA3 gives indices 10 and then 3.
                                num6 = source[index4] >> 4 * (1 - index1) & 15;
                                bitmap1[index3 * width + index2 + index1] = 4 * num6 + 3 < palette.Length
                                    ? (palette[4 * num6 + 3] << 24) + (palette[4 * num6 + 0] << 16) +
                                      (palette[4 * num6 + 1] << 8) + palette[4 * num6 + 2]
                                    : 0;
                            }
                        }
                    }

                    break;
                case 2:
                    // Four pixels per byte, so width 5 gives a stride of (5+3)/4 = 2 bytes.
                    num8 = (width + 3) / 4;
                    for (index3 = 0; index3 < height; ++index3)
                    {
                        for (index2 = 0; index2 < width; index2 += 4)
                        {
                            var index4 = index3 * num8 + index2 / 4;
                            num2 = Math.Min(width - index2, 4);
                            for (index1 = 0; index1 < num2; ++index1)
                            {
                                // Two bits per pixel, taken from the top of the byte with shifts
                                // of 6, 4, 2 and 0 for index1 0 to 3.
                                num7 = source[index4] >> 2 * (3 - index1) & 3;
                                bitmap1[index3 * width + index2 + index1] = 4 * num7 + 3 < palette.Length
                                    ? (palette[4 * num7 + 3] << 24) + (palette[4 * num7 + 0] << 16) +
                                      (palette[4 * num7 + 1] << 8) + palette[4 * num7 + 2]
                                    : 0;
                            }
                        }
                    }

                    break;
                case 1:
                    // Same bit layout as the mask in HideBookmark, but each bit selects palette
                    // entry 0 or 1 instead of gating a fixed colour.
                    num8 = (width + 7) / 8;
                    num3 = 8;
                    num64 = 0;
                    for (index3 = 0; index3 < height; ++index3)
                    {
                        for (index2 = 0; index2 < width; index2 += 8)
                        {
                            var index4 = index3 * num8 + index2 / 8;
                            num3 = Math.Min(width - index2, 8);
                            for (index1 = 0; index1 < num3; ++index1)
                            {
                                num64 = source[index4] >> 7 - index1 & 1;
                                bitmap1[index3 * width + index2 + index1] = 4 * num64 + 3 < palette.Length
                                    ? (palette[4 * num64 + 3] << 24) + (palette[4 * num64 + 0] << 16) +
                                      (palette[4 * num64 + 1] << 8) + palette[4 * num64 + 2]
                                    : 0;
                            }
                        }
                    }

                    break;
            }

            return renderingSurface2;
        }
    }
}
