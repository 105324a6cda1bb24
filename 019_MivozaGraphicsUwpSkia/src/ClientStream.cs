/*
 * Static helpers that turn the library's graphics objects into SkiaSharp values or ARGB pixel
 * surfaces. The helpers convert an operator-and-point path into an SKPath and a PdfMatrix into an
 * SKMatrix, and copy double arrays to float. They also expand a 1-bit mask into pixels tinted with
 * one color, and palette-indexed images of 8, 4, 2 or 1 bits per pixel into ARGB ints. The methods
 * share no state and can be called in any order.
 */
using System;
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ClientStream
    {
        /// <summary>
        /// Walks OperatorsCount operators from OperatorsStart, taking points from PointsStart: move
        /// and line use 2 numbers, case 2 uses 6, cases 3 and 4 use 4, close uses none. An operator
        /// code outside 0 to 5 is skipped without consuming points. x and y track the current point
        /// for case 3.
        /// </summary>
        internal static SKPath ExitDatabase(GraphicPath graphicPath)
        {
            SKPath path = new SKPath();

            float x = 0;
            float y = 0;

            float x1;
            float y1;
            float x2;
            float y2;
            float x3;
            float y3;

            int pointIndex = graphicPath.PointsStart;

            for (int operatorIndex = graphicPath.OperatorsStart; operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount; operatorIndex++)
            {
                switch (graphicPath.Operators[operatorIndex])
                {
                    case 0: // move
                        x = (float)graphicPath.Points[pointIndex++];
                        y = (float)graphicPath.Points[pointIndex++];
                        path.MoveTo(x, y);
                        break;

                    case 1: // line
                        x = (float)graphicPath.Points[pointIndex++];
                        y = (float)graphicPath.Points[pointIndex++];
                        path.LineTo(x, y);
                        break;

                    case 2: // bezier 1
                        x1 = (float)graphicPath.Points[pointIndex++];
                        y1 = (float)graphicPath.Points[pointIndex++];
                        x2 = (float)graphicPath.Points[pointIndex++];
                        y2 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];
                        path.CubicTo(x1, y1, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
                        break;

                    case 3: // bezier 2
                        x2 = (float)graphicPath.Points[pointIndex++];
                        y2 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];
                        // The current point serves as the first control point, which is why every
                        // point-consuming case updates x and y.
                        path.CubicTo(x, y, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
                        break;

                    case 4: // bezier 3
                        x1 = (float)graphicPath.Points[pointIndex++];
                        y1 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];
                        // The end point is repeated as the second control point.
                        path.CubicTo(x1, y1, x3, y3, x3, y3);
                        x = x3;
                        y = y3;
                        break;

                    case 5: // close
                        path.Close();
                        break;
                }
            }

            return path;
        }

        /// <summary>
        /// Persp0 and Persp1 stay 0 from the default initializer, so the Skia matrix is affine and
        /// maps x' = M11·x + M21·y + TX and y' = M12·x + M22·y + TY.
        /// </summary>
        internal static SKMatrix QuoteNode(PdfMatrix matrix)
        {
            return new SKMatrix()
            {
                Persp2 = 1f,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY
            };
        }

        /// <summary>
        /// Same-length narrowing copy; an empty array gives an empty array, and values beyond float
        /// range become infinity.
        /// </summary>
        internal static float[] ExtractAddin(double[] values)
        {
            float[] result = new float[values.Length];

            for (int index = 0; index < values.Length; index++)
            {
                result[index] = (float)values[index];
            }

            return result;
        }

        /// <summary>
        /// Reads the first strip as 1-bit rows padded to whole bytes, with the leftmost pixel in
        /// the high bit. A set bit gives alpha color[3] and a clear bit gives alpha 0, while red,
        /// green and blue come from color[0], color[1] and color[2] for every pixel.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> FormatProject(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            int bit;
            int column;
            int row;
            int byteIndex;
            int bitCount;
            int bitValue;

            byte[] data = imageStream.Strips[0];
            // Rows are padded to whole bytes; a width of 10 gives a stride of 2, so pixel 9 of row
            // 1 lies in byte 3 at shift 6.
            int stride = (width + 7) / 8;
            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);

            int[] pixels = result.Bitmap;

            for (row = 0; row < height; row++)
            {
                for (column = 0; column < width; column += 8)
                {
                    byteIndex = row * stride + column / 8;
                    // Leaves the rest of this row unwritten; later rows have larger indexes and
                    // stop here too.
                    if (byteIndex >= data.Length)
                        break;
                    for (bitCount = Math.Min(width - column, 8), bit = 0; bit < bitCount; bit++)
                    {
                        // Subtraction binds tighter than the shift and the shift tighter than &,
                        // so this is (byte >> (7 − bit)) & 1.
                        bitValue = data[byteIndex] >> 7 - bit & 1;
                        // The multiplication runs before the shift; with color {255, 0, 0, 128} a
                        // set bit gives the pattern 0x80FF0000.
                        pixels[row * width + column + bit] = (color[3] * bitValue << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Expands palette indexes from the first strip into ARGB pixels through PaletteColor.
        /// Depths 4, 2 and 1 use byte-padded rows with the leftmost pixel in the high bits, and
        /// depth 8 uses the width as stride. Any other depth writes no pixels.
        /// </summary>
        internal static PdfArgbIntRenderingSurface ShowPage(GraphicImage image)
        {
            ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            int stride;
            int column;
            int row;
            int byteIndex;
            int index;
            int count;

            byte[] palette = imageSurface.VisualImage.Palette;
            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
            int[] pixels = result.Bitmap;
            byte[] data = imageStream.Strips[0];

            int nibble;
            int pair;
            int bitValue;

            switch (imageSurface.VisualImage.BitsPerComponent)
            {
                case 8:
                    for (row = 0; row < height; row++)
                        for (column = 0; column < width; column++)
                        {
                            byteIndex = row * width + column;
                            // This break leaves only the column loop, but every later row starts
                            // past the data and stops at once.
                            if (byteIndex >= data.Length)
                                break;

                            index = data[byteIndex];

                            pixels[row * width + column] = PaletteColor(palette, index);
                        }

                    break;

                case 4:
                    // Two pixels per byte; a width of 5 gives a stride of 3, with the last byte's
                    // low nibble unused.
                    stride = (width + 1) / 2;

                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column += 2)
                        {
                            byteIndex = row * stride + column / 2;
                            if (byteIndex >= data.Length)
                                break;
                            count = Math.Min(width - column, 2);

                            for (index = 0; index < count; index++)
                            {
                                // Pixel 0 takes the high nibble (shift 4) and pixel 1 the low
                                // nibble (shift 0).
                                nibble = (data[byteIndex] >> (4 * (1 - index))) & 0x0F;

                                pixels[row * width + column + index] = PaletteColor(palette, nibble);
                            }
                        }
                    }

                    break;

                case 2:
                    stride = (width + 3) / 4;

                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column += 4)
                        {
                            byteIndex = row * stride + column / 4;
                            if (byteIndex >= data.Length)
                                break;
                            count = Math.Min(width - column, 4);

                            for (index = 0; index < count; index++)
                            {
                                // Shifts of 6, 4, 2 and 0 give the four 2-bit indexes from left to
                                // right.
                                pair = (data[byteIndex] >> (2 * (3 - index))) & 0x03;

                                pixels[row * width + column + index] = PaletteColor(palette, pair);
                            }
                        }
                    }

                    break;

                case 1:
                    stride = (width + 7) / 8;

                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column += 8)
                        {
                            byteIndex = row * stride + column / 8;
                            if (byteIndex >= data.Length)
                                break;
                            count = Math.Min(width - column, 8);

                            for (index = 0; index < count; index++)
                            {
                                bitValue = (data[byteIndex] >> (7 - index)) & 0x01;

                                pixels[row * width + column + index] = PaletteColor(palette, bitValue);
                            }
                        }
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// Each palette entry is 4 bytes in the order red, green, blue, alpha, and it is packed
        /// here as ARGB. An entry whose bytes would fall outside the palette gives 0; entry 2 reads
        /// offsets 8 to 11 and needs at least 12 bytes.
        /// </summary>
        private static int PaletteColor(byte[] palette, int entry)
        {
            int offset = 4 * entry;

            if (offset < 0 || offset + 3 >= palette.Length)
                return 0;

            return (palette[offset + 3] << 24) +
                (palette[offset + 0] << 16) +
                (palette[offset + 1] << 8) +
                (palette[offset + 2]);
        }
    }
}
