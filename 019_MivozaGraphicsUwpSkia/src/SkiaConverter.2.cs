/*
 * Converts MivaFen graphics objects into forms SkiaSharp can draw: paths to SKPath, PDF matrices
 * to SKMatrix, and packed image data to 32-bit ARGB surfaces. ConvertPath walks the linked list of
 * path items and replays each command on an SKPath, and IsRectangle checks the same list for an
 * axis-aligned rectangle. The two image converters unpack 1-, 2-, 4- or 8-bit rows from the first
 * strip of the image stream. Indexed pixels are looked up through PaletteColor, which packs
 * four-byte palette entries into ARGB ints. Every member is static and no state is kept between
 * calls.
 */
using System;
using System.Linq;
using SkiaSharp;
using Mivoza.Graphics.Uwp;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class SkiaConverter
    {
        internal static SKPath ConvertPath(GraphicPath path)
        {
            SKPath result = new SKPath();

            GraphicPathItem pathItem;
            // x and y track the current point, which command 4 needs as its first control point.
            float x = 0, y = 0;

            pathItem = path.Start;

            while (pathItem != null)
            {
                // Command codes outside 1–6 add nothing to the path.
                switch (pathItem.ItemCommand)
                {
                    case 1: //Move 
                        x = (float)pathItem.Points[0];
                        y = (float)pathItem.Points[1];
                        result.MoveTo(x, y);
                        break;

                    case 2: //Line
                        x = (float)pathItem.Points[0];
                        y = (float)pathItem.Points[1];
                        result.LineTo(x, y);
                        break;

                    case 3: //Curve              
                        x = (float)pathItem.Points[4];
                        y = (float)pathItem.Points[5];
                        result.CubicTo((float)pathItem.Points[0], (float)pathItem.Points[1],
                            (float)pathItem.Points[2], (float)pathItem.Points[3], (float)pathItem.Points[4], (float)pathItem.Points[5]);
                        break;

                    // Takes two points: the current point doubles as the first control point, and
                    // the second point given is the end.
                    case 4: //Curve.
                        result.CubicTo(x, y, (float)pathItem.Points[0], (float)pathItem.Points[1],
                           (float)pathItem.Points[2], (float)pathItem.Points[3]);

                        x = (float)pathItem.Points[2];
                        y = (float)pathItem.Points[3];

                        break;

                    // Takes two points: the first is a control point, and the second is both the
                    // last control point and the end.
                    case 5:
                        x = (float)pathItem.Points[2];
                        y = (float)pathItem.Points[3];
                        result.CubicTo((float)pathItem.Points[0], (float)pathItem.Points[1],
                            (float)pathItem.Points[2], (float)pathItem.Points[3], x, y);
                        break;

                    case 6: //Close path.
                        result.Close();
                        break;
                }

                pathItem = pathItem.Next;
            }

            return result;
        }

        internal static SKMatrix ConvertMatrix(PdfMatrix pdfMatrix)
        {
            // Persp0 and Persp1 keep their default 0 and Persp2 is 1, so the matrix stays affine.
            // Skia maps x' = ScaleX·x + SkewX·y + TransX, so placing M21 in SkewX and M12 in SkewY
            // reproduces PDF's row-vector transform.
            SKMatrix matrix = new SKMatrix();

            matrix.Persp2 = 1;
            matrix.ScaleX = (float)pdfMatrix.M11;
            matrix.SkewX = (float)pdfMatrix.M21;
            matrix.SkewY = (float)pdfMatrix.M12;
            matrix.ScaleY = (float)pdfMatrix.M22;
            matrix.TransX = (float)pdfMatrix.TX;
            matrix.TransY = (float)pdfMatrix.TY;

            return matrix;
        }

        internal static bool IsRectangle(GraphicPath path)
        {
            GraphicPathItem pathItem = path.Start;

            // A rectangle must start with a move. For example, move(0,0), line(10,0), line(10,5),
            // line(0,5), close passes every check below.
            if (pathItem.ItemCommand != 1)
                return false;

            double x0 = pathItem.Points[0], y0 = pathItem.Points[1];
            double x1 = x0, y1 = y0, x2 = 0, y2 = 0;
            int idx = 0;

            pathItem = pathItem.Next;

            while (pathItem != null)
            {
                if (pathItem.ItemCommand != 2)
                    return false;

                x2 = pathItem.Points[0];
                y2 = pathItem.Points[1];

                // Each step must change exactly one coordinate; a diagonal or zero-length step
                // rejects the path.
                if (x0 == x2 && y0 != y2 || x0 != x2 && y0 == y2)
                {
                    x0 = x2;
                    y0 = y2;
                    idx++;
                }
                else
                    return false;

                pathItem = pathItem.Next;

                // After three sides the next item must be the close, so a fourth explicit line
                // back to the start returns false.
                if (idx == 3)
                    break;
            }

            if (idx != 3)
                return false;

            if (pathItem == null)
                return false;

            if (pathItem.ItemCommand != 6)
                return false;

            // The implied closing side from the last point back to the start must also be
            // axis-aligned, and nothing may follow the close. In the example, (0,5) to (0,0) keeps
            // x, so the path passes.
            if ((x0 == x1 && y0 != y1 || x0 != x1 && y0 == y1) && pathItem.Next == null)
                return true;
            else
                return false;
        }

        internal static float[] ConvertToFloatArray(double[] values)
        {
            float[] result = new float[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }

            return result;
        }

        internal static PdfArgbRenderingSurface<int> ConvertImageMask(GraphicImage image, byte[] color)
        {
            // Only the first strip is read; rows are packed one bit per pixel, most significant
            // bit first.
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            byte[] strip = imageStream.Strips[0];
            int width = surface.Width, height = surface.Height;
            // Rows are padded to whole bytes: width 10 gives stride 2, and the bits limit takes
            // only 2 pixels from the second byte.
            int stride = (width + 7) / 8;
            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);
            int[] resultBitmap = result.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x += 8)
                {
                    int pos = y * stride + x / 8;
                    // When the data ends early, the rest of this row is skipped; later rows are
                    // still visited and stop at the same check.
                    if (pos >= strip.Length)
                        break;
                    int bits = Math.Min(width - x, 8);

                    for (int i = 0; i < bits; i++)
                    {
                        int pixel = (strip[pos] >> 7 - i) & 0x1;

                        // color is read as R, G, B, A at indices 0–3. Set bits take alpha
                        // color[3], and clear bits get alpha 0 with the same RGB.
                        resultBitmap[y * width + x + i] = (color[3] * pixel << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return result;
        }

        internal static PdfArgbIntRenderingSurface ConvertIndexedImage(GraphicImage image)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            int width = surface.Width, height = surface.Height;
            byte[] palette = surface.VisualImage.Palette;
            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
            int[] resultBitmap = result.Bitmap;
            byte[] strip = imageStream.Strips[0];
            int stride;
            int i;
            int x;
            int y;
            int bits;
            int index;
            int pixelIndex = 0;

            // Only 8, 4, 2 and 1 bits per index are unpacked; any other depth returns the surface
            // without writing pixels.
            switch (surface.VisualImage.BitsPerComponent)
            {
                case 8:

                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x++)
                        {
                            // 8-bit rows are taken as unpadded, one byte per pixel at y*width+x.
                            if (y * width + x >= strip.Length)
                                break;
                            index = strip[y * width + x];
                            resultBitmap[y * width + x] = PaletteColor(palette, index);
                        }
                    }

                    break;

                case 4:

                    // Two indices per byte, high nibble first: byte 0xA3 gives indices 10 then 3.
                    // Odd widths pad each row to a whole byte.
                    stride = (width + 1) / 2;

                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 2)
                        {
                            int pos = y * stride + x / 2;
                            if (pos >= strip.Length)
                                break;
                            bits = Math.Min(width - x, 2);

                            for (i = 0; i < bits; i++)
                            {
                                pixelIndex = (strip[pos] >> 4 * (1 - i)) & 0xF;
                                resultBitmap[y * width + x + i] = PaletteColor(palette, pixelIndex);
                            }
                        }
                    }

                    break;

                case 2:

                    // Four indices per byte, from the top bits down, shifting by 6, 4, 2 and then
                    // 0.
                    stride = (width + 3) / 4;

                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 4)
                        {
                            int pos = y * stride + x / 4;
                            if (pos >= strip.Length)
                                break;
                            bits = Math.Min(width - x, 4);

                            for (i = 0; i < bits; i++)
                            {
                                pixelIndex = (strip[pos] >> 2 * (3 - i)) & 0x3;
                                resultBitmap[y * width + x + i] = PaletteColor(palette, pixelIndex);
                            }
                        }
                    }

                    break;

                default:
                    break;

                case 1:

                    // Eight indices per byte, most significant bit first, as in ConvertImageMask.
                    stride = (width + 7) / 8;
                    bits = 8;

                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 8)
                        {
                            int pos = y * stride + x / 8;
                            if (pos >= strip.Length)
                                break;
                            bits = Math.Min(width - x, 8);

                            for (i = 0; i < bits; i++)
                            {
                                pixelIndex = (strip[pos] >> 7 - i) & 0x1;
                                resultBitmap[y * width + x + i] = PaletteColor(palette, pixelIndex);
                            }
                        }
                    }

                    break;
            }

            return result;

        }

        private static int PaletteColor(byte[] palette, int index)
        {
            // Palette entries are four bytes, read as R, G, B, A: index 2 uses bytes 8 to 11.
            int offset = index * 4;

            // A missing palette or an index past its end yields 0, which is fully transparent
            // black.
            if (palette == null || offset + 3 >= palette.Length)
                return 0;

            return (palette[offset + 3] << 24) + (palette[offset] << 16) +
                (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }
}
