/*
 * Converts the renderer's geometry and images into SkiaSharp objects and bitmaps. Paths are walked
 * item by item to build an SKPath, matrices are copied field by field, and IsRectangle lets a
 * caller detect a path that is an axis-aligned rectangle. The two surface builders unpack a
 * one-strip image bitmap row by row into 32-bit ARGB pixels, from either a 1-bit mask painted in
 * one color or palette indexes of 1, 2, 4 or 8 bits. Both stop early and return the partly filled
 * surface if the strip is shorter than the image needs.
 */
using System;
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class SkiaConversion
    {
        public SkiaConversion()
        {
        }

        internal static SKPath ToSkiaPath(GraphicPath path)
        {
            var skiaPath = new SKPath();

            // Tracks the current point, which the two shorthand curve forms reuse as a control
            // point.
            double currentX = 0;
            double currentY = 0;

            for (var item = path.Start; item != null; item = item.Next)
            {
                switch (item.ItemCommand)
                {
                    case GraphicPath.MoveTo:
                        currentX = item.Points[0];
                        currentY = item.Points[1];

                        skiaPath.MoveTo((float)currentX, (float)currentY);

                        break;

                    case GraphicPath.LineTo:
                        currentX = item.Points[0];
                        currentY = item.Points[1];

                        skiaPath.LineTo((float)currentX, (float)currentY);

                        break;

                    case GraphicPath.CurveTo:
                        currentX = item.Points[4];
                        currentY = item.Points[5];

                        skiaPath.CubicTo((float)item.Points[0], (float)item.Points[1],
                            (float)item.Points[2], (float)item.Points[3],
                            (float)currentX, (float)currentY);

                        break;

                    // The first control point is the current point; the two pairs given are the
                    // second control point and the end point.
                    case GraphicPath.CurveTo1:
                        skiaPath.CubicTo((float)currentX, (float)currentY,
                            (float)item.Points[0], (float)item.Points[1],
                            (float)item.Points[2], (float)item.Points[3]);

                        currentX = item.Points[2];
                        currentY = item.Points[3];

                        break;

                    // The first pair is the first control point, and the second pair is both the
                    // second control point and the end point, so the current point is updated
                    // before CubicTo.
                    case GraphicPath.CurveTo2:
                        currentX = item.Points[2];
                        currentY = item.Points[3];

                        skiaPath.CubicTo((float)item.Points[0], (float)item.Points[1],
                            (float)currentX, (float)currentY,
                            (float)currentX, (float)currentY);

                        break;

                    case GraphicPath.Close:
                        skiaPath.Close();

                        break;
                }
            }

            return skiaPath;
        }

        internal static SKMatrix ToSkiaMatrix(PdfMatrix matrix)
        {
            // Copies M11, M12, M21, M22, TX and TY into Skia's affine slots. Persp0 and Persp1
            // stay zero and Persp2 is 1, so no perspective is applied.
            return new SKMatrix
            {
                Persp2 = 1,

                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                TransX = (float)matrix.TX,

                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransY = (float)matrix.TY
            };
        }

        /// <summary>
        /// True only for a MoveTo, then exactly three LineTo segments that each change exactly one
        /// coordinate, then a Close whose implied edge back to the start is also axis-aligned, with
        /// nothing after it. For example, (0,0), (10,0), (10,5), (0,5), Close passes, while a
        /// diagonal step or a fourth explicit LineTo fails. path.Start must not be null.
        /// </summary>
        internal static bool IsRectangle(GraphicPath path)
        {
            var item = path.Start;

            if (item.ItemCommand != GraphicPath.MoveTo)
                return false;

            double currentX = item.Points[0];
            double currentY = item.Points[1];
            double startX = currentX;
            double startY = currentY;
            double nextX = 0;
            double nextY = 0;

            int lineCount = 0;

            if ((item = item.Next) == null)
                return false;

            while (item != null)
            {
                if (item.ItemCommand != GraphicPath.LineTo)
                    return false;

                nextX = item.Points[0];
                nextY = item.Points[1];

                // Exactly one of x or y must change, so a zero-length step and a diagonal both
                // fail.
                if ((currentX == nextX && currentY != nextY) ||
                    (currentX != nextX && currentY == nextY))
                {
                    currentX = nextX;
                    currentY = nextY;
                    ++lineCount;
                }
                else
                {
                    return false;
                }

                item = item.Next;

                if (lineCount == 3)
                    break;
            }

            if (lineCount != 3)
                return false;

            // A path that ends after the third line has no Close and is not accepted.
            if (item == null)
                return false;

            if (item.ItemCommand == GraphicPath.Close)
            {
                if ((currentX == startX && currentY != startY) ||
                    (currentX != startX && currentY == startY))
                {
                    return item.Next == null;
                }
            }
            return false;
        }

        /// <summary>
        /// Narrows each double to a float, element by element, because the Skia calls take float
        /// arrays.
        /// </summary>
        internal static float[] ToFloatArray(double[] values)
        {
            var result = new float[values.Length];

            for (var i = 0; i < values.Length; i++)
                result[i] = (float)values[i];

            return result;
        }

        /// <summary>
        /// Reads the first strip as a 1-bit mask, most significant bit first, with rows padded to
        /// whole bytes. color holds red, green, blue and alpha at indexes 0–3; a set bit gets that
        /// alpha and a clear bit gets alpha 0 with the same RGB. Example: width 10 gives 2 bytes
        /// per line, and column 9 is bit 1 of the row's second byte, shifted right by 6.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateStencilSurface(GraphicImage image, byte[] color)
        {
            var imageSurface = image.Image as ImageRenderingSurface;

            var imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

            var width = imageSurface.Width;
            var height = imageSurface.Height;

            int bitIndex, bit;

            var bitmap = imageStream.Strips[0];

            var bytesPerLine = (width + 7) / 8;
            var surface = new PdfArgbRenderingSurface<int>(width, height);
            var pixels = surface.Bitmap;

            for (var row = 0; row < height; row++)
            {
                for (var column = 0; column < width; column += 8)
                {
                    var byteIndex = row * bytesPerLine + column / 8;
                    // A short strip ends the conversion, and pixels not yet reached keep the
                    // surface's initial values.
                    if (byteIndex >= bitmap.Length)
                        return surface;
                    // The last byte of a row holds fewer than eight used bits when the width isn't
                    // a multiple of 8.
                    var bitsInThisByte = Math.Min(width - column, 8);
                    for (bitIndex = 0; bitIndex < bitsInThisByte; bitIndex++)
                    {
                        bit = bitmap[byteIndex] >> (7 - bitIndex) & 1;
                        pixels[row * width + column + bitIndex] = (color[3] * bit << 24)
                            + (color[0] << 16)
                            + (color[1] << 8)
                            + color[2];
                    }
                }
            }

            return surface;
        }

        /// <summary>
        /// Palette entries are four bytes (red, green, blue, alpha), packed into one ARGB int. An
        /// index that points past the palette leaves its pixel untouched. A bit depth other than 1,
        /// 2, 4 or 8 returns the surface without writing any pixel.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
        {
            var imageSurface = image.Image as ImageRenderingSurface;

            var imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

            var width = imageSurface.Width;
            var height = imageSurface.Height;

            int column, row, subIndex;

            var palette = imageSurface.VisualImage.Palette;
            var surface = new PdfArgbIntRenderingSurface(width, height);
            var pixels = surface.Bitmap;
            var bitmap = imageStream.Strips[0];
            int bytesPerLine, pixelsInThisByte;
            int index;
            switch (imageSurface.VisualImage.BitsPerComponent)
            {
                // At 8 bits each byte is one index and rows are not padded, so the byte offset
                // equals the pixel offset.
                case 8:
                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column++)
                        {
                            if (row * width + column >= bitmap.Length)
                                return surface;

                            index = bitmap[row * width + column];

                            if (4 * index + 3 >= palette.Length)
                                continue;

                            pixels[row * width + column] = (palette[4 * index + 3] << 24)
                                + (palette[4 * index] << 16)
                                + (palette[4 * index + 1] << 8)
                                + palette[4 * index + 2];
                        }
                    }
                    break;

                case 4:
                    // Two indexes per byte, high nibble first, with rows padded to whole bytes.
                    // Width 3 gives 2 bytes per line, and column 2 is the high nibble of the row's
                    // second byte.
                    bytesPerLine = (width + 1) / 2;

                    index = 0;

                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column += 2)
                        {
                            var byteIndex = row * bytesPerLine + column / 2;

                            if (byteIndex >= bitmap.Length)
                                return surface;

                            pixelsInThisByte = Math.Min(width - column, 2);

                            for (subIndex = 0; subIndex < pixelsInThisByte; subIndex++)
                            {
                                index = bitmap[byteIndex] >> (4 * (1 - subIndex)) & 15;

                                if (4 * index + 3 >= palette.Length)
                                    continue;

                                pixels[row * width + column + subIndex]
                                    = (palette[4 * index + 3] << 24)
                                    + (palette[4 * index] << 16)
                                    + (palette[4 * index + 1] << 8)
                                    + palette[4 * index + 2];
                            }
                        }
                    }
                    break;

                case 2:
                    // Four indexes per byte, leftmost in the top two bits; subIndex 0 shifts right
                    // by 6 and subIndex 3 by 0.
                    bytesPerLine = (width + 3) / 4;

                    index = 0;

                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column += 4)
                        {
                            var byteIndex = row * bytesPerLine + column / 4;

                            if (byteIndex >= bitmap.Length)
                                return surface;

                            pixelsInThisByte = Math.Min(width - column, 4);

                            for (subIndex = 0; subIndex < pixelsInThisByte; subIndex++)
                            {
                                index = bitmap[byteIndex] >> (2 * (3 - subIndex)) & 3;

                                if (4 * index + 3 >= palette.Length)
                                    continue;

                                pixels[row * width + column + subIndex]
                                    = (palette[4 * index + 3] << 24)
                                    + (palette[4 * index] << 16)
                                    + (palette[4 * index + 1] << 8)
                                    + palette[4 * index + 2];
                            }
                        }
                    }
                    break;

                case 1:
                    // Eight indexes per byte, most significant bit first, so only palette entries
                    // 0 and 1 can be reached.
                    bytesPerLine = (width + 7) / 8;

                    pixelsInThisByte = 8;

                    index = 0;

                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column += 8)
                        {
                            var byteIndex = row * bytesPerLine + column / 8;

                            if (byteIndex >= bitmap.Length)
                                return surface;

                            pixelsInThisByte = Math.Min(width - column, 8);

                            for (subIndex = 0; subIndex < pixelsInThisByte; subIndex++)
                            {
                                index = bitmap[byteIndex] >> (7 - subIndex) & 1;

                                if (4 * index + 3 >= palette.Length)
                                    continue;

                                pixels[row * width + column + subIndex]
                                    = (palette[4 * index + 3] << 24)
                                    + (palette[4 * index] << 16)
                                    + (palette[4 * index + 1] << 8)
                                    + palette[4 * index + 2];
                            }
                        }
                    }
                    break;
            }

            return surface;
        }
    }
}
