/*
 * Converts the renderer's geometry and image data into forms Skia can draw: PDF matrices to
 * SKMatrix, operator-coded paths to SKPath, double arrays to float arrays, and palette or one-bit
 * images to 32-bit ARGB pixel surfaces. The image methods read the first strip of a PdfImageStream
 * row by row, each row padded to a whole byte, and write packed ARGB ints with alpha in the top
 * byte. All methods are static and keep no state between calls.
 */
#region

using System;
using SkiaSharp;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

#endregion

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class SkiaConversions
    {
        public SkiaConversions()
        {
        }

        
        internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
        {
            // PDF's M21 multiplies y into x, which Skia stores as SkewX, and M12 likewise becomes
            // SkewY. Persp2 is set to 1 so the bottom row is 0 0 1; left at its default of 0 the
            // matrix would not be affine.
            SKMatrix result = new SKMatrix
                                  {
                                      Persp2 = 1,
                                      ScaleX = (float) matrix.M11,
                                      SkewX = (float) matrix.M21,
                                      SkewY = (float) matrix.M12,
                                      ScaleY = (float) matrix.M22,
                                      TransX = (float) matrix.TX,
                                      TransY = (float) matrix.TY
                                  };

            return result;
        }

        internal static SKPath ToSKPath(GraphicPath path)
        {
            SKPath skiaPath = new SKPath();
            // lastX and lastY track the current point so opcode 3 can use it as its first control
            // point.
            float lastX = 0;
            float lastY = 0;

            // p advances only as each operator consumes coordinates: 2 for moveto and lineto, 6
            // for a full curve, 4 for the short forms and 0 for close. An unknown opcode is
            // ignored and consumes none, so later operators keep reading from the same position.
            for (int p = path.PointsStart, io = path.OperatorsStart; io < path.OperatorsStart + path.OperatorsCount; io++)
            {
                switch (path.Operators[io])
                {
                    case 0: // moveto
                        {
                            lastX = (float) path.Points[p++];
                            lastY = (float) path.Points[p++];
                            skiaPath.MoveTo(lastX, lastY);
                        }
                        break;

                    case 1: // lineto
                        {
                            lastX = (float) path.Points[p++];
                            lastY = (float) path.Points[p++];
                            skiaPath.LineTo(lastX, lastY);
                        }
                        break;

                    case 2: // curveto: c1x c1y  c2x c2y  x3 y3  c
                        {
                            float c1x = (float) path.Points[p++];
                            float c1y = (float) path.Points[p++];
                            float c2x = (float) path.Points[p++];
                            float c2y = (float) path.Points[p++];
                            float x3 = (float) path.Points[p++];
                            float y3 = (float) path.Points[p++];

                            skiaPath.CubicTo(c1x, c1y, c2x, c2y, x3, y3);
                            lastX = x3;
                            lastY = y3;
                        }
                        break;

                    case 3: // curveto 1: c2x c2y  x3 y3
                        {
                            float c2x = (float) path.Points[p++];
                            float c2y = (float) path.Points[p++];
                            float x3 = (float) path.Points[p++];
                            float y3 = (float) path.Points[p++];

                            // curveto: c1x=lastX  c1y=lastY
                            skiaPath.CubicTo(lastX, lastY, c2x, c2y, x3, y3);
                            lastX = x3;
                            lastY = y3;
                        }
                        break;

                    case 4: // curveto 2: c1x c1y  x3 y3
                        {
                            float c1x = (float) path.Points[p++];
                            float c1y = (float) path.Points[p++];
                            float x3 = (float) path.Points[p++];
                            float y3 = (float) path.Points[p++];
                            // curveto: c2x=x3  c2y=y3
                            skiaPath.CubicTo(c1x, c1y, x3, y3, x3, y3);
                            lastX = x3;
                            lastY = y3;
                        }
                        break;

                    case 5: // close
                        skiaPath.Close();
                        break;
                }
            }

            return skiaPath;
        }

        internal static float[] ToFloatArray(double[] values)
        {
            float[] result = new float[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                // Each value is narrowed to single precision for Skia calls.
                result[i] = (float) values[i];
            }

            return result;
        }

        // Transform 1 bit per pixel bitmap to 32bit ARGB bitmap
        internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
        {
            // The image must be an ImageRenderingSurface backed by a PdfImageStream; the mask bits
            // come from its first strip.
            ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;

            PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;

            int i, j, y, x, x1, readPos;

            // Only the first strip is read, so the whole mask has to be in it.
            byte[] strip = pdfImageStream.Strips[0]; // always 1 strip

            // Bytes per row, rounded up: a width of 10 gives 2 bytes, leaving the last 6 bits of
            // each row unused.
            int stripBytesPerLine = (width + 7) / 8;

            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);

            // Pixels are written straight into the surface's int bitmap, one int per pixel at y *
            // width + x.
            int[] resultPixels = result.Bitmap;

            // bits per row is rounded to byte
            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x += 8)
                {
                    readPos = y * stripBytesPerLine + x / 8;
                    // A short strip ends the current row early; the pixels left over keep whatever
                    // the new surface holds, and every later row stops at the same point.
                    if (readPos >= strip.Length)
                    {
                        break;
                    }
                    x1 = Math.Min(width - x, 8);
                    for (i = 0; i < x1; i++)
                    {
                        // Bits are read most significant first, so bit 7 of a byte is the leftmost
                        // of its eight pixels.
                        j = (strip[readPos] >> (7 - i)) & 1;
                        // RGB always comes from color[0..2]; a set bit gives alpha color[3] and a
                        // clear bit gives alpha 0. With color 255,0,0,128 a set bit yields
                        // 0x80FF0000.
                        resultPixels[y * width + x + i] = (color[3] * j << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return result;
        }

        internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
        {
            ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;

            PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;

            // Palette entries are four bytes each, laid out red, green, blue, alpha, as the pixel
            // packing below reads them.
            byte[] palette = imageRenderingSurface.VisualImage.Palette;

            int width1, bitsPerPixel1, x1, x;
            int i, j, y, readPos;

            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);

            int[] resultPixels = result.Bitmap;

            byte[] strip = pdfImageStream.Strips[0]; // always 1 strip
            int val;
            int bitsPerComponent = imageRenderingSurface.VisualImage.BitsPerComponent;

            // Only 1, 2, 4 and 8 bits per component are unpacked; any other depth returns the
            // surface untouched.
            switch (bitsPerComponent)
            {
                case 1:
                    {
                        // Eight pixels per byte, so a width of 10 needs 2 bytes per row, as for
                        // the stencil mask.
                        width1 = (width + 7) / 8;
                        bitsPerPixel1 = 8;
                        val = 0;
                        // bits per row is rounded to byte
                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 8)
                            {
                                readPos = y * width1 + x / 8;
                                if (readPos >= strip.Length)
                                {
                                    break;
                                }
                                x1 = Math.Min(width - x, bitsPerPixel1);
                                for (i = 0; i < x1; i++)
                                {
                                    val = (strip[readPos] >> (7 - i)) & 1;
                                    // An index whose palette entry would run past the palette is
                                    // skipped, and that pixel is left as created.
                                    if (val * 4 + 3 >= palette.Length)
                                    {
                                        continue;
                                    }
                                    resultPixels[y * width + x + i] = (palette[val * 4 + 3] << 24) + (palette[val * 4 + 0] << 16) + (palette[val * 4 + 1] << 8) + palette[val * 4 + 2];
                                }
                            }
                        }
                    }
                    break;

                case 2:
                    {
                        // Four pixels per byte, rounded up: a width of 5 takes 2 bytes per row.
                        width1 = (width + 3) / 4;
                        bitsPerPixel1 = 4;
                        val = 0;
                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 4)
                            {
                                readPos = y * width1 + x / 4;
                                if (readPos >= strip.Length)
                                {
                                    break;
                                }
                                x1 = Math.Min(width - x, bitsPerPixel1);
                                for (i = 0; i < x1; i++)
                                {
                                    // Two-bit fields are read from the top down: byte 0xE4, binary
                                    // 11 10 01 00, yields indices 3, 2, 1, 0.
                                    val = (strip[readPos] >> (6 - i * 2)) & 3;
                                    if (val * 4 + 3 >= palette.Length)
                                    {
                                        continue;
                                    }
                                    resultPixels[y * width + x + i] = (palette[val * 4 + 3] << 24) + (palette[val * 4 + 0] << 16) + (palette[val * 4 + 1] << 8) + palette[val * 4 + 2];
                                }
                            }
                        }
                    }
                    break;

                case 4:
                    {
                        // Two pixels per byte, rounded up: a width of 5 takes 3 bytes per row.
                        width1 = (width + 1) / 2;
                        bitsPerPixel1 = 2;

                        val = 0;

                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 2)
                            {
                                readPos = y * width1 + x / 2;
                                if (readPos >= strip.Length)
                                {
                                    break;
                                }
                                x1 = Math.Min(width - x, bitsPerPixel1);
                                for (i = 0; i < x1; i++)
                                {
                                    // High nibble first: byte 0x3A gives index 3, then index 10.
                                    val = (strip[readPos] >> (4 * (1 - i))) & 0xf;
                                    if (val * 4 + 3 >= palette.Length)
                                    {
                                        continue;
                                    }
																		resultPixels[y * width + x + i] = (palette[val * 4 + 3] << 24) + (palette[val * 4 + 0] << 16) + (palette[val * 4 + 1] << 8) + palette[val * 4 + 2];
                                }
                            }
                        }
                    }
                    break;

                case 8:
                    {
                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x++)
                            {
                                // One byte per pixel, so rows need no padding and the read offset
                                // is simply y * width + x.
                                readPos = y * width + x;
                                if (readPos >= strip.Length)
                                {
                                    break;
                                }
                                val = strip[readPos];
                                if (val * 4 + 3 >= palette.Length)
                                {
                                    continue;
                                }
																resultPixels[y * width + x] = (palette[val * 4 + 3] << 24) + (palette[val * 4 + 0] << 16) + (palette[val * 4 + 1] << 8) + palette[val * 4 + 2];
                            }
                        }
                    }
                    break;
            }

            return result;
        }
    }
}
