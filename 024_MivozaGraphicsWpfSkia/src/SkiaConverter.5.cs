/*
 * Converts the rendering library's path, matrix and image types into SkiaSharp objects and ARGB
 * pixel surfaces. ToSkPath walks a linked list of path items and emits matching SKPath commands,
 * ToSkMatrix copies an affine matrix into an SKMatrix, and IsRectangle tests for an axis-aligned
 * rectangle made of one move, three lines and a close. The two surface builders unpack 1, 2, 4 or
 * 8-bit rows from the image stream's first strip into packed 32-bit ARGB integers, either with one
 * fixed color for a stencil mask or through a palette with four bytes per entry.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    using System;
    using SkiaSharp;
    using MivaFen.Rendering.Core;
    using MivaFen.Graphics;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Core;

    internal class SkiaConverter
    {
        public SkiaConverter()
        {
        }

        /// <summary>
        /// currentX and currentY track the last end point, because command 4 needs it as its first
        /// control point.
        /// </summary>
        internal static SKPath ToSkPath(GraphicPath path)
        {
            SKPath skpath = new SKPath();
            float currentX = 0f;
            float currentY = 0f;

            for (GraphicPathItem graphicPathItem = path.Start; graphicPathItem != null; graphicPathItem = graphicPathItem.Next)
            {
                // Command values not handled below are skipped without adding anything to the
                // path.
                switch (graphicPathItem.ItemCommand)
                {
                    // Command 1 starts a new subpath and command 2 draws a straight line; both
                    // take their end point from Points[0] and Points[1].
                    case 1:
                        currentX = (float)graphicPathItem.Points[0];
                        currentY = (float)graphicPathItem.Points[1];
                        skpath.MoveTo(currentX, currentY);
                        break;
                    case 2:
                        currentX = (float)graphicPathItem.Points[0];
                        currentY = (float)graphicPathItem.Points[1];
                        skpath.LineTo(currentX, currentY);
                        break;
                    // Command 3 is a full cubic: two control points and then the end point in
                    // Points[4] and Points[5].
                    case 3:
                        currentX = (float)graphicPathItem.Points[4];
                        currentY = (float)graphicPathItem.Points[5];
                        skpath.CubicTo(
                            (float)graphicPathItem.Points[0],
                            (float)graphicPathItem.Points[1],
                            (float)graphicPathItem.Points[2],
                            (float)graphicPathItem.Points[3],
                            (float)graphicPathItem.Points[4],
                            (float)graphicPathItem.Points[5]);
                        break;
                    // Command 4 supplies only the second control point and the end point; the
                    // current point serves as the first control point.
                    case 4:
                        skpath.CubicTo(
                            currentX,
                            currentY,
                            (float)graphicPathItem.Points[0],
                            (float)graphicPathItem.Points[1],
                            (float)graphicPathItem.Points[2],
                            (float)graphicPathItem.Points[3]);
                        currentX = (float)graphicPathItem.Points[2];
                        currentY = (float)graphicPathItem.Points[3];
                        break;
                    // Command 5 uses Points[0..1] as the first control point and Points[2..3] as
                    // both the second control point and the end point.
                    case 5:
                        currentX = (float)graphicPathItem.Points[2];
                        currentY = (float)graphicPathItem.Points[3];
                        skpath.CubicTo(
                            (float)graphicPathItem.Points[0],
                            (float)graphicPathItem.Points[1],
                            (float)graphicPathItem.Points[2],
                            (float)graphicPathItem.Points[3],
                            currentX,
                            currentY);
                        break;
                    // Close leaves currentX and currentY unchanged, so a following command 4 uses
                    // the last point reached before the close.
                    case 6:
                        skpath.Close();
                        break;
                }
            }

            return skpath;
        }

        internal static SKMatrix ToSkMatrix(PdfMatrix matrix)
        {
            // Starting from default leaves Persp0 and Persp1 at zero; setting Persp2 to 1 makes
            // this an affine matrix.
            SKMatrix result = default(SKMatrix);
            result.Persp2 = 1f;
            result.ScaleX = (float)matrix.M11;
            // Example: with M11 = 2 and M21 = 0.5, Skia computes x' = 2*x + 0.5*y + TX.
            result.SkewX = (float)matrix.M21;
            result.SkewY = (float)matrix.M12;
            result.ScaleY = (float)matrix.M22;
            result.TransX = (float)matrix.TX;
            result.TransY = (float)matrix.TY;
            return result;
        }

        /// <summary>
        /// Accepts only a move, exactly three lines and a close, where each line changes only x or
        /// only y. For example move (0,0), lines (10,0), (10,5), (0,5), then close passes; adding a
        /// fourth line back to (0,0) fails, because the item after the third side must be the
        /// close.
        /// </summary>
        internal static bool IsRectangle(GraphicPath path)
        {
            GraphicPathItem graphicPathItem = path.Start;

            if (graphicPathItem.ItemCommand != 1)
            {
                return false;
            }

            double currentX = graphicPathItem.Points[0];
            double currentY = graphicPathItem.Points[1];
            double startX = currentX;
            double startY = currentY;
            double nextX = 0.0;
            double nextY = 0.0;
            int sideCount = 0;

            graphicPathItem = graphicPathItem.Next;
            while (graphicPathItem != null)
            {
                if (graphicPathItem.ItemCommand != 2)
                {
                    return false;
                }

                nextX = graphicPathItem.Points[0];
                nextY = graphicPathItem.Points[1];

                // Each step must move along exactly one axis; a zero-length step or a diagonal one
                // rejects the path.
                if ((currentX == nextX && currentY != nextY) || (currentX != nextX && currentY == nextY))
                {
                    currentX = nextX;
                    currentY = nextY;
                    sideCount++;
                }
                else
                {
                    return false;
                }

                graphicPathItem = graphicPathItem.Next;

                // Stops after the third side so that the following item can be checked for the
                // close.
                if (sideCount == 3)
                {
                    break;
                }
            }

            if (sideCount != 3)
            {
                return false;
            }

            if (graphicPathItem == null)
            {
                return false;
            }

            if (graphicPathItem.ItemCommand == 6)
            {
                // The implied closing edge back to the start must also change exactly one
                // coordinate, and the close must be the last item.
                if ((currentX == startX && currentY != startY) || (currentX != startX && currentY == startY))
                {
                    return graphicPathItem.Next == null;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Narrows each value to float, losing any precision beyond float; an empty input yields an
        /// empty array.
        /// </summary>
        internal static float[] ToFloatArray(double[] values)
        {
            float[] array = new float[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                array[i] = (float)values[i];
            }

            return array;
        }

        /// <summary>
        /// Reads a 1-bit image from the first strip, with each row padded to whole bytes and the
        /// most significant bit first. Every pixel takes RGB from color[0..2]; a set bit gives
        /// alpha color[3] and a clear bit gives alpha 0. image.Image must be an
        /// ImageRenderingSurface whose stream is a PdfImageStream.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
        {
            int x = 0;
            int bit = 0;
            int y = 0;
            int byteIndex = 0;
            int bitCount = 0;
            ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;
            byte[] array = imageStream.Strips[0];
            // The row stride rounds up to whole bytes: width 10 gives (10+7)/8 = 2 bytes per row.
            int stride = (width + 7) / 8;
            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);
            int[] bitmap = result.Bitmap;

            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x += 8)
                {
                    byteIndex = y * stride + x / 8;
                    bitCount = Math.Min(width - x, 8);

                    for (bit = 0; bit < bitCount; bit++)
                    {
                        // Bit 0 of each group is the byte's top bit, so byte 0xA0 yields 1, 0, 1,
                        // 0, 0, 0, 0, 0.
                        int bitValue = (int)(array[byteIndex] >> 7 - bit & 1);
                        // Packed as alpha << 24, R << 16, G << 8, B; the fields do not overlap, so
                        // the additions act like OR, and alpha of 128 or more makes the int
                        // negative.
                        bitmap[y * width + x + bit] = ((int)color[3] * bitValue << 24) + ((int)color[0] << 16) + ((int)color[1] << 8) + (int)color[2];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Looks up each pixel's index in Palette, which holds four bytes per entry in R, G, B, A
        /// order, and packs the entry as ARGB. Bit depths 1, 2, 4 and 8 are unpacked; for any other
        /// depth no pixels are written.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedSurface(GraphicImage image)
        {
            int x = 0;
            int pixel = 0;
            int y = 0;
            int byteIndex = 0;
            int stride = 0;
            int pixelCount = 0;
            int paletteIndex = 0;
            ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;
            byte[] palette = imageRenderingSurface.VisualImage.Palette;
            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
            int[] bitmap = result.Bitmap;
            byte[] array = imageStream.Strips[0];
            int bitsPerComponent = imageRenderingSurface.VisualImage.BitsPerComponent;
            
            // The default branch handles 8 bits; any other unlisted depth breaks out here.
            switch (bitsPerComponent)
            {
                default:
                    if (bitsPerComponent != 8)
                    {
                        break;
                    }

                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x++)
                        {
                            // At 8 bits the index is read at y*width+x, with no row padding.
                            paletteIndex = (int)array[y * width + x];
                            // Entry i starts at byte 4*i (written as i << 2 for red), and its
                            // alpha at byte 4*i+3 goes to the top byte.
                            bitmap[y * width + x] = ((int)palette[4 * paletteIndex + 3] << 24) + ((int)palette[paletteIndex << 2] << 16) + ((int)palette[4 * paletteIndex + 1] << 8) + (int)palette[4 * paletteIndex + 2];
                        }
                    }

                    break;
                case 4:
                    // Two pixels per byte, rounded up: width 5 gives 3 bytes per row.
                    stride = (width + 1) / 2;

                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 2)
                        {
                            byteIndex = y * stride + x / 2;
                            pixelCount = Math.Min(width - x, 2);

                            for (pixel = 0; pixel < pixelCount; pixel++)
                            {
                                // The first pixel of a byte is its high nibble: byte 0x3C gives
                                // index 3 for pixel 0 and 12 for pixel 1.
                                paletteIndex = (int)(array[byteIndex] >> 4 * (1 - pixel) & 15);
                                bitmap[y * width + x + pixel] = ((int)palette[4 * paletteIndex + 3] << 24) + ((int)palette[paletteIndex << 2] << 16) + ((int)palette[4 * paletteIndex + 1] << 8) + (int)palette[4 * paletteIndex + 2];
                            }
                        }
                    }

                    break;
                case 2:
                    // Four pixels per byte, rounded up: width 6 gives (6+3)/4 = 2 bytes per row.
                    stride = (width + 3) / 4;

                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 4)
                        {
                            byteIndex = y * stride + x / 4;
                            pixelCount = Math.Min(width - x, 4);

                            for (pixel = 0; pixel < pixelCount; pixel++)
                            {
                                // Pixels come from the top two bits downward: pixel 0 shifts by 6
                                // and pixel 3 by 0.
                                paletteIndex = (int)(array[byteIndex] >> 2 * (3 - pixel) & 3);
                                bitmap[y * width + x + pixel] = ((int)palette[4 * paletteIndex + 3] << 24) + ((int)palette[paletteIndex << 2] << 16) + ((int)palette[4 * paletteIndex + 1] << 8) + (int)palette[4 * paletteIndex + 2];
                            }
                        }
                    }

                    break;
                case 1:
                    {
                        stride = (width + 7) / 8;

                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 8)
                            {
                                byteIndex = y * stride + x / 8;
                                pixelCount = Math.Min(width - x, 8);

                                for (pixel = 0; pixel < pixelCount; pixel++)
                                {
                                    // One pixel per bit, top bit first, so only palette entries 0
                                    // and 1 are used.
                                    paletteIndex = (int)(array[byteIndex] >> 7 - pixel & 1);
                                    bitmap[y * width + x + pixel] = ((int)palette[4 * paletteIndex + 3] << 24) + ((int)palette[paletteIndex << 2] << 16) + ((int)palette[4 * paletteIndex + 1] << 8) + (int)palette[4 * paletteIndex + 2];
                                }
                            }
                        }

                        break;
                    }
            }
            return result;
        }
    }
}
