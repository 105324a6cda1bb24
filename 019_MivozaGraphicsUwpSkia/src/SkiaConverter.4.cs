/*
 * Converts rendering objects into SkiaSharp equivalents and builds ARGB pixel surfaces from packed
 * image data. Paths are walked item by item into an SKPath while tracking the current point,
 * matrices are copied field by field, and a separate test checks whether a path is a closed
 * four-edge figure with axis-aligned edges. The two surface builders unpack 1-, 2-, 4- or 8-bit
 * rows from the image's first strip into packed ARGB ints, reading bytes and palette entries
 * through bounds-checked helpers that give zero when out of range.
 */
using System;
using System.IO;
using SkiaSharp;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    /// <summary>
    /// Conversion helpers between PDF rendering objects and SkiaSharp objects.
    /// </summary>
    internal class SkiaConverter
    {
        /// <summary>
        /// Converts a PDF graphic path to an SKPath.
        /// </summary>
        /// <param name="path">The source path.</param>
        /// <returns>The SKPath.</returns>
        internal static SKPath ToSkiaPath(GraphicPath path)
        {
            SKPath skPath = new SKPath();

            // lastX and lastY track the current point, which the shortened curve forms need as an
            // implied control point.
            float lastX = 0;
            float lastY = 0;

            for (GraphicPathItem item = path.Start; item != null; item = item.Next)
            {
                switch (item.ItemCommand)
                {
                    case GraphicPathCommand.MoveTo:
                        lastX = (float)item.Points[0];
                        lastY = (float)item.Points[1];
                        skPath.MoveTo(lastX, lastY);
                        break;
                    case GraphicPathCommand.LineTo:
                        lastX = (float)item.Points[0];
                        lastY = (float)item.Points[1];
                        skPath.LineTo(lastX, lastY);
                        break;
                    case GraphicPathCommand.CurveToFinalAndControlPoints:
                        lastX = (float)item.Points[4];
                        lastY = (float)item.Points[5];
                        skPath.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
                        break;
                    // Only the second control point and the end point are given, so the current
                    // point serves as the first control point; lastX and lastY change only after
                    // CubicTo has used the old values.
                    case GraphicPathCommand.CurveToControlPoints23:
                        skPath.CubicTo(lastX, lastY, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);
                        lastX = (float)item.Points[2];
                        lastY = (float)item.Points[3];
                        break;
                    // Only the first control point and the end point are given, so the end point
                    // also serves as the second control point.
                    case GraphicPathCommand.CurveToControlPoint1AndFinalPoint:
                        lastX = (float)item.Points[2];
                        lastY = (float)item.Points[3];
                        skPath.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], lastX, lastY);
                        break;
                    case GraphicPathCommand.ClosePath:
                        skPath.Close();
                        break;
                }
            }

            return skPath;
        }

        /// <summary>
        /// Converter of a matrix from PDF to SKMatrix.
        /// </summary>
        /// <param name="matrix">The PDF matrix.</param>
        /// <returns>The SKIA representation of the PDF matrix.</returns>
        internal static SKMatrix ToSkiaMatrix(PdfMatrix matrix)
        {
            // A new SKMatrix is all zeros, so Persp2 must be 1; otherwise the homogeneous divisor
            // is zero. Persp0 and Persp1 stay 0, which keeps the matrix affine.
            SKMatrix skMatrix = new SKMatrix();

            skMatrix.Persp2 = 1;
            skMatrix.ScaleX = (float)matrix.M11;
            // The PDF matrix maps x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY, so M21 is
            // the x coefficient of y and goes to SkewX, and M12 goes to SkewY.
            skMatrix.SkewX = (float)matrix.M21;
            skMatrix.SkewY = (float)matrix.M12;
            skMatrix.ScaleY = (float)matrix.M22;
            skMatrix.TransX = (float)matrix.TX;
            skMatrix.TransY = (float)matrix.TY;

            return skMatrix;
        }

        /// <summary>
        /// Verifies that the path is a closed axis-aligned rectangle.
        /// </summary>
        /// <param name="path">Path for verification.</param>
        /// <returns>True if the path is an axis-aligned rectangle.</returns>
        internal static bool IsAxisAlignedRectangle(GraphicPath path)
        {
            // Accepts only a MoveTo, then exactly three LineTo items that each change exactly one
            // coordinate, then a single ClosePath whose implied edge back to the start also
            // changes exactly one coordinate. For example (0,0), (10,0), (10,5), (0,5) and then
            // close passes, since the closing edge keeps x = 0 and changes y.
            GraphicPathItem item = path.Start;

            if (item.ItemCommand != GraphicPathCommand.MoveTo)
            {
                return false;
            }

            double currentX = item.Points[0];
            double currentY = item.Points[1];

            double startX = currentX;
            double startY = currentY;

            double nextX = 0;
            double nextY = 0;

            int edgeCount = 0;

            item = item.Next;

            while (item != null)
            {
                if (item.ItemCommand != GraphicPathCommand.LineTo)
                {
                    return false;
                }

                nextX = item.Points[0];
                nextY = item.Points[1];

                // An edge that changes both coordinates is diagonal and one that changes neither
                // has zero length; either case rejects the path.
                if ((currentX == nextX && currentY != nextY) || (currentX != nextX && currentY == nextY))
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

                // Stops after the third edge so that the next item can be checked as the closing
                // command.
                if (edgeCount == 3)
                {
                    break;
                }
            }

            if (edgeCount != 3)
            {
                return false;
            }

            // A path that ends right after the third LineTo is not closed.
            if (item == null)
            {
                return false;
            }

            if (item.ItemCommand == GraphicPathCommand.ClosePath)
            {
                if ((currentX == startX && currentY != startY) || (currentX != startX && currentY == startY))
                {
                    // Anything after the ClosePath, such as a second subpath, rejects the path
                    // through the final return.
                    if (item.Next == null)
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Converting a double array to an array of floats
        /// </summary>
        /// <param name="values">the double array</param>
        /// <returns>an array of floats</returns>
        internal static float[] ToFloatArray(double[] values)
        {
            float[] result = new float[values.Length];

            for (int index = 0; index < values.Length; index++)
            {
                result[index] = (float)values[index];
            }

            return result;
        }

        /// <summary>
        /// Creates an ARGB surface from a 1-bit image mask painted with a single color.
        /// </summary>
        /// <param name="image">Image with the source for the surface</param>
        /// <param name="color">The array of values representing the color (Red, Green, Blue, Alpha)</param>
        /// <returns>The created surface.</returns>
        internal static PdfArgbRenderingSurface<int> CreateStencilSurface(GraphicImage image, byte[] color)
        {
            // The first strip holds one bit per pixel, most significant bit first, with each row
            // padded to a whole byte: width 10 gives stride (10 + 7) / 8 = 2, so pixels 8 and 9
            // are the top two bits of the row's second byte.
            ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            int bit;
            int x;
            int y;
            int byteIndex;
            int bitCount;
            int bitValue;

            byte[] data = imageStream.Strips[0];

            int stride = (width + 7) / 8;

            PdfArgbRenderingSurface<int> surface = new PdfArgbRenderingSurface<int>(width, height);
            int[] pixels = surface.Bitmap;

            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x += 8)
                {
                    byteIndex = (y * stride) + (x / 8);
                    // The last byte of a row may hold fewer than eight pixels, so bitCount stops
                    // the loop at width - x.
                    for (bitCount = Math.Min(width - x, 8), bit = 0; bit < bitCount; bit++)
                    {
                        bitValue = (GetByte(data, byteIndex) >> (7 - bit)) & 1;
                        // Multiplication binds tighter than the shift, so alpha is color[3] for a
                        // set bit and 0 for a clear bit; RGB is always the given color, packed A,
                        // R, G, B from high byte to low.
                        pixels[(y * width) + x + bit] = (color[3] * bitValue << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return surface;
        }

        /// <summary>
        /// Converts a palette-indexed image to an ARGB surface.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns>The result of the conversion.</returns>
        internal static PdfArgbIntRenderingSurface CreateIndexedSurface(GraphicImage image)
        {
            // Unpacks palette indices at the image's bits per component and replaces each one with
            // a packed ARGB palette color. A bit depth other than 8, 4, 2 or 1 matches no case, so
            // no pixels are written here.
            ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            int x;
            int y;
            int index;
            int stride;
            int pixelCount;
            int pixel;

            byte[] palette = imageSurface.VisualImage.Palette;

            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(width, height);
            int[] pixels = surface.Bitmap;

            byte[] data = imageStream.Strips[0];
            int index4;
            int index2;
            int index1;

            switch (imageSurface.VisualImage.BitsPerComponent)
            {
                // Eight-bit rows have no padding, so the byte index is simply y * width + x.
                case 8:
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x++)
                        {
                            index = GetByte(data, (y * width) + x);
                            pixels[(y * width) + x] = GetPaletteColor(palette, index);
                        }
                    }

                    break;
                case 4:
                    // Two pixels per byte, high nibble first: width 3 gives stride (3 + 1) / 2 =
                    // 2, and pixel 2 is the high nibble of the row's second byte.
                    stride = (width + 1) / 2;

                    index4 = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 2)
                        {
                            index = y * stride + x / 2;
                            for (pixelCount = Math.Min(width - x, 2), pixel = 0; pixel < pixelCount; pixel++)
                            {
                                index4 = (GetByte(data, index) >> 4 * (1 - pixel)) & 0xf;
                                pixels[(y * width) + x + pixel] = GetPaletteColor(palette, index4);
                            }
                        }
                    }

                    break;
                case 2:
                    // Four pixels per byte with the leftmost in the top two bits; pixels 0 to 3
                    // shift by 6, 4, 2 and 0.
                    stride = (width + 3) / 4;

                    index2 = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 4)
                        {
                            index = y * stride + x / 4;
                            for (pixelCount = Math.Min(width - x, 4), pixel = 0; pixel < pixelCount; pixel++)
                            {
                                index2 = (GetByte(data, index) >> 2 * (3 - pixel)) & 3;
                                pixels[(y * width) + x + pixel] = GetPaletteColor(palette, index2);
                            }
                        }
                    }

                    break;
                case 1:
                    // One pixel per bit, most significant bit first, with rows padded to whole
                    // bytes as in the stencil surface.
                    stride = (width + 7) / 8;

                    pixelCount = 8;
                    index1 = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 8)
                        {
                            index = (y * stride) + (x / 8);
                            for (pixelCount = Math.Min(width - x, 8), pixel = 0; pixel < pixelCount; pixel++)
                            {
                                index1 = (GetByte(data, index) >> (7 - pixel)) & 1;
                                pixels[(y * width) + x + pixel] = GetPaletteColor(palette, index1);
                            }
                        }
                    }

                    break;
            }

            return surface;
        }

        /// <summary>
        /// A null array or an index outside it gives 0 instead of throwing; in a stencil that is a
        /// clear bit, and in an indexed image it is palette entry 0.
        /// </summary>
        private static byte GetByte(byte[] data, int index)
        {
            return (data != null && index >= 0 && index < data.Length) ? data[index] : (byte)0;
        }

        /// <summary>
        /// Palette entries are four bytes in R, G, B, A order, repacked as A, R, G, B: index 2
        /// reads bytes 8 to 11, with byte 11 as alpha. A null palette, or an entry that does not
        /// fit entirely inside the palette, gives 0, which is fully transparent black.
        /// </summary>
        private static int GetPaletteColor(byte[] palette, int index)
        {
            int offset = 4 * index;
            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
            {
                return 0;
            }

            return (palette[offset + 3] << 24) + (palette[offset + 0] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }
}
