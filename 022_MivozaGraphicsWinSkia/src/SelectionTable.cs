/*
 * Converts the renderer's geometry and images into forms that SkiaSharp can draw. ToSKPath replays
 * a GraphicPath's operator list into an SKPath. ToSKMatrix and ToFloatArray narrow doubles to the
 * floats that Skia uses. The two surface builders unpack raw image strips into buffers of packed
 * 32-bit ARGB pixels. All methods are static and share no state.
 */
using System;
using SkiaSharp;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Skia
{
    internal class SelectionTable
    {
        internal static SKPath ToSKPath(GraphicPath graphicPath)
        {
            var path = new SKPath();

            var currentX = 0.0f;
            var currentY = 0.0f;

            // Operators and points are read from the path's own start offsets. Each operator
            // consumes as many coordinates as it needs, so the point index advances only inside
            // the cases, and an operator not listed consumes no points.
            for (int pointIndex = graphicPath.PointsStart, operatorIndex = graphicPath.OperatorsStart; operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount; operatorIndex++)
            {
                var x1 = 0.0f;
                var y1 = 0.0f;
                var x2 = 0.0f;
                var y2 = 0.0f;
                var x3 = 0.0f;
                var y3 = 0.0f;
                switch ((GraphicOperator) graphicPath.Operators[operatorIndex])
                {
                    case GraphicOperator.MoveTo:
                        currentX = (float) graphicPath.Points[pointIndex++];
                        currentY = (float) graphicPath.Points[pointIndex++];
                        path.MoveTo(currentX, currentY);
                        break;

                    case GraphicOperator.LineTo:
                        currentX = (float) graphicPath.Points[pointIndex++];
                        currentY = (float) graphicPath.Points[pointIndex++];
                        path.LineTo(currentX, currentY);
                        break;

                    case GraphicOperator.BezierCurve1:
                        x1 = (float) graphicPath.Points[pointIndex++];
                        y1 = (float) graphicPath.Points[pointIndex++];
                        x2 = (float) graphicPath.Points[pointIndex++];
                        y2 = (float) graphicPath.Points[pointIndex++];
                        x3 = (float) graphicPath.Points[pointIndex++];
                        y3 = (float) graphicPath.Points[pointIndex++];

                        path.CubicTo(x1, y1, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    // This curve form gives only the second control point and the end point. The
                    // first control point is the current point, which is why every case keeps
                    // currentX and currentY up to date.
                    case GraphicOperator.BezierCurve2:
                        x2 = (float) graphicPath.Points[pointIndex++];
                        y2 = (float) graphicPath.Points[pointIndex++];
                        x3 = (float) graphicPath.Points[pointIndex++];
                        y3 = (float) graphicPath.Points[pointIndex++];

                        path.CubicTo(currentX, currentY, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    // Here the second control point coincides with the end point, so the end point
                    // is passed twice.
                    case GraphicOperator.BezierCurve3:
                        x1 = (float) graphicPath.Points[pointIndex++];
                        y1 = (float) graphicPath.Points[pointIndex++];
                        x3 = (float) graphicPath.Points[pointIndex++];
                        y3 = (float) graphicPath.Points[pointIndex++];

                        path.CubicTo(x1, y1, x3, y3, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    // Closing does not move the tracked current point.
                    case GraphicOperator.ClosePath:
                        path.Close();
                        break;
                }
            }
            return path;
        }

        internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
        {
            // A new SKMatrix is all zeros, so Persp2 must be set to 1 for an affine matrix.
            var result = new SKMatrix {Persp2 = 1,};
            result.ScaleX = (float) matrix.M11;
            // PDF maps x' = M11*x + M21*y + TX, which Skia writes as ScaleX*x + SkewX*y + TransX,
            // so M21 goes to SkewX and M12 goes to SkewY.
            result.SkewX = (float) matrix.M21;
            result.SkewY = (float) matrix.M12;
            result.ScaleY = (float) matrix.M22;
            result.TransX = (float) matrix.TX;
            result.TransY = (float) matrix.TY;

            return result;
        }

        /// <summary>
        /// Copies element by element, narrowing each double to float for Skia calls that take float
        /// arrays.
        /// </summary>
        internal static float[] ToFloatArray(double[] values)
        {
            var result = new float[values.Length];
            for (var index = 0; index < values.Length; index++)
            {
                result[index] = (float) values[index];
            }

            return result;
        }

        internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
        {
            var surface = image.Image as ImageRenderingSurface;
            var imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            var width = surface.Width;
            var height = surface.Height;
            int bitIndex;
            // Only the first strip of the image stream is read as pixel data.
            var data = imageStream.Strips[0];
            // Rows hold one bit per pixel and are padded to whole bytes: a width of 10 gives 2
            // bytes per row.
            var stride = (width + 7) / 8;
            var result = new PdfArgbRenderingSurface<int>(width, height);
            var pixels = result.Bitmap;
            for (var row = 0; row < height; row++)
            for (var column = 0; column < width; column += 8)
            {
                var byteIndex = row * stride + column / 8;
                // Bytes past the end of a short strip are skipped, so those pixels keep whatever
                // the new surface holds.
                if (byteIndex >= data.Length) continue;
                // The last byte of a row may hold fewer than eight pixels: a width of 10 gives 8
                // pixels and then 2.
                var count = Math.Min(width - column, 8);
                for (bitIndex = 0; bitIndex < count; bitIndex++)
                {
                    // Bits are read most significant first, so the leftmost pixel is bit 7.
                    var bit = data[byteIndex] >> (7 - bitIndex) & 1;
                    // Set bits take their alpha from color[3] and clear bits get alpha 0. The red,
                    // green and blue parts from color[0], color[1] and color[2] are written for
                    // both.
                    pixels[row * width + column + bitIndex] = (color[3] * bit << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                }
            }

            return result;
        }

        internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
        {
            var surface = image.Image as ImageRenderingSurface;
            var imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            int column;
            var width = surface.Width;
            int pixelIndex, stride;
            var height = surface.Height;
            // Palette entries are four bytes each, and the shifts below place them as red, green,
            // blue and then alpha.
            var palette = surface.VisualImage.Palette;
            var result = new PdfArgbIntRenderingSurface(width, height);
            var pixels = result.Bitmap;
            var data = imageStream.Strips[0];
            int byteIndex;
            int count;
            int colorIndex;
            int row;
            var bitsPerComponent = surface.VisualImage.BitsPerComponent;
            // Only depths 1, 2, 4 and 8 are unpacked; any other depth returns the surface without
            // writing any pixels.
            switch (bitsPerComponent)
            {
                case 1:
                    stride = (width + 7) / 8;
                    count = 8;
                    colorIndex = 0;

                    for (row = 0; row < height; row++)
                    for (column = 0; column < width; column += 8)
                    {
                        byteIndex = row * stride + column / 8;
                        if (byteIndex >= data.Length) continue;
                        count = Math.Min(width - column, 8);
                        for (pixelIndex = 0; pixelIndex < count; pixelIndex++)
                        {
                            colorIndex = (data[byteIndex] >> (7 - pixelIndex)) & 1;
                            if (4 * colorIndex + 3 >= palette.Length) continue;
                            pixels[row * width + column + pixelIndex] = (palette[4 * colorIndex + 3] << 24) + (palette[4 * colorIndex] << 16) + (palette[4 * colorIndex + 1] << 8) + palette[4 * colorIndex + 2];
                        }
                    }

                    break;
                case 2:
                    // Each byte holds four 2-bit indices and rows are padded: a width of 5 gives 2
                    // bytes per row.
                    stride = (width + 3) / 4;
                    count = 4;
                    colorIndex = 0;

                    for (row = 0; row < height; row++)
                    for (column = 0; column < width; column += 4)
                    {
                        byteIndex = row * stride + column / 4;
                        if (byteIndex >= data.Length) continue;
                        count = Math.Min(width - column, 4);
                        for (pixelIndex = 0; pixelIndex < count; pixelIndex++)
                        {
                            // Indices are taken from the high bits down: pixelIndex 1 shifts by 4
                            // and keeps bits 5 and 4.
                            colorIndex = (data[byteIndex] >> (2 * (3 - pixelIndex))) & 3;
                            // An index whose entry would run past the end of the palette is
                            // skipped, which covers palettes shorter than the full index range.
                            if (4 * colorIndex + 3 >= palette.Length) continue;
                            pixels[row * width + column + pixelIndex] = (palette[4 * colorIndex + 3] << 24) + (palette[4 * colorIndex] << 16) + (palette[4 * colorIndex + 1] << 8) + palette[4 * colorIndex + 2];
                        }
                    }

                    break;
                case 4:
                    stride = (width + 1) / 2;
                    count = 2;
                    colorIndex = 0;

                    for (row = 0; row < height; row++)
                    for (column = 0; column < width; column += 2)
                    {
                        byteIndex = row * stride + column / 2;
                        if (byteIndex >= data.Length) continue;
                        count = Math.Min(width - column, 2);
                        for (pixelIndex = 0; pixelIndex < count; pixelIndex++)
                        {
                            // The high nibble holds the first pixel of each pair.
                            colorIndex = (data[byteIndex] >> (4 * (1 - pixelIndex))) & 15;
                            if (4 * colorIndex + 3 >= palette.Length) continue;
                            pixels[row * width + column + pixelIndex] = (palette[4 * colorIndex + 3] << 24) + (palette[4 * colorIndex] << 16) + (palette[4 * colorIndex + 1] << 8) + palette[4 * colorIndex + 2];
                        }
                    }

                    break;
                case 8:
                    // At 8 bits each byte is one index and rows have no padding, so the offset is
                    // row * width + column.
                    for (row = 0; row < height; row++)
                    for (column = 0; column < width; column++)
                    {
                        if (row * width + column >= data.Length) continue;
                        colorIndex = data[row * width + column];
                        if (4 * colorIndex + 3 >= palette.Length) continue;
                        pixels[row * width + column] = (palette[4 * colorIndex + 3] << 24) + (palette[4 * colorIndex] << 16) + (palette[4 * colorIndex + 1] << 8) + palette[4 * colorIndex + 2];
                    }

                    break;
            }

            return result;
        }
    }
}
