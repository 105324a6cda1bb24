/*
 * Converts rendering-model data into SkiaSharp form: path operator lists become an SKPath, PDF
 * matrices become SKMatrix, double arrays become float arrays, and single-strip images are
 * expanded into 32-bit ARGB surfaces. All members are static and share no state, so they can be
 * called in any order. The two image converters read only the first strip of the image stream and
 * unpack pixels most-significant bit first, with rows padded to whole bytes. They write each pixel
 * as alpha in the top byte, followed by red, green and blue.
 */
using System;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


using SkiaSharp;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Fonts;
using MivaFen.Core.ColorSpaces;
using MivaFen.Core.Compression;
using MivaFen.PdfFunctions;
  
namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ConditionStream
    {
        public ConditionStream()
        {

        }

        /// <summary>
        /// Walks the operator range and takes coordinates from Points in x,y pairs starting at
        /// PointsStart, so each operator must find its values next in the array; an operator not
        /// matched by a case consumes no points.
        /// </summary>
        internal static SKPath SplitBuilder(GraphicPath graphicPath)
        {
            var path = new SKPath();

            // Current point, needed because CurveTo23 uses it as its first control point;
            // ClosePath leaves it unchanged.
            float lastX = 0f;
            float lastY = 0f;

            float bx1, by1;
            float bx2, by2;
            float x, y;

            // ReSharper disable once InconsistentNaming
            int pi = graphicPath.PointsStart;
            for (var opIndex = graphicPath.OperatorsStart; opIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount; opIndex++)
            {
                switch (graphicPath.Operators[opIndex])
                {
                    case PdfPathOperators.MoveTo:

                        lastX = (float)graphicPath.Points[pi++];
                        lastY = (float)graphicPath.Points[pi++];
                        path.MoveTo(lastX, lastY);
                        break;

                    case PdfPathOperators.LineTo:

                        lastX = (float)graphicPath.Points[pi++];
                        lastY = (float)graphicPath.Points[pi++];
                        path.LineTo(lastX, lastY);
                        break;

                    case PdfPathOperators.CurveTo123:

                        bx1 = (float)graphicPath.Points[pi++];
                        by1 = (float)graphicPath.Points[pi++];
                        bx2 = (float)graphicPath.Points[pi++];
                        by2 = (float)graphicPath.Points[pi++];
                        x = (float)graphicPath.Points[pi++];
                        y = (float)graphicPath.Points[pi++];
                        path.CubicTo(bx1, by1, bx2, by2, x, y);

                        lastX = x;
                        lastY = y;

                        break;

                    // Only the second control point and the end point are stored; the current
                    // point serves as the first control point, so from (0,0) the values
                    // 10,20,30,40 give CubicTo(0,0,10,20,30,40).
                    case PdfPathOperators.CurveTo23:

                        bx2 = (float)graphicPath.Points[pi++];
                        by2 = (float)graphicPath.Points[pi++];
                        x = (float)graphicPath.Points[pi++];
                        y = (float)graphicPath.Points[pi++];
                        path.CubicTo(lastX, lastY, bx2, by2, x, y);

                        lastX = x;
                        lastY = y;

                        break;

                    // The end point doubles as the second control point, so the values 10,20,30,40
                    // give CubicTo(10,20,30,40,30,40).
                    case PdfPathOperators.CurveTo1:

                        bx1 = (float)graphicPath.Points[pi++];
                        by1 = (float)graphicPath.Points[pi++];
                        x = (float)graphicPath.Points[pi++];
                        y = (float)graphicPath.Points[pi++];
                        path.CubicTo(bx1, by1, x, y, x, y);

                        lastX = x;
                        lastY = y;

                        break;

                    case PdfPathOperators.ClosePath:

                        path.Close();
                        break;
                }
            }

            return path;
        }


        /// <summary>
        /// Maps the PDF matrix, which multiplies row vectors, onto Skia's column-vector layout, so
        /// M21 becomes SkewX and M12 becomes SkewY; Persp2 = 1 with the other perspective terms at
        /// zero keeps the transform affine.
        /// </summary>
        internal static SKMatrix OrderTextFile(PdfMatrix matrix)
        {
            return new SKMatrix
            {
                Persp2 = 1,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                TransX = (float)matrix.TX,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransY = (float)matrix.TY
            };
        }


        /// <summary>
        /// Narrows each value to float one by one; an empty input gives an empty array.
        /// </summary>
        internal static float[] ExitEditor(double[] values)
        {
            var count = values.Length;
            var pts = new float[count];
            for (var i = 0; i < count; i++)
            {
                pts[i] = (float)values[i];
            }
            return pts;
        }


        /// <summary>
        /// Turns a 1-bit mask into ARGB pixels painted in one colour: color[0..2] supply red, green
        /// and blue, and color[3] supplies the alpha. A set bit gets alpha color[3] and a clear bit
        /// gets alpha 0, while the RGB bytes are written either way. For example, color
        /// {255,0,0,200} gives 0xC8FF0000 for a set bit and 0x00FF0000 for a clear one.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CloseLine(GraphicImage image, byte[] color)
        {
            var imgRS = image.Image as ImageRenderingSurface;
            var imgStream = imgRS.VisualImage.ImageStream as PdfImageStream;

            int width = imgRS.Width;
            int height = imgRS.Height;


            var data = imgStream.Strips[0];
            // Rows are padded to whole bytes: width 10 needs 2 bytes per row, leaving the last 6
            // bits of the second byte unused.
            int strideBytes = (width + 7) / 8;


            int x, y;


            var result = new PdfArgbRenderingSurface<int>(width, height);
            var bitmap = result.Bitmap;

            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x += 8)
                {
                    var m = y * strideBytes + x / 8;
                    // Stops the row when the strip is shorter than the image; pixels not reached
                    // are left unwritten.
                    if (m >= data.Length) break;
                    // The last byte of a row may hold fewer than 8 pixels; with width 10, only 2
                    // remain at x = 8.
                    var bitCount = Math.Min(width - x, 8);
                    for (var i = 0; i < bitCount; i++)
                    {
                        var c = (data[m] >> (7 - i)) & 1;
                        // Multiplication binds tighter than the shift, so the alpha is (color[3] *
                        // c) << 24, which is either color[3] or zero.
                        bitmap[y * width + x + i] = (color[3] * c << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Expands an indexed image into ARGB through the palette, which holds four bytes per
        /// entry: bytes 0, 1 and 2 become red, green and blue, and byte 3 becomes alpha. Handles 1,
        /// 2, 4 and 8 bits per index; any other depth leaves the surface unwritten.
        /// </summary>
        internal static PdfArgbIntRenderingSurface OrderQueue(GraphicImage image)
        {
            var imageRS = image.Image as ImageRenderingSurface;
            var imgStream = imageRS.VisualImage.ImageStream as PdfImageStream;

            var width = imageRS.Width;
            var height = imageRS.Height;
            var palette = imageRS.VisualImage.Palette;
            var resultIS = new PdfArgbIntRenderingSurface(width, height);
            var bitmap = resultIS.Bitmap;

            var data = imgStream.Strips[0];

            int i, j, l, strideBytes, pixelIndex, bitCount, rPx;
            switch (imageRS.VisualImage.BitsPerComponent)
            {
                case 1:
                    strideBytes = (width + 7) / 8;
                    bitCount = 8;
                    for (i = 0; i < height; i++)
                    {
                        for (j = 0; j < width; j += 8)
                        {
                            pixelIndex = i * strideBytes + j / 8;
                            if (pixelIndex >= data.Length) break;
                            bitCount = Math.Min(width - j, 8);
                            for (l = 0; l < bitCount; l++)
                            {
                                rPx = (data[pixelIndex] >> (7 - l)) & 1;
                                // An index without a full four-byte palette entry is skipped,
                                // leaving that pixel as the surface held it.
                                if (4 * rPx + 3 >= palette.Length) continue;
                                bitmap[i * width + j + l] = (palette[4 * rPx + 3] << 24) + (palette[4 * rPx] << 16) + (palette[4 * rPx + 1] << 8) + palette[4 * rPx + 2];
                            }

                        }
                    }
                    break;

                case 2:

                    strideBytes = (width + 3) / 4;
                    rPx = 0;
                    for (i = 0; i < height; i++)
                    {
                        for (j = 0; j < width; j += 4)
                        {
                            pixelIndex = i * strideBytes + j / 4;
                            if (pixelIndex >= data.Length) break;
                            bitCount = Math.Min(width - j, 4);
                            for (l = 0; l < bitCount; l++)
                            {
                                // Four indexes per byte, with the first pixel in the top two bits,
                                // so byte 0b11010010 yields 3, 1, 0, 2.
                                rPx = (data[pixelIndex] >> (2 * (3 - l))) & 3;
                                if (4 * rPx + 3 >= palette.Length) continue;
                                bitmap[i * width + j + l] = (palette[4 * rPx + 3] << 24) + (palette[4 * rPx] << 16) + (palette[4 * rPx + 1] << 8) + palette[4 * rPx + 2];
                            }
                        }
                    }
                    break;

                case 4:
                    strideBytes = (width + 1) / 2;
                    rPx = 0;
                    for (i = 0; i < height; i++)
                    {
                        for (j = 0; j < width; j += 2)
                        {
                            pixelIndex = i * strideBytes + j / 2;
                            if (pixelIndex >= data.Length) break;
                            bitCount = Math.Min(width - j, 2);
                            for (l = 0; l < bitCount; l++)
                            {
                                // The high nibble comes first, so byte 0x5A gives index 5 and then
                                // 10.
                                rPx = (data[pixelIndex] >> (4 * (1 - l))) & 15;
                                if (4 * rPx + 3 >= palette.Length) continue;
                                bitmap[i * width + j + l] = (palette[4 * rPx + 3] << 24) + (palette[4 * rPx] << 16) + (palette[4 * rPx + 1] << 8) + palette[4 * rPx + 2];
                            }
                        }
                    }
                    break;

                case 8:
                    for (i = 0; i < height; i++)
                    {
                        for (j = 0; j < width; j++)
                        {
                            // One byte per pixel with no row padding, so the byte offset equals
                            // the pixel offset.
                            if (i * width + j >= data.Length) break;
                            pixelIndex = data[i * width + j];
                            if (4 * pixelIndex + 3 >= palette.Length) continue;
                            bitmap[i * width + j] = (palette[4 * pixelIndex + 3] << 24) + (palette[4 * pixelIndex] << 16) + (palette[4 * pixelIndex + 1] << 8) + palette[4 * pixelIndex + 2];
                        }
                    }
                    break;
            }

            return resultIS;
        }
    }
}
