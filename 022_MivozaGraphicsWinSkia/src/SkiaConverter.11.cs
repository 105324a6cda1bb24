/*
 * Converts renderer-neutral graphics data into SkiaSharp objects and pixel buffers: path item
 * chains into SKPath, PdfMatrix into SKMatrix, double arrays into float arrays, and 1-bit masks or
 * palette images into packed ARGB int surfaces. IsRectangle inspects a path chain to tell whether
 * it forms a closed four-sided shape whose edges each run along one axis. Every method is static
 * and works only on its arguments, so calls share no state and need no order. Pixel words put
 * alpha in bits 24–31 and the three color bytes at bits 16, 8 and 0.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Skia
{
    internal class SkiaConverter
    {
        /// <summary>
        /// Walks the linked item chain from Start and keeps the current point in x and y, because
        /// one cubic form takes its first control point from it. Commands not listed fall through
        /// to default and are skipped.
        /// </summary>
        internal static SkiaSharp.SKPath ToSKPath(GraphicPath path)
        {
            SkiaSharp.SKPath skPath = new SkiaSharp.SKPath();

            float x = 0;
            float y = 0;
            GraphicPathItem segment = path.Start;
            while (segment != null)
            {
                switch (segment.ItemCommand)
                {
                    case GraphicPathItem.PathCommand.MoveMethod:
                        {
                            x = (float)segment.Points[0];
                            y = (float)segment.Points[1];
                            skPath.MoveTo(x, y);
                            break;
                        }
                    case GraphicPathItem.PathCommand.LineMethod:
                        {
                            x = (float)segment.Points[0];
                            y = (float)segment.Points[1];
                            skPath.LineTo(x, y);
                            break;
                        }
                    case GraphicPathItem.PathCommand.BeginReset:
                        {
                            // Full cubic: Points hold two control points and the end point, and
                            // the end point becomes the new current point.
                            x = (float)segment.Points[4];
                            y = (float)segment.Points[5];
                            skPath.CubicTo((float)segment.Points[0], (float)segment.Points[1], (float)segment.Points[2], (float)segment.Points[3], x, y);
                            break;
                        }
                    case GraphicPathItem.PathCommand.InitEnd:
                        {
                            // The first control point is the current point, so the cubic is added
                            // before x and y move to the end point. Swapping these steps would
                            // build the curve from the new point instead.
                            skPath.CubicTo(x, y, (float)segment.Points[0], (float)segment.Points[1], (float)segment.Points[2], (float)segment.Points[3]);
                            x = (float)segment.Points[2];
                            y = (float)segment.Points[3];
                            break;
                        }
                    case GraphicPathItem.PathCommand.EndInit:
                        {
                            // Points hold one control point and an end point. The end point is
                            // reused as the second control point, so x and y are updated before
                            // the call.
                            x = (float)segment.Points[2];
                            y = (float)segment.Points[3];
                            skPath.CubicTo((float)segment.Points[0], (float)segment.Points[1], (float)segment.Points[2], (float)segment.Points[3], x, y);
                            break;
                        }
                    case GraphicPathItem.PathCommand.ShowInfo:
                        {
                            // Closes the current contour and leaves x and y unchanged.
                            skPath.Close();
                            break;
                        }
                    default:
                        break;
                }

                segment = segment.Next;
            }

            return skPath;
        }

        internal static SkiaSharp.SKMatrix ToSKMatrix(PdfMatrix matrix)
        {
            // SkiaSharp maps x' = ScaleX·x + SkewX·y + TransX and y' = SkewY·x + ScaleY·y +
            // TransY, so M21 feeds SkewX and M12 feeds SkewY. Persp2 must be 1 because the struct
            // starts zeroed, and the homogeneous divisor would otherwise be zero.
            SkiaSharp.SKMatrix skMatrix = new SkiaSharp.SKMatrix
            {
                Persp2 = 1,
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
        /// Accepts a move, then exactly three lines that each change exactly one of x or y, then a
        /// close whose implied edge back to the start also changes one coordinate, and nothing
        /// after that. Example: move (0,0), lines (10,0), (10,5), (0,5), then close gives true. The
        /// same shape with a fourth line to (0,0) in place of the close gives false.
        /// </summary>
        internal static bool IsRectangle(GraphicPath path)
        {
            GraphicPathItem segment = path.Start;
            if (segment.ItemCommand != GraphicPathItem.PathCommand.MoveMethod)
            {
                return false;
            }

            double x = segment.Points[0];
            double y = segment.Points[1];

            double x0 = x;
            double y0 = y;

            double x1 = 0;
            double y1 = 0;

            int count = 0;
            segment = segment.Next;
            while (segment != null)
            {
                if (segment.ItemCommand != GraphicPathItem.PathCommand.LineMethod)
                {
                    return false;
                }

                x1 = segment.Points[0];
                y1 = segment.Points[1];

                // A diagonal step, or a zero-length step where both coordinates stay equal, fails
                // this test.
                if ((x == x1 && y != y1) || (x != x1 && y == y1))
                {
                    x = x1;
                    y = y1;
                    ++count;
                }
                else
                {
                    return false;
                }

                segment = segment.Next;

                // Stops after the third line so the item after it can be checked as the close.
                if (count == 3)
                {
                    break;
                }
            }

            if (count != 3)
            {
                return false;
            }

            if (segment == null)
            {
                return false;
            }

            if (segment.ItemCommand == GraphicPathItem.PathCommand.ShowInfo)
            {
                // The closing edge runs from the last vertex back to the move point and must also
                // change just one coordinate.
                if ((x == x0 && y != y0) || (x != x0 && y == y0))
                {
                    return segment.Next == null;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        internal static float[] ToFloatArray(double[] values)
        {
            // Casts each element to float in turn; an empty input gives an empty array.
            float[] myFloatArray = new float[values.Length];
            for (int index = 0; index < values.Length; index++)
            {
                myFloatArray[index] = (float)values[index];
            }
            return myFloatArray;
        }

        /// <summary>
        /// Builds an ARGB surface from the 1-bit image in the first strip. A set bit gives
        /// color[0..2] with alpha color[3], and a clear bit gives the same color bytes with alpha
        /// 0.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateMaskSurface(GraphicImage graphicImage, byte[] color)
        {
            PdfArgbRenderingSurface<int> pdfArgbRenderingSurface = null;

            ImageRenderingSurface imageSurface = graphicImage.Image as ImageRenderingSurface;
            PdfImageStream image = imageSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            byte[] transparency = image.Strips[0];
            // Rows are padded to whole bytes. Width 10 gives a stride of 2, and the last 6 bits of
            // each row's second byte are unused.
            int scanlineStride = (width + 7) / 8;

            pdfArgbRenderingSurface = new PdfArgbRenderingSurface<int>(width, height);
            int[] pixels = pdfArgbRenderingSurface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x += 8)
                {
                    // When a row's byte lies beyond the data, the rest of that row is left
                    // unwritten and the loop moves to the next row.
                    int byteIndex = y * scanlineStride + x / 8;
                    if (byteIndex >= transparency.Length)
                    {
                        break;
                    }

                    // The last group of a row covers only width - x pixels, for example 2 when
                    // width is 10 and x is 8.
                    for (int i = 0, pixelCount = Math.Min(width - x, 8); i < pixelCount; ++i)
                    {
                        // Bit 7 is the leftmost pixel. Example: byte 0xA0 (10100000) makes pixels
                        // 0 and 2 of its group opaque and the other six transparent.
                        int alpha = (transparency[byteIndex] >> (7 - i)) & 1;

                        // The fields do not overlap, so + acts as bitwise OR. A color[3] of 128 or
                        // more sets the int's sign bit, which still leaves the top byte as the
                        // alpha bit pattern.
                        pixels[y * width + x + i] = (color[3] * alpha << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }
            return pdfArgbRenderingSurface;
        }
        /// <summary>
        /// Expands a palette image of 1, 2, 4 or 8 bits per index into ARGB pixels. Each palette
        /// entry is four bytes: byte 3 goes to bits 24–31 and bytes 0, 1 and 2 go to bits 16, 8 and
        /// 0. Any other bit depth returns the surface with no pixels written.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedSurface(GraphicImage graphicImage)
        {
            var imageSurface = graphicImage.Image as ImageRenderingSurface;
            var image = imageSurface.VisualImage.ImageStream as PdfImageStream;

            var width = imageSurface.Width;
            var height = imageSurface.Height;

            var palette = imageSurface.VisualImage.Palette;
            var surface = new PdfArgbIntRenderingSurface(width, height);
            var pixels = surface.Bitmap;
            var imageData = image.Strips[0];

            switch (imageSurface.VisualImage.BitsPerComponent)
            {
                case 1:
                    {
                        var scanlineStride = (width + 7) / 8;
                        const int colorsPerByte = 8;
                        var readByte = 0;

                        for (var y = 0; y < height; y++)
                        {
                            for (var x = 0; x < width; x += colorsPerByte)
                            {
                                readByte = y * scanlineStride + x / colorsPerByte;
                                if (readByte >= imageData.Length)
                                {
                                    break;
                                }

                                var pixelCount = Math.Min(width - x, colorsPerByte);

                                for (var i = 0; i < pixelCount; ++i)
                                {
                                    // Shift binds tighter than &, so this reads (byte >> (7 - i))
                                    // & 1, with the leftmost pixel in the high bit.
                                    var paletteIndex = imageData[readByte] >> 7 - i & 0x1;
                                    // An index past the end of the palette skips the pixel and
                                    // leaves its surface value as it was.
                                    if (4 * paletteIndex + 3 >= palette.Length)
                                    {
                                        continue;
                                    }
                                    pixels[y * width + x + i] =
                                        (palette[4 * paletteIndex + 3] << 24) |
                                        (palette[4 * paletteIndex] << 16) |
                                        (palette[4 * paletteIndex + 1] << 8) |
                                        (palette[4 * paletteIndex + 2]);
                                }
                            }
                        }
                    }
                    break;

                case 2:
                    {
                        // Four indices per byte with padded rows, so width 5 gives a stride of 2.
                        var scanlineStride = (width + 3) / 4;
                        const int colorsPerByte = 4;
                        var readByte = 0;
                        var paletteIndex = 0;

                        for (var y = 0; y < height; y++)
                        {
                            for (var x = 0; x < width; x += colorsPerByte)
                            {
                                readByte = y * scanlineStride + x / colorsPerByte;
                                if (readByte >= imageData.Length)
                                {
                                    break;
                                }

                                var pixelCount = Math.Min(width - x, colorsPerByte);

                                for (var i = 0; i < pixelCount; ++i)
                                {
                                    // When i is 0 the shift is 6, which takes bits 7–6. Example:
                                    // 0xB4 (10 11 01 00) yields indices 2, 3, 1, 0.
                                    paletteIndex = imageData[readByte] >> 2 * (3 - i) & 0x3;
                                    if (4 * paletteIndex + 3 >= palette.Length)
                                    {
                                        continue;
                                    }
                                    pixels[y * width + x + i] =
                                        (palette[4 * paletteIndex + 3] << 24) |
                                        (palette[4 * paletteIndex] << 16) |
                                        (palette[4 * paletteIndex + 1] << 8) |
                                        (palette[4 * paletteIndex + 2]);
                                }
                            }
                        }
                    }
                    break;

                case 4:
                    {
                        // Two indices per byte, so width 5 gives a stride of 3, with the low
                        // nibble of each row's last byte unused.
                        var scanlineStride = (width + 1) / 2;
                        const int colorsPerByte = 2;
                        var readByte = 0;
                        var paletteIndex = 0;

                        for (var y = 0; y < height; y++)
                        {
                            for (var x = 0; x < width; x += colorsPerByte)
                            {
                                readByte = y * scanlineStride + x / colorsPerByte;
                                if (readByte >= imageData.Length)
                                {
                                    break;
                                }

                                var pixelCount = Math.Min(width - x, colorsPerByte);

                                for (var i = 0; i < pixelCount; ++i)
                                {
                                    // When i is 0 the high nibble is taken, so 0xB4 gives index 11
                                    // and then index 4.
                                    paletteIndex = imageData[readByte] >> 4 * (1 - i) & 0xf;
                                    if (4 * paletteIndex + 3 >= palette.Length)
                                    {
                                        continue;
                                    }
                                    pixels[y * width + x + i] =
                                        (palette[4 * paletteIndex + 3] << 24) |
                                        (palette[4 * paletteIndex] << 16) |
                                        (palette[4 * paletteIndex + 1] << 8) |
                                        (palette[4 * paletteIndex + 2]);
                                }
                            }
                        }
                    }
                    break;

                case 8:
                    {
                        // One byte per index with no row padding, so the data offset equals the
                        // pixel offset y*width + x.
                        for (var y = 0; y < height; y++)
                        {
                            for (var x = 0; x < width; x++)
                            {
                                // Data that ends early stops this row's loop, and every later row
                                // stops at the same test.
                                if (y * width + x >= imageData.Length)
                                {
                                    break;
                                }

                                var paletteIndex = imageData[y * width + x];
                                if (4 * paletteIndex + 3 >= palette.Length)
                                {
                                    continue;
                                }
                                pixels[y * width + x] = (
                                    (palette[4 * paletteIndex + 3] << 24) |
                                    (palette[4 * paletteIndex] << 16) |
                                    (palette[4 * paletteIndex + 1] << 8) |
                                    (palette[4 * paletteIndex + 2]));
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            return surface;
        }
    }
}
