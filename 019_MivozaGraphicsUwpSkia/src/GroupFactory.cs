/*
 * Turns MivaFen graphics data into SkiaSharp objects and ARGB pixel surfaces. A path's operator
 * and point arrays become an SKPath, a PdfMatrix becomes an SKMatrix, and a double array becomes a
 * float array. Packed image strips become int surfaces: 1-bit masks tinted with one colour, or
 * palette-indexed images at 1, 2, 4 or 8 bits per component. The image methods read only the first
 * strip. They fetch bytes and palette entries through two range-checked helpers that yield 0
 * (transparent black) for anything out of range. No method keeps state between calls.
 */
using System;
using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal static class GroupFactory
    {
        /// <summary>
        /// Walks OperatorsCount operators from OperatorsStart and consumes Points in order from
        /// PointsStart. moveTo and lineTo read 2 values, curveTo reads 6, curveV and curveY read 4,
        /// and close reads none. The point array must match the operator sequence exactly, or every
        /// later segment reads shifted coordinates.
        /// </summary>
        internal static SKPath JoinTemplate(GraphicPath graphicPath)
        {
            SKPath path = new SKPath();
            // Tracks the last end point, because curveV uses it as its first control point.
            float currentX = 0;
            float currentY = 0;
            int pointIndex = graphicPath.PointsStart;
            int operatorIndex = graphicPath.OperatorsStart;
            while (operatorIndex < (graphicPath.OperatorsStart + graphicPath.OperatorsCount))
            {
                switch (graphicPath.Operators[operatorIndex])
                {
                    case 0: // moveTo
                        {
                            currentX = (float)graphicPath.Points[pointIndex++];
                            currentY = (float)graphicPath.Points[pointIndex++];
                            path.MoveTo(currentX, currentY);
                            break;
                        }
                    case 1: // lineTo
                        {
                            currentX = (float)graphicPath.Points[pointIndex++];
                            currentY = (float)graphicPath.Points[pointIndex++];
                            path.LineTo(currentX, currentY);
                            break;
                        }
                    case 2: // curveTo
                        {
                            float x1 = (float)graphicPath.Points[pointIndex++];
                            float y1 = (float)graphicPath.Points[pointIndex++];
                            float x2 = (float)graphicPath.Points[pointIndex++];
                            float y2 = (float)graphicPath.Points[pointIndex++];
                            float x3 = (float)graphicPath.Points[pointIndex++];
                            float y3 = (float)graphicPath.Points[pointIndex++];

                            path.CubicTo(x1, y1, x2, y2, x3, y3);

                            currentX = x3;
                            currentY = y3;

                            break;
                        }

                    // The first control point is the current point, so only the second control
                    // point and the end point are stored.
                    case 3: // curveV
                        {
                            float x2 = (float)graphicPath.Points[pointIndex++];
                            float y2 = (float)graphicPath.Points[pointIndex++];
                            float x3 = (float)graphicPath.Points[pointIndex++];
                            float y3 = (float)graphicPath.Points[pointIndex++];

                            path.CubicTo(currentX, currentY, x2, y2, x3, y3);

                            currentX = x3;
                            currentY = y3;

                            break;
                        }

                    // The second control point repeats the end point; stored values (10,0),(20,20)
                    // become CubicTo(10,0, 20,20, 20,20).
                    case 4: // curveY
                        {
                            float x1 = (float)graphicPath.Points[pointIndex++];
                            float y1 = (float)graphicPath.Points[pointIndex++];
                            float x3 = (float)graphicPath.Points[pointIndex++];
                            float y3 = (float)graphicPath.Points[pointIndex++];

                            path.CubicTo(x1, y1, x3, y3, x3, y3);

                            currentX = x3;
                            currentY = y3;

                            break;
                        }

                    // Reads no points and leaves currentX and currentY as they were. Any operator
                    // code not listed reads no points and is skipped.
                    case 5: // close path
                        path.Close();
                        break;
                }

                operatorIndex++;
            }

            return path;
        }

        /// <summary>
        /// PDF computes x' = M11·x + M21·y + TX and y' = M12·x + M22·y + TY. Skia computes x' =
        /// ScaleX·x + SkewX·y + TransX, so M21 maps to SkewX and M12 to SkewY. Persp0 and Persp1
        /// stay 0 and Persp2 must be 1 for an affine matrix. A pure translation by (5,7) gives
        /// ScaleX = ScaleY = 1, TransX = 5 and TransY = 7.
        /// </summary>
        internal static SKMatrix LoadDrive(PdfMatrix matrix)
        {
            return new SKMatrix()
            {
                Persp2 = 1,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY
            };
        }

        /// <summary>
        /// Narrows each element to float, keeping length and order; an empty input gives an empty
        /// array.
        /// </summary>
        internal static float[] IncreaseFunction(double[] values)
        {
            float[] result = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }

            return result;
        }

        /// <summary>
        /// Builds an ARGB surface from a 1-bit image used as a mask. color is read as R, G, B,
        /// alpha at indices 0 to 3. A set bit gives a pixel with alpha color[3], and a clear bit
        /// gives the same RGB with alpha 0. image.Image must be an ImageRenderingSurface whose
        /// stream is a PdfImageStream; otherwise a null from the as casts is dereferenced and
        /// throws NullReferenceException.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> DisconnectProject(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
            MivaFen.Core.PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            byte[] data = imageStream.Strips[0];
            // Each row is padded to whole bytes; width 10 gives (10 + 7) / 8 = 2 bytes per row.
            int stride = (width + 7) / 8;

            PdfArgbRenderingSurface<int> surface = new PdfArgbRenderingSurface<int>(width, height);
            int[] pixels = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column += 8)
                {
                    int byteIndex = row * stride + column / 8;
                    // The last group in a row can be partial; for width 10, the group at column 8
                    // has count 2.
                    int count = Math.Min(width - column, 8);
                    for (int bit = 0; bit < count; bit++)
                    {
                        // Bits run most significant first, so bit 0 is the leftmost pixel of the
                        // group.
                        int mask = (DataByte(data, byteIndex) >> (7 - bit)) & 0x01;
                        // With color {255, 0, 0, 128} and a set bit, the pixel is 0x80FF0000.
                        // Alpha values of 128 or more land in the sign bit, which still gives the
                        // intended bit pattern.
                        pixels[(row * width) + column + bit] = (int)((color[3] * mask) << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }

            }

            return surface;
        }

        /// <summary>
        /// Expands a palette-indexed image into ARGB ints. Each palette entry is four bytes (R, G,
        /// B, alpha), decoded by PaletteColor. At 1, 2 and 4 bits, indices are packed most
        /// significant first and rows are padded to whole bytes. At 8 bits there is one byte per
        /// pixel and no padding. Any other BitsPerComponent writes no pixels.
        /// </summary>
        internal static PdfArgbIntRenderingSurface SaveIcon(GraphicImage image)
        {
            ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
            MivaFen.Core.PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            byte[] palette = imageSurface.VisualImage.Palette;

            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(width, height);
            int[] pixels = surface.Bitmap;

            byte[] data = imageStream.Strips[0];
            int pixelValue = 0;
            int row;
            int column;
            int byteIndex;
            int bit;
            int paletteIndex;
            int color;
            switch (imageSurface.VisualImage.BitsPerComponent)
            {
                case 1:
                    {
                        // Eight indices per byte, so width 10 needs 2 bytes per row.
                        int stride = (width + 7) / 8;
                        int count = 8;
                        for (row = 0; row < height; row++)
                        {
                            for (column = 0; column < width; column += 8)
                            {
                                byteIndex = row * stride + column / 8;

                                count = Math.Min(width - column, 8);
                                for (bit = 0; bit < count; bit++)
                                {
                                    paletteIndex = (DataByte(data, byteIndex) >> (7 - bit)) & 1;
                                    color = PaletteColor(palette, paletteIndex);
                                    pixels[row * width + column + bit] = color;
                                }
                            }
                        }

                        break;
                    }

                case 2:
                    {
                        // Four indices per byte; width 5 gives (5 + 3) / 4 = 2 bytes per row.
                        int stride = (width + 3) / 4;
                        int count;
                        for (row = 0; row < height; row++)
                        {
                            for (column = 0; column < width; column += 4)
                            {
                                byteIndex = row * stride + column / 4;
                                count = Math.Min(width - column, 4);
                                for (bit = 0; bit < count; bit++)
                                {
                                    // Pixel 0 takes the top two bits (shift 6) and pixel 3 the
                                    // bottom two (shift 0); byte 0xE4 yields indices 3, 2, 1, 0.
                                    paletteIndex = (DataByte(data, byteIndex) >> ((3 - bit) * 2)) & 3;
                                    color = PaletteColor(palette, paletteIndex);
                                    pixels[row * width + column + bit] = color;
                                }
                            }
                        }

                        break;
                    }

                case 4:
                    {
                        // Two indices per byte; width 5 gives 3 bytes per row.
                        int stride = (width + 1) / 2;
                        int count;
                        for (row = 0; row < height; row++)
                        {
                            for (column = 0; column < width; column += 2)
                            {
                                byteIndex = row * stride + column / 2;
                                count = Math.Min(width - column, 2);
                                for (bit = 0; bit < count; bit++)
                                {
                                    // The first pixel takes the high nibble; byte 0x3A yields
                                    // indices 3 and 10.
                                    paletteIndex = (DataByte(data, byteIndex) >> ((1 - bit) * 4)) & 0x0f;
                                    color = PaletteColor(palette, paletteIndex);
                                    pixels[row * width + column + bit] = color;
                                }
                            }
                        }

                        break;
                    }

                case 8:
                    {
                        for (row = 0; row < height; row++)
                        {
                            for (column = 0; column < width; column++)
                            {
                                // Rows are not padded, so a pixel's byte offset is simply row *
                                // width + column.
                                pixelValue = DataByte(data, row * width + column);
                                color = PaletteColor(palette, pixelValue);
                                pixels[row * width + column] = color;
                            }
                        }

                        break;
                    }
            }

            return surface;
        }

        /// <summary>
        /// Returns 0 for a null array or an index outside it, so short data reads as clear bits or
        /// palette index 0 instead of throwing.
        /// </summary>
        private static int DataByte(byte[] data, int index)
        {
            return (data != null && index >= 0 && index < data.Length) ? data[index] : 0;
        }

        /// <summary>
        /// Entry index sits at byte offset 4 * index; index 2 reads bytes 8 to 11, with alpha at
        /// byte 11. A null palette or an entry that is negative or does not fit whole gives 0.
        /// </summary>
        private static int PaletteColor(byte[] palette, int index)
        {
            int offset = 4 * index;
            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
            {
                return 0;
            }

            // Reorders the stored R, G, B, A bytes into the 0xAARRGGBB layout used by the
            // surfaces.
            return palette[offset + 3] << 24 | palette[offset] << 16 | palette[offset + 1] << 8 | palette[offset + 2];
        }
    }
}
