/*
 * Converts a rendering library's path, matrix, number array and indexed or stencil image data into
 * SkiaSharp objects and ARGB pixel surfaces. The methods are static, share no state and each
 * returns a new object. The two image methods read packed samples row by row from the first strip
 * of the image stream. They write one ARGB int per pixel into a fresh surface's bitmap and skip
 * any sample whose byte or palette entry falls outside the data.
 */
using System;
using SkiaSharp;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class PartitionQueue
    {
        /// <summary>
        /// Replays OperatorsCount codes from OperatorsStart while one cursor walks Points from
        /// PointsStart, so operators and points must line up: codes 0 and 1 read two values, 2
        /// reads six, 3 and 4 read four, and 5 reads none. Each coordinate is narrowed from double
        /// to float.
        /// </summary>
        internal static SKPath ToSKPath(GraphicPath graphicPath)
        {
            var path = new SKPath();
            // Current point, kept so that code 3 can use it as its first control point; it is the
            // origin if the path opens with code 3.
            var lastX = 0f;
            var lastY = 0f;

            var pointIndex = graphicPath.PointsStart;
            var operatorIndex = graphicPath.OperatorsStart;
            while (operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount)
            {
                switch (graphicPath.Operators[operatorIndex])
                {
                    case 0:
                        {
                            lastX = (float)graphicPath.Points[pointIndex++];
                            lastY = (float)graphicPath.Points[pointIndex++];
                            path.MoveTo(lastX, lastY);
                            break;
                        }
                    case 1:
                        {
                            lastX = (float)graphicPath.Points[pointIndex++];
                            lastY = (float)graphicPath.Points[pointIndex++];
                            path.LineTo(lastX, lastY);
                            break;
                        }
                    // Full cubic with two control points and then the end point, e.g. values
                    // 0,0,10,10,20,0 give controls (0,0) and (10,10) and end (20,0).
                    case 2:
                        {
                            var x1 = (float)graphicPath.Points[pointIndex++];
                            var y1 = (float)graphicPath.Points[pointIndex++];
                            var x2 = (float)graphicPath.Points[pointIndex++];
                            var y2 = (float)graphicPath.Points[pointIndex++];
                            var x3 = (float)graphicPath.Points[pointIndex++];
                            var y3 = (float)graphicPath.Points[pointIndex++];
                            path.CubicTo(x1, y1, x2, y2, x3, y3);
                            lastX = x3;
                            lastY = y3;
                            break;
                        }
                    // Cubic whose first control point is the current point, so only the second
                    // control point and the end point are stored.
                    case 3:
                        {
                            var x2 = (float)graphicPath.Points[pointIndex++];
                            var y2 = (float)graphicPath.Points[pointIndex++];
                            var x3 = (float)graphicPath.Points[pointIndex++];
                            var y3 = (float)graphicPath.Points[pointIndex++];
                            path.CubicTo(lastX, lastY, x2, y2, x3, y3);
                            lastX = x3;
                            lastY = y3;
                            break;
                        }
                    // Cubic whose second control point equals its end point, so the pair x3,y3 is
                    // passed twice.
                    case 4:
                        {
                            var x1 = (float)graphicPath.Points[pointIndex++];
                            var y1 = (float)graphicPath.Points[pointIndex++];
                            var x3 = (float)graphicPath.Points[pointIndex++];
                            var y3 = (float)graphicPath.Points[pointIndex++];
                            path.CubicTo(x1, y1, x3, y3, x3, y3);
                            lastX = x3;
                            lastY = y3;
                            break;
                        }
                    case 5:
                        {
                            path.Close();
                            break;
                        }
                }
                operatorIndex++;
            }
            return path;
        }

        /// <summary>
        /// Maps the matrix into Skia's layout with M21 as SkewX and M12 as SkewY, so (x,y) goes to
        /// (M11·x + M21·y + TX, M12·x + M22·y + TY). Persp2 is set to 1 because the perspective
        /// fields default to zero, and an all-zero bottom row is not an affine matrix.
        /// </summary>
        internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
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
        /// Narrows each double to float in a new array of the same length; an empty input gives an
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
        /// Builds an ARGB surface from a 1-bit mask. The color array is read as R, G, B, A at
        /// indexes 0 to 3. Set bits take alpha color[3], and clear bits keep the same RGB with
        /// alpha 0.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
        {
            var imageRenderingSurface = image.Image as ImageRenderingSurface;
            var pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
            var width = imageRenderingSurface.Width;
            var height = imageRenderingSurface.Height;
            var pdfArgbRenderingSurface = new PdfArgbRenderingSurface<int>(width, height);
            var bitmap = pdfArgbRenderingSurface.Bitmap;
            var data = pdfImageStream.Strips[0];
            // Rows are padded to whole bytes, e.g. width 10 gives 2 bytes per row and the last 6
            // bits of each row are ignored.
            var bytesPerRow = (width + 7) / 8;
            for (var i = 0; i < height; i++)
            {
                for (var j = 0; j < width; j += 8)
                {
                    var offset = i * bytesPerRow + (j / 8);
                    // A short stream skips the missing bytes and leaves those pixels as the new
                    // surface holds them.
                    if (offset >= data.Length)
                    {
                        continue;
                    }

                    for (int count = Math.Min(width - j, 8), k = 0; k < count; k++)
                    {
                        // Most significant bit first: pixel 9 of a width-10 row is j=8, k=1, so
                        // bit 6 of the row's second byte.
                        var pix = data[offset] >> 7 - k & 1;
                        // Alpha goes in bits 24 to 31 with R, G, B below it; multiplying color[3]
                        // by the 0 or 1 bit makes clear bits transparent.
                        bitmap[i * width + j + k] = (color[3] * pix << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return pdfArgbRenderingSurface;
        }

        /// <summary>
        /// Expands an indexed image through its palette, choosing the unpacking by
        /// BitsPerComponent: 8, 4, 2 or 1 bits per index. Any other depth writes no pixels. Palette
        /// entries are four bytes, R, G, B, A, so index n uses palette[4n] to palette[4n+3]. An
        /// index whose entry would run past the palette leaves its pixel unwritten.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
        {
            var imageRenderingSurface = image.Image as ImageRenderingSurface;
            var pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;
            var palette = imageRenderingSurface.VisualImage.Palette;
            var pdfArgbIntRenderingSurface = new PdfArgbIntRenderingSurface(width, height);
            var bitmap = pdfArgbIntRenderingSurface.Bitmap;
            var data = pdfImageStream.Strips[0];
            var bitsPerComponent = imageRenderingSurface.VisualImage.BitsPerComponent;
            switch (bitsPerComponent)
            {
                default:
                    // The default label catches every depth not listed below, and only 8 bits is
                    // unpacked here.
                    if (bitsPerComponent != 8)
                    {
                        break;
                    }

                    for (var i = 0; i < height; i++)
                    {
                        for (var j = 0; j < width; j++)
                        {
                            // At 8 bits one byte is one index, so rows need no padding and the
                            // pixel position is also the byte offset.
                            if (i * width + j >= data.Length)
                            {
                                continue;
                            }

                            var index = data[i * width + j];
                            if (4 * index + 3 >= palette.Length)
                            {
                                continue;
                            }

                            // Example: index 2 reads palette[8] to palette[11] as R, G, B, A and
                            // stores (A<<24)+(R<<16)+(G<<8)+B.
                            bitmap[i * width + j] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                        }
                    }

                    break;
                case 4:
                    {
                        // Two indexes per byte with rows padded to whole bytes: width 5 gives 3
                        // bytes per row.
                        int bytesPerRow = (width + 1) / 2;
                        var index = 0;
                        for (var i = 0; i < height; i++)
                        {
                            for (var j2 = 0; j2 < width; j2 += 2)
                            {
                                int offset = i * bytesPerRow + (j2 / 2);
                                if (offset >= data.Length)
                                {
                                    continue;
                                }

                                int count = Math.Min(width - j2, 2);
                                for (var k = 0; k < count; k++)
                                {
                                    // High nibble first: k=0 shifts by 4 and k=1 by 0, e.g. byte
                                    // 0x3A gives indexes 3 then 10.
                                    index = data[offset] >> 4 * (1 - k) & 15;
                                    if (4 * index + 3 >= palette.Length)
                                    {
                                        continue;
                                    }

                                    bitmap[i * width + j2 + k] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                                }
                            }
                        }

                        break;
                    }
                case 2:
                    {
                        // Four indexes per byte with rows padded: width 5 gives 2 bytes per row.
                        var bytesPerRow = (width + 3) / 4;
                        var index = 0;
                        for (var i = 0; i < height; i++)
                        {
                            for (var j3 = 0; j3 < width; j3 += 4)
                            {
                                var offset = i * bytesPerRow + (j3 / 4);
                                if (offset >= data.Length)
                                {
                                    continue;
                                }

                                var count = Math.Min(width - j3, 4);
                                for (var k = 0; k < count; k++)
                                {
                                    // Highest pair first: k=0 shifts by 6 and k=3 by 0, e.g.
                                    // binary 11010010 gives indexes 3, 1, 0, 2.
                                    index = data[offset] >> 2 * (3 - k) & 3;
                                    if (4 * index + 3 >= palette.Length)
                                    {
                                        continue;
                                    }

                                    bitmap[i * width + j3 + k] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                                }
                            }
                        }

                        break;
                    }
                case 1:
                    // One index per bit, most significant first and rows padded as in the stencil
                    // mask, so only palette entries 0 and 1 are reached.
                    var rowBytes = (width + 7) / 8;
                    var pixelsInByte = 8;
                    int paletteEntry = 0;
                    for (var i = 0; i < height; i++)
                    {
                        for (var j4 = 0; j4 < width; j4 += 8)
                        {
                            var pix = i * rowBytes + (j4 / 8);
                            if (pix >= data.Length)
                            {
                                continue;
                            }

                            pixelsInByte = Math.Min(width - j4, 8);
                            for (var k = 0; k < pixelsInByte; k++)
                            {
                                paletteEntry = data[pix] >> 7 - k & 1;
                                if (4 * paletteEntry + 3 >= palette.Length)
                                {
                                    continue;
                                }

                                bitmap[i * width + j4 + k] = (palette[4 * paletteEntry + 3] << 24) + (palette[4 * paletteEntry] << 16) + (palette[4 * paletteEntry + 1] << 8) + palette[4 * paletteEntry + 2];
                            }
                        }
                    }

                    break;
            }

            return pdfArgbIntRenderingSurface;
        }
    }
}
