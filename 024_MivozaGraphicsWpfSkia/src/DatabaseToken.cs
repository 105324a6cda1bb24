/*
 * Converts renderer data into SkiaSharp form. A GraphicPath becomes an SKPath, a PdfMatrix becomes
 * an affine SKMatrix and a double array becomes a float array. Single-strip bitmap images become
 * packed 32-bit ARGB surfaces. The path converter walks the operator list and takes coordinates
 * from the shared point array in step with it. The image converters unpack rows of 1, 2, 4 or
 * 8-bit samples: one paints a stencil in a single supplied colour, the other looks each sample up
 * in a four-byte-per-entry palette through GetPaletteColor.
 */
using System;
using System.Linq;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

using SkiaSharp;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Only static helpers; no state is kept between calls.
    /// </summary>
    internal class DatabaseToken
    {

        /// <summary>
        /// Operators and coordinates come from shared arrays starting at OperatorsStart and
        /// PointsStart. Each operator takes its own number of points: MoveTo and LineTo take 2,
        /// Curve 6, CurveV and CurveY 4, Close and unknown operators none. The two cursors stay in
        /// step only if the point data matches the operator list. startX/startY hold the current
        /// point because CurveV needs it.
        /// </summary>
        internal static SKPath DisableSolution(GraphicPath activeName)
        {
            SKPath path = new SKPath();

            float startX = 0;
            float startY = 0;

            int pointIndex = activeName.PointsStart;

            for (int opIndex = activeName.OperatorsStart; opIndex < activeName.OperatorsStart + activeName.OperatorsCount; ++opIndex)
            {
                switch (activeName.Operators[opIndex])
                {
                    case PathOperatorType.MoveTo:
                        startX = (float)activeName.Points[pointIndex++];
                        startY = (float)activeName.Points[pointIndex++];
                        path.MoveTo(startX, startY);
                        break;

                    case PathOperatorType.LineTo:
                        startX = (float)activeName.Points[pointIndex++];
                        startY = (float)activeName.Points[pointIndex++];
                        path.LineTo(startX, startY);
                        break;

                    case PathOperatorType.Curve:
                        double cx1 = activeName.Points[pointIndex++];
                        double cy1 = activeName.Points[pointIndex++];
                        double cx2 = activeName.Points[pointIndex++];
                        double cy2 = activeName.Points[pointIndex++];
                        double ex = activeName.Points[pointIndex++];
                        double ey = activeName.Points[pointIndex++];
                        path.CubicTo((float)cx1, (float)cy1, (float)cx2, (float)cy2, (float)ex, (float)ey);
                        startX = (float)ex;
                        startY = (float)ey;
                        break;

                    // CurveV has no first control point, so the current point takes its place:
                    // from (0,0) with points 10,10,20,0 the call is CubicTo(0,0,10,10,20,0).
                    case PathOperatorType.CurveV:
                        cx2 = activeName.Points[pointIndex++];
                        cy2 = activeName.Points[pointIndex++];
                        ex = activeName.Points[pointIndex++];
                        ey = activeName.Points[pointIndex++];
                        path.CubicTo(startX, startY, (float)cx2, (float)cy2, (float)ex, (float)ey);
                        startX = (float)ex;
                        startY = (float)ey;
                        break;

                    // CurveY has no second control point, so the end point is repeated in its
                    // place.
                    case PathOperatorType.CurveY:
                        cx1 = activeName.Points[pointIndex++];
                        cy1 = activeName.Points[pointIndex++];
                        ex = activeName.Points[pointIndex++];
                        ey = activeName.Points[pointIndex++];
                        path.CubicTo((float)cx1, (float)cy1, (float)ex, (float)ey, (float)ex, (float)ey);
                        startX = (float)ex;
                        startY = (float)ey;
                        break;

                    case PathOperatorType.Close:
                        path.Close();
                        break;

                    // Unrecognised operators are skipped without advancing pointIndex.
                    default:
                        break;
                }
            }

            return path;
        }

        /// <summary>
        /// PdfMatrix is read as x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY, so M21 goes to
        /// SkewX and M12 to SkewY. Persp0 and Persp1 keep the zero from new SKMatrix() and Persp2
        /// is 1, so the result is purely affine.
        /// </summary>
        internal static SKMatrix EnableMenuItem(PdfMatrix activeName)
        {
            SKMatrix matrix = new SKMatrix();
            matrix.Persp2 = 1;
            matrix.ScaleX = (float)activeName.M11;
            matrix.SkewX = (float)activeName.M21;
            matrix.SkewY = (float)activeName.M12;
            matrix.ScaleY = (float)activeName.M22;
            matrix.TransX = (float)activeName.TX;
            matrix.TransY = (float)activeName.TY;
            return matrix;
        }

        /// <summary>
        /// Narrowing copy, element by element: the result has the same length, so an empty input
        /// gives an empty array, and each value is rounded to float precision.
        /// </summary>
        internal static float[] CloseAssistant(double[] activeName)
        {
            float[] buffer = new float[activeName.Length];
            
            for (int i = 0; i < activeName.Length; ++i)
            {
                buffer[i] = (float)activeName[i];
            }

            return buffer;
        }

        /// <summary>
        /// Treats the image as a 1-bit stencil whose colour is in keywordsDisposed: red, green,
        /// blue and alpha at indexes 0 to 3. Every pixel gets that RGB, and alpha is
        /// keywordsDisposed[3] where the bit is 1 and 0 where it is 0. The image must be an
        /// ImageRenderingSurface whose stream is a PdfImageStream, and only Strips[0] is read.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> LoadImage(GraphicImage activeName, byte[] keywordsDisposed)
        {
            ImageRenderingSurface imageRenderingSurface = activeName.Image as ImageRenderingSurface;
            PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;

            byte[] srcObject = pdfImageStream.Strips[0];
            // Each source row is padded to a whole byte: width 10 gives (10+7)/8 = 2 bytes per
            // row, and the last 6 bits of the second byte go unused.
            int srcStride = (width + 7) / 8;
            PdfArgbRenderingSurface<int> finalImage = new PdfArgbRenderingSurface<int>(width, height);
            int[] buffer = finalImage.Bitmap;

            for (int row = 0; row < height; ++row)
            {
                for (int col = 0; col < width; col += 8)
                {
                    int srcPos = row * srcStride + col / 8;

                    // A short strip ends the row here; pixels not reached are not written.
                    if (srcPos >= srcObject.Length)
                    {
                        break;
                    }

                    // The last byte of a row may carry fewer than 8 pixels; width 10 leaves 2 at
                    // col 8.
                    int bits = Math.Min(width - col, 8);

                    for (int i = 0; i < bits; ++i)
                    {
                        // Bits are read most significant first: byte 0xA0 gives pixels 1, 0, 1, 0
                        // and so on.
                        int colorIdx = (srcObject[srcPos] >> (7 - i)) & 0x01;

                        // Multiplication binds tighter than the shift, so the alpha byte is
                        // keywordsDisposed[3] or 0 before it moves into the top eight bits.
                        buffer[row * width + col + i] = 
                            (keywordsDisposed[3] * colorIdx << 24) +
                            (keywordsDisposed[0] << 16) + 
                            (keywordsDisposed[1] << 8) + 
                            keywordsDisposed[2];
                    }
                }
            }

            return finalImage;
        }

        /// <summary>
        /// Expands an indexed image of 1, 2, 4 or 8 bits per sample into ARGB through the image's
        /// palette; any other depth returns the surface with no pixel written. Like LoadImage, it
        /// expects an ImageRenderingSurface backed by a PdfImageStream and reads only Strips[0].
        /// </summary>
        internal static PdfArgbIntRenderingSurface ResolveNode(GraphicImage activeName)
        {
            ImageRenderingSurface imageRenderingSurface = activeName.Image as ImageRenderingSurface;
            PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageRenderingSurface.Width;
            int height = imageRenderingSurface.Height;

            int bitsPerComponent = imageRenderingSurface.VisualImage.BitsPerComponent;
            byte[] palette = imageRenderingSurface.VisualImage.Palette;
            PdfArgbIntRenderingSurface finalImage = new PdfArgbIntRenderingSurface(width, height);
            int[] buffer = finalImage.Bitmap;

            byte[] srcObject = pdfImageStream.Strips[0];
            int index;
            int idx;

            switch (bitsPerComponent)
            {
                case 1:
                    {
                        int srcStride = (width + 7) / 8;
                        int i = 8;

                        for (int row = 0; row < height; ++row)
                        {
                            for (int col = 0; col < width; col += 8)
                            {
                                int srcPos = row * srcStride + col / 8;

                                if (srcPos >= srcObject.Length)
                                {
                                    break;
                                }

                                // As in LoadImage, the last byte of a row may hold fewer than 8
                                // samples.
                                i = Math.Min(width - col, 8);

                                for (int j = 0; j < i; ++j)
                                {
                                    idx = (srcObject[srcPos] >> (7 - j)) & 0x01;

                                    buffer[row * width + col + j] = GetPaletteColor(palette, idx);
                                }
                            }
                        }
                    }
                    break;

                case 2:
                    {
                        // Four 2-bit samples fit in a byte and rows are padded: width 5 gives
                        // (5+3)/4 = 2 bytes.
                        int srcStride = (width + 3) / 4;

                        for (int row = 0; row < height; ++row)
                        {
                            for (int col = 0; col < width; col += 4)
                            {
                                int srcPos = row * srcStride + col / 4;

                                if (srcPos >= srcObject.Length)
                                {
                                    break;
                                }

                                int bits = Math.Min(width - col, 4);

                                for (int i = 0; i < bits; ++i)
                                {
                                    // The first sample sits in the top two bits: byte 0xE4 (11 10
                                    // 01 00) gives indexes 3, 2, 1, 0.
                                    int colorIdx = (srcObject[srcPos] >> (2 * (3 - i))) & 0x03;

                                    buffer[row * width + col + i] = GetPaletteColor(palette, colorIdx);
                                }
                            }
                        }
                    }
                    break;

                case 4:
                    {
                        // Two 4-bit samples fit in a byte; an odd width leaves the low nibble of
                        // the row's last byte unused.
                        int srcStride = (width + 1) / 2;

                        for (int row = 0; row < height; ++row)
                        {
                            for (int col = 0; col < width; col += 2)
                            {
                                int srcPos = row * srcStride + col / 2;

                                if (srcPos >= srcObject.Length)
                                {
                                    break;
                                }

                                int bits = Math.Min(width - col, 2);

                                for (int i = 0; i < bits; ++i)
                                {
                                    // The high nibble comes first: byte 0x3C gives index 3, then
                                    // 12.
                                    int colorIdx = (srcObject[srcPos] >> ((1 - i) * 4)) & 0x0F;

                                    buffer[row * width + col + i] = GetPaletteColor(palette, colorIdx);
                                }
                            }
                        }
                    }
                    break;

                case 8:

                    for (int row = 0; row < height; ++row)
                    {
                        for (int col = 0; col < width; ++col)
                        {
                            // Each sample is one byte, so rows need no padding and the stride
                            // equals width.
                            int srcPos = row * width + col;

                            if (srcPos >= srcObject.Length)
                            {
                                break;
                            }

                            index = srcObject[srcPos];

                            buffer[row * width + col] = GetPaletteColor(palette, index);
                        }
                    }
                    break;
            }

            return finalImage;
        }

        /// <summary>
        /// Palette entries are 4 bytes stored as red, green, blue, alpha and are repacked as ARGB.
        /// A null palette, a negative index or an entry that runs past the array gives 0,
        /// transparent black: index 2 reads bytes 8 to 11 and needs a palette of at least 12 bytes.
        /// </summary>
        private static int GetPaletteColor(byte[] palette, int index)
        {
            int offset = 4 * index;

            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
            {
                return 0;
            }

            return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }

    }
}
