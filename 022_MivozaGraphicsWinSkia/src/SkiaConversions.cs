/*
 * Converts the renderer's path, matrix, number-array and image data into SkiaSharp forms through
 * static methods. ToSkiaPath replays an operator list against a flat coordinate list, and
 * ToSkiaMatrix reorders an affine matrix. The two surface builders unpack packed image bits from
 * the first strip into 32-bit ARGB pixels. One builds a stencil mask drawn in a single colour, the
 * other a palette-indexed image.
 */
using SkiaSharp;
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Skia {
    internal class SkiaConversions {
        /// <summary>
        /// Operator codes as they appear in GraphicPath.Operators; each fixes how many coordinates
        /// ToSkiaPath consumes.
        /// </summary>
        private const int OperatorMoveTo = 0;
        private const int OperatorAppendLine = 1;
        private const int OperatorAppendCurve = 2;
        private const int OperatorAppendSecondCurve = 3;
        private const int OperatorAppendFirstCurve = 4;
        private const int OperatorCloseCurve = 5;

        internal SkiaConversions() {

        }

        /// <summary>
        /// Walks OperatorsCount operators from OperatorsStart while a separate cursor reads x,y
        /// pairs from PointsStart. Move and line take one pair, a full curve three, the two short
        /// curve forms two, and close none. Codes outside this set are ignored and consume no
        /// points.
        /// </summary>
        internal static SKPath ToSkiaPath(GraphicPath graphicPath) {
            SKPath path = new SKPath();

            // Current point, updated by every drawing operator but not by close; only
            // AppendSecondCurve reads it.
            float x = 0;
            float y = 0;
            float x1, y1, x2, y2, x3, y3;

            int pointIndex = graphicPath.PointsStart;
            int operatorIndex = graphicPath.OperatorsStart;

            while (operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount) {
                switch (graphicPath.Operators[operatorIndex]) {
                    case OperatorMoveTo: {
                        x = (float)(graphicPath.Points[pointIndex++]);
                        y = (float)(graphicPath.Points[pointIndex++]);

                        path.MoveTo(x, y);
                        break;
                    }
                    case OperatorAppendLine: {
                        x = (float)(graphicPath.Points[pointIndex++]);
                        y = (float)(graphicPath.Points[pointIndex++]);

                        path.LineTo(x, y);
                        break;
                    }
                    case OperatorAppendCurve: {
                        x1 = (float)(graphicPath.Points[pointIndex++]);
                        y1 = (float)(graphicPath.Points[pointIndex++]);
                        x2 = (float)(graphicPath.Points[pointIndex++]);
                        y2 = (float)(graphicPath.Points[pointIndex++]);
                        x3 = (float)(graphicPath.Points[pointIndex++]);
                        y3 = (float)(graphicPath.Points[pointIndex++]);

                        path.CubicTo(x1, y1, x2, y2, x3, y3);

                        x = x3;
                        y = y3;
                        break;
                    }
                    // The first control point is the current point: after MoveTo(10,20), the
                    // points 30,40,50,60 give CubicTo(10,20,30,40,50,60).
                    case OperatorAppendSecondCurve: {
                        x2 = (float)(graphicPath.Points[pointIndex++]);
                        y2 = (float)(graphicPath.Points[pointIndex++]);
                        x3 = (float)(graphicPath.Points[pointIndex++]);
                        y3 = (float)(graphicPath.Points[pointIndex++]);

                        path.CubicTo(x, y, x2, y2, x3, y3);

                        x = x3;
                        y = y3;
                        break;
                    }
                    // The second control point repeats the end point, so the points 1,2,5,6 give
                    // CubicTo(1,2,5,6,5,6).
                    case OperatorAppendFirstCurve: {
                        x1 = (float)(graphicPath.Points[pointIndex++]);
                        y1 = (float)(graphicPath.Points[pointIndex++]);
                        x3 = (float)(graphicPath.Points[pointIndex++]);
                        y3 = (float)(graphicPath.Points[pointIndex++]);

                        path.CubicTo(x1, y1, x3, y3, x3, y3);

                        x = x3;
                        y = y3;
                        break;
                    }
                    case OperatorCloseCurve: {
                        path.Close();
                        break;
                    }
                }

                operatorIndex++;
            }

            return path;

        }

        /// <summary>
        /// Builds an affine Skia matrix. PDF maps points as x' = M11·x + M21·y + TX, and Skia as x'
        /// = ScaleX·x + SkewX·y + TransX. So M21 becomes SkewX and M12 becomes SkewY, and a
        /// translation of (5,7) lands in TransX 5 and TransY 7.
        /// </summary>
        internal static SKMatrix ToSkiaMatrix(PdfMatrix pdfMatrix) {
            SKMatrix matrix = new SKMatrix();
            // A new SKMatrix is all zeros; the perspective term must be 1 or the matrix would not
            // be affine.
            matrix.Persp2 = 1;

            matrix.ScaleX = (float)(pdfMatrix.M11);
            matrix.SkewX = (float)(pdfMatrix.M21);
            matrix.SkewY = (float)(pdfMatrix.M12);
            matrix.ScaleY = (float)(pdfMatrix.M22);
            matrix.TransX = (float)(pdfMatrix.TX);
            matrix.TransY = (float)(pdfMatrix.TY);

            return matrix;
        }

        /// <summary>
        /// Narrows each value to float, losing precision beyond single precision; the result has
        /// the same length.
        /// </summary>
        internal static float[] ToFloatArray(double[] values) {
            float[] result = new float[values.Length];
            for (int i = 0; i < values.Length; i++) {
                result[i] = (float)values[i];
            }

            return result;
        }

        /// <summary>
        /// Turns a one-bit image into a mask surface. Set bits become color's RGB with alpha
        /// color[3], and clear bits the same RGB with alpha 0. Bits are read most significant
        /// first, and rows are padded to whole bytes.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateMaskSurface(GraphicImage image, byte[] color) {
            ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;

            MivaFen.Core.PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            var width = imageSurface.Width;
            var height = imageSurface.Height;

            int bit;
            int bitValue;

            var data = imageStream.Strips[0];
            // Bytes per row, rounded up: width 10 gives stride 2, and the second byte supplies
            // only columns 8 and 9.
            var stride = (width + (8 - 1)) / 8;
            var surface = new PdfArgbRenderingSurface<int>(width, height);
            var pixels = surface.Bitmap;

            for (var row = 0; row < height; row++) {
                for (var column = 0; column < width; column += 8) {
                    var offset = row * stride + column / 8;

                    // Bytes past the end of the strip read as 0, so short data yields transparent
                    // pixels instead of an exception.
                    var value = offset < data.Length ? data[offset] : 0;

                    var count = Math.Min(width - column, 8);

                    for (bit = 0; bit < count; bit++) {
                        bitValue = (value >> 7 - bit) & 0x1;
                        // Multiplication binds before the shift, so alpha is color[3] or 0, packed
                        // above R, G and B bytes. An alpha of 128 or more makes the int negative.
                        pixels[row * width + column + bit] = (color[3] * bitValue << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return surface;
        }

        /// <summary>
        /// Expands a palette image of 1, 2, 4 or 8 bits per index into ARGB pixels. Rows are padded
        /// to whole bytes, and indices are read from the high bits down. Any other bit depth leaves
        /// the new surface as created.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedSurface(GraphicImage image) {
            ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
            MivaFen.Core.PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            var width = imageSurface.Width;
            var height = imageSurface.Height;

            int bit;
            int count;
            int index;

            var palette = imageSurface.VisualImage.Palette;

            var surface = new PdfArgbIntRenderingSurface(width, height);
            var pixels = surface.Bitmap;
            var data = imageStream.Strips[0];
            var bitsPerComponent = imageSurface.VisualImage.BitsPerComponent;

            switch (bitsPerComponent) {
                case 1: {
                        var stride = (width + (8 - 1)) / 8;

                        for (var row = 0; row < height; row++) {
                            for (var column = 0; column < width; column += 8) {
                                var offset = row * stride + column / 8;

                                var value = offset < data.Length ? data[offset] : 0;

                                count = Math.Min(width - column, 8);

                                for (bit = 0; bit < count; bit++) {
                                    index = (value >> 7 - bit) & 0x1;
                                    // The palette holds four bytes per entry in R, G, B, A order;
                                    // an index whose entry lies past the palette end gives 0,
                                    // fully transparent black.
                                    pixels[row * width + column + bit] = 4 * index + 3 < palette.Length ? (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2] : 0;
                                }
                            }
                        }
                        break;
                    }
                case 2: {
                        var stride = (width + (4 - 1)) / 4;

                        for (var row = 0; row < height; row++) {
                            for (var column = 0; column < width; column += 4) {
                                var offset = row * stride + column / 4;

                                var value = offset < data.Length ? data[offset] : 0;

                                count = Math.Min(width - column, 4);

                                for (bit = 0; bit < count; bit++) {
                                    // Four indices per byte, highest pair first: byte 0xE4 yields
                                    // indices 3, 2, 1, 0.
                                    index = (value >> 2 * (3 - bit)) & 0x3;
                                    pixels[row * width + column + bit] = 4 * index + 3 < palette.Length ? (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2] : 0;
                                }
                            }
                        }
                        break;
                    }
                case 4: {
                        var stride = (width + (2 - 1)) / 2;

                        for (var row = 0; row < height; row++) {
                            for (var column = 0; column < width; column += 2) {
                                var offset = row * stride + column / 2;

                                var value = offset < data.Length ? data[offset] : 0;

                                count = Math.Min(width - column, 2);

                                for (bit = 0; bit < count; bit++) {
                                    // Two indices per byte, high nibble first: byte 0x5A yields 5,
                                    // then 10.
                                    index = (value >> 4 * (1 - bit)) & 0xf;
                                    pixels[row * width + column + bit] = 4 * index + 3 < palette.Length ? (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2] : 0;
                                }
                            }
                        }
                        break;
                    }
                case 8: {
                        for (var row = 0; row < height; row++) {
                            for (var column = 0; column < width; column++) {
                                // One byte per index, so the stride equals the width and no
                                // padding arithmetic is needed.
                                var offset = row * width + column;
                                index = offset < data.Length ? data[offset] : 0;
                                pixels[row * width + column] = 4 * index + 3 < palette.Length ? (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2] : 0;
                            }
                        }
                        break;
                    }
            }

            return surface;
        }
    }
}
