/*
 * Bridges the renderer's own path, matrix and image types to SkiaSharp. Paths become SKPath by
 * walking their linked list of commands, matrices become SKMatrix, and double arrays become float
 * arrays. ShowPage tests whether a path is a move, three axis-aligned lines and a close. The two
 * image helpers unpack the first strip of a 1-bit mask or a palette image, row by row, into 32-bit
 * ARGB pixels on a new surface.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using SkiaSharp;
using MivaFen.Rendering.RenderingSurfaces;
namespace Mivoza.Graphics.Wpf.Skia
{
    internal class TeltanexTable
    {

        internal static SKPath CopyBookmark(GraphicPath path)
        {
            SKPath sKPath = new SKPath();
            float currentX = 0f;
            float currentY = 0f;
            // Commands 1 to 6 map to move, line, full cubic, two shortened cubics and close; any
            // other command is skipped. The current point is tracked because command 4 needs it.
            for (GraphicPathItem start = path.Start; start != null; start = start.Next)
            {
                switch (start.ItemCommand)
                {
                    case 1:
                        currentX = (float)start.Points[0];
                        currentY = (float)start.Points[1];
                        sKPath.MoveTo(currentX, currentY);
                        break;
                    case 2:
                        currentX = (float)start.Points[0];
                        currentY = (float)start.Points[1];
                        sKPath.LineTo(currentX, currentY);
                        break;
                    case 3:
                        currentX = (float)start.Points[4];
                        currentY = (float)start.Points[5];
                        sKPath.CubicTo((float)start.Points[0], (float)start.Points[1], (float)start.Points[2], (float)start.Points[3], (float)start.Points[4], (float)start.Points[5]);
                        break;
                    case 4:
                        // Command 4 carries only the second control point and end point, and the
                        // current point serves as the first control point. For example, current
                        // (0,0) with points 5,5,10,0 gives CubicTo(0,0,5,5,10,0).
                        sKPath.CubicTo(currentX, currentY, (float)start.Points[0], (float)start.Points[1], (float)start.Points[2], (float)start.Points[3]);
                        currentX = (float)start.Points[2];
                        currentY = (float)start.Points[3];
                        break;
                    case 5:
                        // Command 5 carries the first control point and end point. The end point
                        // is stored first so it also serves as the second control point.
                        currentX = (float)start.Points[2];
                        currentY = (float)start.Points[3];
                        sKPath.CubicTo((float)start.Points[0], (float)start.Points[1], (float)start.Points[2], (float)start.Points[3], currentX, currentY);
                        break;
                    case 6:
                        sKPath.Close();
                        break;
                }
            }
            return sKPath;
        }

        internal static SKMatrix DisposePane(PdfMatrix matrix)
        {
            // Persp0 and Persp1 stay 0 and Persp2 is set to 1, so the result is affine; without
            // Persp2 the bottom row would be all zero.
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
        /// Accepts only one move, exactly three lines and a close with nothing after it. Every
        /// side, including the implied one back to the start, must change exactly one of x and y.
        /// For example, move (0,0), lines to (10,0), (10,5), (0,5), then close gives true.
        /// </summary>
        internal static bool ShowPage(GraphicPath path)
        {
            GraphicPathItem start = path.Start;
            if (start.ItemCommand != 1)
            {
                return false;
            }
            double x = start.Points[0];
            double y = start.Points[1];
            double startX = x;
            double startY = y;
            double nextX = 0.0;
            double nextY = 0.0;
            int sides = 0;
            start = start.Next;
            while (start != null)
            {
                if (start.ItemCommand != 2)
                {
                    return false;
                }
                nextX = start.Points[0];
                nextY = start.Points[1];
                // A side counts only when exactly one coordinate changes; a zero-length or
                // diagonal line fails.
                if (x == nextX && y != nextY || x != nextX && y == nextY)
                {
                    x = nextX;
                    y = nextY;
                    sides++;
                }
                else
                {
                    return false;
                }
                start = start.Next;
                if (sides == 3)
                {
                    break;
                }
            }
            if (sides != 3)
            {
                return false;
            }
            // The path ended after three sides without a close.
            if (start == null)
            {
                return false;
            }
            if (start.ItemCommand == 6)
            {
                if (x == startX && y != startY || x != startX && y == startY)
                {
                    return start.Next == null;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Narrows each double to float in a new array of the same length; an empty input gives an
        /// empty array.
        /// </summary>
        internal static float[] ResolveView(double[] values)
        {
            float[] array = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                array[i] = (float)values[i];
            }
            return array;
        }

        /// <summary>
        /// Expands a 1-bit mask into ARGB pixels. Each set bit gets color[0], color[1], color[2] as
        /// red, green and blue with color[3] as alpha. Each clear bit keeps those RGB values with
        /// alpha 0. Only Strips[0] is read.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> AttachEditor(
            GraphicImage image, byte[] color)
        {
            ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
            PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;
            byte[] array = pdfImageStream.Strips[0];
            // Mask rows are padded to whole bytes, most significant bit first: width 10 gives
            // stride 2, and the second byte of each row supplies only its top two bits.
            int stride = (width + 7) / 8;
            PdfArgbRenderingSurface<int> pdfArgbRenderingSurface = new PdfArgbRenderingSurface<int>(width, height);
            int[] bitmap = pdfArgbRenderingSurface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j += 8)
                {
                    int offset = i * stride + j / 8;
                    int count = Math.Min(width - j, 8);
                    for (int k = 0; k < count; k++)
                    {
                        int bit = (int)((uint)array[offset] >> 7 - k) & 1;
                        // Multiplying by the bit before shifting makes the alpha byte either
                        // color[3] or 0.
                        bitmap[i * width + j + k] = color[3] * bit << 24 | (color[0] << 16 | color[1] << 8 | color[2]);
                    }
                }
            }
            return pdfArgbRenderingSurface;
        }

        /// <summary>
        /// Converts an indexed image to ARGB through its palette, which holds four bytes per entry
        /// placed as red, green, blue, then alpha. Indices of 8, 4, 2 or 1 bits are unpacked from
        /// Strips[0]; any other depth leaves the new bitmap as it was created.
        /// </summary>
        internal static PdfArgbIntRenderingSurface TestProject(GraphicImage image)
        {
            ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
            PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;
            byte[] palette = imageRenderingSurface.VisualImage.Palette;
            PdfArgbIntRenderingSurface pdfArgbIntRenderingSurface = new PdfArgbIntRenderingSurface(width, height);
            int[] bitmap = pdfArgbIntRenderingSurface.Bitmap;
            byte[] array = pdfImageStream.Strips[0];
            int index = 0;
            switch (imageRenderingSurface.VisualImage.BitsPerComponent)
            {
                case 8:
                    for (int i = 0; i < height; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            // Eight-bit rows are read as exactly width bytes, with no padding.
                            int value = array[i * width + j];
                            bitmap[i * width + j] = palette[4 * value + 3] << 24 | palette[4 * value] << 16 | palette[4 * value + 1] << 8 | palette[4 * value + 2];
                        }
                    }
                    break;
                case 4:
                    {
                        // Two indices per byte, high nibble first; width 5 gives stride 3, and the
                        // last byte's low nibble goes unused.
                        int stride = (width + 1) / 2;
                        for (int k = 0; k < height; k++)
                        {
                            for (int l = 0; l < width; l += 2)
                            {
                                int offset = k * stride + l / 2;
                                int count = Math.Min(width - l, 2);
                                for (int m = 0; m < count; m++)
                                {
                                    index = (int)((uint)array[offset] >> 4 * (1 - m)) & 0xF;
                                    bitmap[k * width + l + m] = palette[4 * index + 3] << 24 | palette[4 * index] << 16 | palette[4 * index + 1] << 8 | palette[4 * index + 2];
                                }
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        int stride = (width + 3) / 4;
                        for (int n = 0; n < height; n++)
                        {
                            for (int column = 0; column < width; column += 4)
                            {
                                int offset = n * stride + column / 4;
                                int count = Math.Min(width - column, 4);
                                for (int pixel = 0; pixel < count; pixel++)
                                {
                                    // Pixel 0 takes the top two bits (shift 6) and pixel 3 the
                                    // lowest (shift 0).
                                    index = (int)((uint)array[offset] >> 2 * (3 - pixel)) & 3;
                                    bitmap[n * width + column + pixel] = palette[4 * index + 3] << 24 | palette[4 * index] << 16 | palette[4 * index + 1] << 8 | palette[4 * index + 2];
                                }
                            }
                        }
                        break;
                    }
                case 1:
                    {
                        int stride = (width + 7) / 8;
                        int count = 8;
                        int bit = 0;
                        for (int row = 0; row < height; row++)
                        {
                            for (int column = 0; column < width; column += 8)
                            {
                                int offset = row * stride + column / 8;
                                count = Math.Min(width - column, 8);
                                for (int pixel = 0; pixel < count; pixel++)
                                {
                                    bit = (int)((uint)array[offset] >> 7 - pixel) & 1;
                                    // A one-bit index can only select palette entry 0 or 1.
                                    bitmap[row * width + column + pixel] = palette[4 * bit + 3] << 24 | palette[4 * bit] << 16 | palette[4 * bit + 1] << 8 | palette[4 * bit + 2];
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
