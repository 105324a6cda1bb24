/*
 * Converts rendering-core objects into SkiaSharp forms and builds ARGB pixel surfaces from packed
 * image data. ToSKPath replays the operator list of a GraphicPath into an SKPath, ToSKMatrix maps
 * a PdfMatrix to an affine SKMatrix, and ToFloatArray narrows doubles for Skia calls. The two
 * surface builders unpack the first strip of an image stream row by row and write one packed int
 * per pixel. They read bytes through GetDataByte, so short data yields zeros, and indexed images
 * look up their colors through GetPaletteColor.
 */
namespace Mivoza.Graphics.Win.Skia
{
    using SkiaSharp;
    using MivaFen.Graphics;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Rendering.Core;
    using MivaFen.Core;
    using System;

    //--------------------------------------------------------------
    internal class SkiaConverter
    {
        //----------------------------------------------------------
        //--------------------------------------------------------------
        internal static SKPath ToSKPath(GraphicPath path)
        {
            // Walks the operator slice from OperatorsStart and takes coordinates from Points in
            // the same order, starting at PointsStart. MoveTo and LineTo take 2 numbers, Cubic
            // takes 6, Cubic2 and Cubic3 take 4 each, and Close takes none. The current point is
            // tracked because Cubic2 needs it; operators not listed here are skipped and take no
            // points.
            SKPath skPath = new SKPath();
            float currentX = 0;
            float currentY = 0;
            float x1, y1, x2, y2, x3, y3;
            int pointIndex = path.PointsStart;
            for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
            {
                switch (path.Operators[operatorIndex])
                {
                    case GraphicPath.MoveTo:
                        currentX = (float)path.Points[pointIndex++];
                        currentY = (float)path.Points[pointIndex++];

                        skPath.MoveTo(currentX, currentY);
                        break;
                    case GraphicPath.LineTo:
                        currentX = (float)path.Points[pointIndex++];
                        currentY = (float)path.Points[pointIndex++];

                        skPath.LineTo(currentX, currentY);
                        break;
                    case GraphicPath.Cubic:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];

                        skPath.CubicTo(x1, y1, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // Cubic2 uses the current point as its first control point, so only the second
                    // control point and the end point are stored.
                    case GraphicPath.Cubic2:
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];

                        skPath.CubicTo(currentX, currentY, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // Cubic3 stores the first control point and the end point; the end point also
                    // serves as the second control point.
                    case GraphicPath.Cubic3:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];

                        skPath.CubicTo(x1, y1, x3, y3, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // Close leaves currentX and currentY as they were, so a following Cubic2
                    // starts its curve from the last drawn point.
                    case GraphicPath.Close:
                        skPath.Close();
                        break;
                }
            }
            return skPath;
        }
        internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
        {
            // A new SKMatrix is all zeros, so Persp2 must be set to 1 for an affine transform
            // while Persp0 and Persp1 stay 0. The result maps x' = M11·x + M21·y + TX and y' =
            // M12·x + M22·y + TY.
            SKMatrix skMatrix = new SKMatrix();
            skMatrix.Persp2 = 1;
            skMatrix.ScaleX = (float)matrix.M11;
            skMatrix.SkewX = (float)matrix.M21;
            skMatrix.SkewY = (float)matrix.M12;
            skMatrix.ScaleY = (float)matrix.M22;
            skMatrix.TransX = (float)matrix.TX;
            skMatrix.TransY = (float)matrix.TY;
            return skMatrix;
        }
        /// <summary>
        /// Narrows each value to float, so digits beyond float precision are lost.
        /// </summary>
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
        /// Returns 0 for indexes outside data, so truncated image data produces zero bytes instead
        /// of an exception.
        /// </summary>
        private static int GetDataByte(byte[] data, int index)
        {
            return (index >= 0 && index < data.Length) ? data[index] : 0;
        }
        /// <summary>
        /// Palette entries are four bytes each: bytes 0, 1 and 2 go to bits 16–23, 8–15 and 0–7,
        /// and byte 3 goes to bits 24–31. For example, index 2 reads bytes 8 to 11 and needs a
        /// palette of at least 12 bytes; an index out of range gives 0.
        /// </summary>
        private static int GetPaletteColor(byte[] palette, int colorIndex)
        {
            int start = colorIndex * 4;
            if (start < 0 || start + 3 >= palette.Length)
                return 0;
            return (palette[start + 3] << 24) | (palette[start] << 16) | (palette[start + 1] << 8) | palette[start + 2];
        }
        /// <summary>
        /// Builds a surface from a mask in the first strip with one bit per pixel; color holds
        /// three color bytes, then an alpha byte. A set bit gets alpha color[3], and a clear bit
        /// keeps the same RGB with alpha 0.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageSurface.Width;
            int height = imageSurface.Height;

