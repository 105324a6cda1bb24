/*
 * Converts engine graphics objects into forms used by SkiaSharp and the ARGB rendering surfaces:
 * Skia paths and matrices, float arrays, and 32-bit bitmaps built from image streams. All members
 * are static and share no state. The two bitmap builders read only the first strip of the image's
 * PDF stream and unpack samples packed most significant bit first. They write one int per pixel,
 * row by row, with alpha, red, green and blue from the high byte down.
 */
using SkiaSharp;
using System;

#region MivaFen references

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

#endregion [MivaFen references]

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ResourceStack
    {

        #region converters

        /// <summary>
        /// Walks the operators from OperatorsStart for OperatorsCount entries while a separate
        /// cursor consumes the point array from PointsStart, so both must stay in step: MoveTo and
        /// LineTo take 2 values, Curve 6, CurveOne and CurveTwo 4 each, Close none.
        /// </summary>
        internal static SKPath CreateSkiaPath(GraphicPath graphicPath)
        {
            var skiaPath = new SKPath();
            // The current point is tracked for CurveOne, which uses it as the first control point;
            // it starts at the origin if a path opens with a curve.
            var currentX = 0f;
            var currentY = 0f;

            var points = graphicPath.Points;
            var operators = graphicPath.Operators;

            var pPoints = graphicPath.PointsStart;
            var pOperators = graphicPath.OperatorsStart;

            float x1, y1, x2, y2, x3, y3;

            while (pOperators < graphicPath.OperatorsStart + graphicPath.OperatorsCount)
            {
                switch (operators[pOperators])
                {
                    case GraphicPathOperators.MoveTo:
                        currentX = (float)points[pPoints++];
                        currentY = (float)points[pPoints++];
                        skiaPath.MoveTo(currentX, currentY);
                        break;

                    case GraphicPathOperators.LineTo:
                        currentX = (float)points[pPoints++];
                        currentY = (float)points[pPoints++];
                        skiaPath.LineTo(currentX, currentY);
                        break;

                    case GraphicPathOperators.Curve:
                        x1 = (float)points[pPoints++];
                        y1 = (float)points[pPoints++];
                        x2 = (float)points[pPoints++];
                        y2 = (float)points[pPoints++];
                        x3 = (float)points[pPoints++];
                        y3 = (float)points[pPoints++];

                        skiaPath.CubicTo(x1, y1, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    // Reads the second control point and end point; the first control point is the
                    // current point.
                    case GraphicPathOperators.CurveOne:
                        x2 = (float)points[pPoints++];
                        y2 = (float)points[pPoints++];
                        x3 = (float)points[pPoints++];
                        y3 = (float)points[pPoints++];

                        skiaPath.CubicTo(currentX, currentY, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    // Reads the first control point and end point; the end point is repeated as
                    // the second control point.
                    case GraphicPathOperators.CurveTwo:
                        x1 = (float)points[pPoints++];
                        y1 = (float)points[pPoints++];
                        x3 = (float)points[pPoints++];
                        y3 = (float)points[pPoints++];

                        skiaPath.CubicTo(x1, y1, x3, y3, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    case GraphicPathOperators.Close:
                        {
                            skiaPath.Close();
                            break;
                        }
                }

                // An operator not matched above still advances here but consumes no points.
                ++pOperators;
            }

            return skiaPath;
        }

        /// <summary>
        /// PDF maps x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY, so M21 goes to SkewX and
        /// M12 to SkewY; the perspective row stays 0, 0, 1 for an affine transform.
        /// </summary>
        internal static SKMatrix CreateSkiaMatrix(PdfMatrix pdfMatrix)
        {
            return new SKMatrix
            {
                Persp2 = 1.0f,
                ScaleX = (float)pdfMatrix.M11,
                SkewX = (float)pdfMatrix.M21,
                SkewY = (float)pdfMatrix.M12,
                ScaleY = (float)pdfMatrix.M22,
                TransX = (float)pdfMatrix.TX,
                TransY = (float)pdfMatrix.TY
            };
        }

        /// <summary>
        /// Narrows each double to float, losing precision; an empty input gives an empty array.
        /// </summary>
        internal static float[] CoordinatesConvert(double[] values)
        {
            var converted = new float[values.Length];

            for (var i = 0; i < values.Length; i++)
            {
                converted[i] = (float)values[i];
            }

            return converted;
        }

        /// <summary>
        /// Builds a one-bit stencil: each set bit becomes a pixel in the given color with alpha
        /// color[3], and each clear bit gets the same color with alpha 0. The color array is read
        /// as red, green, blue, alpha, so it needs at least four bytes.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateSoftMask(GraphicImage silhouette, byte[] color)
        {
            var surface = silhouette.Image as ImageRenderingSurface;
            var visualImage = surface.VisualImage;
            var pdfStream = visualImage.ImageStream as PdfImageStream;
            var width = surface.Width;
            var height = surface.Height;

            // Only the first strip is read, so rows that lie beyond its end are never written.
            var data = pdfStream.Strips[0];
            // Rows are padded to whole bytes: width 10 gives 2 bytes per row, and the low six bits
            // of the second byte are ignored.
            var bytesPerRow = (width + 7) / 8;

            var argbBitmap = new PdfArgbRenderingSurface<int>(width, height);
            var bitmap = argbBitmap.Bitmap;

            for (var y = 0; y < height; y++) // for each row.
            {
                for (var x = 0; x < width; x += 8) // for each column.
                {
                    var columnOffset = y * bytesPerRow + x / 8; // find byte offset containing pixel.

                    // Stops the current row when the data runs out; later rows hit the same check,
                    // so their pixels stay as the surface created them.
                    if (columnOffset >= data.Length)
                    {
                        break;
                    }

                    // The last byte of a row may hold fewer than 8 pixels.
                    var columnIterationsCount = Math.Min(width - x, 8);

                    for (var i = 0; i < columnIterationsCount; i++)
                    {
                        // Most significant bit first: i = 0 reads bit 7.
                        var v = ((data[columnOffset] >> (7 - i)) & 0x1);

                        // The top byte is alpha 0 or color[3]; when alpha exceeds 127 the int is
                        // negative but still holds the ARGB bits.
                        bitmap[y * width + x + i] = ((color[3] * v) << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return argbBitmap;
        }

        /// <summary>
        /// Expands palette-indexed images of 1, 2, 4 or 8 bits per sample into ARGB ints. Each
        /// palette entry takes four bytes in red, green, blue, alpha order, so index z starts at
        /// 4*z. Any other bit depth matches no case, and the surface is returned as created.
        /// </summary>
        internal static PdfArgbIntRenderingSurface Createmage(GraphicImage imageForRender)
        {
            var surface = imageForRender.Image as ImageRenderingSurface;
            var visualImage = surface.VisualImage;
            var pdfStream = visualImage.ImageStream as PdfImageStream;
            var width = surface.Width;
            var height = surface.Height;

            var palette = visualImage.Palette;

            var argbBitmap = new PdfArgbIntRenderingSurface(width, height);
            var bitmap = argbBitmap.Bitmap;

            int i;
            int z;

            var data = pdfStream.Strips[0];
            var bpc = visualImage.BitsPerComponent;

            switch (bpc)
            {
                case 1:
                    {
                        var bytesPerRow = (width + 7) / 8;
                        i = 8;
                        z = 0;

                        for (var y = 0; y < height; y++) // for each row.
                        {
                            for (var x = 0; x < width; x += 8) // for each column.
                            {
                                var columnOffset = y * bytesPerRow + x / 8; // find byte offset containing pixel.

                                if (columnOffset >= data.Length)
                                {
                                    break;
                                }

                                var columnIterationsCount = Math.Min(width - x, 8);

                                for (i = 0; i < columnIterationsCount; i++)
                                {
                                    z = (data[columnOffset] >> (7 - i)) & 0x1;

                                    // An index without a full four-byte palette entry is skipped,
                                    // leaving that pixel untouched.
                                    if (4 * z + 3 >= palette.Length)
                                    {
                                        continue;
                                    }

                                    bitmap[y * width + x + i] = (palette[4 * z + 3] << 24) + (palette[4 * z] << 16) + (palette[4 * z + 1] << 8) + palette[4 * z + 2];
                                }
                            }
                        }
                        break;
                    }

                case 4:
                    {
                        // Two samples per byte, rounded up: width 5 gives 3 bytes per row.
                        var bytesPerRow = (width + 1) / 2;

                        z = 0;

                        for (var y = 0; y < height; y++) // for each row.
                        {
                            for (var x = 0; x < width; x += 2) // for each column.
                            {
                                var columnOffset = y * bytesPerRow + x / 2; // find byte offset containing pixel.

                                if (columnOffset >= data.Length)
                                {
                                    break;
                                }

                                var columnIterationsCount = Math.Min(width - x, 2);

                                for (i = 0; i < columnIterationsCount; i++)
                                {
                                    // High nibble first: a byte of 60 gives indexes 3 then 12.
                                    z = (data[columnOffset] >> (4 * (1 - i))) & 0xF;

                                    if (4 * z + 3 >= palette.Length)
                                    {
                                        continue;
                                    }

                                    bitmap[y * width + x + i] = (palette[4 * z + 3] << 24) + (palette[4 * z] << 16) + (palette[4 * z + 1] << 8) + palette[4 * z + 2];
                                }
                            }
                        }
                        break;
                    }

                case 2:
                    {
                        // Four samples per byte, rounded up: width 10 gives 3 bytes per row.
                        var bytesPerRow = (width + 3) / 4;

                        z = 0;

                        for (var y = 0; y < height; y++) // for each row.
                        {
                            for (var x = 0; x < width; x += 4) // for each column.
                            {
                                var columnOffset = y * bytesPerRow + x / 4; // find byte offset containing pixel.

                                if (columnOffset >= data.Length)
                                {
                                    break;
                                }

                                var columnIterationsCount = Math.Min(width - x, 4);

                                for (i = 0; i < columnIterationsCount; i++)
                                {
                                    // Shifts of 6, 4, 2 and 0 take the pairs from the top of the
                                    // byte down, so a byte of 228 gives indexes 3, 2, 1, 0.
                                    z = (data[columnOffset] >> (2 * (3 - i))) & 0x3;

                                    if (4 * z + 3 >= palette.Length)
                                    {
                                        continue;
                                    }

                                    bitmap[y * width + x + i] = (palette[4 * z + 3] << 24) + (palette[4 * z] << 16) + (palette[4 * z + 1] << 8) + palette[4 * z + 2];
                                }
                            }
                        }
                        break;
                    }

                case 8:
                    // One byte per pixel with no row padding, so a pixel's data offset equals its
                    // bitmap index.
                    for (var y = 0; y < height; y++) // for each row.
                    {
                        for (var x = 0; x < width; x++) // for each column.
                        {
                            var offset = y * width + x;

                            if (offset >= data.Length)
                            {
                                break;
                            }

                            var value = data[offset];

                            if (4 * value + 3 >= palette.Length)
                            {
                                continue;
                            }

                            bitmap[y * width + x] = (palette[4 * value + 3] << 24) + (palette[4 * value] << 16) + (palette[4 * value + 1] << 8) + palette[4 * value + 2];
                        }
                    }
                    break;
            }

            return argbBitmap;
        }
        #endregion
    }
}
