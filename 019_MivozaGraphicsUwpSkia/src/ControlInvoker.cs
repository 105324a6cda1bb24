/*
 * Converts the library's drawing data into SkiaSharp and ARGB pixel forms: operator-coded paths
 * become an SKPath, a PdfMatrix becomes an SKMatrix, and double arrays become float arrays. It
 * also unpacks the first strip of a bit-packed image into an int-per-pixel surface, either as a
 * 1-bit stencil tinted with one color or as palette indexes of 8, 4, 2 or 1 bits. Every method is
 * static and there is no shared state. AvailableRows and PaletteColor keep the unpackers from
 * reading past the strip or the palette.
 */
using System;
using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ControlInvoker
    {
        /// <summary>
        /// Walks OperatorsCount operators starting at OperatorsStart and takes coordinates from
        /// Points starting at PointsStart. Operator codes other than 0 to 5 are skipped and use up
        /// no points.
        /// </summary>
        internal static SKPath SaveAddin(GraphicPath path)
        {
            var skPath = new SKPath();

            // Holds the current point. Every drawing operator updates it, and close leaves it
            // unchanged, because operator 3 needs it as its first control point.
            float x = 0;
            float y = 0;

            // One running index into Points serves all operators; each x,y pair moves it forward
            // by two.
            int pointCounter = path.PointsStart;
            for (int f = path.OperatorsStart; f < path.OperatorsStart + path.OperatorsCount; f++)
            {
                switch (path.Operators[f])
                {
                    case 0: //move to
                        x = (float)path.Points[pointCounter++];
                        y = (float)path.Points[pointCounter++];
                        skPath.MoveTo(x, y);
                        break;
                    case 1: //line to
                        x = (float)path.Points[pointCounter++];
                        y = (float)path.Points[pointCounter++];
                        skPath.LineTo(x, y);
                        break;
                    // Reads six values: two control points and the end point.
                    case 2: //curve to first control point and end point
                        {
                            float x1 = (float)path.Points[pointCounter++];
                            float y1 = (float)path.Points[pointCounter++];
                            float x2 = (float)path.Points[pointCounter++];
                            float y2 = (float)path.Points[pointCounter++];
                            float x3 = (float)path.Points[pointCounter++];
                            float y3 = (float)path.Points[pointCounter++];
                            skPath.CubicTo(x1, y1, x2, y2, x3, y3);
                            x = x3;
                            y = y3;
                            break;
                        }
                    // Reads four values; the current point x,y serves as the first control point.
                    case 3: //curve to second control point and end point
                        {
                            float x2 = (float)path.Points[pointCounter++];
                            float y2 = (float)path.Points[pointCounter++];
                            float x3 = (float)path.Points[pointCounter++];
                            float y3 = (float)path.Points[pointCounter++];
                            skPath.CubicTo(x, y, x2, y2, x3, y3);
                            x = x3;
                            y = y3;
                            break;
                        }
                    // Reads four values; the second point is used both as the second control point
                    // and as the end point.
                    case 4: //curve to first and second control points
                        float xt1 = (float)path.Points[pointCounter++];
                        float yt1 = (float)path.Points[pointCounter++];
                        float xt2 = (float)path.Points[pointCounter++];
                        float yt2 = (float)path.Points[pointCounter++];
                        skPath.CubicTo(xt1, yt1, xt2, yt2, xt2, yt2);
                        x = xt2;
                        y = yt2;
                        break;
                    case 5: //close path
                        skPath.Close();
                        break;
                }
            }

            return skPath;
        }

        
        /// <summary>
        /// Maps the affine PDF matrix so that x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY,
        /// which matches Skia's ScaleX/SkewX/TransX and SkewY/ScaleY/TransY rows. Persp0 and Persp1
        /// stay at zero.
        /// </summary>
        internal static SKMatrix JoinDeployment(PdfMatrix matrix)
        {
            SKMatrix mtx = new SKMatrix();
            // A new SKMatrix is all zeros. Persp2 must be 1, or the homogeneous weight would be 0
            // and no point would map.
            mtx.Persp2 = 1;
            mtx.ScaleX = (float)matrix.M11;
            mtx.SkewX = (float)matrix.M21;
            mtx.SkewY = (float)matrix.M12;
            mtx.ScaleY = (float)matrix.M22;
            mtx.TransX = (float)matrix.TX;
            mtx.TransY = (float)matrix.TY;
            return mtx;

        }

        
        /// <summary>
        /// Narrows each element to float one by one. Magnitudes beyond float range become infinity,
        /// and precision beyond about seven digits is lost.
        /// </summary>
        internal static float[] OrderPane(double[] values)
        {
            float[] floatValues = new float[values.Length];
            for (int counter = 0; counter < values.Length; counter++)
            {
                floatValues[counter] = (float)values[counter];
            }
            return floatValues;
        }


        /// <summary>
        /// Builds a surface from a 1-bit stencil in the image's first strip. Every pixel gets RGB
        /// from maskColorBytes[0..2]. Set bits get alpha maskColorBytes[3] and clear bits get alpha
        /// 0. Example: bytes {255,0,0,128} give 0x80FF0000 for a 1 bit and 0x00FF0000 for a 0 bit.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CloseConfig(GraphicImage image, byte[] maskColorBytes)
        {
            ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
            byte[] strip1 = ((MivaFen.Core.PdfImageStream)imageRenderingSurface.VisualImage.ImageStream).Strips[0];
            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;

            // One bit per pixel, with each row padded to a whole byte; a width of 10 gives 2 bytes
            // per row.
            int stripStride = (width + 7) >> 3; //((width * BitsPerComponent + 7) / 8)
            PdfArgbRenderingSurface<int> renderingSurface = new PdfArgbRenderingSurface<int>(width, height);
            int[] renderingPixels = renderingSurface.Bitmap;
            // Rows past the end of the strip are not written and keep whatever the new surface
            // holds.
            int rows = AvailableRows(strip1, stripStride, height);

            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < width; col += 8)
                {
                    int colorIndex = strip1[row * stripStride + (col / 8)];
                    // The last byte of a row can carry fewer than 8 pixels; with width 10, the
                    // second byte yields only 2.
                    int bitCount = Math.Min(width - col, 8);
                    for (int counter = 0; counter < bitCount; counter++)
                    {
                        // The most significant bit is the leftmost pixel.
                        int addition = (colorIndex >> (7 - counter)) & 1;
                        renderingPixels[(row * width + col + counter)] = (maskColorBytes[3] * addition << 24) + (maskColorBytes[0] << 16) +
                                        (maskColorBytes[1] << 8) + maskColorBytes[2];
                    }
                }
            }

            return renderingSurface;
        }

        /// <summary>
        /// Expands palette indexes of 8, 4, 2 or 1 bits into packed ARGB ints through PaletteColor.
        /// Any other BitsPerComponent matches no case, so no pixels are written.
        /// </summary>
        internal static PdfArgbIntRenderingSurface DisconnectBitmap(GraphicImage image)
        {
            ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;

            byte[] strip1 = ((MivaFen.Core.PdfImageStream)imageRenderingSurface.VisualImage.ImageStream).Strips[0];

            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;
            int bitCount;

            byte[] palette = imageRenderingSurface.VisualImage.Palette;
            PdfArgbIntRenderingSurface renderingSurface = new PdfArgbIntRenderingSurface(width, height);
            int[] renderingPixels = renderingSurface.Bitmap;

            int stripStride;

            switch (imageRenderingSurface.VisualImage.BitsPerComponent)
            {
                case 8:
                    // One byte per index, so the row stride equals the width.
                    int rows8 = AvailableRows(strip1, width, height);
                    for (int row = 0; row < rows8; row++)
                    {
                        for (int col = 0; col < width; col++)
                        {
                            int colorIndex = strip1[row * width + col];
                            renderingPixels[(row * width + col)] = PaletteColor(palette, colorIndex);
                        }
                    }
                    break;
                case 4:
                    // Two indexes per byte, rounded up; a width of 5 gives 3 bytes per row.
                    stripStride = (width + 1) >> 1; //((width * BitsPerComponent + 7) / 8)
                    int colorIndex4 = 0;
                    int rows4 = AvailableRows(strip1, stripStride, height);

                    for (int row = 0; row < rows4; row++)
                    {
                        for (int col = 0; col < width; col += 2)
                        {
                            int colorCodeAddress = row * stripStride + (col >> 1);
                            bitCount = Math.Min(width - col, 2);

                            for (int counter = 0; counter < bitCount; counter++)
                            {
                                // Counter 0 shifts by 4 and takes the high nibble, and counter 1
                                // takes the low nibble. The byte 0x3A yields indexes 3 and 10.
                                colorIndex4 = ((strip1[colorCodeAddress]) >> (4 * (1 - counter))) & 0xf;
                                renderingPixels[(row * width + col + counter)] = PaletteColor(palette, colorIndex4);
                            }
                        }
                    }
                    break;
                case 2:
                    // Four indexes per byte, rounded up; a width of 5 gives 2 bytes per row.
                    stripStride = (width + 3) >> 2; //((width * BitsPerComponent + 7) / 8)
                    int colorIndex2 = 0;
                    int rows2 = AvailableRows(strip1, stripStride, height);

                    for (int row = 0; row < rows2; row++)
                    {
                        for (int col = 0; col < width; col += 4)
                        {
                            int colorCodeAddress = row * stripStride + (col >> 2);
                            bitCount = Math.Min(width - col, 4);

                            for (int counter = 0; counter < bitCount; counter++)
                            {
                                // Shifts of 6, 4, 2 and 0 read from the most significant pair
                                // down; the byte 0b11100100 yields 3, 2, 1, 0.
                                colorIndex2 = ((strip1[colorCodeAddress]) >> (2 * (3 - counter))) & 3;
                                renderingPixels[(row * width + col + counter)] = PaletteColor(palette, colorIndex2);
                            }
                        }
                    }
                    break;
                case 1:
                    stripStride = (width + 7) >> 3; //((width * BitsPerComponent + 7) / 8)
                    bitCount = 8;

                    int colorIndex1 = 0;
                    int rows1 = AvailableRows(strip1, stripStride, height);

                    for (int row = 0; row < rows1; row++)
                    {
                        for (int col = 0; col < width; col += 8)
                        {
                            int colorCodeAddress = row * stripStride + (col / 8);
                            bitCount = Math.Min(width - col, 8);

                            for (int counter = 0; counter < bitCount; counter++)
                            {
                                // The most significant bit is the leftmost pixel, so with a
                                // two-entry palette index 0 comes from a clear bit.
                                colorIndex1 = ((strip1[colorCodeAddress]) >> (7 - counter)) & 1;
                                renderingPixels[(row * width + col + counter)] = PaletteColor(palette, colorIndex1);
                            }
                        }
                    }
                    break;
            }

            return renderingSurface;
        }

        /// <summary>
        /// Caps the row count at the number of whole rows the strip holds. A length of 25 with
        /// stride 4 and height 10 gives 6 rows. A stride of 0 or less returns the height, which
        /// happens only when the width is 0 and the column loops do nothing.
        /// </summary>
        private static int AvailableRows(byte[] strip, int stripStride, int height)
        {
            if (stripStride <= 0)
                return height;
            return Math.Min(height, strip.Length / stripStride);
        }

        /// <summary>
        /// Entry i is bytes 4i to 4i+3 read as R, G, B, A and packed as 0xAARRGGBB. A null palette,
        /// a negative index or an entry past the end returns 0. Example: bytes {10,20,30,255} at
        /// index 2 give 0xFF0A141E.
        /// </summary>
        private static int PaletteColor(byte[] palette, int colorIndex)
        {
            int offset = colorIndex * 4;
            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
                return 0;
            return (palette[offset + 3] << 24) + (palette[offset] << 16) +
                   (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }
}
