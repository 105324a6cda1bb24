/*
 * Static conversions from the rendering engine's types to SkiaSharp: linked path commands become
 * an SKPath, a PDF matrix becomes an SKMatrix, and double arrays become float arrays. It can also
 * test a path for an axis-aligned four-sided closed shape. It unpacks 1-bit stencil masks and 1-,
 * 2-, 4- and 8-bit indexed images from the image's first strip into ARGB int bitmaps, stopping
 * early when the strip runs short.
 */
using Android.Graphics;
using SkiaSharp;
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class SkiaHelper
    {      
        /// <summary>
        /// Command codes compared with GraphicPathItem.ItemCommand.
        /// </summary>
        private const int MoveCommand = 1;
        private const int LineCommand = 2;
        private const int CurveCommand = 3;
        private const int V1CurveCommand = 4;
        private const int V2CurveCommand = 5;
        private const int CloseCommand = 6;

        public SkiaHelper()
        {

        }

        /// <summary>
        /// Walks the items from Start through Next. nx and ny track the current point, which V1
        /// curves need as their first control point; unknown commands are skipped.
        /// </summary>
        internal static SKPath ToSkPath(GraphicPath path)
        {
            SKPath mid = new SKPath();

            float nx = 0, ny = 0;
            GraphicPathItem item = path.Start;

            while (item != null)
            {
                switch (item.ItemCommand)
                {
                    case (MoveCommand):
                        nx = (float)item.Points[0];
                        ny = (float)item.Points[1];
                        mid.MoveTo(nx, ny);
                        break;
                    case (LineCommand):
                        nx = (float)item.Points[0];
                        ny = (float)item.Points[1];
                        mid.LineTo(nx, ny);
                        break;
                    case (CurveCommand):
                        nx = (float)item.Points[4];
                        ny = (float)item.Points[5];
                        mid.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
                        break;
                    // First control point is the current point, so it is read before nx/ny move to
                    // the new end point.
                    case (V1CurveCommand):
                        mid.CubicTo(nx, ny, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);
                        nx = (float)item.Points[2];
                        ny = (float)item.Points[3];
                        break;
                    // Second control point equals the end point, so the end point is passed twice.
                    case (V2CurveCommand):
                        nx = (float)item.Points[2];
                        ny = (float)item.Points[3];
                        mid.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], nx, ny);
                        break;
                    case (CloseCommand):
                        mid.Close();
                        break;
                }

                item = item.Next;
            }

            return mid;
        }

        /// <summary>
        /// PDF maps x' = a·x + c·y + e; with c in M21 and b in M12, this puts M21 in SkewX and M12
        /// in SkewY. Persp2 = 1 keeps the homogeneous row at 0 0 1, so the matrix stays affine.
        /// </summary>
        internal static SKMatrix ToSkMatrix(PdfMatrix matrix)
        {
            return new SKMatrix { Persp2 = 1, ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22, TransX = (float)matrix.TX, TransY = (float)matrix.TY };
        }

        /// <summary>
        /// True only for a Move, exactly three Lines and a Close as the last item, where every line
        /// and the closing edge change exactly one coordinate. For example, M(0,0) L(10,0) L(10,5)
        /// L(0,5) Close is accepted, while a diagonal or zero-length edge rejects the path.
        /// </summary>
        internal static bool IsRectangle(GraphicPath path)
        {
            GraphicPathItem item = path.Start;

            if (item.ItemCommand != MoveCommand)
                return false;

            double x = item.Points[0], y = item.Points[1];

            double sx = x, sy = y;
            double nx = 0, ny = 0;
            int lineCount = 0;

            item = item.Next;

            while (item != null)
            {
                if (item.ItemCommand != LineCommand)
                    return false;


                nx = item.Points[0];
                ny = item.Points[1];

                if ((x == nx && y != ny) || (x != nx && y == ny))
                {
                    x = nx;
                    y = ny;
                    lineCount++;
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


            // After the third line there must still be an item, the Close.
            if (item == null)
                return false;

            if (item.ItemCommand == CloseCommand)
            {
                if ((x == sx && y != sy) || (x != sx && y == sy))
                {
                    return item.Next == null;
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
        }

        internal static float[] ToFloatArray(double[] values)
        {
            float[] mid = new float[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                mid[i] = (float)values[i];
            }

            return mid;
        }

        /// <summary>
        /// Unpacks the 1-bit mask, most significant bit first, with each row padded to whole bytes.
        /// Set bits take alpha color[3], clear bits get alpha 0, and every pixel keeps color's RGB,
        /// since color is ordered R, G, B, A. If the strip is too short, the partly filled surface
        /// is returned.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> StencilMaskToSurface(GraphicImage graphicImage, byte[] color)
        {
            ImageRenderingSurface image = graphicImage.Image as ImageRenderingSurface;
            PdfImageStream imageStream = image.VisualImage.ImageStream as PdfImageStream;
            int imageWidth = image.Width;
            int imageHeight = image.Height;

            int i, j, k, l, m, mask;
            byte[] mid = imageStream.Strips[0];
            // Bytes per row: width 10 gives (10 + 7) >> 3 = 2.
            int offset = (imageWidth + 7) >> 3;

            PdfArgbRenderingSurface<int> surface = new PdfArgbRenderingSurface<int>(imageWidth, imageHeight);
            int[] bitmap = surface.Bitmap;

            for (k = 0; k < imageHeight; k++)
            {
                for (j = 0; j < imageWidth; j += 8)
                {
                    l = (k * offset) + (j >> 3);
                    // The last byte of a row can hold fewer pixels: with width 10, the second byte
                    // gives 2.
                    m = Math.Min(imageWidth - j, 8);

                    if (l >= mid.Length)
                        return surface;

                    for (i = 0; i < m; i++)
                    {
                        mask = (mid[l] >> (7 - i)) & 0x01;
                        // color {255, 0, 0, 128} with a set bit gives 0x80FF0000; with a clear bit
                        // it gives 0x00FF0000.
                        bitmap[(k * imageWidth) + j + i] = (color[3] * mask << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return surface;
        }

        /// <summary>
        /// Palette entries are four bytes R, G, B, A, packed here as ARGB. Index 2 reads bytes 8 to
        /// 11; a missing palette or an index past its end gives 0, transparent black.
        /// </summary>
        private static int PaletteColor(byte[] palette, int ind)
        {
            int p = ind << 2;

            if (palette == null || p + 3 >= palette.Length)
                return 0;

            return (palette[p + 3] << 24) + (palette[p + 0] << 16) + (palette[p + 1] << 8) + palette[p + 2];
        }

        /// <summary>
        /// Converts indexed pixels through the palette for 8, 4, 2 and 1 bits per component. Other
        /// depths leave the bitmap as the surface created it. Sub-byte rows are padded to whole
        /// bytes, and short data returns the surface filled so far.
        /// </summary>
        internal static PdfArgbIntRenderingSurface IndexedImageToSurface(GraphicImage graphicImage)
        {
            ImageRenderingSurface image = graphicImage.Image as ImageRenderingSurface;
            PdfImageStream imageStream = image.VisualImage.ImageStream as PdfImageStream;
            int imageWidth = image.Width;
            int imageHeight = image.Height;
            byte[] palette = image.VisualImage.Palette;
            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(imageWidth, imageHeight);
            int[] bitmap = surface.Bitmap;
            byte[] mid = imageStream.Strips[0];

            int i, j, x, y, k, ind = 0;
            int bitsPerComponent = image.VisualImage.BitsPerComponent;

            switch (bitsPerComponent)
            {
                case 8:
                    for (y = 0; y < imageHeight; y++)
                    {
                        for (x = 0; x < imageWidth; x++)
                        {
                            if ((y * imageWidth) + x >= mid.Length)
                                return surface;

                            ind = mid[(y * imageWidth) + x];
                            bitmap[(y * imageWidth) + x] = PaletteColor(palette, ind);
                        }
                    }
                    break;
                case 4:
                    int offset4 = (imageWidth + 1) >> 1;

                    for (y = 0; y < imageHeight; y++)
                    {
                        for (x = 0; x < imageWidth; x += 2)
                        {
                            k = (y * offset4) + (x >> 1);
                            i = Math.Min(imageWidth - x, 2);

                            if (k >= mid.Length)
                                return surface;

                            for (j = 0; j < i; j++)
                            {
                                // j = 0 shifts by 4 for the high nibble, and j = 1 shifts by 0 for
                                // the low one.
                                ind = (mid[k] >> ((1 - j) << 2)) & 0x0f;
                                bitmap[(y * imageWidth) + x + j] = PaletteColor(palette, ind);
                            }
                        }
                    }
                    break;
                case 2:
                    int offset2 = (imageWidth + 3) >> 2;

                    for (y = 0; y < imageHeight; y++)
                    {
                        for (x = 0; x < imageWidth; x += 4)
                        {
                            k = (y * offset2) + (x >> 2);
                            i = Math.Min(imageWidth - x, 4);

                            if (k >= mid.Length)
                                return surface;

                            for (j = 0; j < i; j++)
                            {
                                // Shifts of 6, 4, 2, 0 take the four pixels from the high bits
                                // down.
                                ind = (mid[k] >> ((3 - j) << 1)) & 0x03;
                                bitmap[(y * imageWidth) + x + j] = PaletteColor(palette, ind);
                            }
                        }
                    }
                    break;
                case 1:
                    int offset = (imageWidth + 7) >> 3;
                    int mask = 8;

                    for (y = 0; y < imageHeight; y++)
                    {
                        for (x = 0; x < imageWidth; x += mask)
                        {
                            k = (y * offset) + (x >> 3);
                            // mask is set again before it is used, so the step x += mask equals
                            // the number of pixels just written, and a short last byte ends the
                            // row exactly at the width.
                            mask = Math.Min(imageWidth - x, 8);

                            if (k >= mid.Length)
                                return surface;

                            for (j = 0; j < mask; j++)
                            {
                                ind = (mid[k] >> (7 - j)) & 0x01;
                                bitmap[(y * imageWidth) + x + j] = PaletteColor(palette, ind);
                            }
                        }
                    }
                    break;
            }

            return surface;
        }
    }
}
