/*
 * Converts renderer data into SkiaSharp objects and ARGB bitmaps. Path conversion walks the path's
 * operator codes from OperatorsStart and takes coordinates from PointsStart as each code needs
 * them. Matrix conversion reorders the affine terms into an SKMatrix. The two surface builders
 * read packed sample rows from the first strip of an image stream and write one ARGB int per
 * pixel. Stencil masks take their colour from a fixed colour and indexed images from a four-byte
 * palette entry.
 */
using System;
using SkiaSharp;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class SkiaConverter
    {
        /// <summary>
        /// Codes 0 (move) and 1 (line) take two coordinates, 2 (full cubic) takes six, 3 and 4 take
        /// four, and 5 closes. Any other code adds nothing and consumes no coordinates. Example:
        /// codes 0 1 5 with points 0 0 10 0 give MoveTo(0,0), LineTo(10,0), Close.
        /// </summary>
        internal static SKPath ToSKPath(GraphicPath path)
        {
            var skPath = new SKPath();
            // The current point tracks the last end point, which code 3 uses as its first control
            // point.
            var currentX = 0f;
            var currentY = 0f;
            var x1 = 0f;
            var y1 = 0f;
            float x2, y2, x3, y3;
            int pointIndex = path.PointsStart;
            for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
            {
                switch (path.Operators[operatorIndex])
                {
                    case 0:
                        currentX = (float)path.Points[pointIndex++];
                        currentY = (float)path.Points[pointIndex++];
                        skPath.MoveTo(currentX, currentY);
                        break;
                    case 1:
                        currentX = (float)path.Points[pointIndex++];
                        currentY = (float)path.Points[pointIndex++];
                        skPath.LineTo(currentX, currentY);
                        break;
                    case 2:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        skPath.CubicTo(x1, y1, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // The first control point is the current point, so only the second control
                    // point and the end point are stored.
                    case 3:
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        skPath.CubicTo(currentX, currentY, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // The second control point equals the end point, so the stored pairs are the
                    // first control point and the end point.
                    case 4:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        skPath.CubicTo(x1, y1, x3, y3, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    case 5:
                        skPath.Close();
                        break;
                }
            }

            return skPath;
        }

        /// <summary>
        /// Skia computes x' = ScaleX x + SkewX y + TransX, so the result maps x' = M11 x + M21 y +
        /// TX and y' = M12 x + M22 y + TY. Persp2 must be 1 because the initializer leaves every
        /// other field zero, and a zero bottom-right term would make the matrix degenerate.
        /// </summary>
        internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
        {
            return new SKMatrix
            {
                Persp2 = 1,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY
            };
        }

        /// <summary>
        /// Each value is narrowed to single precision, so fine fractions are rounded and magnitudes
        /// beyond float range become infinity.
        /// </summary>
        internal static float[] ToFloatArray(double[] values)
        {
            var result = new float[values.Length];
            for (var index = 0; index < values.Length; ++index)
            {
                result[index] = (float)values[index];
            }
            return result;
        }

        /// <summary>
        /// Builds an ARGB image from a 1-bit mask: rows are padded to whole bytes and bits are read
        /// most significant first. Every pixel gets RGB from color[0..2]; set bits take alpha
        /// color[3] and clear bits take alpha 0. Needs at least four colour bytes.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
        {
            var surface = image.Image as ImageRenderingSurface;
            var stream = surface.VisualImage.ImageStream as PdfImageStream;
            int width = surface.Width;
            int height = surface.Height;
            int bit, x, y, byteIndex, bitCount, bitValue;
            byte[] data = stream.Strips[0];
            // Width 10 gives stride 2: ten bits are used and six padding bits are ignored.
            int stride = (width + 7) / 8;
            var result = new PdfArgbRenderingSurface<int>(width, height);
            int[] pixels = result.Bitmap;

            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x += 8)
                {
                    byteIndex = y * stride + x / 8;
                    for (bitCount = Math.Min(width - x, 8), bit = 0; bit < bitCount; bit++)
                    {
                        // Parses as (data >> (7 - bit)) & 1, so byte 0xA0 yields 1, 0, 1 and then
                        // zeros.
                        bitValue = data[byteIndex] >> 7 - bit & 1;
                        // An alpha of 128 or more shifts into the sign bit, giving a negative int
                        // that still has the intended ARGB bit pattern.
                        pixels[y * width + x + bit] = (color[3] * bitValue << 24) +
                                          (color[0] << 16) +
                                          (color[1] << 8) +
                                          color[2];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Expands palette indices into ARGB pixels, reading each four-byte palette entry as red,
        /// green, blue and alpha at offsets 0 to 3. It handles 8, 4, 2 and 1 bits per sample; any
        /// other depth returns the surface without writing pixels.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
        {
            var surface = image.Image as ImageRenderingSurface;
            var stream = surface.VisualImage.ImageStream as PdfImageStream;
            int width = surface.Width;
            int height = surface.Height;
            int sample, x, y, index, stride, count;
            byte[] palette = surface.VisualImage.Palette;
            var result = new PdfArgbIntRenderingSurface(width, height);
            int[] pixels = result.Bitmap;
            byte[] data = stream.Strips[0];
            int index4, index2, index1;

            switch (surface.VisualImage.BitsPerComponent)
            {
                case 8:
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x++)
                        {
                            // 8-bit rows are indexed as y * width + x, so they carry no padding.
                            index = data[y * width + x];
                            pixels[y * width + x] = (palette[4 * index + 3] << 24) +
                                           (palette[4 * index] << 16) +
                                           (palette[4 * index + 1] << 8) +
                                            palette[4 * index + 2];
                        }
                    }
                    break;
                case 4:
                    // Two samples per byte, high nibble first: width 3 gives stride 2, and byte
                    // 0x5A yields indices 5 then 10.
                    stride = (width + 1) / 2;
                    index4 = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 2)
                        {
                            index = y * stride + x / 2;
                            for (count = Math.Min(width - x, 2), sample = 0; sample < count; ++sample)
                            {
                                index4 = data[index] >> 4 * (1 - sample) & 15;
                                pixels[y * width + x + sample] = (palette[4 * index4 + 3] << 24) +
                                                   (palette[4 * index4] << 16) +
                                                   (palette[4 * index4 + 1] << 8) +
                                                    palette[4 * index4 + 2];
                            }
                        }
                    }
                    break;
                case 2:
                    // Four samples per byte from the top bits down: byte 0xE4 yields indices 3, 2,
                    // 1, 0.
                    stride = (width + 3) / 4;
                    index2 = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 4)
                        {
                            index = y * stride + x / 4;
                            for (count = Math.Min(width - x, 4), sample = 0; sample < count; sample++)
                            {
                                index2 = data[index] >> 2 * (3 - sample) & 3;
                                pixels[y * width + x + sample] = (palette[4 * index2 + 3] << 24) +
                                                   (palette[4 * index2] << 16) +
                                                   (palette[4 * index2 + 1] << 8) +
                                                    palette[4 * index2 + 2];
                            }
                        }
                    }
                    break;
                default:
                    if (surface.VisualImage.BitsPerComponent != 1)
                        break;
                    // One sample per bit, most significant first, with rows padded to whole bytes
                    // as in the stencil mask.
                    stride = (width + 7) / 8;
                    count = 8;
                    index1 = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 8)
                        {
                            index = y * stride + x / 8;
                            count = Math.Min(width - x, 8);
                            for (sample = 0; sample < count; sample++)
                            {
                                index1 = data[index] >> 7 - sample & 1;
                                pixels[y * width + x + sample] = (palette[4 * index1 + 3] << 24) +
                                                   (palette[4 * index1] << 16) +
                                                   (palette[4 * index1 + 1] << 8) +
                                                    palette[4 * index1 + 2];
                            }
                        }
                    }
                    break;
            }
            return result;
        }
    }
}
