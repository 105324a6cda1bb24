/*
 * Converts the rendering core's path, matrix, number-array and image data into forms used by Skia
 * and the ARGB surfaces. ToSkiaPath walks the path's operator codes while consuming coordinates
 * from its point array. ToSkiaMatrix maps the six matrix values onto an SKMatrix, and ToFloatArray
 * narrows doubles to floats. The two surface builders read the first strip of an image's stream,
 * unpack packed pixel bits row by row, and write packed ARGB ints, taking colors either from one
 * mask color or from a palette with four bytes per entry. All methods are static and share no
 * state.
 */
namespace Mivoza.Graphics.Win.Skia
{
    using SkiaSharp;

    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class SkiaConverter
    {
        /// <summary>
        /// Reads OperatorsCount operators starting at OperatorsStart. Each operator consumes its
        /// own number of values from Points, beginning at PointsStart, so the two indexes advance
        /// separately. Codes outside 0 to 5 are skipped and consume no points. For example,
        /// operators 0, 1, 5 with points 0, 0, 10, 0 give a move to (0,0), a line to (10,0) and a
        /// close.
        /// </summary>
        internal static SKPath ToSkiaPath(GraphicPath path)
        {
            var skiaPath = new SKPath();

            // Last end point, which code 3 needs as its first control point. Close does not change
            // it.
            var currentX = 0f;
            var currentY = 0f;

            float controlX1, controlY1, controlX2, controlY2, endX, endY;

            for (var pointIndex = path.PointsStart, operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
            {
                var pathOperator = path.Operators[operatorIndex];

                switch (pathOperator)
                {
                    // Code 0 starts a new contour at the next pair; code 1 draws a line to it.
                    case 0:
                        {
                            currentX = (float)path.Points[pointIndex++];
                            currentY = (float)path.Points[pointIndex++];

                            skiaPath.MoveTo(currentX, currentY);
                            break;
                        }
                    case 1:
                        {
                            currentX = (float)path.Points[pointIndex++];
                            currentY = (float)path.Points[pointIndex++];
                            skiaPath.LineTo(currentX, currentY);

                            break;
                        }
                    // Full cubic: two control points and an end point, six values in all.
                    case 2:
                        {
                            controlX1 = (float)path.Points[pointIndex++];
                            controlY1 = (float)path.Points[pointIndex++];
                            controlX2 = (float)path.Points[pointIndex++];
                            controlY2 = (float)path.Points[pointIndex++];
                            endX = (float)path.Points[pointIndex++];
                            endY = (float)path.Points[pointIndex++];
                            skiaPath.CubicTo(controlX1, controlY1, controlX2, controlY2, endX, endY);

                            currentX = endX;
                            currentY = endY;

                            break;
                        }
                    // Cubic whose first control point is the current point, so only four values
                    // are read.
                    case 3:
                        {
                            controlX2 = (float)path.Points[pointIndex++];
                            controlY2 = (float)path.Points[pointIndex++];
                            endX = (float)path.Points[pointIndex++];
                            endY = (float)path.Points[pointIndex++];
                            skiaPath.CubicTo(currentX, currentY, controlX2, controlY2, endX, endY);

                            currentX = endX;
                            currentY = endY;

                            break;
                        }
                    // Cubic whose second control point equals its end point, so again only four
                    // values are read.
                    case 4:
                        {
                            controlX1 = (float)path.Points[pointIndex++];
                            controlY1 = (float)path.Points[pointIndex++];
                            endX = (float)path.Points[pointIndex++];
                            endY = (float)path.Points[pointIndex++];

                            skiaPath.CubicTo(controlX1, controlY1, endX, endY, endX,
                                endY);

                            currentX = endX;
                            currentY = endY;

                            break;
                        }
                    case 5:
                        {
                            skiaPath.Close();
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

            return skiaPath;
        }

        /// <summary>
        /// Skia computes x' = ScaleX*x + SkewX*y + TransX and y' = SkewY*x + ScaleY*y + TransY, so
        /// M21 feeds SkewX and M12 feeds SkewY. The initializer starts from all-zero fields, so
        /// Persp2 must be 1 for points to map; Persp0 and Persp1 stay zero.
        /// </summary>
        internal static SKMatrix ToSkiaMatrix(PdfMatrix matrix)
        {
            return new SKMatrix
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
        /// Narrows each element to float, losing precision beyond float. An empty input gives an
        /// empty array.
        /// </summary>
        internal static float[] ToFloatArray(double[] values)
        {
            var result = new float[values.Length];

            for (var i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }

            return result;
        }

        /// <summary>
        /// Builds an ARGB surface from a one-bit-per-pixel mask. Every written pixel takes its RGB
        /// from color. Its alpha is color[3] where the bit is 1 and 0 where the bit is 0. Indexes 0
        /// to 3 of color are read as red, green, blue and alpha.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateMaskSurface(GraphicImage image, byte[] color)
        {
            var surface = image.Image as ImageRenderingSurface;
            var imageStream = surface.VisualImage.ImageStream as PdfImageStream;

            var width = surface.Width;
            var height = surface.Height;

            // Only the first strip is read, so the whole mask has to be in it.
            var data = imageStream.Strips[0];

            // Rows are padded to whole bytes. Width 10 gives 2 bytes per row, and the last 6 bits
            // of the second byte are unused.
            var stride = (width + 7) / 8;

            var result = new PdfArgbRenderingSurface<int>(width, height);
            var pixels = result.Bitmap;

            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x += 8)
                {
                    var byteIndex = y * stride + x / 8;
                    // The last byte of a row may hold fewer than 8 pixels.
                    var bitCount = Math.Min(width - x, 8);

                    // Stops the row when the data is short. Later rows start further on and stop
                    // at once too, so their pixels keep the surface's initial values.
                    if (byteIndex >= data.Length)
                    {
                        break;
                    }

                    for (var bit = 0; bit < bitCount; bit++)
                    {
                        // Bit 7 is the leftmost pixel in the byte.
                        var value = data[byteIndex] >> (7 - bit) & 1;

                        // For color 255, 0, 0, 255, a set bit gives 0xFFFF0000 and a clear bit
                        // gives 0x00FF0000.
                        pixels[y * width + x + bit] =
                            (color[3] * value << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Expands an indexed image to ARGB through its palette. Entry n uses bytes 4n to 4n+3 as
        /// red, green, blue and alpha. Depths 1, 2, 4 and 8 are unpacked; any other depth writes no
        /// pixels. Pixels whose index points past the palette, or whose data lies past the end of
        /// the strip, are left unchanged.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedSurface(GraphicImage image)
        {
            var surface = image.Image as ImageRenderingSurface;
            var imageStream = surface.VisualImage.ImageStream as PdfImageStream;

            var width = surface.Width;
            var height = surface.Height;

            var palette = surface.VisualImage.Palette;

            var result = new PdfArgbIntRenderingSurface(width, height);
            var pixels = result.Bitmap;

            var data = imageStream.Strips[0];

            int colorIndex;

            var bitsPerComponent = surface.VisualImage.BitsPerComponent;

            switch (bitsPerComponent)
            {
                // Eight pixels per byte, with rows padded to whole bytes, so only indexes 0 and 1
                // occur.
                case 1:
                {
                    var stride = (width + 7) / 8;
                    var pixelsInByte = 8;

                    var paletteIndex = 0;

                    for (var y = 0; y < height; y++)
                    {
                        for (var x = 0; x < width; x += 8)
                        {
                            var byteIndex = y * stride + x / 8;
                            pixelsInByte = Math.Min(width - x, 8);

                            if (byteIndex >= data.Length)
                            {
                                break;
                            }

                            for (var bit = 0; bit < pixelsInByte; bit++)
                            {
                                paletteIndex = (data[byteIndex] >> (7 - bit)) & 1;

                                // All four bytes of the entry must exist; with a shorter palette
                                // this pixel is not written.
                                if (paletteIndex * 4 + 3 >= palette.Length)
                                {
                                    continue;
                                }

                                pixels[y * width + x + bit] =
                                    (palette[paletteIndex * 4 + 3] << 24) +
                                    (palette[paletteIndex * 4] << 16) +
                                    (palette[paletteIndex * 4 + 1] << 8) +
                                    palette[paletteIndex * 4 + 2];
                            }
                        }
                    }

                    break;
                }
                // Four two-bit indexes per byte with the first pixel in the top two bits. Byte
                // 0xD2 (11 01 00 10) gives indexes 3, 1, 0, 2.
                case 2:
                {
                    // Rounds up to whole bytes; width 5 gives 2 bytes per row.
                    var stride = (width + 3) / 4;
                    var pixelsInByte = 4;

                    var paletteIndex = 0;

                    for (var y = 0; y < height; y++)
                    {
                        for (var x = 0; x < width; x += 4)
                        {
                            var byteIndex = y * stride + x / 4;
                            pixelsInByte = Math.Min(width - x, 4);

                            if (byteIndex >= data.Length)
                            {
                                break;
                            }

                            for (var bit = 0; bit < pixelsInByte; bit++)
                            {
                                paletteIndex = (data[byteIndex] >> (2 * (3 - bit))) & 3;

                                if (paletteIndex * 4 + 3 >= palette.Length)
                                {
                                    continue;
                                }

                                pixels[y * width + x + bit] =
                                    (palette[paletteIndex * 4 + 3] << 24) +
                                    (palette[paletteIndex * 4] << 16) +
                                    (palette[paletteIndex * 4 + 1] << 8) +
                                    palette[paletteIndex * 4 + 2];
                            }
                        }
                    }

                    break;
                }
                // Two four-bit indexes per byte, high nibble first: 0xA3 gives 10, then 3.
                case 4:
                {
                    // Rounds up to whole bytes; width 5 gives 3 bytes per row.
                    var stride = (width + 1) / 2;
                    var pixelsInByte = 2;

                    colorIndex = 0;

                    for (var y = 0; y < height; y++)
                    {
                        for (var x = 0; x < width; x += 2)
                        {
                            var byteIndex = y * stride + x / 2;
                            pixelsInByte = Math.Min(width - x, 2);

                            if (byteIndex >= data.Length)
                            {
                                break;
                            }

                            for (var bit = 0; bit < pixelsInByte; bit++)
                            {
                                colorIndex = (data[byteIndex] >> (4 * (1 - bit))) & 0xF;

                                if (colorIndex * 4 + 3 >= palette.Length)
                                {
                                    continue;
                                }

                                pixels[y * width + x + bit] =
                                    (palette[colorIndex * 4 + 3] << 24) +
                                    (palette[colorIndex * 4] << 16) +
                                    (palette[colorIndex * 4 + 1] << 8) +
                                    palette[colorIndex * 4 + 2];
                            }
                        }
                    }

                    break;
                }
                case 3:
                    break;

                // One byte per pixel with no row padding, so the data offset equals the pixel
                // offset.
                case 8:
                {
                    colorIndex = 0;

                    for (var y = 0; y < height; y++)
                    {
                        for (var x = 0; x < width; x++)
                        {
                            // Once the data ends, every later offset is larger, so the remaining
                            // rows also stop at once.
                            if (y * width + x >= data.Length)
                            {
                                break;
                            }

                            colorIndex = data[y * width + x];

                            if (colorIndex * 4 + 3 >= palette.Length)
                            {
                                continue;
                            }

                            pixels[y * width + x] =
                                (palette[colorIndex * 4 + 3] << 24) +
                                (palette[colorIndex * 4] << 16) +
                                (palette[colorIndex * 4 + 1] << 8) +
                                palette[colorIndex * 4 + 2];
                        }
                    }

                    break;
                }
            }

            return result;
        }
    }
}
