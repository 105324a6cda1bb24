/*
 * Converts renderer data into SkiaSharp types and 32-bit ARGB pixel buffers. ToSKPath replays a
 * GraphicPath's operator codes against its flat point array, ToSKMatrix maps an affine matrix onto
 * SKMatrix, and ToFloatArray narrows doubles to floats. The two surface builders unpack the first
 * strip of an image stream, either a 1-bit stencil painted in one color or 1/2/4/8-bit palette
 * indices, into one int per pixel in row-major order. A buffer that runs short or a palette index
 * out of range leaves that pixel unwritten instead of throwing.
 */
using System;
using MivaFen.Rendering.Core;
using SkiaSharp;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.DataFilters;
using MivaFen.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Uwp.Skia
{
    class SkiaConverter
    {
        /// <summary>
        /// Operators run from OperatorsStart for OperatorsCount entries, and points are consumed in
        /// order from PointsStart, two values per coordinate pair. cx and cy track the current
        /// point that case 3 needs, and an unrecognized code consumes no points.
        /// </summary>
        internal static SKPath ToSKPath(GraphicPath path)
        {
            SKPath pt = new SKPath();
            float cx = 0;
            float cy = 0;
            float px, py, px1, py1, px2, py2;

            int pc = path.PointsStart;
            int oc = path.OperatorsStart;

            for (; oc < path.OperatorsStart + path.OperatorsCount; oc++)
            {
                switch (path.Operators[oc])
                {
                    //moveto
                    case 0:
                        cx = (float)path.Points[pc++];
                        cy = (float)path.Points[pc++];
                        pt.MoveTo(cx, cy);
                        break;

                    //lineto
                    case 1:
                        cx = (float)path.Points[pc++];
                        cy = (float)path.Points[pc++];
                        pt.LineTo(cx, cy);

                        break;

                    //control curveto
                    case 2:
                        px = (float)path.Points[pc++];
                        py = (float)path.Points[pc++];
                        px1 = (float)path.Points[pc++];
                        py1 = (float)path.Points[pc++];
                        px2 = (float)path.Points[pc++];
                        py2 = (float)path.Points[pc++];
                        pt.CubicTo(px, py, px1, py1, px2, py2);
                        // Updates the current point so that a following case-3 curve starts from
                        // here.
                        cx = px2;
                        cy = py2;
                        break;

                    //initial control curveto
                    case 3:
                        px1 = (float)path.Points[pc++];
                        py1 = (float)path.Points[pc++];
                        px2 = (float)path.Points[pc++];
                        py2 = (float)path.Points[pc++];
                        // The first control point is the current point.
                        pt.CubicTo(cx, cy, px1, py1, px2, py2);
                        cx = px2;
                        cy = py2;
                        break;

                    //final control curveto
                    case 4:
                        px = (float)path.Points[pc++];
                        py = (float)path.Points[pc++];
                        px2 = (float)path.Points[pc++];
                        py2 = (float)path.Points[pc++];
                        // The second control point equals the end point.
                        pt.CubicTo(px, py, px2, py2, px2, py2);
                        cx = px2;
                        cy = py2;
                        break;

                    case 5:
                        pt.Close();
                        break;
                }
            }

            return pt;
        }

        internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
        {
            SKMatrix m = new SKMatrix();

                // The Persp0 and Persp1 fields stay at the default 0 and Persp2 is 1, so the
                // result is affine; M21 goes to SkewX and M12 to SkewY.
                m.Persp2 = 1.0f;
                m.ScaleX = (float)matrix.M11;
                m.SkewX = (float)matrix.M21;
                m.SkewY = (float)matrix.M12;
                m.ScaleY = (float)matrix.M22;
                m.TransX = (float)matrix.TX;
                m.TransY = (float)matrix.TY;

            return m;
        }

        internal static float[] ToFloatArray(double[] values)
        {
            // An empty input gives an empty array; values beyond float range become infinity.
            float[] af = new float[values.Length];
            for (int f = 0; f < values.Length; f++)
            {
                af[f] = (float)values[f];
            }
            return af;
        }

        /// <summary>
        /// Each bit is one pixel, most significant bit first, with rows padded to whole bytes. A
        /// set bit gives alpha color[3] and RGB from color[0..2]; a clear bit gives the same RGB
        /// with alpha 0. For example, color {255,0,0,255} with bit 1 gives 0xFFFF0000. The image
        /// must wrap an ImageRenderingSurface with a PdfImageStream, or the dereferences below
        /// throw.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
        {
            
            ImageRenderingSurface ir = image.Image as ImageRenderingSurface;
            
            var imgStream = ir.VisualImage.ImageStream as PdfImageStream;

            int w = ir.Width;
            int h = ir.Height;

            var buffer = imgStream.Strips[0];
            // Bytes per padded row: w = 10 gives 2.
            int stride = (w + 7) / 8;
          
            PdfArgbRenderingSurface<int> surface = new PdfArgbRenderingSurface<int>(w, h);
            int[] bitmap = surface.Bitmap;

            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x += 8)
                {
                    int stripPosition = y * stride + x / 8;                      

                    // Limits the last byte of a row: with w = 10, x = 8 takes only 2 bits.
                    for (int i = 0, available = Math.Min(w - x, 8); i < available; i++)
                    {                       
                        // A short buffer stops this byte, leaving its remaining pixels as
                        // allocated.
                        if (stripPosition >= buffer.Length)
                            break;
                        // i = 0 reads bit 7 and i = 7 reads bit 0.
                        int value = (buffer[stripPosition] >> 7 - i) & 1;
                        // Multiplication binds tighter than the shift, so alpha is color[3] or 0.
                        // Alpha of 128 or more makes the int negative while the bit layout stays
                        // correct.
                        bitmap[y * w + x + i] = (color[3] * value << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

                    }
                }
            }

            return surface;
        }

        /// <summary>
        /// Palette entries are 4 bytes in R,G,B,A order and are repacked as ARGB. BitsPerComponent
        /// values other than 1, 2, 4 and 8 return the surface with no pixels written.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreatePaletteImageSurface(GraphicImage image)
        {
            var ir = image.Image as ImageRenderingSurface;

            var imgStream = ir.VisualImage.ImageStream as PdfImageStream;

            int w = ir.Width;
            int h = ir.Height;

            var pallete = ir.VisualImage.Palette;

            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(w, h);
            int[] bitmap = surface.Bitmap;

            byte[] buffer = imgStream.Strips[0];

            switch (ir.VisualImage.BitsPerComponent)
            {
                case 8:
                    for (int y = 0; y < h; y++)
                    {
                        for (int x = 0; x < w; x++)
                        {
                            // 8-bit rows have no padding, so a pixel's index is y*w + x; a short
                            // buffer ends the row.
                            if (y * w + x >= buffer.Length)
                                break;
                            int value = buffer[y * w + x];
                            // Skips indices past the palette: with 16 entries (64 bytes), index 16
                            // needs byte 67 and is skipped.
                            if (4 * value + 3 >= pallete.Length)
                                continue;

                            bitmap[y * w + x] = (pallete[4 * value + 3] << 24) + (pallete[4 * value + 0] << 16) + (pallete[4 * value + 1] << 8) + pallete[4 * value + 2];
                        }
                    }
                    break;

                case 4:
                    // Two pixels per byte with padded rows: w = 5 gives 3 bytes per row.
                    int width44 = (w + 1) / 2;
                    int byte44;

                    for (int y = 0; y < h; y++)
                    {
                        for (int x = 0; x < w; x += 2)
                        {
                            int stripPosition = y * width44 + x / 2;
                            if (stripPosition >= buffer.Length)
                                break;
                            byte44 = buffer[stripPosition];

                            for (int i = 0, available = Math.Min(w - x, 2); i < available; i++)
                            {
                                // High nibble first: byte 0xA3 yields 10, then 3.
                                int value = (byte44 >> (1 - i) * 4) & 0x0F;
                                if (4 * value + 3 >= pallete.Length)
                                    continue;
                                bitmap[y * w + x + i] = (pallete[4 * value + 3] << 24) + (pallete[4 * value + 0] << 16) + (pallete[4 * value + 1] << 8) + pallete[4 * value + 2];
                            }
                        }
                    }
                    break;

                case 2:
                    // Four pixels per byte: w = 5 gives 2 bytes per row.
                    int width24 = (w + 3) / 4;
                    int byte24;

                    for (int y = 0; y < h; y++)
                    {
                        for (int x = 0; x < w; x += 4)
                        {
                            int stripPosition = y * width24 + x / 4;
                            if (stripPosition >= buffer.Length)
                                break;
                            byte24 = buffer[stripPosition];

                            for (int i = 0, available = Math.Min(w - x, 4); i < available; i++)
                            {
                                // Highest pair first: byte 0xE4 yields 3, 2, 1, 0.
                                int value = (byte24 >> (3 - i) * 2) & 0x3;
                                if (4 * value + 3 >= pallete.Length)
                                    continue;
                                bitmap[y * w + x + i] = (pallete[4 * value + 3] << 24) + (pallete[4 * value + 0] << 16) + (pallete[4 * value + 1] << 8) + pallete[4 * value + 2];
                            }
                        }
                    }
                    break;

                case 1:
                    // Eight pixels per byte, with the same padding as the stencil mask.
                    int width14 = (w + 7) / 8;
                    int byte14;
                    for (int y = 0; y < h; y++)
                    {
                        for (int x = 0; x < w; x += 8)
                        {
                            int stripPosition = y * width14 + x / 8;
                            if (stripPosition >= buffer.Length)
                                break;
                            byte14 = buffer[stripPosition];

                            for (int i = 0, available = Math.Min(w - x, 8); i < available; i++)
                            {
                                // Most significant bit first, so the palette holds at most two
                                // usable entries here.
                                int value = (byte14 >> 7 - i) & 1;
                                if (4 * value + 3 >= pallete.Length)
                                    continue;

                                bitmap[y * w + x + i] = (pallete[4 * value + 3] << 24) + (pallete[4 * value + 0] << 16) + (pallete[4 * value + 1] << 8) + pallete[4 * value + 2];
                            }
                        }
                    }
                    break;
            }

            return surface;
        }
    }
}
