/*
 * Static helpers that carry the renderer's path, matrix and image data over to SkiaSharp types,
 * with no shared state between calls. Paths are walked item by item into an SKPath, tracking the
 * current point that the shortened curve forms need. A separate test checks whether a path is
 * exactly one axis-aligned rectangle. Bilevel masks and palette-indexed images in the first strip
 * of their image stream are expanded into 32-bit ARGB surfaces, with rows padded to whole bytes
 * and the first pixel in the highest bits.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using SkiaSharp;

namespace Mivoza.Graphics.Win.Skia
{
    internal class MenuItemLayout
    {
        public MenuItemLayout() { }
        /// <summary>
        /// Item commands that match no case are skipped, and ClosePath does not change lastX or
        /// lastY.
        /// </summary>
        internal static SKPath Deploy(GraphicPath path) 
        {
            var skPath = new SKPath();
            
            var lastX = 0.0;
            var lastY = 0.0;

            for (var item = path.Start; item != null; item = item.Next)
            {
                switch (item.ItemCommand)
                {
                case GraphicPathItem.MoveTo:
                    lastX = item.Points[0];
                    lastY = item.Points[1];

                    skPath.MoveTo((float)lastX, (float)lastY);

                    break;

                case GraphicPathItem.LineTo:
                    lastX = item.Points[0];
                    lastY = item.Points[1];

                    skPath.LineTo((float)lastX, (float)lastY);

                    break;

                // Points holds the first control point, the second control point and the end
                // point, six values in all.
                case GraphicPathItem.BezierCurveTo:
                    lastX = item.Points[4];
                    lastY = item.Points[5];

                    skPath.CubicTo(
                        (float)item.Points[0],
                        (float)item.Points[1],
                        (float)item.Points[2],
                        (float)item.Points[3],
                        (float)item.Points[4],
                        (float)item.Points[5]);

                    break;

                // In this form the first control point is the current point, and Points holds only
                // the second control point and the end point.
                case GraphicPathItem.BezierCurveToV:
                    skPath.CubicTo(
                        (float)lastX,
                        (float)lastY,
                        (float)item.Points[0],
                        (float)item.Points[1],
                        (float)item.Points[2],
                        (float)item.Points[3]);


                    // The current point is updated only after CubicTo, because the call above
                    // still needs the previous one.
                    lastX = (float)item.Points[2];
                    lastY = (float)item.Points[3];

                    break;

                // In this form the second control point and the end point are the same, so lastX
                // and lastY are set first and passed as the end point.
                case GraphicPathItem.BezierCurveToY:
                    lastX = item.Points[2];
                    lastY = item.Points[3];

                    skPath.CubicTo(
                        (float)item.Points[0],
                        (float)item.Points[1],
                        (float)item.Points[2],
                        (float)item.Points[3],
                        (float)lastX, 
                        (float)lastY);

                    break;

                case GraphicPathItem.ClosePath:
                    skPath.Close();

                    break;
                }
            }

            return skPath;
        }
        /// <summary>
        /// Maps x' = M11 * x + M21 * y + TX and y' = M12 * x + M22 * y + TY, so M21 goes to SkewX;
        /// for example M11 = 2, M21 = 0 and TX = 5 send x = 1 to 7. Persp2 must be 1, because the
        /// initializer leaves Persp0 and Persp1 at zero and a zero Persp2 would make the matrix
        /// degenerate.
        /// </summary>
        internal static SKMatrix ProcessConfig(PdfMatrix matrix)
        {          
            SKMatrix skMatrix = new SKMatrix
            {
                Persp2 = 1.0f,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY
            };
          
            return skMatrix;

        }
        /// <summary>
        /// True only for a MoveTo, exactly three LineTo items each moving along one axis, then a
        /// final ClosePath whose closing edge is also axis-aligned. For example (0,0), (10,0),
        /// (10,5), (0,5), close gives true; a diagonal or zero-length edge gives false.
        /// </summary>
        internal static bool RegisterRegistry(GraphicPath path)
        {
            var item = path.Start;

            if (item.ItemCommand != GraphicPathItem.MoveTo)
            {
                return false;
            }

            var currentX = item.Points[0];
            var currentY = item.Points[1];

            var startX = currentX;
            var startY = currentY;

            double nextX = 0.0;
            double nextY = 0.0;

            int edgeCount = 0;

            item = item.Next;

            while (item != null)
            {
                if (item.ItemCommand != GraphicPathItem.LineTo)
                {
                    return false;
                }

                nextX = item.Points[0];
                nextY = item.Points[1];

                if ((currentX == nextX && currentY != nextY) || 
                    (currentX != nextX && currentY == nextY))
                {
                    currentX = nextX;
                    currentY = nextY;

                    edgeCount++;
                }
                else
                {
                    return false;
                }

                item = item.Next;

                // Stops after three edges, so the fourth item must be ClosePath; a fourth LineTo
                // reaches the final return false.
                if (edgeCount == 3)
                {
                    break;
                }
            }

            if (edgeCount != 3)
            {
                return false;
            }

            if (item == null)
            {
                return false;
            }

            if (item.ItemCommand == GraphicPathItem.ClosePath)
            {
                // nextX and nextY still hold the end point of the third edge, so this tests the
                // implied closing edge back to the start point.
                if ((startX == nextX && startY != nextY) || 
                    (startX != nextX && startY == nextY))
                {
                    return item.Next == null;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }
        internal static float[] RegisterContext(double[] values)
        {
            var result = new float[values.Length];

            for (var i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }

            return result;
        }
        /// <summary>
        /// Reads the strip as 1 bit per pixel; set bits get alpha color[3], clear bits get alpha 0,
        /// and every pixel takes red, green and blue from color[0], color[1] and color[2]. With
        /// width 10, each row takes 2 bytes, and pixel 9 is bit 6 of the second byte.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> DisableMenuItem(GraphicImage image, byte[] color)
        {
            var surface = image.Image as ImageRenderingSurface;

            var imageStream = surface.VisualImage.ImageStream as PdfImageStream;

            var width = surface.Width;
            var height = surface.Height;

            int bit, x, value, index, count, y;

            var result = new PdfArgbRenderingSurface<int>(width, height);
            var pixels = result.Bitmap;

            var data = imageStream.Strips[0];

            var bytesPerRow = (width + 7) / 8;

            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x += 8)
                {
                    index = y * bytesPerRow + x / 8;

                    count = Math.Min(width - x, 8);

                    for (bit = 0; bit < count; bit++)
                    {
                        // Short data leaves the remaining pixels of that group unwritten instead
                        // of failing.
                        if (index >= data.Length)
                        {
                            break;
                        }

                        // Operator precedence makes this (data[index] >> (7 - bit)) & 1, so bit 0
                        // is the most significant bit.
                        value = data[index] >> 7 - bit & 1; 

                        pixels[y * width + x + bit] =
                            (color[3] * value << 24) |
                            (color[0] << 16) |
                            (color[1] << 8) |
                            color[2];
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// The palette holds 4 bytes per entry, ordered red, green, blue, alpha; pixels whose index
        /// falls past the palette are skipped. Bit depths other than 1, 2, 4 and 8 leave the whole
        /// surface unwritten.
        /// </summary>
        internal static PdfArgbIntRenderingSurface ClearBuilder(GraphicImage image)
        {
            var surface = image.Image as ImageRenderingSurface;

            var imageStream = surface.VisualImage.ImageStream as PdfImageStream;

            var width = surface.Width;
            var height = surface.Height;

            int bytesPerRow, index, i, count, x, pixelCount, y, paletteIndex;

            var palette = surface.VisualImage.Palette;

            var result = new PdfArgbIntRenderingSurface(width, height);
            var pixels = ((PdfIntRenderingSurface)result).Bitmap;

            var data = imageStream.Strips[0];

            switch (surface.VisualImage.BitsPerComponent)
            {
            case 1:

                // pixelCount is the number of bytes per row here, for example 2 for width 10.
                pixelCount = (width + 7) / 8;
                count = 8;

                paletteIndex = 0;

                for (y = 0; y < height; y++)
                {
                    for (x = 0; x < width; x += 8)
                    {
                        index = y * pixelCount + x / 8;

                        count = Math.Min(width - x, 8);

                        for (i = 0; i < count; i++)
                        {
                            if (index >= data.Length)
                            {
                                break;
                            }

                            paletteIndex = data[index] >> 7 - i & 1;

                            if (4 * paletteIndex + 3 >= palette.Length)
                            {
                                continue;
                            }

                            pixels[y * width + x + i] =
                                (palette[4 * paletteIndex + 3] << 24) |
                                (palette[4 * paletteIndex] << 16) |
                                (palette[4 * paletteIndex + 1] << 8) |
                                palette[4 * paletteIndex + 2];
                        }
                    }
                }

                break;

            case 2:

                // Four pixels per byte, for example 3 bytes for width 10; pixel i of a byte sits
                // at shift 2 * (3 - i), so the first pixel is in the top two bits.
                bytesPerRow = (width + 3) / 4;

                paletteIndex = 0;

                for (y = 0; y < height; y++)
                {
                    for (x = 0; x < width; x += 4)
                    {
                        index = y * bytesPerRow + x / 4;

                        count = Math.Min(width - x, 4);

                        for (i = 0; i < count; i++)
                        {
                            if (index >= data.Length)
                            {
                                break;
                            }

                            paletteIndex = data[index] >> 2 * (3 - i) & 3;

                            if (4 * paletteIndex + 3 >= palette.Length)
                            {
                                continue;
                            }

                            pixels[y * width + x + i] = 
                                (palette[4 * paletteIndex + 3] << 24) | 
                                (palette[4 * paletteIndex] << 16) | 
                                (palette[4 * paletteIndex + 1] << 8) | 
                                palette[4 * paletteIndex + 2];
                        }
                    }
                }

                break;

            case 4:

                // Two pixels per byte, for example 3 bytes for width 5; the first pixel is in the
                // high nibble.
                bytesPerRow = (width + 1) / 2;

                paletteIndex = 0;

                for (y = 0; y < height; y++)
                {
                    for (x = 0; x < width; x += 2)
                    {
                        index = y * bytesPerRow + x / 2;

                        count = Math.Min(width - x, 2);

                        for (i = 0; i < count; i++)
                        {
                            if (index >= data.Length)
                            {
                                break;
                            }

                            paletteIndex = data[index] >> 4 * (1 - i) & 15;

                            if (4 * paletteIndex + 3 >= palette.Length)
                            {
                                continue;
                            }

                            pixels[y * width + x + i] = 
                                (palette[4 * paletteIndex + 3] << 24) | 
                                (palette[4 * paletteIndex] << 16) | 
                                (palette[4 * paletteIndex + 1] << 8) | 
                                palette[4 * paletteIndex + 2];
                        }
                    }
                }

                break;

            case 8:

                // Rows at 8 bits have no padding, so the byte index is simply y * width + x.
                for (y = 0; y < height; y++)
                {
                    for (x = 0; x < width; x++)
                    {
                        if (y * width + x >= data.Length)
                        {
                            break;
                        }

                        paletteIndex = data[y * width + x];

                        if (4 * paletteIndex + 3 >= palette.Length)
                        {
                            continue;
                        }

                        pixels[y * width + x] =
                            (palette[4 * paletteIndex + 3] << 24) |
                            (palette[4 * paletteIndex] << 16) |
                            (palette[4 * paletteIndex + 1] << 8) |
                            palette[4 * paletteIndex + 2];
                    }
                }

                break;

            }

            return result;
        }
    }
}
