/*
 * Converts renderer data into SkiaSharp objects and ARGB pixel buffers. Paths are rebuilt by
 * walking an operator list alongside a coordinate list, and matrices are copied field by field.
 * Stencil masks and palette images are unpacked from the first strip of their image stream into
 * 32-bit ARGB surfaces. Their pixels are read high bits first, in rows padded to whole bytes.
 * Palette lookups go through PaletteColor, which turns an index into a packed colour or 0.
 */
using System;
using SkiaSharp;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Skia
{
    class SkiaConverter
    {
        /// <summary>
        /// Operators and points are read from offsets within shared arrays. pointIndex advances by
        /// each operator's operand count, so the two lists must stay in step.
        /// </summary>
        internal static SKPath ToSkiaPath(GraphicPath path)
        {
            SKPath result = new SKPath();
            // Current point: Curve3 needs it as its first control point.
            float x = 0, y = 0;

            for (int pointIndex = path.PointsStart, operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
            {
                float x1, y1, x2, y2, x3, y3;
                // Codes other than 0 to 5 are ignored and consume no points.
                switch (path.Operators[operatorIndex])
                {
                    case 0: // MoveTo
                        x = (float)path.Points[pointIndex++];
                        y = (float)path.Points[pointIndex++];
                        result.MoveTo(x, y);
                        break;
                    case 1: // LineTo
                        x = (float)path.Points[pointIndex++];
                        y = (float)path.Points[pointIndex++];
                        result.LineTo(x, y);
                        break;
                    case 2: // Curve4 (x1 y1 x2 y2 x3 y3 )
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        result.CubicTo(x1, y1, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    // The current point serves as the first control point.
                    case 3: // Curve3 ( x2 y2 x3 y3 )
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        result.CubicTo(x, y, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    // The end point also serves as the second control point.
                    case 4: // Curve2 ( x1 y1 x3 y3 )
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        result.CubicTo(x1, y1, x3, y3, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    // Close consumes no points and leaves the tracked current point unchanged.
                    case 5: // Close
                        result.Close();
                        break;
                }
            }
            return result;
        }

        internal static SKMatrix ToSkiaMatrix(PdfMatrix matrix)
        {
            // M11, M12, M21, M22 map to ScaleX, SkewY, SkewX and ScaleY. Persp0 and Persp1 stay 0,
            // and Persp2 must be 1, or the bottom row is all zero and the matrix is degenerate.
            return new SKMatrix { Persp2 = 1, ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22, TransX = (float)matrix.TX, TransY = (float)matrix.TY };
        }

        internal static float[] ToFloatArray(double[] values)
        {
            float[] result = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }
            return result;
        }

        /// <summary>
        /// One bit per pixel, with rows padded to whole bytes. A set bit gets RGB from color[0..2]
        /// and alpha from color[3]. A clear bit gets the same RGB with alpha 0.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;

            int width = surface.Width, height = surface.Height;
            int bit, column, row, byteIndex, bitCount, value;
            byte[] data = stream.Strips[0];
            // Example: width 10 gives stride 2, leaving the last six bits of each row's second
            // byte unused.
            int stride = (width + 7) / 8;
            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height); int[] pixels = result.Bitmap;
            for (row = 0; row < height; row++)
            {
                for (column = 0; column < width; column += 8)
                {
                    byteIndex = row * stride + column / 8;
                    // Bytes past the end of the data are skipped, so those pixels keep whatever
                    // the new surface held.
                    if (byteIndex >= data.Length) { continue; }
                    // The last byte of a row may hold fewer than eight pixels.
                    for (bitCount = Math.Min(width - column, 8), bit = 0; bit < bitCount; bit++)
                    {
                        // Bit 7 is the leftmost pixel. Subtraction and shift bind tighter than &,
                        // so this reads (data >> (7 - bit)) & 1.
                        value = data[byteIndex] >> 7 - bit & 1;
                        pixels[row * width + column + bit] = (color[3] * value) << 24 | color[0] << 16 | color[1] << 8 | color[2];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Expands palette indices of 8, 4, 2 or 1 bits into ARGB pixels. For any other depth the
        /// switch matches no case and the surface is returned as created.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;

            int width = surface.Width, height = surface.Height;
            int bit, column, row, index, stride, count;
            byte[] palette = surface.VisualImage.Palette;
            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
            int[] pixels = result.Bitmap;
            byte[] data = stream.Strips[0];
            int nibbleIndex, pairIndex, bitIndex;

            switch (surface.VisualImage.BitsPerComponent)
            {
                case 8:
                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column++)
                        {
                            // Eight-bit rows need no padding, so the byte index equals the pixel
                            // index row*width+column.
                            if (row * width + column >= data.Length) { continue; }
                            index = data[row * width + column];
                            pixels[row * width + column] = PaletteColor(palette, index);
                        }
                    }
                    break;
                case 4:
                    // Example: width 5 gives stride 3; the low nibble of each row's third byte is
                    // padding.
                    stride = (width + 1) / 2;
                    nibbleIndex = 0;
                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column += 2)
                        {
                            index = row * stride + column / 2;
                            if (index >= data.Length) { continue; }
                            count = Math.Min(width - column, 2);
                            for (bit = 0; bit < count; bit++)
                            {
                                // High nibble first: bit 0 shifts by 4 and bit 1 by 0.
                                nibbleIndex = data[index] >> 4 * (1 - bit) & 0xf;
                                pixels[row * width + column + bit] = PaletteColor(palette, nibbleIndex);
                            }
                        }
                    }
                    break;
                case 2:
                    stride = (width + 3) / 4;
                    pairIndex = 0;
                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column += 4)
                        {
                            index = row * stride + column / 4;
                            if (index >= data.Length) { continue; }
                            count = Math.Min(width - column, 4);
                            for (bit = 0; bit < count; bit++)
                            {
                                // Pairs are read from the top: the first pixel is bits 7-6 (shift
                                // 6) and the fourth is bits 1-0.
                                pairIndex = data[index] >> 2 * (3 - bit) & 3;
                                pixels[row * width + column + bit] = PaletteColor(palette, pairIndex);
                            }
                        }
                    }
                    break;
                case 1:
                    stride = (width + 7) / 8;
                    count = 8;
                    bitIndex = 0;
                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column += 8)
                        {
                            index = row * stride + column / 8;
                            if (index >= data.Length) { continue; }
                            // A short last byte covers only the remaining width - column pixels.
                            count = Math.Min(width - column, 8);
                            for (bit = 0; bit < count; bit++)
                            {
                                bitIndex = data[index] >> 7 - bit & 1;
                                pixels[row * width + column + bit] = PaletteColor(palette, bitIndex);
                            }
                        }
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Palette entries are four bytes each. Byte 3 becomes alpha and bytes 0, 1, 2 fill bits
        /// 16, 8 and 0. Example: index 2 reads offset 8, so the palette needs more than 11 bytes. A
        /// null palette or an out-of-range index gives 0, which is fully transparent.
        /// </summary>
        private static int PaletteColor(byte[] palette, int index)
        {
            int offset = index * 4;
            if (palette == null || offset < 0 || offset + 3 >= palette.Length) { return 0; }
            return (palette[offset + 3] << 24) | (palette[offset + 0] << 16) | (palette[offset + 1] << 8) | palette[offset + 2];
        }
    }
}