            int x;
            byte[] data = imageStream.Strips[0];
            // Rows are padded to whole bytes: width 10 gives (10 + 7) / 8 = 2 bytes per row, and
            // the last 6 bits go unused.
            int stride = (width + 7) / 8;
            int offset;
            int count;
            int bit;
            int y;
            int i;
            PdfArgbRenderingSurface<int> surface = new PdfArgbRenderingSurface<int>(width, height);

            int[] pixels = surface.Bitmap;

            for (y = 0; y < height; y++)
            {
                // Each pass handles one source byte; count trims the last byte of a row to the
                // pixels that remain.
                for (x = 0; x < width; x += 8)
                {
                    offset = y * stride + x / 8;
                    count = Math.Min(width - x, 8);
                    for (i = 0; i < count; i++)
                    {
                        // Pixels are stored most significant bit first, so i = 0 reads bit 7.
                        bit = (GetDataByte(data, offset) >> (7 - i)) & 1;
                        pixels[(y * width) + x + i] = (color[3] * bit) << 24 | color[0] << 16 | color[1] << 8 | color[2];
                    }
                }
            }
            return surface;
        }
        /// <summary>
        /// Expands palette indexes of 1, 2, 4 or 8 bits per pixel from the first strip into packed
        /// colors. For any other bit depth, the switch writes no pixels and the surface is returned
        /// as it was constructed.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
        {
            ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageSurface.Width;
            int height = imageSurface.Height;

            int i;
            int x;
            byte[] palette = imageSurface.VisualImage.Palette;

            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(width, height);
            int[] pixels = surface.Bitmap;
            byte[] data = imageStream.Strips[0];
            int stride;
            int y;
            int colorIndex4;
            int offset;
            int count;
            int colorIndex2;
            int colorIndex1;

            switch (imageSurface.VisualImage.BitsPerComponent)
            {
                case 8:
                    {
                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x++)
                            {
                                // Eight-bit rows have no padding, so the index for pixel (x, y) is
                                // the byte at y * width + x.
                                offset = GetDataByte(data, y * width + x);
                                pixels[(y * width) + x] = GetPaletteColor(palette, offset);
                            }
                        }
                        break;
                    }
                case 4:
                    {
                        // Width 5 gives (5 + 1) / 2 = 3 bytes per row, and the last byte holds one
                        // pixel in its high nibble.
                        stride = (width + 1) / 2; // 4 is number of bits per pixel
                        colorIndex4 = 0;
                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 2)
                            {
                                offset = (y * stride) + (x / 2);
                                count = Math.Min(width - x, 2);
                                for (i = 0; i < count; i++)
                                {
                                    // The high nibble comes first: i = 0 shifts by 4 and i = 1 by
                                    // 0.
                                    colorIndex4 = (GetDataByte(data, offset) >> (4 * (1 - i))) & 0x0F;
                                    pixels[(y * width) + x + i] = GetPaletteColor(palette, colorIndex4);
                                }
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        // Four pixels fit in each byte, so width 5 gives (5 + 3) / 4 = 2 bytes per
                        // row.
                        stride = (width + 3) / 4; // 2 is number of bits per pixel
                        colorIndex2 = 0;
                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 4)
                            {
                                offset = (y * stride) + (x / 4);
                                count = Math.Min(width - x, 4);
                                for (i = 0; i < count; i++)
                                {
                                    // Shifts of 6, 4, 2 and 0 take the pixels from the high bits
                                    // down.
                                    colorIndex2 = (GetDataByte(data, offset) >> (2 * (3 - i))) & 0x03;
                                    pixels[(y * width) + x + i] = GetPaletteColor(palette, colorIndex2);
                                }
                            }
                        }
                        break;
                    }
                case 1:
                    {
                        // One-bit indexes use the same padded, most-significant-bit-first layout
                        // as the stencil mask and pick palette entry 0 or 1.
                        stride = (width + 7) / 8;
                        count = 8;
                        colorIndex1 = 0;
                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 8)
                            {
                                offset = (y * stride) + (x / 8);
                                count = Math.Min(width - x, 8);
                                for (i = 0; i < count; i++)
                                {
                                    colorIndex1 = (GetDataByte(data, offset) >> (7 - i)) & 1;
                                    pixels[(y * width) + x + i] = GetPaletteColor(palette, colorIndex1);
                                }
                            }
                        }
                        break;
                    }
            }

            return surface;
        }
    } //SkiaConverter
}
