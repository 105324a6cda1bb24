/*
 * Converts library geometry and images into forms SkiaSharp can draw: paths into SKPath, affine
 * matrices into SKMatrix, double arrays into float arrays, and 1-bit stencil masks or
 * palette-indexed images into ARGB integer bitmaps. The image methods read the first strip of the
 * image stream as packed rows, each padded to a whole byte. They read through GetByte and
 * GetPaletteColor, so short data or out-of-range palette indices give zero pixels instead of
 * exceptions.
 */
using System;
using System.Linq;
using SkiaSharp;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class SkiaConverter
    {
        /// <summary>
        /// Walks the operator codes from OperatorsStart and takes coordinates in x, y pairs from
        /// PointsStart, with each operator using as many points as it needs. An unknown code is
        /// skipped and uses no points.
        /// </summary>
        internal static SKPath ToSKPath(GraphicPath path)
        {
            SKPath skPath = new SKPath();

            // The current point is tracked because code 3 uses it as its first control point.
            float currentX = 0;
            float currentY = 0;

            int j = path.PointsStart;

            for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
            {
                switch (path.Operators[i])
                {
                    case 0:
                        currentX = (float)(path.Points[j++]);
                        currentY = (float)(path.Points[j++]);
                        skPath.MoveTo(currentX, currentY);
                        break;
                    case 1:
                        currentX = (float)(path.Points[j++]);
                        currentY = (float)(path.Points[j++]);
                        skPath.LineTo(currentX, currentY);
                        break;
                    case 2:
                        {
                            float x1, y1, x2, y2, x3, y3;

                            x1 = (float)(path.Points[j++]);
                            y1 = (float)(path.Points[j++]);
                            x2 = (float)(path.Points[j++]);
                            y2 = (float)(path.Points[j++]);
                            x3 = (float)(path.Points[j++]);
                            y3 = (float)(path.Points[j++]);

                            skPath.CubicTo(x1, y1, x2, y2, x3, y3);

                            currentX = x3;
                            currentY = y3;

                            break;
                        }
                    // Code 3 takes two points and starts its control polygon at the current point.
                    // For example, from (0,0) with points (10,10) and (20,0), it draws
                    // CubicTo(0,0,10,10,20,0).
                    case 3:
                        {
                            float x2, y2, x3, y3;

                            x2 = (float)(path.Points[j++]);
                            y2 = (float)(path.Points[j++]);
                            x3 = (float)(path.Points[j++]);
                            y3 = (float)(path.Points[j++]);

                            skPath.CubicTo(currentX, currentY, x2, y2, x3, y3);

                            currentX = x3;
                            currentY = y3;

                            break;
                        }
                    // Code 4 takes two points and repeats the end point as the second control
                    // point.
                    case 4:
                        {
                            float x1, y1, x3, y3;

                            x1 = (float)(path.Points[j++]);
                            y1 = (float)(path.Points[j++]);
                            x3 = (float)(path.Points[j++]);
                            y3 = (float)(path.Points[j++]);

                            skPath.CubicTo(x1, y1, x3, y3, x3, y3);

                            currentX = x3;
                            currentY = y3;

                            break;
                        }
                    case 5:
                        skPath.Close();
                        break;
                }
            }

            return skPath;
        }

        /// <summary>
        /// Maps the matrix so that x' = M11·x + M21·y + TX and y' = M12·x + M22·y + TY, which is
        /// why M21 goes to SkewX and M12 to SkewY.
        /// </summary>
        internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
        {
            SKMatrix skMatrix = new SKMatrix();

            // A new SKMatrix is all zeros. Persp2 must be 1 so that points keep w = 1, while
            // Persp0 and Persp1 stay 0 and the matrix stays affine.
            skMatrix.Persp2 = 1.0f;

            skMatrix.ScaleX = (float)(matrix.M11);
            skMatrix.SkewX = (float)(matrix.M21);
            skMatrix.SkewY = (float)(matrix.M12);
            skMatrix.ScaleY = (float)(matrix.M22);
            skMatrix.TransX = (float)(matrix.TX);
            skMatrix.TransY = (float)(matrix.TY);

            return skMatrix;
        }

        /// <summary>
        /// Narrows each value to float in the same order; an empty input gives an empty array.
        /// </summary>
        internal static float[] ToFloatArray(double[] values)
        {
            float[] result = new float[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)(values[i]);
            }

            return result;
        }

        /// <summary>
        /// Expands a 1-bit mask into ARGB pixels. A set bit takes color[3] as alpha and a clear bit
        /// gets alpha 0; both keep the RGB from color[0..2].
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;

            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            byte[] maskData = imageStream.Strips[0];

            // Rows are padded to whole bytes: width 10 gives 2 bytes per row, and pixel 9 of a row
            // is bit 1 (shift 6) of its second byte.
            int bytesPerRow = (width + 7) / 8;

            PdfArgbRenderingSurface<int> surface = new PdfArgbRenderingSurface<int>(width, height);
            int[] bitmap = surface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                for (int x = 0; x < width; x += 8)
                {
                    int byteIndex = i * bytesPerRow + x / 8;

                    int bit;
                    int bitIndex;

                    int bitCount = Math.Min(width - x, 8);
                    for (bitIndex = 0; bitIndex < bitCount; bitIndex++)
                    {
                        // Bits are read most significant first, so bitIndex 0 is the leftmost
                        // pixel of the byte.
                        bit = (GetByte(maskData, byteIndex) >> 7 - bitIndex) & 1;
                        // color[3] * bit is shifted as a whole because * binds tighter than <<.
                        // Alpha of 128 or more sets the sign bit of the int, which is still the
                        // right ARGB bit pattern.
                        bitmap[i * width + x + bitIndex] = color[3] * bit << 24 | color[0] << 16 | color[1] << 8 | color[2];
                    }
                }
            }

            return surface;
        }

        /// <summary>
        /// Looks up each pixel's palette index in a palette of 4 bytes per entry. Bit depths 8, 4,
        /// 2 and 1 are decoded, and for any other depth no pixels are written.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
        {
            ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;

            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            byte[] palette = imageSurface.VisualImage.Palette;

            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(width, height);
            int[] bitmap = ((PdfIntRenderingSurface)surface).Bitmap;

            byte[] imageData = imageStream.Strips[0];

            int index8;
            int index4;
            int pixelCount;
            int byteIndex, pixel;
            int bitsPerComponent = imageSurface.VisualImage.BitsPerComponent;
            switch (bitsPerComponent)
            {
                case 8:
                    for (int i = 0; i < height; i++)
                    {
                        for (int x = 0; x < width; x += 1)
                        {
                            // At 8 bits each pixel is one byte, so the same offset indexes both
                            // the data and the bitmap.
                            int offset = i * width + x;
                            index8 = GetByte(imageData, offset);
                            bitmap[offset] = GetPaletteColor(palette, index8);
                        }
                    }
                    break;
                case 4:
                    {
                        index4 = 0;

                        // Two pixels share a byte, high nibble first. Width 5 gives 3 bytes per
                        // row, and the last byte's low nibble is unused.
                        int bytesPerRow = (width + 1) / 2;
                        for (int i = 0; i < height; i++)
                        {
                            for (int x = 0; x < width; x += 2)
                            {
                                byteIndex = i * bytesPerRow + x / 2;
                                pixelCount = Math.Min(width - x, 2);
                                for (pixel = 0; pixel < pixelCount; pixel++)
                                {
                                    index4 = (GetByte(imageData, byteIndex) >> ((1 - pixel) * 4)) & 0x0F;
                                    bitmap[i * width + x + pixel] = GetPaletteColor(palette, index4);
                                }
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        int index2 = 0;

                        int bytesPerRow = (width + 3) / 4;
                        for (int i = 0; i < height; i++)
                        {
                            for (int x = 0; x < width; x += 4)
                            {
                                byteIndex = i * bytesPerRow + x / 4;
                                pixelCount = Math.Min(width - x, 4);
                                for (pixel = 0; pixel < pixelCount; pixel++)
                                {
                                    // Four pixels share a byte, with the leftmost in the top two
                                    // bits, so pixel 2 shifts right by 2.
                                    index2 = (GetByte(imageData, byteIndex) >> ((3 - pixel) * 2)) & 0x03;
                                    bitmap[i * width + x + pixel] = GetPaletteColor(palette, index2);
                                }
                            }
                        }

                        break;
                    }
                case 1:
                    {
                        int bytesPerRow = (width + 7) / 8;
                        pixelCount = 8;
                        int index1 = 0;
                        for (int i = 0; i < height; i++)
                        {
                            for (int x = 0; x < width; x += 8)
                            {
                                byteIndex = i * bytesPerRow + x / 8;
                                pixelCount = Math.Min(width - x, 8);
                                for (pixel = 0; pixel < pixelCount; pixel++)
                                {
                                    index1 = (GetByte(imageData, byteIndex) >> (7 - pixel)) & 0x01;
                                    bitmap[i * width + x + pixel] = GetPaletteColor(palette, index1);
                                }
                            }
                        }
                    }
                    break;
            }

            return surface;
        }

        /// <summary>
        /// Returns 0 for a null array or an index outside it, so short or missing image data reads
        /// as zero bits or palette index 0.
        /// </summary>
        private static byte GetByte(byte[] data, int index)
        {
            if (data == null || index < 0 || index >= data.Length)
                return 0;

            return data[index];
        }

        /// <summary>
        /// Palette entries are R, G, B, A and come out packed as ARGB. Index 2 uses bytes 8 to 11
        /// and needs at least 12 palette bytes; otherwise 0 is returned.
        /// </summary>
        private static int GetPaletteColor(byte[] palette, int index)
        {
            int offset = 4 * index;
            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
                return 0;

            return palette[offset + 3] << 24 | palette[offset] << 16 | palette[offset + 1] << 8 | palette[offset + 2];
        }
    }
}
