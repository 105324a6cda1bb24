/*
 * Static converters from the library's PDF drawing types to SkiaSharp, plus decoders that unpack
 * packed image bits into 32-bit ARGB pixel surfaces. ConvertPath and ConvertMatrix translate
 * geometry and transforms, and IsRectangle recognises a closed, axis-aligned four-sided path. The
 * two surface builders read the first strip of an image stream and write one ARGB int per pixel,
 * row by row. None of the methods keeps state between calls.
 */
using System;
using MivaFen.Rendering.Core;
using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Win.Skia
{
    class SkiaHelper
    {
        internal static SKPath ConvertPath(GraphicPath path)
        {
            SKPath skPath = new SKPath();
            // Tracks the current point, which Curve1 needs because its first control point is
            // where the previous segment ended.
            float x = 0, y = 0;
            for (GraphicPathItem item = path.Start; item != null; item = item.Next)
            {
                switch (item.ItemCommand)
                {
                    case PdfPathItemType.Move:
                        x = (float)item.Points[0];
                        y = (float)item.Points[1];
                        skPath.MoveTo(x, y);
                        break;
                    case PdfPathItemType.Line:
                        x = (float)item.Points[0];
                        y = (float)item.Points[1];
                        skPath.LineTo(x, y);
                        break;
                    // Curve holds both control points and the end point in six values.
                    case PdfPathItemType.Curve:
                        x = (float)item.Points[4];
                        y = (float)item.Points[5];
                        skPath.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
                        break;
                    // Curve1 gives only the second control point and the end point; the first
                    // control point is the current point.
                    case PdfPathItemType.Curve1:
                        skPath.CubicTo(x, y, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);
                        x = (float)item.Points[2];
                        y = (float)item.Points[3];
                        break;
                    // Curve2 gives the first control point and the end point; the end point
                    // doubles as the second control point.
                    case PdfPathItemType.Curve2:
                        x = (float)item.Points[2];
                        y = (float)item.Points[3];
                        skPath.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], x, y);
                        break;
                    case PdfPathItemType.Close:
                        skPath.Close();
                        break;
                }
            }
            // Item kinds not listed in the switch add nothing to the path.
            return skPath;
        }

        internal static SKMatrix ConvertMatrix(PdfMatrix matrix)
        {
            // M21 (the y-to-x factor) becomes SkewX and M12 becomes SkewY, so x' = M11*x + M21*y +
            // TX and y' = M12*x + M22*y + TY; the perspective row stays 0 0 1.
            return new SKMatrix()
            {
                Persp2 = 1,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,

                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY
            };
        }

        /// <summary>
        /// Returns true only for a Move, then three Lines that each change exactly one coordinate,
        /// then a Close whose closing edge is also axis-aligned, with nothing after it. For
        /// example, M 0 0, L 10 0, L 10 5, L 0 5, close passes. A fourth explicit Line back to the
        /// start, a zero-length line or a diagonal fails. path.Start must not be null.
        /// </summary>
        internal static bool IsRectangle(GraphicPath path)
        {
            GraphicPathItem item = path.Start;
            if (item.ItemCommand != PdfPathItemType.Move) return false;

            double lastX, lastY, startX, startY;
            double x = 0, y = 0;
            int sides = 0;

            lastX = startX = item.Points[0];
            lastY = startY = item.Points[1];
            item = item.Next;

            while (item != null)
            {
                if (item.ItemCommand != PdfPathItemType.Line) return false;
                x = item.Points[0];
                y = item.Points[1];

                // A line that moves along neither axis or along both axes ends the check at once.
                if (lastX == x && lastY != y)
                {
                    lastX = x;
                    lastY = y;
                    sides++;
                }
                else if (lastX != x && lastY == y)
                {
                    lastX = x;
                    lastY = y;
                    sides++;
                }
                else return false;

                item = item.Next;
                if (sides == 3) break;
            }

            if (sides != 3) return false;
            // Three sides with no item after them means the path is left open.
            if (item == null) return false;

            if (item.ItemCommand == PdfPathItemType.Close)
            {
                // The implicit closing edge from the last point back to the start must also be
                // horizontal or vertical.
                if (lastX == startX && lastY != startY) { }
                else if (lastX != startX && lastY == startY) { }
                else return false;

                if (item.Next != null) return false;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Narrows each value to float for SkiaSharp; the output has the same length.
        /// </summary>
        internal static float[] ToFloatArray(double[] values)
        {
            float[] result = new float[values.Length];

            for (int i = 0; i < values.Length; i++)
                result[i] = (float)values[i];

            return result;
        }

        /// <summary>
        /// Builds a stencil mask with one bit per pixel, most significant bit first, and rows
        /// padded to whole bytes. color is read as R, G, B, alpha: a set bit gets that colour at
        /// color[3] alpha, and a clear bit gets the same RGB with alpha 0.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            MivaFen.Core.PdfImageStream stream = surface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;
            int width = surface.Width;
            int height = surface.Height;

            byte[] data = stream.Strips[0];
            // For example, width 10 needs 2 bytes per row, and the last 6 bits of the second byte
            // are padding.
            int stride = (width + 7) / 8;

            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);
            int[] pixels = result.Bitmap;


            for (int row = 0; row < height; row++)
                for (int col = 0; col < width; col += 8)
                {
                    int offset = row * stride + col / 8;
                    // Short data stops the row here, and the pixels not reached are not written.
                    if (offset >= data.Length) break;

                    for (int count = Math.Min(width - col, 8), k = 0; k < count; k++)
                    {
                        int bit = (data[offset] >> (7 - k)) & 1;
                        // Multiplication binds before the shift, so alpha is color[3] times the
                        // bit.
                        pixels[row * width + col + k] = (color[3] * bit << 24) + (color[0] << 16) + (color[1] << 8) + (color[2]);
                    }
                }

            return result;
        }

        /// <summary>
        /// Maps palette indexes of 8, 4, 2 or 1 bits per pixel through the image palette to ARGB
        /// ints; any other depth leaves the pixels unwritten. Only the first strip is read, and
        /// reading stops at its end.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            MivaFen.Core.PdfImageStream stream = surface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;
            int width = surface.Width;
            int height = surface.Height;
            byte[] palette = surface.VisualImage.Palette;

            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
            int[] pixels = result.Bitmap;

            byte[] data = stream.Strips[0];
            int paletteIndex, stride, twoBitIndex;

            switch (surface.VisualImage.BitsPerComponent)
            {
                case 8:
                    // Eight-bit rows have no padding, so the index is simply row * width + col.
                    for (int row = 0; row < height; row++)
                        for (int col = 0; col < width; col++)
                        {
                            if (row * width + col >= data.Length) break;
                            paletteIndex = data[row * width + col];
                            pixels[row * width + col] = PaletteColor(palette, paletteIndex);
                        }
                    break;
                case 4:
                    // Two pixels per byte, high nibble first; width 5 gives a stride of 3, with
                    // the last low nibble unused.
                    stride = (width + 1) / 2;

                    paletteIndex = 0;
                    for (int row = 0; row < height; row++)
                        for (int col = 0; col < width; col += 2)
                        {
                            int offset = row * stride + col / 2;
                            if (offset >= data.Length) break;
                            int count = Math.Min(width - col, 2);

                            for (int k = 0; k < count; k++)
                            {
                                paletteIndex = (data[offset] >> (4 * (1 - k))) & 15;
                                pixels[row * width + col + k] = PaletteColor(palette, paletteIndex);
                            }
                        }
                    break;
                case 2:
                    // Four pixels per byte, leftmost pixel in the top two bits; width 5 gives a
                    // stride of 2.
                    stride = (width + 3) / 4;

                    twoBitIndex = 0;
                    for (int row = 0; row < height; row++)
                        for (int col = 0; col < width; col += 4)
                        {
                            int offset = row * stride + col / 4;
                            if (offset >= data.Length) break;
                            int count = Math.Min(width - col, 4);

                            for (int k = 0; k < count; k++)
                            {
                                // k = 0 shifts by 6 and k = 3 by 0.
                                twoBitIndex = (data[offset] >> (2 * (3 - k))) & 3;
                                pixels[row * width + col + k] = PaletteColor(palette, twoBitIndex);
                            }
                        }
                    break;
                case 1:
                    // Eight pixels per byte, most significant bit first, with rows padded to whole
                    // bytes.
                    stride = (width + 7) / 8;
                    int bitCount = 8;

                    paletteIndex = 0;
                    for (int row = 0; row < height; row++)
                        for (int col = 0; col < width; col += 8)
                        {
                            int offset = row * stride + col / 8;
                            if (offset >= data.Length) break;
                            bitCount = Math.Min(width - col, 8);

                            for (int k = 0; k < bitCount; k++)
                            {
                                paletteIndex = (data[offset] >> (7 - k)) & 1;
                                pixels[row * width + col + k] = PaletteColor(palette, paletteIndex);
                            }
                        }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Palette entries are four bytes in R, G, B, A order and are packed here as ARGB; for
        /// example, index 2 reads bytes 8 to 11. An index past the palette's end gives 0, which is
        /// transparent black.
        /// </summary>
        private static int PaletteColor(byte[] palette, int index)
        {
            int p = 4 * index;
            if (p < 0 || p + 3 >= palette.Length) return 0;
            return (palette[p + 3] << 24) + (palette[p] << 16) + (palette[p + 1] << 8) + palette[p + 2];
        }
    }
}
