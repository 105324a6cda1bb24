/*
 * Static helpers that turn graphics data into Skia and ARGB forms. A path of operator codes and
 * coordinates becomes an SKPath, a PDF matrix becomes an SKMatrix, and a double array becomes
 * floats. 1-bit stencil masks and palette images become packed 32-bit ARGB pixel buffers. The
 * image methods read samples only from the first strip of the image stream, with rows padded to
 * whole bytes except at 8 bits, and they go through ByteAt and PaletteColor so that short data or
 * an out-of-range index yields zero rather than an exception. No state is shared between calls.
 */
using System;
using SkiaSharp;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Skia
{
    internal class SkiaConverter
    {
        public SkiaConverter()
        {
        }


        /// <summary>
        /// Walks the operator range of the path and consumes the point array in step: each operator
        /// takes its coordinates from pointIndex in x, y order and advances it. The current point
        /// is tracked because operator 3 uses it as its first control point.
        /// </summary>
        internal static SKPath ToSKPath(GraphicPath graphicPath)
        {
            SKPath path = new SKPath();

            float currentX = 0f;
            float currentY = 0f;

            float x1, y1, x2, y2, x3, y3;

            int pointIndex = graphicPath.PointsStart;

            for (int operatorIndex = graphicPath.OperatorsStart; operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount; operatorIndex++)
            {
                switch (graphicPath.Operators[operatorIndex])
                {
                    // Operator 0 starts a new contour at one point.
                    case 0:
                        {
                            currentX = (float)graphicPath.Points[pointIndex++];
                            currentY = (float)graphicPath.Points[pointIndex++];
                            path.MoveTo(currentX, currentY);
                        }
                        break;

                    // Operator 1 draws a straight segment to one point.
                    case 1:
                        {
                            currentX = (float)graphicPath.Points[pointIndex++];
                            currentY = (float)graphicPath.Points[pointIndex++];
                            path.LineTo(currentX, currentY);
                        }
                        break;

                    // Operator 2 takes two control points and an end point, six numbers in all.
                    case 2:
                        {
                            x1 = (float)graphicPath.Points[pointIndex++];
                            y1 = (float)graphicPath.Points[pointIndex++];
                            x2 = (float)graphicPath.Points[pointIndex++];
                            y2 = (float)graphicPath.Points[pointIndex++];
                            x3 = (float)graphicPath.Points[pointIndex++];
                            y3 = (float)graphicPath.Points[pointIndex++];
                            path.CubicTo(x1, y1, x2, y2, x3, y3);
                            currentX = x3;
                            currentY = y3;
                        }
                        break;

                    // Operator 3 reads four numbers; its first control point is the current point.
                    case 3:
                        {
                            x2 = (float)graphicPath.Points[pointIndex++];
                            y2 = (float)graphicPath.Points[pointIndex++];
                            x3 = (float)graphicPath.Points[pointIndex++];
                            y3 = (float)graphicPath.Points[pointIndex++];
                            path.CubicTo(currentX, currentY, x2, y2, x3, y3);
                            currentX = x3;
                            currentY = y3;
                        }
                        break;

                    // Operator 4 reads four numbers; its second control point is the end point
                    // itself.
                    case 4:
                        {
                            x1 = (float)graphicPath.Points[pointIndex++];
                            y1 = (float)graphicPath.Points[pointIndex++];
                            x3 = (float)graphicPath.Points[pointIndex++];
                            y3 = (float)graphicPath.Points[pointIndex++];
                            path.CubicTo(x1, y1, x3, y3, x3, y3);
                            currentX = x3;
                            currentY = y3;
                        }
                        break;

                    // Operator 5 closes the contour and reads no points; the tracked current point
                    // is left as it was.
                    case 5:
                        path.Close();
                        break;

                    // Any other code is skipped and consumes no points.
                    default:
                        break;
                }
            }

            return path;
        }

        /// <summary>
        /// Maps the PDF form, where x' = M11 x + M21 y + TX and y' = M12 x + M22 y + TY, onto
        /// Skia's row layout. Persp2 is set to 1 because the other perspective fields stay zero in
        /// a new struct. Together they make a bottom row of 0, 0, 1, so points map as an affine
        /// transform.
        /// </summary>
        internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
        {
            return new SKMatrix() { Persp2 = 1f, ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22, TransX = (float)matrix.TX, TransY = (float)matrix.TY };
        }

        /// <summary>
        /// Each value is narrowed to float, so digits beyond float precision are lost.
        /// </summary>
        internal static float[] ToFloatArray(double[] values)
        {
            float[] result = new float[values.Length];

            for (int index = 0; index < values.Length; index++)
            {
                result[index] = (float)values[index];
            }

            return result;
        }

        /// <summary>
        /// Turns a 1-bit stencil mask into ARGB pixels. A set bit gives color[3] as alpha, with
        /// color[0], color[1] and color[2] as red, green and blue; a clear bit gives the same RGB
        /// with alpha 0. The image is read as an ImageRenderingSurface over a PdfImageStream.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> StencilMaskToArgb(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;

            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;

            int width = surface.Width;
            int height = surface.Height;

            int bit, x, y, byteIndex, bitCount, bitValue;

            byte[] data = imageStream.Strips[0];

            // Each row starts on a whole byte: a width of 10 gives stride 2, so the last six bits
            // of each row's second byte are padding.
            int stride = (width + 7) / 8;

            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);
            int[] pixels = result.Bitmap;

            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x += 8)
                {
                    byteIndex = y * stride + x / 8;
                    
                    // The last byte of a row may hold fewer than eight pixels; with width 10, the
                    // second pass covers only x 8 and 9.
                    for (bitCount = Math.Min(width - x, 8), bit = 0; bit < bitCount; bit++)
                    {
                        // The most significant bit is the leftmost pixel. At width 10, pixel x 9
                        // is bit 1 of its byte, shifted right by 6.
                        bitValue = ByteAt(data, byteIndex) >> (7 - bit) & 1;
                        // color[3] * bitValue is either 0 or the alpha, and the shift by 24 puts
                        // it in the top byte.
                        pixels[y * width + x + bit] = (color[3] * bitValue << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Expands a palette image of 8, 4, 2 or 1 bits per sample into ARGB pixels by looking up
        /// each sample in the palette. Other bit depths write no pixels and return the new surface
        /// as it was created.
        /// </summary>
        internal static PdfArgbIntRenderingSurface IndexedImageToArgb(GraphicImage image)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;

            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;

            int width = surface.Width;
            int height = surface.Height;

            int pixel, x, y, index, stride, count;

            byte[] palette = surface.VisualImage.Palette;
             
            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
            int[] pixels = result.Bitmap;

            byte[] data = imageStream.Strips[0];

            int nibble, pair, bitValue;

            switch (surface.VisualImage.BitsPerComponent)
            {
                // Eight-bit samples are one byte each with no row padding, so row y starts at y *
                // width.
                case 8:
                    {
                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x++)
                            {
                                index = ByteAt(data, y * width + x);
                                pixels[y * width + x] = PaletteColor(palette, index);
                            }
                        }
                        break;
                    }
                // Two samples share a byte, high nibble first: byte 0xA3 gives indices 10 then 3.
                // An odd width leaves the low nibble of each row's last byte unused.
                case 4:
                    {
                        stride = (width + 1) / 2;

                        nibble = 0;

                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 2)
                            {
                                index = y * stride + x / 2;
                                count = Math.Min(width - x, 2);
                                for (pixel = 0; pixel < count; pixel++)
                                {
                                    nibble = (ByteAt(data, index) >> (4 * (1 - pixel))) & 0x0F;
                                    pixels[y * width + x + pixel] = PaletteColor(palette, nibble);
                                }
                            }
                        }
                        break;
                    }
                // Four samples share a byte, most significant pair first: byte 0xE4 gives indices
                // 3, 2, 1, 0.
                case 2:
                    {
                        stride = (width + 3) / 4;

                        pair = 0;

                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 4)
                            {
                                index = y * stride + x / 4;
                                count = Math.Min(width - x, 4);
                                for (pixel = 0; pixel < count; pixel++)
                                {
                                    pair = (ByteAt(data, index) >> (2 * (3 - pixel))) & 0x03;
                                    pixels[y * width + x + pixel] = PaletteColor(palette, pair);
                                }
                            }
                        }
                        break;
                    }
                // Eight samples share a byte, most significant bit first, so only palette entries
                // 0 and 1 are reachable.
                case 1:
                    {
                        stride = (width + 7) / 8;
                        count = 8;

                        bitValue = 0;

                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 8)
                            {
                                index = y * stride + x / 8;
                                count = Math.Min(width - x, 8);
                                for (pixel = 0; pixel < count; pixel++)
                                {
                                    bitValue = ByteAt(data, index) >> (7 - pixel) & 1;
                                    pixels[y * width + x + pixel] = PaletteColor(palette, bitValue);
                                }
                            }
                        }

                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// A read past either end of the data yields 0, so a short strip shows as index 0 or as a
        /// clear stencil bit.
        /// </summary>
        private static int ByteAt(byte[] data, int index)
        {
            return index >= 0 && index < data.Length ? data[index] : 0;
        }

        /// <summary>
        /// Each palette entry is four bytes, taken as red, green, blue, alpha and repacked with
        /// alpha in the top byte. Index 2 uses bytes 8 to 11 and needs a palette of at least 12
        /// bytes. A null palette, a negative index or an entry past the end gives 0, a fully
        /// transparent black pixel.
        /// </summary>
        private static int PaletteColor(byte[] palette, int index)
        {
            int offset = index * 4;

            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
            {
                return 0;
            }

            return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }
}
