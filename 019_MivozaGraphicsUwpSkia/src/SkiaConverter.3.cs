/*
 * Converts the library's path, matrix and image data into SkiaSharp paths and matrices and into
 * 32-bit ARGB bitmaps. All methods are static and share no state. The path conversion walks the
 * item list and keeps track of the current point, because one curve form uses that point as a
 * control point. The image helpers unpack rows of 1-, 2-, 4- or 8-bit samples from the image's
 * first strip. Each pixel is written as alpha in the top byte, then red, green and blue. Stencil
 * masks take their colour from the caller, and indexed images take theirs from the palette.
 */
using System;
using SkiaSharp;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class SkiaConverter
    {
        internal static SKPath ToSkiaPath(GraphicPath graphicPath)
        {
            SKPath path = new SKPath();
            // Tracks the current point. Move, Line and all three curve forms update it, and
            // Curve23 reads it as its first control point.
            float x = 0f;
            float y = 0f;
            for (GraphicPathItem item = graphicPath.Start; item != null; item = item.Next)
            {
                switch (item.ItemCommand)
                {
                    case GraphicPathItem.Commands.Move:
                        x = (float)item.Points[0];
                        y = (float)item.Points[1];
                        path.MoveTo(x, y);
                        break;
                    case GraphicPathItem.Commands.Line:
                        x = (float)item.Points[0];
                        y = (float)item.Points[1];
                        path.LineTo(x, y);
                        break;
                    // All six values are given: two control points followed by the end point.
                    case GraphicPathItem.Commands.Curve123:
                        x = (float)item.Points[4];
                        y = (float)item.Points[5];
                        path.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
                        break;
                    // The first control point is the current point, so x and y are used before
                    // they are updated to the new end point.
                    case GraphicPathItem.Commands.Curve23:
                        path.CubicTo(x, y, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);
                        x = (float)item.Points[2];
                        y = (float)item.Points[3];
                        break;
                    // The second control point coincides with the end point, so Points[2] and
                    // Points[3] are passed twice.
                    case GraphicPathItem.Commands.Curve13:
                        x = (float)item.Points[2];
                        y = (float)item.Points[3];
                        path.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], x, y);
                        break;
                    case GraphicPathItem.Commands.Close:
                        path.Close();
                        break;
                }
            }
            return path;
        }

        /// <summary>
        /// Maps the affine PDF matrix onto Skia's 3x3 layout. Persp0 and Persp1 stay 0 and Persp2
        /// is 1, so no perspective is applied; for example, TX = 10 and TY = 20 become TransX = 10
        /// and TransY = 20.
        /// </summary>
        internal static SKMatrix ToSkiaMatrix(PdfMatrix matrix)
        {
            return new SKMatrix
            {
                Persp2 = 1.0f,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY
            };
        }

        /// <summary>
        /// Accepts only this shape: a Move, three Lines that each change exactly one coordinate, a
        /// Close whose implied edge back to the start also changes exactly one coordinate, and
        /// nothing after it. For example, Move(0,0) Line(10,0) Line(10,5) Line(0,5) Close returns
        /// true.
        /// </summary>
        internal static bool IsAxisAlignedRectangle(GraphicPath graphicPath)
        {
            GraphicPathItem item = graphicPath.Start;
            if (item.ItemCommand != GraphicPathItem.Commands.Move)
                return false;
            double x = item.Points[0];
            double y = item.Points[1];
            double startX = x;
            double startY = y;
            double nextX = 0.0;
            double nextY = 0.0;
            int edgeCount = 0;
            item = item.Next;
            while (item != null)
            {
                if (item.ItemCommand != GraphicPathItem.Commands.Line)
                    return false;
                nextX = item.Points[0];
                nextY = item.Points[1];
                // A diagonal step or a zero-length step fails this test and rejects the path.
                if ((x == nextX && y != nextY) || (x != nextX && y == nextY))
                {
                    x = nextX;
                    y = nextY;
                    edgeCount++;
                }
                else
                    return false;
                item = item.Next;
                // The loop stops after the third edge, so an explicit fourth Line back to the
                // start is seen as the next item and, not being a Close, causes a false result.
                if (edgeCount == 3)
                    break;
            }
            if (edgeCount != 3)
                return false; 
            if (item == null)
                return false;
            if (item.ItemCommand == GraphicPathItem.Commands.Close)
            {
                if ((x == startX && y != startY) || (x != startX && y == startY))
                    return (item.Next == null);
                else
                    return false;
            }
            return false;
        }

        internal static float[] ToFloatArray(double[] values)
        {
            float[] result = new float[values.Length];
            for (int index = 0; index < values.Length; index++)
                result[index] = (float)values[index];
            return result;
        }

        /// <summary>
        /// Expands a 1-bit mask with rows padded to whole bytes. Every pixel gets the RGB from
        /// color[0..2]. Alpha is color[3] for a set bit and 0 for a clear bit.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;

            int width = surface.Width;
            int height = surface.Height;

            int pixel;
            int x;
            int y;
            int offset;
            int count;
            int bit;

            byte[] data = imageStream.Strips[0];
            // For example, a width of 10 needs 2 bytes per row, with the last 6 bits of each row
            // unused.
            int stride = (width + 7) >> 3;

            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);
            int[] bitmap = result.Bitmap;

            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x += 8)
                {
                    offset = y * stride + (x >> 3);
                    // If the strip is shorter than the image, the rest of that row is skipped and
                    // its pixels keep whatever the new surface holds.
                    if (offset >= data.Length)
                        break;
                    for (count = Math.Min(width - x, 8), pixel = 0; pixel < count; pixel++)
                    {
                        // Pixel 0 of each byte is its most significant bit.
                        bit = (data[offset] >> (7 - pixel)) & 0x01;
                        // For example, color {255, 0, 0, 128} gives 0x80FF0000 for a set bit and
                        // 0x00FF0000 for a clear bit.
                        bitmap[y * width + x + pixel] = ((color[3] * bit) << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Looks up each packed palette index through PaletteColor. A bit depth other than 1, 2, 4
        /// or 8 matches no case and leaves the bitmap as created.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;

            int width = surface.Width;
            int height = surface.Height;

            int pixel;
            int x;
            int y;
            int offset;
            int stride;
            int count;

            byte[] palette = surface.VisualImage.Palette;

            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
            int[] bitmap = result.Bitmap;

            byte[] data = imageStream.Strips[0];
            int index4;
            int index2;
            int index1;

            switch (surface.VisualImage.BitsPerComponent)
            {
                case 1:
                    stride = (width + 7) >> 3;
                    count = 8;
                    index1 = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 8)
                        {
                            offset = y * stride + (x >> 3);
                            if (offset >= data.Length)
                                break;
                            for (count = Math.Min(width - x, 8), pixel = 0; pixel < count; pixel++)
                            {
                                index1 = (data[offset] >> (7 - pixel)) & 0x01;
                                bitmap[y * width + x + pixel] = PaletteColor(palette, index1);
                            }
                        }
                    }
                    break;
                case 2:
                    // Four 2-bit indices per byte, with rows padded to whole bytes. For example, a
                    // width of 5 gives a stride of 2.
                    stride = (width + 3) / 4;
                    index2 = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 4)
                        {
                            offset = y * stride + (x >> 2);
                            if (offset >= data.Length)
                                break;
                            for (count = Math.Min(width - x, 4), pixel = 0; pixel < count; pixel++)
                            {
                                // Pixel 0 sits in bits 7-6 and pixel 3 in bits 1-0, so the shift
                                // is (3 - pixel) * 2.
                                index2 = (data[offset] >> ((3 - pixel) << 1)) & 0x03;
                                bitmap[y * width + x + pixel] = PaletteColor(palette, index2);
                            }
                        }
                    }
                    break;
                case 4:
                    stride = (width + 1) >> 1;
                    index4 = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 2)
                        {
                            offset = y * stride + (x >> 1);
                            if (offset >= data.Length)
                                break;
                            for (count = Math.Min(width - x, 2), pixel = 0; pixel < count; pixel++)
                            {
                                // The first pixel of each byte is the high nibble and the second
                                // is the low nibble.
                                index4 = (data[offset] >> ((1 - pixel) << 2)) & 0x0F;
                                bitmap[y * width + x + pixel] = PaletteColor(palette, index4);
                            }
                        }
                    }
                    break;
                case 8:
                    // Eight-bit rows are unpadded, so each index sits at y * width + x. The break
                    // below leaves only the current row.
                    for (y = 0; y < height; y++)
                        for (x = 0; x < width; x++)
                        {
                            if (y * width + x >= data.Length)
                                break;
                            offset = data[y * width + x];
                            bitmap[y * width + x] = PaletteColor(palette, offset);
                        }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Palette entries are 4 bytes each, ordered red, green, blue, alpha; for example, index 2
        /// reads bytes 8 to 11. A null palette or an index past its end yields 0, which is
        /// transparent black.
        /// </summary>
        private static int PaletteColor(byte[] palette, int index)
        {
            int entry = index << 2;
            if (palette == null || entry + 3 >= palette.Length)
                return 0;
            return (palette[entry + 3] << 24) + (palette[entry] << 16) + (palette[entry + 1] << 8) + palette[entry + 2];
        }
    }
}
