/*
 * Converts renderer data into SkiaSharp and bitmap form. Paths are walked operator by operator
 * into an SKPath, and a PDF matrix is mapped onto an affine SKMatrix. Double arrays are narrowed
 * to float. Two image helpers expand packed pixel data (a 1-bit stencil mask tinted with one
 * color, or palette indices of 1, 2, 4 or 8 bits) into ARGB int bitmaps. Rows are read as whole
 * bytes, high bits first.
 */
using System;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class SkiaConverter
    {
        /// <summary>
        /// Walks OperatorsCount operators from OperatorsStart and takes points in order from
        /// PointsStart. Move and line each use 2 doubles, a full curve uses 6, the two short curve
        /// forms use 4 each, and close uses none. x0/y0 track the current point that operator 3
        /// needs.
        /// </summary>
        internal static SkiaSharp.SKPath ToSKPath(MivaFen.Rendering.Core.GraphicPath path)
        {
            SkiaSharp.SKPath skPath = new SkiaSharp.SKPath();

            float x0 = 0f;
            float y0 = 0f;

            float x1;
            float y1;
            float x2;
            float y2;
            float x3;
            float y3;

            int pointStart = path.PointsStart;
            int operatorsStart = path.OperatorsStart;

            // Unknown operator codes match no case, so they take no points and are skipped.
            while (operatorsStart < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorsStart])
                {
                    case 0: // move to
                        x0 = (float)path.Points[pointStart++];
                        y0 = (float)path.Points[pointStart++];
                        skPath.MoveTo(x0, y0);
                        break;

                    case 1: // line to
                        x0 = (float)path.Points[pointStart++];
                        y0 = (float)path.Points[pointStart++];
                        skPath.LineTo(x0, y0);
                        break;

                    case 2: // bezier curve
                        x1 = (float)path.Points[pointStart++];
                        y1 = (float)path.Points[pointStart++];
                        x2 = (float)path.Points[pointStart++];
                        y2 = (float)path.Points[pointStart++];
                        x3 = (float)path.Points[pointStart++];
                        y3 = (float)path.Points[pointStart++];
                        skPath.CubicTo(x1, y1, x2, y2, x3, y3);
                        // Keeping the end point as the current point lets a following operator 3
                        // start its curve from the right place.
                        x0 = x3;
                        y0 = y3;
                        break;

                    case 3: // bezier curve, first control point is the current point
                        x2 = (float)path.Points[pointStart++];
                        y2 = (float)path.Points[pointStart++];
                        x3 = (float)path.Points[pointStart++];
                        y3 = (float)path.Points[pointStart++];
                        skPath.CubicTo(x0, y0, x2, y2, x3, y3);
                        x0 = x3;
                        y0 = y3;
                        break;

                    case 4: // bezier curve, second control point is the end point
                        x1 = (float)path.Points[pointStart++];
                        y1 = (float)path.Points[pointStart++];
                        x3 = (float)path.Points[pointStart++];
                        y3 = (float)path.Points[pointStart++];
                        // The end point is repeated as the second control point, so the curve
                        // arrives at its end along the line from the first control point.
                        skPath.CubicTo(x1, y1, x3, y3, x3, y3);
                        x0 = x3;
                        y0 = y3;
                        break;

                    case 5: // close path
                        skPath.Close();
                        break;
                }

                operatorsStart++;
            }

            return skPath;
        }

        /// <summary>
        /// M21 goes to SkewX and M12 to SkewY, so Skia computes x' = M11*x + M21*y + TX and y' =
        /// M12*x + M22*y + TY. Persp0 and Persp1 stay 0 and Persp2 is 1, which keeps the matrix
        /// affine.
        /// </summary>
        internal static SkiaSharp.SKMatrix ToSKMatrix(MivaFen.Graphics.PdfMatrix matrix)
        {
            return new SkiaSharp.SKMatrix
            {
                Persp2 = 1f,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY,
            };
        }

        /// <summary>
        /// Each value is narrowed to float, so precision beyond float is lost.
        /// </summary>
        internal static float[] ToFloatArray(double[] values)
        {
            float[] ret = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                ret[i] = (float)values[i];
            }

            return ret;
        }

        /// <summary>
        /// Turns a 1-bit mask into ARGB pixels of one color given as R, G, B, A bytes. A set bit
        /// gets alpha color[3] and a clear bit gets alpha 0 with the same RGB.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> CreateStencilMaskSurface(MivaFen.Rendering.Core.GraphicImage image, byte[] color)
        {
            var imgRenderSurface = image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
            var imgStream = imgRenderSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            int width = imgRenderSurface.Width;
            int height = imgRenderSurface.Height;

            int i;
            int x;
            int y;
            int byteIndx;
            int bitNum;
            int dataByte;
            int alpha;

            byte[] imageData = imgStream.Strips[0];
            // Rows are padded to whole bytes: width 10 gives 2 bytes per row, and pixels 8 and 9
            // sit in the top two bits of the second byte.
            int scanlineLength = (width + 7) / 8;
            MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> renderSurface = new MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int>(width, height);
            int[] ret = renderSurface.Bitmap;

            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x += 8)
                {
                    byteIndx = y * scanlineLength + x / 8;
                    // When the data ends early, the loop stops at that row, and the pixels not
                    // reached keep whatever the new surface holds.
                    if (byteIndx >= imageData.Length)
                    {
                        break;
                    }

                    // The last byte of a row may hold fewer than 8 pixels, so only width - x bits
                    // are read from it.
                    bitNum = System.Math.Min(8, width - x);
                    for (i = 0; i < bitNum; i++)
                    {
                        dataByte = ((imageData[byteIndx] >> (7 - i)) & 0x1);
                        alpha = dataByte * color[3];
                        // Packs as 0xAARRGGBB; color {255, 0, 0, 255} with a set bit gives
                        // 0xFFFF0000, which is negative as an int but holds the right bits.
                        ret[y * width + x + i] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return renderSurface;
        }

        /// <summary>
        /// Expands palette indices into ARGB pixels through PaletteColor. Only 1, 2, 4 and 8 bits
        /// per component are handled; any other depth returns the surface without writing to it.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface CreateIndexedImageSurface(MivaFen.Rendering.Core.GraphicImage image)
        {
            var imgRenderSurface = image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
            var imgStream = imgRenderSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            int width = imgRenderSurface.Width;
            int height = imgRenderSurface.Height;

            int i;
            int x;
            int y;
            int byteIndx;
            int bitNum;
            int index;
            byte[] palette = imgRenderSurface.VisualImage.Palette;
            MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface renderSurface = new MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface(width, height);
            int[] ret = renderSurface.Bitmap;
            byte[] imageData = imgStream.Strips[0];

            switch (imgRenderSurface.VisualImage.BitsPerComponent)
            {
                case 4:
                    {
                        // Two pixels per byte, with rows padded to whole bytes: width 5 needs 3
                        // bytes per row.
                        int scanlineLength = (width + 1) / 2;
                        index = 0;

                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 2)
                            {
                                byteIndx = y * scanlineLength + x / 2;
                                if (byteIndx >= imageData.Length)
                                {
                                    break;
                                }

                                bitNum = System.Math.Min(2, width - x);
                                for (i = 0; i < bitNum; i++)
                                {
                                    // i = 0 shifts by 4 to take the high nibble, and i = 1 takes
                                    // the low nibble; a byte 0x3A gives indices 3 and 10.
                                    index = (imageData[byteIndx] >> (4 * (1 - i))) & 0xF;
                                    ret[y * width + x + i] = PaletteColor(palette, index);
                                }
                            }
                        }

                        break;
                    }

                case 2:
                    {
                        // Four pixels per byte: width 6 needs 2 bytes per row, and the second byte
                        // uses only its top 4 bits.
                        int scanlineLength = (width + 3) / 4;
                        index = 0;

                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 4)
                            {
                                byteIndx = y * scanlineLength + x / 4;
                                if (byteIndx >= imageData.Length)
                                {
                                    break;
                                }

                                bitNum = System.Math.Min(4, width - x);
                                for (i = 0; i < bitNum; i++)
                                {
                                    // Shifts of 6, 4, 2 and 0 take the 2-bit fields from the high
                                    // bits down; a byte 0xE4 gives indices 3, 2, 1 and 0.
                                    index = (imageData[byteIndx] >> (2 * (3 - i))) & 0x3;
                                    ret[y * width + x + i] = PaletteColor(palette, index);
                                }
                            }
                        }

                        break;
                    }

                case 8:
                    {
                        // One byte per pixel needs no row padding, so the data index equals the
                        // pixel index.
                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x++)
                            {
                                if (y * width + x >= imageData.Length)
                                {
                                    break;
                                }

                                int byteInd = imageData[y * width + x];
                                ret[y * width + x] = PaletteColor(palette, byteInd);
                            }
                        }

                        break;
                    }

                case 1:
                    {
                        // Same bit layout as the stencil mask, but each bit picks palette entry 0
                        // or 1.
                        int scanlineLength = (width + 7) / 8;
                        bitNum = 8;
                        index = 0;

                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 8)
                            {
                                byteIndx = y * scanlineLength + x / 8;
                                if (byteIndx >= imageData.Length)
                                {
                                    break;
                                }

                                bitNum = System.Math.Min(width - x, 8);
                                for (i = 0; i < bitNum; i++)
                                {
                                    index = (imageData[byteIndx] >> (7 - i)) & 0x1;
                                    ret[y * width + x + i] = PaletteColor(palette, index);
                                }
                            }
                        }
                    }

                    break;

                default: break;
            }

            return renderSurface;
        }

        /// <summary>
        /// A palette entry is 4 bytes in R, G, B, A order at index * 4, returned as 0xAARRGGBB. For
        /// index 2 the offset is 8, and the palette must be at least 12 bytes long, or else 0
        /// (transparent black) is returned. A null palette or negative index also returns 0.
        /// </summary>
        private static int PaletteColor(byte[] palette, int index)
        {
            int offset = index * 4;
            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
            {
                return 0;
            }

            return (palette[offset + 3] << 24) + (palette[offset + 0] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }
}
