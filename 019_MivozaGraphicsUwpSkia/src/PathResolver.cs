/*
 * Converts rendering-core data into SkiaSharp forms. PublishDatabase walks a GraphicPath's
 * operator range, consuming values from its points array to build an SKPath; DisposeStore maps a
 * PDF matrix to an SKMatrix; CleanOptions narrows doubles to floats. ToggleDockingPane and
 * DeleteSymbol both unpack the first strip of an image stream into a new ARGB surface, the first
 * painting each set bit with one colour, the second looking packed indices up in a palette. The
 * helpers are static and share no state.
 */
using System;
using MivaFen.Rendering.Core;
using SkiaSharp;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class PathResolver
    {
        internal static SKPath PublishDatabase(GraphicPath graphicPath)
        {
            var path = new SKPath();

            // Current point, needed because CurveStart uses it as its first control point.
            float lastX = 0;
            float lastY = 0;

            // Points are read in order from PointsStart: MoveTo and LineTo take 2 values,
            // CurveFull 6, CurveStart and CurveEnd 4, ClosePath none, so operators and points must
            // stay in step.
            int pointIndex = graphicPath.PointsStart;
            for (int operatorIndex = graphicPath.OperatorsStart; operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount; operatorIndex++)
            {
                switch (graphicPath.Operators[operatorIndex])
                {
                    // MoveTo
                    case PdfPathOperator.MoveTo:
                        lastX = (float)graphicPath.Points[pointIndex++];
                        lastY = (float)graphicPath.Points[pointIndex++];

                        path.MoveTo(lastX, lastY);

                        break;

                    // LineTo
                    case PdfPathOperator.LineTo:
                        lastX = (float)graphicPath.Points[pointIndex++];
                        lastY = (float)graphicPath.Points[pointIndex++];

                        path.LineTo(lastX, lastY);
                        break;

                    // CurveFull
                    case PdfPathOperator.CurveFull:
                        float x1;
                        float y1;
                        float x2;
                        float y2;
                        float x3;
                        float y3;

                        x1 = (float)graphicPath.Points[pointIndex++];
                        y1 = (float)graphicPath.Points[pointIndex++];
                        x2 = (float)graphicPath.Points[pointIndex++];
                        y2 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];

                        path.CubicTo(x1, y1, x2, y2, x3, y3);

                        lastX = x3;
                        lastY = y3;

                        break;
                    // CurveStart
                    case PdfPathOperator.CurveStart:
                        x2 = (float)graphicPath.Points[pointIndex++];
                        y2 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];

                        // The first control point coincides with the current point.
                        path.CubicTo(lastX, lastY, x2, y2, x3, y3);

                        lastX = x3;
                        lastY = y3;

                        break;
                    // CurveEnd
                    case PdfPathOperator.CurveEnd:
                        x1 = (float)graphicPath.Points[pointIndex++];
                        y1 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];

                        // The second control point coincides with the end point.
                        path.CubicTo(x1, y1, x3, y3, x3, y3);

                        lastX = x3;
                        lastY = y3;

                        break;
                    // ClosePath
                    case PdfPathOperator.ClosePath:
                        path.Close();
                        continue;

                    default:
                        // Unlisted operators are skipped and consume no points.
                        continue;
                }
            }

            return path;
        }

        internal static SKMatrix DisposeStore(MivaFen.Graphics.PdfMatrix matrix)
        {
            // Skia maps x' = ScaleX*x + SkewX*y + TransX, so a point becomes x' = M11*x + M21*y +
            // TX and y' = M12*x + M22*y + TY. Persp2 = 1 keeps the homogeneous divisor at one
            // while the other perspective terms stay zero.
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

        internal static float[] CleanOptions(double[] values)
        {
            // Same length as the input, so an empty array gives an empty result; doubles beyond
            // float range become infinity.
            var result = new float[values.Length];
            for (var i = 0; i < values.Length; i++)
                result[i] = (float)values[i];
            return result;
        }

        internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> ToggleDockingPane(GraphicImage image, byte[] color)
        {
            var surface = (image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface);
            var imageStream = (surface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream);

            var width = surface.Width;
            var height = surface.Height;

            // Only the first strip is read; pixels are one bit each and rows are padded to whole
            // bytes, so width 10 gives stride 2.
            var data = imageStream.Strips[0];
            var stride = (width + 7) / 8;

            var result = new MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int>(width, height);

            var pixels = result.Bitmap;

            for (var row = 0; row < height; row++)
                for (var col = 0; col < width; col += 8)
                {
                    // Example: width 10, row 1, col 8 gives offset 3 and count 2, the last two
                    // pixels of the row.
                    var offset = row * stride + col / 8;
                    var count = Math.Min(width - col, 8);
                    // When data ends early the rest of that row is left unwritten.
                    if (offset >= data.Length)
                        break;

                    for (var i = 0; i < count; i++)
                    {
                        var bit = (data[offset] >> (7 - i)) & 0x01;
                        // Packed as ARGB with color read as R, G, B, A: a set bit (most
                        // significant first) gets alpha color[3], a clear bit gets alpha 0 with
                        // the same RGB.
                        pixels[row * width + col + i] = ((int)color[3] * bit << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }

            return result;
        }

        internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface DeleteSymbol(GraphicImage image)
        {
            var surface = (image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface);
            var imageStream = (surface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream);

            var width = surface.Width;
            var height = surface.Height;

            // Palette entries are four bytes, R, G, B then A, so index n starts at byte 4n.
            var palette = surface.VisualImage.Palette;

            var result = new MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface(width, height);
            var pixels = result.Bitmap;

            var data = imageStream.Strips[0];
            var bitsPerComponent = surface.VisualImage.BitsPerComponent;

            // Bit depths other than 8, 4, 2 and 1 leave the surface unwritten.
            switch (bitsPerComponent)
            {
                case 8:
                    {
                        for (var row = 0; row < height; row++)
                            for (var col = 0; col < width; col++)
                            {
                                // 8-bit rows have no padding, so a pixel's byte offset equals its
                                // pixel offset.
                                if (row * width + col >= data.Length)
                                    break;
                                int index = data[row * width + col];
                                // Indices whose entry would lie past the palette's end are
                                // skipped, leaving that pixel unwritten.
                                if ((index << 2) + 3 >= palette.Length)
                                    continue;
                                pixels[row * width + col] = (palette[(index << 2) + 3] << 24) + (palette[index << 2] << 16) + (palette[(index << 2) + 1] << 8) + palette[(index << 2) + 2];
                            }
                    }
                    break;
                //4
                case 4:
                    {
                        // Two pixels per byte, with each row padded to a whole byte.
                        var stride = (width + 1) / 2;
                        int index = 0;
                        for (var row = 0; row < height; row++)
                            for (var col = 0; col < width; col += 2)
                            {
                                var offset = row * stride + col / 2;
                                var count = Math.Min(width - col, 2);
                                if (offset >= data.Length)
                                    break;
                                for (var i = 0; i < count; i++)
                                {
                                    // High nibble first: byte 0xA3 gives index 10 then 3, and
                                    // index 10 reads palette bytes 40 to 43.
                                    index = (data[offset] >> (4 * (1 - i))) & 0x0F;
                                    if ((index << 2) + 3 >= palette.Length)
                                        continue;
                                    pixels[row * width + col + i] = (palette[(index << 2) + 3] << 24) + (palette[index << 2] << 16) + (palette[(index << 2) + 1] << 8) + palette[(index << 2) + 2];
                                }
                            }
                    }
                    break;
                //2
                case 2:
                    {
                        // Four pixels per byte, with each row padded to a whole byte.
                        var stride = (width + 3) / 4;
                        int index = 0;
                        for (var row = 0; row < height; row++)
                            for (var col = 0; col < width; col += 4)
                            {
                                var offset = row * stride + col / 4;
                                var count = Math.Min(width - col, 4);
                                if (offset >= data.Length)
                                    break;
                                for (var i = 0; i < count; i++)
                                {
                                    // The first pixel sits in the top two bits, so the shifts run
                                    // 6, 4, 2, 0.
                                    index = (data[offset] >> (2 * (3 - i))) & 0x03;
                                    if ((index << 2) + 3 >= palette.Length)
                                        continue;
                                    pixels[row * width + col + i] = (palette[(index << 2) + 3] << 24) + (palette[index << 2] << 16) + (palette[(index << 2) + 1] << 8) + palette[(index << 2) + 2];
                                }
                            }
                    }
                    break;
                //1
                case 1:
                    {
                        // Same bit order and row padding as ToggleDockingPane, but colours come
                        // from the palette.
                        var stride = (width + 7) / 8;
                        var count = 8;
                        int index = 0;

                        for (var row = 0; row < height; row++)
                            for (var col = 0; col < width; col += 8)
                            {
                                var offset = row * stride + col / 8;
                                count = Math.Min(width - col, 8);
                                if (offset >= data.Length)
                                    break;
                                for (var i = 0; i < count; i++)
                                {
                                    index = (data[offset] >> (7 - i)) & 0x01;
                                    if ((index << 2) + 3 >= palette.Length)
                                        continue;
                                    pixels[row * width + col + i] = ((int)palette[(index << 2) + 3] << 24) + (palette[index << 2] << 16) + (palette[(index << 2) + 1] << 8) + palette[(index << 2) + 2];
                                }
                            }
                    }
                    break;
            }

            return result;
        }
    }
}
