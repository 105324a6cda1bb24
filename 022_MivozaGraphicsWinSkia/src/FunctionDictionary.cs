/*
 * Static helpers that turn rendering-core data into SkiaSharp and pixel forms: a path becomes an
 * SKPath, a PdfMatrix an SKMatrix, and a double array a float array. Packed image strips become
 * ARGB surfaces. OrderCondition tests whether a path is a MoveTo, three axis-aligned LineTo
 * segments and a Close. The two image converters unpack the first strip most significant bit
 * first, with each row padded to whole bytes. Every byte they read goes through ReadStripeByte, so
 * short strip data yields zeros.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using SkiaSharp;

namespace Mivoza.Graphics.Win.Skia
{
    internal class FunctionDictionary
    {
        public FunctionDictionary()
        {
            
        }

        /// <summary>
        /// Walks the linked path items and tracks the current point in x and y, which BezierTo23
        /// needs as its first control point. Commands not listed are skipped, and Close does not
        /// move the current point.
        /// </summary>
        internal static SKPath SelectRegistry(GraphicPath path)
        {
            SKPath outPath = new SKPath();

            float x = 0;
            float y = 0;

            GraphicPathItem item = path.Start;

            while (item != null)
            {
                switch (item.ItemCommand)
                {
                    case PdfPathSegmentCommand.MoveTo:
                        x = (float)item.Points[0];
                        y = (float)item.Points[1];
                        outPath.MoveTo(x, y);
                        break;

                    case PdfPathSegmentCommand.LineTo:
                        x = (float)item.Points[0];
                        y = (float)item.Points[1];
                        outPath.LineTo(x, y);
                        break;

                    case PdfPathSegmentCommand.BezierTo123:
                        // A full cubic: two control points, then the end point in Points[4] and
                        // Points[5], which becomes the current point.
                        x = (float)item.Points[4];
                        y = (float)item.Points[5];
                        outPath.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
                        break;

                    case PdfPathSegmentCommand.BezierTo23:
                        // Only the second control point and the end point are stored; the first
                        // control point is the current point. That is why x and y must be updated
                        // after this call, not before.
                        outPath.CubicTo(x, y, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);
                        x = (float)item.Points[2];
                        y = (float)item.Points[3];
                        break;

                    case PdfPathSegmentCommand.BezierTo13:
                        // The second control point is the end point itself, so Points[2] and
                        // Points[3] are used twice.
                        x = (float)item.Points[2];
                        y = (float)item.Points[3];
                        outPath.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], x, y);
                        break;

                    case PdfPathSegmentCommand.Close:
                        outPath.Close();
                        break;
                }

                item = item.Next;
            }

            return outPath;
        }

        internal static SKMatrix CloseOptions(PdfMatrix matrix)
        {
            // A default SKMatrix is all zeros, so Persp2 must be set to 1 or the transform would
            // be degenerate. The other perspective terms stay 0, which keeps the matrix affine.
            SKMatrix outMatrix = new SKMatrix();

            outMatrix.Persp2 = 1.0f;
            outMatrix.ScaleX = (float)matrix.M11;
            // The mapping pairs M21 with SkewX, the coefficient of y in the new x, and M12 with
            // SkewY, the coefficient of x in the new y.
            outMatrix.SkewX = (float)matrix.M21;
            outMatrix.SkewY = (float)matrix.M12;
            outMatrix.ScaleY = (float)matrix.M22;
            outMatrix.TransX = (float)matrix.TX;
            outMatrix.TransY = (float)matrix.TY;

            return outMatrix;
        }

        /// <summary>
        /// Returns true only for a MoveTo, then exactly three LineTo items that each change exactly
        /// one coordinate, then a Close whose implied edge back to the start also changes exactly
        /// one, with nothing after it. For example, (0,0),(10,0),(10,5),(0,5),Close passes. A
        /// diagonal edge, a curve, a zero-length segment or a fourth LineTo fails. Turns are not
        /// checked, so (0,0),(5,0),(5,5),(5,0) also passes.
        /// </summary>
        internal static bool OrderCondition(GraphicPath path)
        {
            GraphicPathItem item = path.Start;

            if (item.ItemCommand != PdfPathSegmentCommand.MoveTo)
            {
                return false;
            }

            double sx = item.Points[0];
            double sy = item.Points[1];

            double x1 = sx;
            double y1 = sy;
            double x2 = 0;
            double y2 = 0;

            int k = 0;
            item = item.Next;

            while (item != null)
            {
                if (item.ItemCommand != PdfPathSegmentCommand.LineTo)
                {
                    return false;
                }

                x2 = item.Points[0];
                y2 = item.Points[1];

                if (x1 == x2 && y1 != y2 || x1 != x2 && y1 == y2)
                {
                    x1 = x2;
                    y1 = y2;

                    k++;
                }
                else
                {
                    return false;
                }

                item = item.Next;

                if (k == 3)
                {
                    break;
                }
            }

            if (k != 3)
            {
                return false;
            }

            // A path that ends right after the third LineTo has no Close and fails here.
            if (item == null)
            {
                return false;
            }

            if (item.ItemCommand != PdfPathSegmentCommand.Close)
            {
                return false;
            }

            if (x1 == sx && y1 != sy || x1 != sx && y1 == sy)
            {
                return item.Next == null;
            }

            return false;
        }

        /// <summary>
        /// Copies element by element into a new array of the same length; an empty input gives an
        /// empty array.
        /// </summary>
        internal static float[] InsertDisk(double[] points)
        {
            float[] outValue = new float[points.Length];

            for (int i = 0; i < points.Length; i++)
            {
                outValue[i] = (float)points[i];
            }

            return outValue;
        }

        /// <summary>
        /// Renders a one-bit mask. Each set bit becomes a pixel in the rgb[0..2] color with alpha
        /// rgb[3]; each clear bit gets the same color with alpha 0. rgb must hold at least four
        /// bytes, ordered red, green, blue, alpha.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> SplitRegistry(GraphicImage image, byte[] rgb)
        {
            ImageRenderingSurface imageSur = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageSur.VisualImage.ImageStream as PdfImageStream;
            int sw = imageSur.Width;
            int sh = imageSur.Height;

            // Bytes per row, rounded up: width 10 needs 2 bytes, and the last 6 bits are unused
            // padding.
            int pLen = (sw + 7) / 8;

            PdfArgbRenderingSurface<int> iSurface = new PdfArgbRenderingSurface<int>(sw, sh);
            var surface = iSurface.Bitmap;

            byte[] stripe = imageStream.Strips[0];

            for (int j = 0; j < sh; j++)
            {
                for (int i = 0; i < sw; i += 8)
                {
                    var index = j * pLen + (i >> 3);
                    var len = Math.Min(sw - i, 8);

                    for (int k = 0; k < len; k++)
                    {
                        // k counts from the most significant bit, so pixel i+k uses shift 7-k. For
                        // byte 0xA0, the first and third pixels are set.
                        int val = ReadStripeByte(stripe, index) >> (7 - k) & 1;
                        // The product rgb[3] * val is what gets shifted, so alpha is rgb[3] or 0,
                        // while the color bits are written either way.
                        surface[j * sw + i + k] = (rgb[3] * val << 24) | (rgb[0] << 16) | (rgb[1] << 8) | rgb[2];
                    }
                }
            }

            return iSurface;
        }

        /// <summary>
        /// Expands an indexed image through its palette into ARGB pixels. It handles 1, 2, 4 and 8
        /// bits per component; any other depth writes no pixels and returns the surface as created.
        /// </summary>
        internal static PdfArgbIntRenderingSurface SearchAspect(GraphicImage image)
        {
            ImageRenderingSurface imageSur = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageSur.VisualImage.ImageStream as PdfImageStream;
            int sw = imageSur.Width;
            int sh = imageSur.Height;

            byte[] colorPalette = imageSur.VisualImage.Palette;

            PdfArgbIntRenderingSurface iSurface = new PdfArgbIntRenderingSurface(sw, sh);
            int[] surface = iSurface.Bitmap;
            byte[] stripe = imageStream.Strips[0];
            int val;
            int gap;
            int i;
            int j;
            int k;


            switch (imageSur.VisualImage.BitsPerComponent)
            {
                #region [.PDF-32768: Support palette of PDF image component bits 4 .]

                case 4:
                    // Two pixels per byte, high nibble first. Width 5 needs 3 bytes per row, and
                    // the fifth pixel comes from the high nibble of the third byte.
                    int pLen1 = (sw + 1) / 2;

                    val = 0;

                    for (j = 0; j < sh; j++)
                    {
                        for (i = 0; i < sw; i += 2)
                        {
                            var index = j * pLen1 + (i >> 1);
                            var len = Math.Min(sw - i, 2);

                            for (k = 0; k < len; k++)
                            {
                                val = ReadStripeByte(stripe, index) >> ((1 - k) * 4) & 0xF;
                                surface[j * sw + i + k] = PaletteColor(colorPalette, val);
                            }
                        }
                    }

                    break;

                #endregion [.PDF-32768: Support palette of PDF image component bits 4 .]

                #region [.PDF-32768: Support palette of PDF image component bits 2.]

                case 2:
                    int pLen2 = (sw + 3) / 4;

                    val = 0;

                    for (j = 0; j < sh; j++)
                    {
                        for (i = 0; i < sw; i += 4)
                        {
                            var index = j * pLen2 + (i >> 2);
                            var len = Math.Min(sw - i, 4);

                            for (k = 0; k < len; k++)
                            {
                                // Shifts of 6, 4, 2, then 0 pick the four 2-bit indexes from each
                                // byte, left to right.
                                val = ReadStripeByte(stripe, index) >> ((3 - k) * 2) & 0x3;
                                surface[j * sw + i + k] = PaletteColor(colorPalette, val);
                            }
                        }
                    }

                    break;

                #endregion [.PDF-32768: Support palette of PDF image component bits 2.]

                #region [.PDF-32768: Support palette of PDF image component bits 1 .]

                case 1:
                    int pLen3 = (sw + 7) / 8;

                    val = 0;

                    for (j = 0; j < sh; j++)
                    {
                        for (i = 0; i < sw; i += 8)
                        {
                            var index = j * pLen3 + (i >> 3);
                            var len = Math.Min(sw - i, 8);

                            for (k = 0; k < len; k++)
                            {
                                val = ReadStripeByte(stripe, index) >> (7 - k) & 1;
                                surface[j * sw + i + k] = PaletteColor(colorPalette, val);
                            }
                        }
                    }

                    break;

                #endregion [.PDF-32768: Support palette of PDF image component bits 1 .]

                #region [.PDF-32768: Support palette of PDF image component bits 8.]

                case 8:
                    // One byte per pixel, and rows are indexed by width alone, with no padding.
                    for (j = 0; j < sh; j++)
                    {
                        for (i = 0; i < sw; i++)
                        {
                            gap = ReadStripeByte(stripe, j * sw + i);
                            surface[j * sw + i] = PaletteColor(colorPalette, gap);
                        }
                    }

                    break;
                    #endregion [.PDF-32768: Support palette of PDF image component bits 8.]
            }

            return iSurface;
        }

        private static int ReadStripeByte(byte[] stripe, int index)
        {
            // Indexes outside the strip read as 0, so truncated data yields palette entry 0, or a
            // clear mask bit, without an exception.
            return index >= 0 && index < stripe.Length ? stripe[index] : 0;
        }

        private static int PaletteColor(byte[] palette, int val)
        {
            // Each palette entry is four bytes (red, green, blue, alpha), packed with alpha in the
            // top byte. Index 2 reads bytes 8 to 11. An entry that does not fit entirely inside
            // the palette yields 0, which is transparent black.
            int p = 4 * val;

            if (p < 0 || p + 3 >= palette.Length)
            {
                return 0;
            }

            return (palette[p + 3] << 24) | (palette[p] << 16) | (palette[p + 1] << 8) | palette[p + 2];
        }
    }
}
