/*
 * Converts the rendering library's path, matrix, number array and image data into forms SkiaSharp
 * or a 32-bit ARGB surface can use. ClonePlugin walks a path's operator codes and consumes its
 * flat point array in step, while RemoveMethod and QuoteTeltanex are single conversions.
 * FreeBuilder and LoadDisk both unpack rows of packed pixels from the first strip of an image
 * stream, most significant bits first, into one int per pixel. They share ByteAt and PaletteColor,
 * which return 0 instead of throwing when an index falls outside the data, so short or missing
 * data yields zero pixels.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using SkiaSharp;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class ConditionQueue
    {
        /// <summary>
        /// Reads only this path's slice of the Operators and Points arrays, starting at
        /// OperatorsStart and PointsStart. Codes 0 and 1 consume two values, 2 consumes six, 3 and
        /// 4 consume four, and 5 consumes none, so pointOffset stays in step with the operators;
        /// unknown codes are skipped without consuming points.
        /// </summary>
        internal static SKPath ClonePlugin(GraphicPath path)
        {
            SKPath sKPath = new SKPath();
            // lastX and lastY hold the current end point, which code 3 needs as its first control
            // point; they start at 0, and Close leaves them unchanged.
            float lastX = 0f;
            float lastY = 0f;
            int pointOffset = path.PointsStart;
            for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
            {
                switch (path.Operators[i])
                {
                    case 0:
                        {
                            float x3 = (float)path.Points[pointOffset++];
                            float y3 = (float)path.Points[pointOffset++];
                            sKPath.MoveTo(x3, y3);
                            lastX = x3;
                            lastY = y3;
                        }
                        break;
                    case 1:
                        {
                            float x3 = (float)path.Points[pointOffset++];
                            float y3 = (float)path.Points[pointOffset++];
                            sKPath.LineTo(x3, y3);
                            lastX = x3;
                            lastY = y3;
                        }
                        break;
                    case 2:
                        {
                            float x1 = (float)path.Points[pointOffset++];
                            float y1 = (float)path.Points[pointOffset++];
                            float x2 = (float)path.Points[pointOffset++];
                            float y2 = (float)path.Points[pointOffset++];
                            float x3 = (float)path.Points[pointOffset++];
                            float y3 = (float)path.Points[pointOffset++];
                            sKPath.CubicTo(x1, y1, x2, y2, x3, y3);
                            lastX = x3;
                            lastY = y3;
                        }
                        break;
                    case 3:
                        {
                            // Code 3 stores no first control point and reuses the previous end
                            // point: after (10,20), points (30,40),(50,60) give
                            // CubicTo(10,20,30,40,50,60).
                            float x1 = lastX;
                            float y1 = lastY;
                            float x2 = (float)path.Points[pointOffset++];
                            float y2 = (float)path.Points[pointOffset++];
                            float x3 = (float)path.Points[pointOffset++];
                            float y3 = (float)path.Points[pointOffset++];
                            sKPath.CubicTo(x1, y1, x2, y2, x3, y3);
                            lastX = x3;
                            lastY = y3;
                        }
                        break;
                    case 4:
                        {
                            float x1 = (float)path.Points[pointOffset++];
                            float y1 = (float)path.Points[pointOffset++];
                            float x3 = (float)path.Points[pointOffset++];
                            float y3 = (float)path.Points[pointOffset++];
                            // The end point doubles as the second control point, so (1,2),(5,6)
                            // gives CubicTo(1,2,5,6,5,6).
                            sKPath.CubicTo(x1, y1, x3, y3, x3, y3);
                            lastX = x3;
                            lastY = y3;
                        }
                        break;
                    case 5:
                        sKPath.Close();
                        break;
                }
            }
            return sKPath;
        }

        /// <summary>
        /// Skia computes x' = ScaleX·x + SkewX·y + TransX, so M21 becomes the y coefficient of x'
        /// and M12 the x coefficient of y'. Persp2 must be 1 because the initializer leaves every
        /// other perspective value at zero, which would give a degenerate matrix.
        /// </summary>
        internal static SKMatrix RemoveMethod(PdfMatrix value)
        {
            return new SKMatrix
            {
                Persp2 = 1f,
                ScaleX = (float)value.M11,
                SkewX = (float)value.M21,
                SkewY = (float)value.M12,
                ScaleY = (float)value.M22,
                TransX = (float)value.TX,
                TransY = (float)value.TY
            };
        }

        /// <summary>
        /// Values beyond float range become infinity, and an empty input gives an empty array.
        /// </summary>
        internal static float[] QuoteTeltanex(double[] values)
        {
            float[] array = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                array[i] = (float)values[i];
            }
            return array;
        }

        /// <summary>
        /// Turns a 1-bit mask into pixels of one fill color: fillColor[0], [1] and [2] always go
        /// into the red, green and blue bytes, and fillColor[3] goes into the alpha byte only where
        /// the mask bit is 1.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> FreeBuilder(GraphicImage image, byte[] fillColor)
        {
            ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
            PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;
            byte[] data = pdfImageStream.Strips[0];
            // Rows are padded to whole bytes: width 10 needs (10+7)/8 = 2 bytes per row.
            int stripBytes = (width + 7) / 8;
            PdfArgbRenderingSurface<int> pdfArgbRenderingSurface = new PdfArgbRenderingSurface<int>(width, height);
            int[] bitmap = pdfArgbRenderingSurface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int x = 0; x < width; x += 8)
                {
                    int index = i * stripBytes + x / 8;
                    // The last byte of a row may hold fewer pixels: for width 10, x = 8 gives
                    // Math.Min(2, 8) = 2.
                    int fillCount = Math.Min(width - x, 8);
                    for (int j = 0; j < fillCount; j++)
                    {
                        // Bit 7 is the leftmost pixel, so byte 0xA0 yields 1,0,1,0,0,0,0,0.
                        int value = (ByteAt(data, index) >> 7 - j) & 1;
                        // Alpha is multiplied by the bit before the shift, so unset pixels become
                        // fully transparent.
                        bitmap[i * width + x + j] = (fillColor[3] * value << 24) | (fillColor[0] << 16) | (fillColor[1] << 8) | fillColor[2];
                    }
                }
            }
            return pdfArgbRenderingSurface;
        }

        /// <summary>
        /// Expands an indexed image by looking each sample up in the palette, with the layout
        /// chosen by BitsPerComponent. For 3 bits, or any value other than 1, 2, 4 and 8, the
        /// bitmap is returned as the new surface created it.
        /// </summary>
        internal static PdfArgbIntRenderingSurface LoadDisk(GraphicImage image)
        {
            ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
            PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;
            byte[] palette = imageRenderingSurface.VisualImage.Palette;
            PdfArgbIntRenderingSurface pdfArgbIntRenderingSurface = new PdfArgbIntRenderingSurface(width, height);
            int[] bitmap = pdfArgbIntRenderingSurface.Bitmap;
            byte[] data = pdfImageStream.Strips[0];
            switch (imageRenderingSurface.VisualImage.BitsPerComponent)
            {
                case 1:
                    {
                        int stride = (width + 7) / 8;
                        for (int j = 0; j < height; j++)
                        {
                            for (int k = 0; k < width; k += 8)
                            {
                                int index = j * stride + k / 8;
                                int count = Math.Min(width - k, 8);
                                for (int l = 0; l < count; l++)
                                {
                                    int colorIndex = (ByteAt(data, index) >> 7 - l) & 1;
                                    bitmap[j * width + k + l] = PaletteColor(palette, colorIndex);
                                }
                            }
                        }
                        break;
                    }
                case 3:
                    break;
                case 8:
                    for (int i = 0; i < height; i++)
                    {
                        for (int m = 0; m < width; m++)
                        {
                            // 8-bit rows have no padding, so the row stride is simply width.
                            int colorIndex = ByteAt(data, i * width + m);
                            bitmap[i * width + m] = PaletteColor(palette, colorIndex);
                        }
                    }
                    break;
                case 4:
                    {
                        // There are two pixels per byte, high nibble first. With width 5 the
                        // stride is 3, and pixel 3 of a row is the low nibble of byte 1 (shift
                        // 4·(1−1) = 0).
                        int stride = (width + 1) / 2;
                        int colorIndex = 0;
                        for (int j = 0; j < height; j++)
                        {
                            for (int k = 0; k < width; k += 2)
                            {
                                int fillCount = Math.Min(width - k, 2);
                                for (int l = 0; l < fillCount; l++)
                                {
                                    colorIndex = (ByteAt(data, j * stride + k / 2) >> 4 * (1 - l)) & 0xF;
                                    bitmap[j * width + k + l] = PaletteColor(palette, colorIndex);
                                }
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        int stride = (width + 3) / 4;
                        int colorIndex = 0;
                        for (int j = 0; j < height; j++)
                        {
                            for (int k = 0; k < width; k += 4)
                            {
                                int fillCount = Math.Min(width - k, 4);
                                for (int l = 0; l < fillCount; l++)
                                {
                                    // The shifts run 6, 4, 2, 0, so byte 0xE4 yields indices 3, 2,
                                    // 1, 0.
                                    colorIndex = (ByteAt(data, j * stride + k / 4) >> 2 * (3 - l)) & 3;
                                    bitmap[j * width + k + l] = PaletteColor(palette, colorIndex);
                                }
                            }
                        }
                        break;
                    }
            }
            return pdfArgbIntRenderingSurface;
        }

        /// <summary>
        /// Returns 0 for a null array or an index outside it, so truncated data reads as zero
        /// samples.
        /// </summary>
        private static int ByteAt(byte[] data, int index)
        {
            if (data == null || index < 0 || index >= data.Length)
            {
                return 0;
            }
            return data[index];
        }

        /// <summary>
        /// Each palette entry is four bytes, red, green, blue, alpha, repacked with alpha on top;
        /// index 2 reads bytes 8 to 11. An entry that does not fit in the palette gives 0.
        /// </summary>
        private static int PaletteColor(byte[] palette, int colorIndex)
        {
            int offset = colorIndex * 4;
            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
            {
                return 0;
            }
            // An alpha of 128 or more makes the int negative but keeps the same ARGB bit pattern.
            return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }
}
