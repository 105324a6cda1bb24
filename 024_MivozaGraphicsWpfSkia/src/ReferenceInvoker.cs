using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System;
using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Core;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class ReferenceInvoker
    {
        /// <summary>
        /// Replays the operator list over the flat point array, which is read from PointsStart and
        /// consumed two values per point.
        /// </summary>
        internal static SKPath InsertAssistant(GraphicPath path)
        {
            SKPath sKPath = new SKPath();
            float lastX = 0f;
            float lastY = 0f;
            int pointIndex = path.PointsStart;
            for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
            {
                switch (path.Operators[i])
                {
                    case 0:
                        lastX = (float)path.Points[pointIndex++];
                        lastY = (float)path.Points[pointIndex++];
                        sKPath.MoveTo(lastX, lastY);
                        break;
                    case 1:
                        lastX = (float)path.Points[pointIndex++];
                        lastY = (float)path.Points[pointIndex++];
                        sKPath.LineTo(lastX, lastY);
                        break;
                    // Full cubic: two control points and an end point.
                    case 2:
                        {
                            float x1 = (float)path.Points[pointIndex++];
                            float y1 = (float)path.Points[pointIndex++];
                            float x2 = (float)path.Points[pointIndex++];
                            float y2 = (float)path.Points[pointIndex++];
                            float x3 = (float)path.Points[pointIndex++];
                            float y3 = (float)path.Points[pointIndex++];
                            sKPath.CubicTo(x1, y1, x2, y2, x3, y3);
                            lastX = x3;
                            lastY = y3;
                            break;
                        }
                    // The first control point is the current point, so only four values are read.
                    case 3:
                        {
                            float x2 = (float)path.Points[pointIndex++];
                            float y2 = (float)path.Points[pointIndex++];
                            float x3 = (float)path.Points[pointIndex++];
                            float y3 = (float)path.Points[pointIndex++];
                            sKPath.CubicTo(lastX, lastY, x2, y2, x3, y3);
                            lastX = x3;
                            lastY = y3;
                            break;
                        }
                    // The second control point equals the end point, so only four values are read.
                    case 4:
                        {
                            float x1 = (float)path.Points[pointIndex++];
                            float y1 = (float)path.Points[pointIndex++];
                            float x3 = (float)path.Points[pointIndex++];
                            float y3 = (float)path.Points[pointIndex++];
                            sKPath.CubicTo(x1, y1, x3, y3, x3, y3);
                            lastX = x3;
                            lastY = y3;
                            break;
                        }
                    // Close reads no coordinates, so the point index stays where it is.
                    case 5:
                        sKPath.Close();
                        break;
                }
            }
            return sKPath;
        }

        /// <summary>
        /// Maps the row-vector form (x' = M11*x + M21*y + TX) to Skia's column form, so M21 goes to
        /// SkewX and M12 to SkewY.
        /// </summary>
        internal static SKMatrix CopyFunction(PdfMatrix matrix)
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

        internal static float[] ReplacePartition(double[] values)
        {
            float[] array = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                array[i] = (float)values[i];
            }
            return array;
        }

        /// <summary>
        /// Expands a 1-bit stencil into ARGB: color holds red, green, blue, alpha, and a 0 bit
        /// keeps the RGB but gets zero alpha.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> EnableControl(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
            PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;
            // Only the first strip is read, so it must hold every row.
            byte[] array = pdfImageStream.Strips[0];
            // Rows are padded to whole bytes: a width of 10 gives 2 bytes per row, with the last 6
            // bits unused.
            int stride = (width + 7) / 8;
            PdfArgbRenderingSurface<int> pdfArgbRenderingSurface = new PdfArgbRenderingSurface<int>(width, height);
            int[] bitmap = pdfArgbRenderingSurface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j += 8)
                {
                    int byteIndex = i * stride + j / 8;
                    int bitCount = Math.Min(width - j, 8);
                    for (int k = 0; k < bitCount; k++)
                    {
                        // The most significant bit is the leftmost pixel.
                        int bit = (array[byteIndex] >> 7 - k) & 1;
                        bitmap[i * width + j + k] = (color[3] * bit << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }
            return pdfArgbRenderingSurface;
        }

        /// <summary>
        /// Expands an indexed image using a palette of 4 bytes per entry (red, green, blue, alpha),
        /// packed as ARGB. Other bit depths leave the bitmap as constructed.
        /// </summary>
        internal static PdfArgbIntRenderingSurface ConnectStub(GraphicImage image)
        {
            ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
            PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;
            byte[] palette = imageRenderingSurface.VisualImage.Palette;
            PdfArgbIntRenderingSurface pdfArgbIntRenderingSurface = new PdfArgbIntRenderingSurface(width, height);
            int[] bitmap = pdfArgbIntRenderingSurface.Bitmap;
            byte[] array = pdfImageStream.Strips[0];
            int nibbleIndex = 0;
            int paletteIndex = 0;
            int stride;
            switch (imageRenderingSurface.VisualImage.BitsPerComponent)
            {
                // One byte per pixel with no row padding, so a row is exactly width bytes.
                case 8:
                    for (int j = 0; j < height; j++)
                    {
                        for (int k = 0; k < width; k++)
                        {
                            int index = (array[j * width + k] >> 0) & 0xFF;
                            bitmap[j * width + k] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                        }
                    }
                    break;
                case 4:
                    {
                        // Width 5 gives 3 bytes per row; the last low nibble is unused.
                        stride = (width + 1) / 2;
                        nibbleIndex = 0;
                        for (int j = 0; j < height; j++)
                        {
                            for (int k = 0; k < width; k += 2)
                            {
                                int byteIndex = j * stride + k / 2;
                                int count = Math.Min(width - k, 2);
                                for (int l = 0; l < count; l++)
                                {
                                    // The high nibble is the left pixel.
                                    nibbleIndex = (array[byteIndex] >> 4 * (1 - l)) & 0xF;
                                    bitmap[j * width + k + l] = (palette[4 * nibbleIndex + 3] << 24) + (palette[4 * nibbleIndex] << 16) + (palette[4 * nibbleIndex + 1] << 8) + palette[4 * nibbleIndex + 2];
                                }
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        // Width 5 gives 2 bytes per row; pixel 0 is in the top two bits.
                        int rowStride = (width + 3) / 4;
                        paletteIndex = 0;
                        for (int j = 0; j < height; j++)
                        {
                            for (int k = 0; k < width; k += 4)
                            {
                                int byteIndex = j * rowStride + k / 4;
                                int count = Math.Min(width - k, 4);
                                for (int l = 0; l < count; l++)
                                {
                                    paletteIndex = (array[byteIndex] >> 2 * (3 - l)) & 3;
                                    bitmap[j * width + k + l] = (palette[4 * paletteIndex + 3] << 24) + (palette[4 * paletteIndex] << 16) + (palette[4 * paletteIndex + 1] << 8) + palette[4 * paletteIndex + 2];
                                }
                            }
                        }
                        break;
                    }
                case 1:
                    {
                        stride = (width + 7) / 8;
                        int count = 8;
                        paletteIndex = 0;
                        for (int j = 0; j < height; j++)
                        {
                            for (int k = 0; k < width; k += 8)
                            {
                                int byteIndex = j * stride + k / 8;
                                count = Math.Min(width - k, 8);
                                for (int l = 0; l < count; l++)
                                {
                                    paletteIndex = (array[byteIndex] >> 7 - l) & 1;
                                    bitmap[j * width + k + l] = (palette[4 * paletteIndex + 3] << 24) + (palette[4 * paletteIndex] << 16) + (palette[4 * paletteIndex + 1] << 8) + palette[4 * paletteIndex + 2];
                                }
                            }
                        }
                        break;
                    }
            }
            return pdfArgbIntRenderingSurface;
        }
    }
}
