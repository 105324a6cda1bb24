/*
 * Converts the renderer's paths, matrices and images into SkiaSharp objects and 32-bit ARGB
 * surfaces. ToSKPath walks the operator codes and takes coordinates from the shared points array
 * in step with them. ToSKMatrix maps the PDF affine matrix onto SKMatrix fields. The two image
 * methods unpack the bit-packed rows of the image stream's first strip. An image mask becomes one
 * colour whose alpha is switched on or off per bit, and an indexed image is expanded through its
 * palette by GetPaletteColor.
 */
using System;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class SkiaHelpers
    {
        internal static SkiaSharp.SKPath ToSKPath(GraphicPath graphicPath)
        {
            var path = new SkiaSharp.SKPath();

            // The current point is tracked because curveToC1 uses it as its first control point.
            float x = 0;
            float y = 0;
            float x1, y1, x2, y2, x3, y3;

            // pointIndex moves only as coordinates are read, so it stays in step with the operator
            // list; for example, moveTo, lineTo and close together use four values.
            for (int pointIndex = graphicPath.PointsStart, operatorsIndex = graphicPath.OperatorsStart; operatorsIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount; operatorsIndex++)
            {
                switch (graphicPath.Operators[operatorsIndex])
                {
                    case 0x00: //moveTo
                        x = (float)graphicPath.Points[pointIndex++];
                        y = (float)graphicPath.Points[pointIndex++];
                        path.MoveTo(x, y);
                        break;
                    case 0x01: //lineTo
                        x = (float)graphicPath.Points[pointIndex++];
                        y = (float)graphicPath.Points[pointIndex++];
                        path.LineTo(x, y);
                        break;
                    case 0x02: //curveTo
                        x1 = (float)graphicPath.Points[pointIndex++];
                        y1 = (float)graphicPath.Points[pointIndex++];
                        x2 = (float)graphicPath.Points[pointIndex++];
                        y2 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];
                        path.CubicTo(x1, y1, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    case 0x03: //curveToC1
                        x2 = (float)graphicPath.Points[pointIndex++];
                        y2 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];
                        // The current point serves as the first control point.
                        path.CubicTo(x, y, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    case 0x04: //curveToC2
                        x1 = (float)graphicPath.Points[pointIndex++];
                        y1 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];
                        // The second control point is the end point itself.
                        path.CubicTo(x1, y1, x3, y3, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    case 0x05: //close
                        path.Close();
                        // Other operator codes match no case and read no points.
                        break;
                }
            }

            return path;
        }

        internal static SkiaSharp.SKMatrix ToSKMatrix(PdfMatrix matrix)
        {
            // A PDF matrix maps x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY, so M21
            // becomes SkewX and M12 becomes SkewY; Persp2 = 1 with zero Persp0 and Persp1 keeps
            // the matrix affine.
            return new SkiaSharp.SKMatrix() { Persp2 = 1.0f, ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22, TransX = (float)matrix.TX, TransY = (float)matrix.TY };
        }

        internal static float[] ToFloatArray(double[] values)
        {
            var result = new float[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }

            return result;
        }

        internal static PdfArgbRenderingSurface<int> CreateImageMaskSurface(GraphicImage image, byte[] color)
        {
            var surface = image.Image as ImageRenderingSurface;
            var imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            var sourceWidth = surface.Width;
            var sourceHeight = surface.Height;

            int x, y, m, n, k, component;

            byte[] source = imageStream.Strips[0];
            // Rows are padded to whole bytes; for example, width 10 gives stride 2.
            int stride = (sourceWidth + 7) / 8;

            var result = new PdfArgbRenderingSurface<int>(sourceWidth, sourceHeight);
            int[] bitmap = result.Bitmap;

            for (y = 0; y < sourceHeight; y++)
            {
                for (x = 0; x < sourceWidth; x += 8)
                {
                    component = y * stride + x / 8;
                    // A short strip stops that row here instead of indexing past the end of the
                    // array.
                    if (component >= source.Length)
                        break;
                    // The last byte of a row may hold fewer than 8 pixels; for example, with width
                    // 10 and x = 8, n = 2.
                    n = Math.Min(sourceWidth - x, 8);

                    for (m = 0; m < n; m++)
                    {
                        // The most significant bit is the leftmost pixel; >> binds tighter than &,
                        // so this reads (byte >> (7 - m)) & 1.
                        k = source[component] >> 7 - m & 0x1;
                        // color is read as R, G, B, A at indexes 0..3; alpha is color[3] where the
                        // bit is 1 and 0 where it is 0, and RGB stays fixed.
                        bitmap[y * sourceWidth + x + m] = (color[3] * k << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }
            return result;
        }

        internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
        {
            var surface = image.Image as ImageRenderingSurface;
            var imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            var sourceWidth = surface.Width;
            var sourceHeight = surface.Height;

            int x, y, m, n, k, component;

            byte[] palette = surface.VisualImage.Palette;
            var result = new PdfArgbIntRenderingSurface(sourceWidth, sourceHeight);
            int[] bitmap = result.Bitmap;

            byte[] source = imageStream.Strips[0];

            int stride;

            int srcComponent;

            int srcRed;

            int pixelsInByte;

            // Depths other than 8, 4, 2 and 1 match no case, so the surface is returned without
            // any pixels written.
            switch (surface.VisualImage.BitsPerComponent)
            {
                // One byte per pixel, so the byte index equals the pixel index and no stride is
                // needed.
                case 8: //no need to unpack bits
                    for (y = 0; y < sourceHeight; y++)
                    {
                        for (x = 0; x < sourceWidth; x++)
                        {
                            // This break leaves only the inner loop; each later row breaks at the
                            // same check.
                            if (y * sourceWidth + x >= source.Length)
                                break;
                            component = source[y * sourceWidth + x];
                            bitmap[y * sourceWidth + x] = GetPaletteColor(palette, component);
                        }
                    }
                    break;
                case 4: //pack 2 pixels to a byte
                    stride = (sourceWidth + 1) / 2;

                    srcRed = 0;

                    for (y = 0; y < sourceHeight; y++)
                    {
                        for (x = 0; x < sourceWidth; x += 2)
                        {
                            component = y * stride + x / 2;
                            if (component >= source.Length)
                                break;
                            n = Math.Min(sourceWidth - x, 2);

                            for (m = 0; m < n; m++)
                            {
                                // The high nibble is the first pixel: m = 0 shifts by 4 and m = 1
                                // shifts by 0.
                                srcRed = source[component] >> 4 * (1 - m) & 0x0F;
                                bitmap[y * sourceWidth + x + m] = GetPaletteColor(palette, srcRed);
                            }
                        }
                    }
                    break;
                case 2: //pack 4 pixels to a byte
                    stride = (sourceWidth + 3) / 4;

                    srcComponent = 0;

                    for (y = 0; y < sourceHeight; y++)
                    {
                        for (x = 0; x < sourceWidth; x += 4)
                        {
                            component = y * stride + x / 4;
                            if (component >= source.Length)
                                break;
                            n = Math.Min(sourceWidth - x, 4);

                            for (m = 0; m < n; m++)
                            {
                                // m = 0 takes bits 7-6 and m = 3 takes bits 1-0.
                                srcComponent = source[component] >> 2 * (3 - m) & 0x03;
                                bitmap[y * sourceWidth + x + m] = GetPaletteColor(palette, srcComponent);
                            }
                        }
                    }
                    break;
                case 1: //pack 8 pixels to a byte
                    stride = (sourceWidth + 7) / 8;

                    pixelsInByte = 8;

                    srcComponent = 0;

                    for (y = 0; y < sourceHeight; y++)
                    {
                        for (x = 0; x < sourceWidth; x += 8)
                        {
                            component = y * stride + x / 8;
                            if (component >= source.Length)
                                break;
                            // Limits the last byte of a row to the pixels remaining, as in the
                            // other packed cases.
                            pixelsInByte = Math.Min(sourceWidth - x, 8);

                            for (m = 0; m < pixelsInByte; m++)
                            {
                                srcComponent = source[component] >> 7 - m & 0x1;
                                bitmap[y * sourceWidth + x + m] = GetPaletteColor(palette, srcComponent);
                            }
                        }
                    }
                    break;
            }
            return result;
        }

        private static int GetPaletteColor(byte[] palette, int index)
        {
            // Entries are four bytes in R, G, B, A order and are repacked as ARGB; for example,
            // index 2 reads bytes 8..11.
            int offset = index * 4;
            // An index past the palette gives 0, which is transparent black.
            if (offset + 3 >= palette.Length)
                return 0;
            return (palette[offset + 3] << 24) + (palette[offset + 0] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }
}
