/*
 * Translates renderer-side geometry and images into SkiaSharp form: a packed operator/point path
 * becomes an SKPath, a PDF affine matrix becomes an SKMatrix, a double array becomes a float
 * array, and 1-bit stencil or palette-indexed images become 32-bit ARGB surfaces. The image
 * converters read only the first strip of the image stream. They unpack rows that are padded to
 * whole bytes, most significant bits first. Byte reads from the strip go through ByteAt and
 * palette lookups go through PaletteColor, so short data or out-of-range indices yield zero bytes
 * or a zero color instead of an exception.
 */
using SkiaSharp;
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Skia
{
    internal class DatabaseService
    {
        /// <summary>
        /// To convert the specified path to SKPath.
        /// </summary>
        /// <param name="graphicPath">The path.</param>
        static internal SKPath InsertMethod(GraphicPath graphicPath)
        {
            SKPath path = new SKPath();

            float currentX = 0, currentY = 0, c1x, c1y, c2x, c2y, x, y;

            // Operators and points are consumed in parallel: sloti moves one operator at a time,
            // while i advances by the number of coordinates that operator uses, e.g. 2 for a move
            // and 6 for a full cubic. Operator codes outside 0 to 5 match no case and consume no
            // points.
            for (int i = graphicPath.PointsStart, sloti = graphicPath.OperatorsStart; sloti < graphicPath.OperatorsStart + graphicPath.OperatorsCount; sloti++)
            {
                switch (graphicPath.Operators[sloti])
                {
                    case 0:
                        currentX = (float)graphicPath.Points[i++];
                        currentY = (float)graphicPath.Points[i++];
                        path.MoveTo(currentX, currentY);
                        break;

                    case 1:
                        currentX = (float)graphicPath.Points[i++];
                        currentY = (float)graphicPath.Points[i++];
                        path.LineTo(currentX, currentY);
                        break;

                    case 2:
                        c1x = (float)graphicPath.Points[i++];
                        c1y = (float)graphicPath.Points[i++];
                        c2x = (float)graphicPath.Points[i++];
                        c2y = (float)graphicPath.Points[i++];
                        x = (float)graphicPath.Points[i++];
                        y = (float)graphicPath.Points[i++];
                        path.CubicTo(c1x, c1y, c2x, c2y, x, y);
                        currentX = x;
                        currentY = y;
                        break;

                    // Shorthand cubic whose first control point is the current point, so only 4
                    // numbers are read; every drawing case must update currentX/currentY for this
                    // to work.
                    case 3:
                        c2x = (float)graphicPath.Points[i++];
                        c2y = (float)graphicPath.Points[i++];
                        x = (float)graphicPath.Points[i++];
                        y = (float)graphicPath.Points[i++];
                        path.CubicTo(currentX, currentY, c2x, c2y, x, y);
                        currentX = x;
                        currentY = y;
                        break;

                    // Shorthand cubic whose second control point coincides with its end point; 4
                    // numbers are read.
                    case 4:
                        c1x = (float)graphicPath.Points[i++];
                        c1y = (float)graphicPath.Points[i++];
                        x = (float)graphicPath.Points[i++];
                        y = (float)graphicPath.Points[i++];
                        path.CubicTo(c1x, c1y, x, y, x, y);
                        currentX = x;
                        currentY = y;
                        break;

                    // Close consumes no points and leaves currentX/currentY unchanged.
                    case 5:
                        path.Close();
                        break;
                }
            }

            return path;
        }

        /// <summary>
        /// To convert the specified PdfMatrix to SKMatrix.
        /// </summary>
        /// <param name="value">The PdfMatrix to convert.</param>
        static internal SKMatrix ConnectActivity(PdfMatrix value)
        {
            // PDF's [a b c d e f] puts a, c, e in the first row (ScaleX, SkewX, TransX) and b, d,
            // f in the second. Persp2 must be 1 because the initializer starts from a zeroed
            // struct, and a zero Persp2 would give every mapped point a zero homogeneous weight;
            // Persp0 and Persp1 stay 0 for an affine transform.
            return new SKMatrix()
            {
                Persp2 = 1,
                ScaleX = (float)value.M11,
                SkewX = (float)value.M21,
                SkewY = (float)value.M12,
                ScaleY = (float)value.M22,
                TransX = (float)value.TX,
                TransY = (float)value.TY,
            };
        }

        /// <summary>
        /// Converts double array to Single array
        /// </summary>
        /// <param name="array">Array to convert</param>
        static internal float[] RegisterClient(double[] array)
        {
            float[] result = new float[array.Length];
            for (int i = 0; i < array.Length; i++)
                result[i] = (float)array[i];

            return result;
        }

        /// <summary>
        /// To convert the specified bit image to ARGB 32 image.
        /// </summary>
        /// <param name="bitImage">The bit image to convert.</param>
        /// <param name="color">The color.</param>
        static internal PdfArgbRenderingSurface<Int32> OrderDockingPane(GraphicImage bitImage, byte[] color)
        {
            ImageRenderingSurface image = bitImage.Image as ImageRenderingSurface;
            var imageStream = image.VisualImage.ImageStream as PdfImageStream;

            int width = image.Width;
            int height = image.Height;

            byte[] bits = imageStream.Strips[0];
            // Each source row is padded to a whole byte: width 10 needs 2 bytes per row, and only
            // the top 2 bits of the second byte are used.
            int bitsScanLineByteCount = (width + 7) / 8;

            PdfArgbRenderingSurface<Int32> targetImage = new PdfArgbRenderingSurface<Int32>(width, height);
            int[] bitmap = targetImage.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col += 8)
                {
                    int bitsi = row * bitsScanLineByteCount + col / 8;

                    // The last group in a row may hold fewer than 8 pixels; for width 10 the group
                    // at col 8 processes 2, so padding bits are never written to the target.
                    int bitsRemainingWidth = Math.Min(width - col, 8);
                    for (int subCol = 0; subCol < bitsRemainingWidth; subCol++)
                    {
                        // Bit 7 is the leftmost pixel of the group. A set bit gives alpha
                        // color[3]; a clear bit gives alpha 0 but still carries the RGB from
                        // color[0..2], so clear pixels are fully transparent.
                        int idx = ByteAt(bits, bitsi) >> 7 - subCol & 0x01;
                        bitmap[row * width + col + subCol] = (color[3] * idx << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return targetImage;
        }

        /// <summary>
        /// To convert the specified indexed image to ARGB 32 image.
        /// </summary>
        /// <param name="indexedImage">The indexed image to convert.</param>
        static internal PdfArgbIntRenderingSurface SelectSolution(GraphicImage indexedImage)
        {
            ImageRenderingSurface image = indexedImage.Image as ImageRenderingSurface;
            var imageStream = image.VisualImage.ImageStream as PdfImageStream;

            int width = image.Width;
            int height = image.Height;
            // Palette entries are 4 bytes each, which PaletteColor reads as red, green, blue,
            // alpha.
            byte[] palette = image.VisualImage.Palette;

            PdfArgbIntRenderingSurface targetImage = new PdfArgbIntRenderingSurface(width, height);
            int[] bitmap = targetImage.Bitmap;

            byte[] indices = imageStream.Strips[0];
            int srcScanLineByteCount;
            int bitsTargetWidth;
            int idx = 0;
            int indicesi;
            switch (image.VisualImage.BitsPerComponent)
            {
                // One byte per pixel with no row padding, so the source offset is simply row *
                // width + col.
                case 8:
                    for (int row = 0; row < height; row++)
                        for (int col = 0; col < width; col++)
                        {
                            indicesi = ByteAt(indices, row * width + col);
                            bitmap[row * width + col] = PaletteColor(palette, indicesi);
                        }

                    break;

                case 4:
                    // Rows are padded to whole bytes, e.g. width 5 gives 3 bytes per row. The high
                    // nibble is the left pixel, using shift 4 for subCol 0 and shift 0 for subCol
                    // 1.
                    srcScanLineByteCount = (width + 1) / 2;
                    idx = 0;
                    for (int row = 0; row < height; row++)
                    {
                        for (int col = 0; col < width; col += 2)
                        {
                            indicesi = row * srcScanLineByteCount + col / 2;

                            int bitsRemainingTargetWidth = Math.Min(width - col, 2);
                            for (int subCol = 0; subCol < bitsRemainingTargetWidth; subCol++)
                            {
                                idx = (ByteAt(indices, indicesi) >> 4 * (1 - subCol)) & 0x0F;
                                bitmap[row * width + col + subCol] = PaletteColor(palette, idx);
                            }
                        }
                    }
                    break;

                case 2:
                    // Four pixels per byte, shifted by 6, 4, 2, 0 from left to right; width 5
                    // gives 2 bytes per row.
                    srcScanLineByteCount = (width + 3) / 4;
                    int val = 0;
                    for (int row = 0; row < height; row++)
                        for (int col = 0; col < width; col += 4)
                        {
                            indicesi = row * srcScanLineByteCount + col / 4;

                            int bitsRemainingTargetWidth = Math.Min(width - col, 4);
                            for (int subCol = 0; subCol < bitsRemainingTargetWidth; subCol++)
                            {
                                val = (ByteAt(indices, indicesi) >> 2 * (3 - subCol)) & 0x03;
                                bitmap[row * width + col + subCol] = PaletteColor(palette, val);
                            }
                        }

                    break;

                case 1:
                    // Pixel 0 of each byte is bit 7, so a set bit selects palette entry 1 and a
                    // clear bit selects entry 0.
                    srcScanLineByteCount = (width + 7) / 8;
                    bitsTargetWidth = 8;
                    idx = 0;
                    for (int row = 0; row < height; row++)
                        for (int col = 0; col < width; col += 8)
                        {
                            indicesi = row * srcScanLineByteCount + col / 8;

                            int bitsRemainingTargetWidth = Math.Min(width - col, bitsTargetWidth);
                            for (int subCol = 0; subCol < bitsRemainingTargetWidth; subCol++)
                            {
                                idx = (ByteAt(indices, indicesi) >> 7 - subCol) & 0x01;
                                bitmap[row * width + col + subCol] = PaletteColor(palette, idx);
                            }
                        }

                    break;
            }

            // Any other BitsPerComponent matches no case, so this method writes no pixels to the
            // surface it returns.
            return targetImage;
        }

        /// <summary>
        /// An index outside data, such as past the end of a truncated strip, yields 0, which
        /// selects palette entry 0 or a clear stencil bit.
        /// </summary>
        private static byte ByteAt(byte[] data, int index)
        {
            return index >= 0 && index < data.Length ? data[index] : (byte)0;
        }

        /// <summary>
        /// Packs the entry as 0xAARRGGBB from its R, G, B, A bytes; e.g. entry 1 reads bytes 4 to
        /// 7. A negative index or an entry that does not fit fully in the palette gives 0, i.e.
        /// transparent black.
        /// </summary>
        private static int PaletteColor(byte[] palette, int index)
        {
            int offset = index * 4;
            if (offset < 0 || offset + 3 >= palette.Length)
                return 0;

            return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }
}
