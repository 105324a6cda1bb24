using System;
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Converts PDF model types into SkiaSharp types and ARGB surfaces.
    /// </summary>
    internal class ActionStream
    {
        /// <summary>
        /// Walks operators from OperatorsStart for OperatorsCount entries and reads Points from
        /// PointsStart. Operators 0 and 1 take 2 values, 2 takes 6, 3 and 4 take 4, and 5 takes
        /// none. Unknown codes consume no points.
        /// </summary>
        internal static SKPath ToSkiaPath(GraphicPath path)
        {
            SKPath skiaPath = new SKPath();

            // The current point is tracked because operator 3 uses it as its first control point.
            float lastX = 0f;
            float lastY = 0f;
            float x1;
            float y1;
            float x2;
            float y2;
            float x3;
            float y3;
            int pointIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;

            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                    case 0:
                        lastX = (float)path.Points[pointIndex++];
                        lastY = (float)path.Points[pointIndex++];
                        skiaPath.MoveTo(lastX, lastY);
                        break;

                    case 1:
                        lastX = (float)path.Points[pointIndex++];
                        lastY = (float)path.Points[pointIndex++];
                        skiaPath.LineTo(lastX, lastY);
                        break;

                    case 2:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        skiaPath.CubicTo(x1, y1, x2, y2, x3, y3);
                        lastX = x3;
                        lastY = y3;
                        break;

                    // The first control point is the current point.
                    case 3:
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        skiaPath.CubicTo(lastX, lastY, x2, y2, x3, y3);
                        lastX = x3;
                        lastY = y3;
                        break;

                    // The second control point coincides with the end point.
                    case 4:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        skiaPath.CubicTo(x1, y1, x3, y3, x3, y3);
                        lastX = x3;
                        lastY = y3;
                        break;

                    // Closing does not move lastX/lastY.
                    case 5:
                        skiaPath.Close();
                        break;
                }
                operatorIndex++;
            }
            return skiaPath;
        }

        /// <summary>
        /// Maps x' = M11·x + M21·y + TX, so M21 goes to SkewX and M12 to SkewY. Persp2 must be 1,
        /// or the default zero gives every point a w of 0. Example: M11 = M22 = 2, TX = 10, TY = 20
        /// maps (1,1) to (12,22).
        /// </summary>
        internal static SKMatrix ToSkiaMatrix(PdfMatrix matrix)
        {
            return new SKMatrix() { Persp2 = 1f, ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22, TransX = (float)matrix.TX, TransY = (float)matrix.TY };
        }

        /// <summary>
        /// Values beyond float range become infinity. Empty input gives an empty array.
        /// </summary>
        internal static float[] ToFloatArray(double[] items)
        {
            float[] converted = new float[items.Length];

            for (int i = 0; i < items.Length; i++)
                converted[i] = (float)items[i];

            return converted;
        }

        /// <summary>
        /// Turns the 1-bit image in the first strip into ARGB. A set bit takes fillArgb's colour at
        /// its alpha, and a clear bit takes the same colour at alpha 0. fillArgb is read as R, G,
        /// B, A.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateMaskSurface(GraphicImage image, byte[] fillArgb)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            int width = surface.Width;
            int height = surface.Height;
            byte[] sample = imageStream.Strips[0];
            // Rows are padded to whole bytes and read most significant bit first. Example: width
            // 10 gives stride 2, and the low 6 bits of each row's second byte are ignored.
            int stride = (width + 7) >> 3;

            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);
            int[] targetBitmap = result.Bitmap;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; x += 8)
                {
                    int offset = y * stride + (x >> 3);
                    // The last group in a row may hold fewer than 8 pixels.
                    int bitCount = Math.Min(width - x, 8);
                    for (int i = 0; i < bitCount; ++i)
                    {
                        int bit = (sample[offset] >> (7 - i)) & 1;
                        // Alpha values above 127 make the int negative, which is still the
                        // intended bit pattern.
                        targetBitmap[y * width + x + i] = (fillArgb[3] * bit << 24) |
                            fillArgb[0] << 16 | fillArgb[1] << 8 | fillArgb[2];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Expands indexed samples from the first strip through a palette of 4 bytes per entry (R,
        /// G, B, A) into packed ARGB. Rows of 1, 2 and 4 bits are padded to whole bytes. Other
        /// depths leave the surface as allocated.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreatePaletteSurface(GraphicImage image)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            int width = surface.Width;
            int height = surface.Height;
            byte[] palette = surface.VisualImage.Palette;

            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
            int[] bitmap = result.Bitmap;

            byte[] source = imageStream.Strips[0];
            int rowLength;
            int offset;
            int count;
            int index;
            int i;
            switch (surface.VisualImage.BitsPerComponent)
            {
                case 8:
                    for (int row = 0; row < height; row++)
                    {
                        for (int col = 0; col < width; col++)
                        {
                            index = source[row * width + col];
                            // "+" and "|" give the same value here, since the four bytes fill
                            // separate bit ranges.
                            bitmap[row * width + col] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                        }
                    }
                    break;

                case 4:
                    // Example: width 5 gives 3 bytes per row. The high nibble is the left pixel.
                    rowLength = (width + 1) >> 1;
                    for (int row = 0; row < height; row++)
                    {
                        for (int col = 0; col < width; col += 2)
                        {
                            offset = row * rowLength + (col >> 1);
                            count = ((width - col) < 2) ? (width - col) : 2;
                            for (i = 0; i < count; i++)
                            {
                                index = (source[offset] >> ((1 - i) * 4)) & 15;
                                bitmap[row * width + col + i] = (palette[4 * index + 3] << 24) | (palette[4 * index] << 16) | (palette[4 * index + 1] << 8) | palette[4 * index + 2];
                            }
                        }
                    }
                    break;

                case 2:
                    // Example: width 5 gives 2 bytes per row. Pixel i sits at bits (3 - i)·2.
                    rowLength = (width + 3) >> 2;
                    for (int row = 0; row < height; row++)
                    {
                        for (int col = 0; col < width; col += 4)
                        {
                            offset = row * rowLength + (col >> 2);
                            count = ((width - col) < 4) ? (width - col) : 4;
                            for (i = 0; i < count; i++)
                            {
                                index = (source[offset] >> ((3 - i) * 2)) & 3;
                                bitmap[row * width + col + i] = (palette[4 * index + 3] << 24) | (palette[4 * index] << 16) | (palette[4 * index + 1] << 8) | palette[4 * index + 2];
                            }
                        }
                    }
                    break;

                case 1:
                    rowLength = (width + 7) >> 3;
                    for (int row = 0; row < height; row++)
                    {
                        for (int col = 0; col < width; col += 8)
                        {
                            offset = row * rowLength + (col >> 3);
                            count = ((width - col) < 8) ? (width - col) : 8;
                            for (i = 0; i < count; i++)
                            {
                                index = (source[offset] >> (7 - i)) & 1;
                                bitmap[row * width + col + i] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                            }
                        }
                    }
                    break;

                case 3:
                    break;
            }

            return result;
        }
    }
}
