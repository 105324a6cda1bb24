/*
 * Converts the renderer's path, matrix, color and image data into SkiaSharp and ARGB forms. The
 * methods are static and do not depend on each other. ConnectDatabase replays path operators into
 * an SKPath, UnregisterClient and EnableClient convert a matrix and a color array, and ToggleView
 * and CloseConnection expand packed 1-bit mask data and palette-indexed image data into 32-bit
 * ARGB pixels. Those two read through StripByte and PaletteArgb, which return 0 for out-of-range
 * indices instead of throwing.
 */
using System;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using Windows.UI.Xaml.Media;

using SkiaSharp;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class OptionsLoader
	{
        /// <summary>
        /// Operator codes found in GraphicPath.Operators; in order they consume 2, 2, 6, 4, 4 and 0
        /// coordinates.
        /// </summary>
        private const int MoveToOperator = 0;
        private const int LineToOperator = 1;
        private const int CurveToOperator = 2;
        private const int CurveToFromCurrentPointOperator = 3;
        private const int CurveToEndPointOperator = 4;
        private const int ClosePathOperator = 5;

        /// <summary>
        /// Walks OperatorsCount operators from OperatorsStart while i reads Points as x,y pairs
        /// from PointsStart; cx and cy track the current point for operator 3. Example: operators
        /// 0, 1, 5 with points 0,0,10,0 give MoveTo(0,0), LineTo(10,0), Close. A code outside 0 to
        /// 5 is skipped and consumes no points.
        /// </summary>
        internal static SKPath ConnectDatabase(GraphicPath path)
        {
            SKPath p2 = new SKPath();

            float cx = 0;
            float cy = 0;

            int i = path.PointsStart;

            for (int p = path.OperatorsStart; p < path.OperatorsStart + path.OperatorsCount; p++)
            {
                switch (path.Operators[p])
                {
                    case MoveToOperator:
                        cx = (float)path.Points[i++];
                        cy = (float)path.Points[i++];
                        p2.MoveTo(cx, cy);
                        break;

                    case LineToOperator:
                        cx = (float)path.Points[i++];
                        cy = (float)path.Points[i++];
                        p2.LineTo(cx, cy);
                        break;

                    case CurveToOperator:
                        {
                            float x1 = (float)path.Points[i++];
                            float y1 = (float)path.Points[i++];
                            float x2 = (float)path.Points[i++];
                            float y2 = (float)path.Points[i++];
                            float x3 = (float)path.Points[i++];
                            float y3 = (float)path.Points[i++];

                            p2.CubicTo(x1, y1, x2, y2, x3, y3);

                            cx = x3;
                            cy = y3;

                            break;
                        }
                    // The current point stands in for the first control point.
                    case CurveToFromCurrentPointOperator:
                        {
                            float x2 = (float)path.Points[i++];
                            float y2 = (float)path.Points[i++];
                            float x3 = (float)path.Points[i++];
                            float y3 = (float)path.Points[i++];

                            p2.CubicTo(cx, cy, x2, y2, x3, y3);

                            cx = x3;
                            cy = y3;

                            break;
                        }

                    // The end point doubles as the second control point.
                    case CurveToEndPointOperator:
                        {
                            float x1 = (float)path.Points[i++];
                            float y1 = (float)path.Points[i++];
                            float x3 = (float)path.Points[i++];
                            float y3 = (float)path.Points[i++];

                            p2.CubicTo(x1, y1, x3, y3, x3, y3);

                            cx = x3;
                            cy = y3;

                            break;
                        }

                    // Consumes no points and leaves cx and cy unchanged.
                    case ClosePathOperator:
                        p2.Close();
                        break;
                }
            }

            return p2;
        }

        /// <summary>
        /// The resulting Skia matrix maps x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY, and
        /// the 0, 0, 1 last row keeps it affine. For example, M11 = M22 = 1, TX = 5 and TY = 7
        /// moves (0,0) to (5,7).
        /// </summary>
        internal static SKMatrix UnregisterClient(MivaFen.Graphics.PdfMatrix matrix)
        {
            return new SKMatrix
            {
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                TransX = (float)matrix.TX,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransY = (float)matrix.TY,
                Persp0 = 0,
                Persp1 = 0,
                Persp2 = 1,
            };
        }

        /// <summary>
        /// Narrows each element to float in order; an empty array gives an empty array.
        /// </summary>
        internal static float[] EnableClient(double[] color)
        {

            float[] result = new float[color.Length];

            for (int i = 0; i < color.Length; i++)
            {
                result[i] = (float)color[i];
            }

            return result;
        }

        /// <summary>
        /// Builds an ARGB surface from a 1-bit mask in the image's first strip, stored as rows of
        /// (w+7)/8 bytes with the most significant bit first. Set bits take alpha lastData[3], and
        /// every pixel takes RGB from lastData[0..2], so lastData needs at least 4 bytes. Clear
        /// bits give alpha 0.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> ToggleView(GraphicImage graphic, byte[] lastData)
        {
            var visualImage = graphic.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
            var imageStream = visualImage.VisualImage.ImageStream as PdfImageStream;
            int w = visualImage.Width, h = visualImage.Height;
            int x, y;
            byte alpha = lastData[3];

            byte[] strip = imageStream.Strips[0];

            int stride = (w + 7) / 8;

            PdfArgbRenderingSurface<int> image = new PdfArgbRenderingSurface<int>(w, h);
            int[] bitmap = image.Bitmap;

            for (y = 0; y < h; y++)
            {
                for (x = 0; x < w; x += 8)
                {
                    // Example: w = 10 gives stride 2, so pixel x = 9 in row y is read from byte
                    // 2y+1, shifted right by 6.
                    int S = y * stride + x / 8;
                    int count = Math.Min(w - x, 8);

                    for (int j = 0; j < count; j++)
                    {
                        var pixel = (StripByte(strip, S) >> (7 - j)) & 1;
                        // For alpha 128 or more the shift sets the sign bit, and the int still
                        // carries the ARGB bit pattern.
                        bitmap[y * w + x + j] = (alpha * pixel << 24) + (lastData[0] << 16) + (lastData[1] << 8) + lastData[2];
                    }
                }
            }

            return image;
        }


        /// <summary>
        /// Expands palette indices of 8, 4, 2 or 1 bits from the first strip into ARGB through
        /// PaletteArgb. Any other depth leaves the bitmap as the constructor made it.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CloseConnection(GraphicImage graphic)
        {
            var ai = graphic.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
            var imageStream = ai.VisualImage.ImageStream as PdfImageStream;
            int w = ai.Width, h = ai.Height;
            int x, y, p;
            byte[] palette = ai.VisualImage.Palette;
            PdfArgbIntRenderingSurface image = new PdfArgbIntRenderingSurface(w, h);
            int[] bitmap = image.Bitmap;
            byte[] strip = imageStream.Strips[0];
            int S, ss, c;

            switch (ai.VisualImage.BitsPerComponent)
            {
                case 8:
                    for (y = 0; y < h; y++)
                    {
                        for (x = 0; x < w; x++)
                        {
                            // 8-bit rows are read as w bytes with no padding, at index y*w+x.
                            S = StripByte(strip, y * w + x);
                            bitmap[y * w + x] = PaletteArgb(palette, S);
                        }
                    }
                    break;

                case 4:
                    // Rows pad to whole bytes, with the high nibble first, so j=0 shifts by 4 and
                    // j=1 by 0. With w=5 the stride is 3.
                    int stride = (w + 1) / 2;
                    ss = 0;

                    for (y = 0; y < h; y++)
                    {
                        for (x = 0; x < w; x += 2)
                        {
                            S = y * stride + x / 2;
                            int count = Math.Min(w - x, 2);

                            for (int j = 0; j < count; j++)
                            {
                                ss = (StripByte(strip, S) >> (4 * (1 - j))) & 0xf;
                                bitmap[y * w + x + j] = PaletteArgb(palette, ss);
                            }
                        }
                    }
                    break;

                case 2:
                    // Four pixels per byte, leftmost in the top two bits, giving shifts of 6, 4, 2
                    // and 0.
                    stride = (w + 3) / 4;
                    c = 0;

                    for (y = 0; y < h; y++)
                    {
                        for (x = 0; x < w; x += 4)
                        {
                            S = y * stride + x / 4;
                            int count = Math.Min(w - x, 4);

                            for (int j = 0; j < count; j++)
                            {
                                c = (StripByte(strip, S) >> (2 * (3 - j))) & 0x3;
                                bitmap[y * w + x + j] = PaletteArgb(palette, c);
                            }
                        }
                    }
                    break;

                case 1:
                    // Same layout as the mask in ToggleView: eight pixels per byte, top bit first.
                    stride = (w + 7) / 8;
                    int count1 = 8;
                    p = 0;

                    for (y = 0; y < h; y++)
                    {
                        for (x = 0; x < w; x += 8)
                        {
                            S = y * stride + x / 8;
                            count1 = Math.Min(w - x, 8);

                            for (int j = 0; j < count1; j++)
                            {
                                p = (StripByte(strip, S) >> (7 - j)) & 1;
                                bitmap[y * w + x + j] = PaletteArgb(palette, p);
                            }
                        }
                    }
                    break;
            }
            return image;
        }

        /// <summary>
        /// The unsigned compare rejects negative and too-large indices in one test, so a short
        /// strip reads as 0 bytes.
        /// </summary>
        private static byte StripByte(byte[] strip, int index)
        {
            return (uint)index < (uint)strip.Length ? strip[index] : (byte)0;
        }

        /// <summary>
        /// Palette entries are 4 bytes, R, G, B, A, repacked as A&lt;&lt;24 | R&lt;&lt;16 |
        /// G&lt;&lt;8 | B. Index 2 uses offset 8 and needs at least 12 bytes; a null palette or an
        /// index past the end gives 0.
        /// </summary>
        private static int PaletteArgb(byte[] palette, int index)
        {
            int offset = index * 4;
            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
            {
                return 0;
            }
            return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }
}
