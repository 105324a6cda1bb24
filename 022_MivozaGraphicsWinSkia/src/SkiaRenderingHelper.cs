/*
 * Converts renderer data into SkiaSharp form and builds 32-bit ARGB surfaces from packed image
 * data. Paths become SKPath by replaying an operator list over a flat coordinate list, matrices
 * become affine SKMatrix values, and double arrays are narrowed to float. The two image builders
 * read only the first strip of the image stream and unpack rows whose pixels are stored high bits
 * first. They write one packed ARGB int per pixel; the indexed builder looks each value up through
 * GetPaletteColor. The methods are static and share no state.
 */
using System;
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using PdfArgbIntRenderingSurface = MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface;

namespace Mivoza.Graphics.Win.Skia
{
    internal class SkiaRenderingHelper
    {
        /// <summary>
        /// Operators are read from OperatorsStart for OperatorsCount entries. Each one consumes its
        /// own number of doubles from Points, starting at PointsStart: 2 for move and line, 6 for a
        /// full curve, 4 for either shortened curve, none for close. An opcode outside 0 to 5 is
        /// skipped without consuming points.
        /// </summary>
        internal static SKPath ToSKPath(GraphicPath path)
        {
            SKPath result = new SKPath();

            // Before any move the current point is the origin, which a leading opcode 3 would use
            // as its first control point.
            float x = 0;
            float y = 0;

            int pointsIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;

            for (; operatorIndex < path.OperatorsStart + path.OperatorsCount; ++operatorIndex)
            {
                switch (path.Operators[operatorIndex])
                {
                    // move to
                    case 0:
                        x = (float)path.Points[pointsIndex++];
                        y = (float)path.Points[pointsIndex++];
                        result.MoveTo(x, y);
                        break;

                    // lineTo
                    case 1:
                        x = (float)path.Points[pointsIndex++];
                        y = (float)path.Points[pointsIndex++];
                        result.LineTo(x, y);
                        break;

                    // curve
                    case 2:
                        {
                            float x1 = (float)path.Points[pointsIndex++];
                            float y1 = (float)path.Points[pointsIndex++];
                            float x2 = (float)path.Points[pointsIndex++];
                            float y2 = (float)path.Points[pointsIndex++];
                            float x3 = (float)path.Points[pointsIndex++];
                            float y3 = (float)path.Points[pointsIndex++];
                            result.CubicTo(x1, y1, x2, y2, x3, y3);
                            x = x3;
                            y = y3;
                        }
                        break;

                    // curveTo first point eq current
                    case 3:
                        {
                            float x2 = (float)path.Points[pointsIndex++];
                            float y2 = (float)path.Points[pointsIndex++];
                            float x3 = (float)path.Points[pointsIndex++];
                            float y3 = (float)path.Points[pointsIndex++];
                            result.CubicTo(x, y, x2, y2, x3, y3);
                            x = x3;
                            y = y3;
                        }
                        break;

                    // curveTo second point eq third
                    case 4:
                        {
                            float x1 = (float)path.Points[pointsIndex++];
                            float y1 = (float)path.Points[pointsIndex++];
                            float x3 = (float)path.Points[pointsIndex++];
                            float y3 = (float)path.Points[pointsIndex++];
                            result.CubicTo(x1, y1, x3, y3, x3, y3);
                            x = x3;
                            y = y3;
                        }
                        break;

                    // close
                    case 5:
                        result.Close();
                        break;
                }
            }

            return result;
        }

        internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
        {
            // Under Skia's convention this maps x' = M11·x + M21·y + TX and y' = M12·x + M22·y +
            // TY; with M11 = 2, M21 = 0 and TX = 5, x = 1 goes to 7. The default struct has every
            // field zero, so Persp2 must be set to 1, and Persp0 and Persp1 stay 0 to keep the
            // matrix affine.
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

        internal static float[] ToFloatArray(double[] values)
        {
            // Each value is narrowed to float, so precision beyond about seven significant digits
            // is lost.
            float[] result = new float[values.Length];
            for (int index = 0; index < values.Length; index++)
            {
                result[index] = (float)values[index];
            }
            return result;
        }

        /// <summary>
        /// Expands a one-bit mask. Every pixel takes the RGB of color[0..2], with alpha color[3]
        /// where its bit is 1 and 0 where it is 0. Rows are padded to whole bytes, and bits run
        /// from the most significant down.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateStencilMaskImage(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface sourceImage = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = sourceImage.VisualImage.ImageStream as PdfImageStream;

            int width = sourceImage.Width;
            int height = sourceImage.Height;

            int i, j, k, c;

            int mask;
            int offset;

            byte[] bitmap = imageStream.Strips[0];
            // With width 10 the stride is 2 bytes; pixel 9 of row 1 then sits in byte 1 * 2 + 1 =
            // 3 at bit 7 - 1 = 6.
            int stride = (width + 7) / 8;
            PdfArgbRenderingSurface<int> surface = new PdfArgbRenderingSurface<int>(width, height);
            int[] data = surface.Bitmap;

            for (j = 0; j < height; j++)
            {
                for (i = 0; i < width; i = i + 8)
                {
                    offset = j * stride + i / 8;
                    // A short bitmap ends only the current row; the rest of that row keeps the
                    // surface's initial contents.
                    if (offset >= bitmap.Length)
                    {
                        break;
                    }

                    // k limits the last byte of a row to the pixels that remain, for example 2
                    // when width is 10 and i is 8.
                    for (c = 0, k = Math.Min(width - i, 8); c < k; c++)
                    {
                        mask = (bitmap[offset] >> (7 - c)) & 1;
                        // Multiplication binds before the shift, so the mask selects only the
                        // alpha byte while the color bytes are always written.
                        data[j * width + i + c] = (color[3] * mask << 24) +
                                                  (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return surface;
        }

        /// <summary>
        /// Chooses the unpacking by BitsPerComponent; any other depth leaves the new surface
        /// unwritten. The 8-bit case reads one byte per pixel with no row padding, while the packed
        /// depths pad each row to a whole byte.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedImage(GraphicImage image)
        {
            ImageRenderingSurface sourceImage = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = sourceImage.VisualImage.ImageStream as PdfImageStream;

            int width = sourceImage.Width;
            int height = sourceImage.Height;

            int i, j, k, c;

            byte[] palette = sourceImage.VisualImage.Palette;

            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(width, height);
            int[] data = surface.Bitmap;

            byte[] bitmap = imageStream.Strips[0];
            int stride;
            int offset, value;

            switch (sourceImage.VisualImage.BitsPerComponent)
            {
                case 8:
                    for (j = 0; j < height; ++j)
                    {
                        for (i = 0; i < width; ++i)
                        {
                            // Once the bitmap runs short, this row stops and every later row stops
                            // at once too, since its indexes are larger.
                            if (j * width + i >= bitmap.Length)
                            {
                                break;
                            }

                            offset = bitmap[j * width + i];
                            data[j * width + i] = GetPaletteColor(palette, offset);
                        }
                    }

                    break;

                case 4:
                    // Two pixels per byte: with width 5 the stride is 3, and pixel 4 is the high
                    // nibble of byte 2 because c = 0 shifts by 4.
                    stride = (width + 1) / 2;
                    value = 0;
                    for (j = 0; j < height; ++j)
                    {
                        for (i = 0; i < width; i = i + 2)
                        {
                            offset = j * stride + i / 2;
                            if (offset >= bitmap.Length)
                            {
                                break;
                            }

                            for (c = 0, k = Math.Min(width - i, 2); c < k; c++)
                            {
                                value = (bitmap[offset] >> (4 * (1 - c))) & 0xF;
                                data[j * width + i + c] = GetPaletteColor(palette, value);
                            }
                        }
                    }

                    break;

                case 2:
                    // Four pixels per byte, the first in the top two bits (shift 6) and the fourth
                    // in the bottom two.
                    stride = (width + 3) / 4;
                    value = 0;
                    for (j = 0; j < height; j++)
                    {
                        for (i = 0; i < width; i = i + 4)
                        {
                            offset = j * stride + i / 4;
                            if (offset >= bitmap.Length)
                            {
                                break;
                            }

                            for (c = 0, k = Math.Min(width - i, 4); c < k; c++)
                            {
                                value = (bitmap[offset] >> (2 * (3 - c))) & 3;
                                data[j * width + i + c] = GetPaletteColor(palette, value);
                            }
                        }
                    }

                    break;

                case 1:
                    // Same bit layout as the stencil mask, but each bit picks palette entry 0 or
                    // 1.
                    stride = (width + 7) / 8;
                    k = 8;
                    value = 0;
                    for (j = 0; j < height; j++)
                    {
                        for (i = 0; i < width; i = i + 8)
                        {
                            offset = j * stride + i / 8;
                            if (offset >= bitmap.Length)
                            {
                                break;
                            }

                            for (c = 0, k = Math.Min(width - i, 8); c < k; c++)
                            {
                                value = (bitmap[offset] >> (7 - c)) & 1;
                                data[j * width + i + c] = GetPaletteColor(palette, value);
                            }
                        }
                    }

                    break;
            }

            return surface;
        }

        /// <summary>
        /// Palette entries are four bytes stored as R, G, B, A and are repacked as A, R, G, B in
        /// one int. An empty palette gives 0, and an index past the end is clamped to the last
        /// entry: with 8 bytes, index 5 becomes 1 and reads bytes 4 to 7.
        /// </summary>
        private static int GetPaletteColor(byte[] palette, int index)
        {
            int entryCount = palette.Length / 4;
            if (entryCount == 0)
            {
                return 0;
            }

            if (index >= entryCount)
            {
                index = entryCount - 1;
            }

            int start = 4 * index;
            return (palette[start + 3] << 24) + (palette[start] << 16) +
                   (palette[start + 1] << 8) + palette[start + 2];
        }
    }
}
