/*
 * Turns rendering-core data into SkiaSharp and ARGB bitmap forms. Path operators and points become
 * an SKPath, a PdfMatrix becomes an SKMatrix, and double arrays become float arrays. One-bit masks
 * and palette-indexed images become packed ARGB integer bitmaps. The image methods read the first
 * strip of the image stream, whose rows start on byte boundaries, and fetch every source byte
 * through SourceByte and every palette entry through PaletteColor, so null or too-short data
 * yields zero rather than an exception. Each pixel is packed with alpha in the top byte, followed
 * by red, green and blue.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    using SkiaSharp;

    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class XmlFileLoader
    {
        internal static SKPath PrintForm(GraphicPath path) 
        {
            SKPath result = new SKPath();
            // points_x and points_y hold the current point; CurveTo2 needs it as its first control
            // point, and CloseShape leaves it unchanged.
            float points_x = 0;
            float points_y = 0;
            float x1, y1, x2, y2, x3, y3;
            // Operators and Points may be shared buffers. This path covers OperatorsCount
            // operators from OperatorsStart and reads coordinates from PointsStart onward, with
            // each operator taking as many values as it needs.
            int pointIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;
            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                    case PdfRenderingOperators.MoveTo:
                        points_x = (float)path.Points[pointIndex++];
                        points_y = (float)path.Points[pointIndex++];
                        result.MoveTo(points_x, points_y);
                        break;

                    case PdfRenderingOperators.LineTo:
                        points_x = (float)path.Points[pointIndex++];
                        points_y = (float)path.Points[pointIndex++];
                        result.LineTo(points_x, points_y);
                        break;

                    case PdfRenderingOperators.CurveTo1:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        result.CubicTo(x1, y1, x2, y2, x3, y3);
                        points_x = x3;
                        points_y = y3;
                        break;

                    // CurveTo2 stores only the second control point and the end point, and the
                    // current point serves as the first control point.
                    case PdfRenderingOperators.CurveTo2:
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        result.CubicTo(points_x, points_y, x2, y2, x3, y3);
                        points_x = x3;
                        points_y = y3;
                        break;

                    // CurveTo3 stores the first control point and the end point, and the end point
                    // is repeated as the second control point.
                    case PdfRenderingOperators.CurveTo3:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        result.CubicTo(x1, y1, x3, y3, x3, y3);
                        points_x = x3;
                        points_y = y3;
                        break;

                    case PdfRenderingOperators.CloseShape:
                        result.Close();
                        break;
                }
                operatorIndex++;
            }
            return result;
        }

        internal static SKMatrix ShowStub(PdfMatrix matrix)
        {
            // PdfMatrix maps a point as x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY, which
            // fills SKMatrix's ScaleX, SkewX, TransX row and SkewY, ScaleY, TransY row. Persp2
            // must be 1 because the other perspective fields stay zero, and with it at zero the
            // matrix would be degenerate.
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
        /// Narrows each value to float and keeps the order and length, so an empty array gives an
        /// empty array.
        /// </summary>
        internal static float[] ConnectPath(double[] values)
        {
            float[] result = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }
            return result;
        }

        /// <summary>
        /// Преобразует однобитную маску изображения в ARGB-битмап, закрашивая установленные биты заданным цветом.
        /// </summary>
        /// <param name="image">Изображение-маска для отображения.</param>
        /// <param name="color">Цвет маски в порядке R, G, B, A.</param>
        /// <returns>Поверхность с ARGB-битмапом.</returns>
        internal static PdfArgbRenderingSurface<int> SortImage(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface node = image.Image as ImageRenderingSurface;
            PdfImageStream stream = node.VisualImage.ImageStream as PdfImageStream;
            int width = node.Width;
            int height = node.Height;
            byte[] sourceData = stream.Strips[0];
            // For width 10 a row takes 2 bytes, and only the top 2 bits of the second byte are
            // used.
            int strideBytes = (width + 7) / 8;     // Mono include 1 bit/pixel.
            var renderComponent = new PdfArgbRenderingSurface<int>(width, height);
            int[] renderData = renderComponent.Bitmap;
            for (int y = 0; y < height; y++)
            {
                // Each iteration consumes one source byte, and num trims the last byte of a row:
                // width 10 at x = 8 gives num = 2.
                for (int x = 0; x < width; x += 8)
                {
                    int i = y * strideBytes + x / 8;
                    int num = System.Math.Min(width - x, 8);
                    for (int j = 0; j < num; j++)
                    {
                        // Subtraction binds tighter than the shift, so bits are taken from the
                        // most significant end: for byte 0xA0, j = 0 gives 1, j = 1 gives 0 and j
                        // = 2 gives 1.
                        int controlComponent = (SourceByte(sourceData, i) >> 7 - j) & 1;
                        // Multiplication binds tighter than the shift, so a set bit gives alpha
                        // color[3] and a clear bit gives alpha 0, while the RGB bytes are written
                        // either way.
                        renderData[y * width + x + j] = (color[3] * controlComponent << 24)
                            + (color[0] << 16)
                            + (color[1] << 8)
                            + color[2];
                    }
                }
            }
            return renderComponent;
        }

        /// <summary>
        /// Преобразует индексированное изображение с палитрой (1, 2, 4 или 8 бит на пиксель) в ARGB-битмап.
        /// </summary>
        /// <param name="image">Изображение для отображения.</param>
        /// <returns>Поверхность с ARGB-битмапом.</returns>
        internal static PdfArgbIntRenderingSurface FindVector(GraphicImage image)
        {
            ImageRenderingSurface node = image.Image as ImageRenderingSurface;
            PdfImageStream stream = node.VisualImage.ImageStream as PdfImageStream;
            int width = node.Width;
            int height = node.Height;

            byte[] palette = node.VisualImage.Palette;
            var renderComponent = new PdfArgbIntRenderingSurface(width, height);
            int[] renderData = renderComponent.Bitmap;
            byte[] sourceData = stream.Strips[0];

            // Any other bit depth writes no pixels and returns the surface as constructed.
            switch (node.VisualImage.BitsPerComponent)
            {
                case 8:
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            // Eight-bit rows have no padding, so the byte index is simply y *
                            // width + x.
                            int i = SourceByte(sourceData, y * width + x);
                            renderData[y * width + x] = PaletteColor(palette, i);
                        }
                    }
                    break;

                case 4:
                    {
                        // Width 5 gives 3 bytes per row, and the last byte holds a single pixel in
                        // its high nibble.
                        int strideBytes = (width + 1) / 2;   // 1 byte for 2 pixel
                        int pixels = 8 / 4;
                        int k = 0;
                        for (int y = 0; y < height; y++)
                        {
                            for (int x = 0; x < width; x += 2)
                            {
                                int i = y * strideBytes + x / 2;
                                int chunk = System.Math.Min(width - x, pixels);
                                for (int j = 0; j < chunk; j++)
                                {
                                    // The high nibble comes first: j = 0 shifts by 4 and j = 1
                                    // shifts by 0.
                                    k = (SourceByte(sourceData, i) >> 4 * (1 - j)) & 15;
                                    renderData[y * width + x + j] = PaletteColor(palette, k);
                                }
                            }
                        }
                    }
                    break;

                case 2:
                    {
                        int strideBytes = (width + 3) / 4;   // 4 pixels per byte
                        int pixels = 8 / 2;                  // 8 bits / 2 bits per pixel
                        int k = 0;
                        for (int y = 0; y < height; y++)
                        {
                            for (int x = 0; x < width; x += 4)
                            {
                                int i = y * strideBytes + x / 4;
                                int chunk = System.Math.Min(width - x, pixels);
                                for (int j = 0; j < chunk; j++)
                                {
                                    // Shifts run 6, 4, 2, 0, so the leftmost pixel sits in the top
                                    // two bits of the byte.
                                    k = (SourceByte(sourceData, i) >> 2 * (3 - j)) & 3;
                                    renderData[y * width + x + j] = PaletteColor(palette, k);
                                }
                            }
                        }
                    }
                    break;

                case 1:
                {
                    int strideBytes = (width + 7) / 8;   // 1 byte for 8 pixel
                    int pixels = 8 / 1;
                    int k = 0;
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x += 8)
                        {
                            int i = y * strideBytes + x / 8;
                            int chunk = System.Math.Min(width - x, pixels);
                            for (int j = 0; j < chunk; j++)
                            {
                                // Bits are read in the same most-significant-first order as the
                                // mask, but each bit selects palette entry 0 or 1.
                                k = (SourceByte(sourceData, i) >> 7 - j) & 1;
                                renderData[y * width + x + j] = PaletteColor(palette, k);
                            }
                        }
                    }
                    break;
                }
            }
            return renderComponent;
        }

        private static byte SourceByte(byte[] data, int index)
        {
            // A read past the end of a short strip returns 0, which makes a mask pixel transparent
            // and makes an indexed pixel use palette entry 0.
            if (data == null || index < 0 || index >= data.Length)
            {
                return 0;
            }
            return data[index];
        }

        private static int PaletteColor(byte[] palette, int k)
        {
            // Entries are four bytes in R, G, B, A order, so entry k = 2 spans bytes 8 to 11. The
            // palette must then hold at least 12 bytes, or the pixel becomes 0, which is fully
            // transparent black.
            int p = 4 * k;
            if (palette == null || p < 0 || p + 3 >= palette.Length)
            {
                return 0;
            }
            // Alpha from byte p + 3 moves to the top byte, so the result matches the ARGB packing
            // used by SortImage.
            return (palette[p + 3] << 24)
                + (palette[p] << 16)
                + (palette[p + 1] << 8)
                + palette[p + 2];
        }
    }
}
