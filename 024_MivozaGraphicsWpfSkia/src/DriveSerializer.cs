using System;
using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Converts renderer paths, matrices and indexed or mask images into Skia-ready forms.
    /// </summary>
    internal class DriveSerializer
    {
        /// <summary>
        /// Operators are read from OperatorsStart for OperatorsCount entries. Each consumes its own
        /// number of coordinates from Points, starting at PointsStart: MoveTo and LineTo take 2,
        /// Bezier takes 6, BezierRight and BezierLeft take 4, Close takes 0. x and y track the
        /// current point, which the short Bezier forms need.
        /// </summary>
        internal static SKPath CreatePath(MivaFen.Rendering.Core.GraphicPath path)
        {
            SKPath skPath = new SKPath();
            float x = 0;
            float y = 0;

            int pointsPosition = path.PointsStart;

            for (int operatorPosition = path.OperatorsStart; operatorPosition < path.OperatorsStart + path.OperatorsCount; operatorPosition++)
            {
                switch (path.Operators[operatorPosition])
                {
                    case 0://MoveTo
                        {
                            x = (float)path.Points[pointsPosition++];
                            y = (float)path.Points[pointsPosition++];
                            skPath.MoveTo(x, y);
                            break;
                        }
                    case 1://LineTo
                        {
                            x = (float)path.Points[pointsPosition++];
                            y = (float)path.Points[pointsPosition++];
                            skPath.LineTo(x, y);
                            break;
                        }
                    case 2: //Bezier
                        {
                            float x1 = (float)path.Points[pointsPosition++];
                            float y1 = (float)path.Points[pointsPosition++];
                            float x2 = (float)path.Points[pointsPosition++];
                            float y2 = (float)path.Points[pointsPosition++];
                            float x3 = (float)path.Points[pointsPosition++];
                            float y3 = (float)path.Points[pointsPosition++];
                            skPath.CubicTo(x1, y1, x2, y2, x3, y3);
                            x = x3;
                            y = y3;
                            break;
                        }
                    // The first control point is the current point, so only the second control
                    // point and the end point are stored.
                    case 3://BezierRight
                        {
                            float x1 = (float)path.Points[pointsPosition++];
                            float y1 = (float)path.Points[pointsPosition++];
                            float x2 = (float)path.Points[pointsPosition++];
                            float y2 = (float)path.Points[pointsPosition++];

                            skPath.CubicTo(x, y, x1, y1, x2, y2);

                            x = x2;
                            y = y2;
                            break;
                        }
                    // The second control point coincides with the end point, so (x2, y2) is passed
                    // twice.
                    case 4://BezierLeft
                        {
                            float x1 = (float)path.Points[pointsPosition++];
                            float y1 = (float)path.Points[pointsPosition++];

                            float x2 = (float)path.Points[pointsPosition++];
                            float y2 = (float)path.Points[pointsPosition++];

                            skPath.CubicTo(x1, y1, x2, y2, x2, y2);

                            x = x2;
                            y = y2;
                            break;
                        }
                    // Close leaves x and y unchanged.
                    case 5://Close
                        {
                            skPath.Close();
                            break;
                        }
                }
            }

            return skPath;
        }

        /// <summary>
        /// The PDF matrix maps x' = M11*x + M21*y + TX, which is why M21 goes to SkewX and M12 to
        /// SkewY. Persp2 must be 1: otherwise the perspective row is all zero and the matrix is
        /// degenerate.
        /// </summary>
        internal static SKMatrix GetMatrix(PdfMatrix matrix)
        {
            return new SKMatrix()
            {
                Persp2 = 1,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY,
            };
        }

        internal static float[] ConvertToFloat(double[] decodeColor)
        {
            float[] results = new float[decodeColor.Length];
            for (int i = 0; i < decodeColor.Length; i++)
            {
                results[i] = (float)decodeColor[i];
            }

            return results;
        }
        /// <summary>
        /// Expands a 1-bit stencil into ARGB pixels. A set bit gives the mask colour at its alpha.
        /// A clear bit gives the same RGB with alpha 0, so the pixel is fully transparent.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> ApplyMask(MivaFen.Rendering.Core.GraphicImage image, byte[] maskColor)
        {
            //maskColor contains byte[4] color in RGBA order

            MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface pdfImage = (MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface)image.Image;
            MivaFen.Core.PdfImageStream imageStream = (MivaFen.Core.PdfImageStream)pdfImage.VisualImage.ImageStream;

            int w = pdfImage.Width;
            int h = pdfImage.Height;
            int x, y, i, v;

            byte[] strip = imageStream.Strips[0];

            // Rows are padded to whole bytes. Example: w = 10 gives a 2-byte stride, and the last
            // 6 bits of each row are never read.
            int stride = (w + 7) / 8;

            PdfArgbRenderingSurface<int> bitmapImage = new PdfArgbRenderingSurface<int>(w, h);
            int[] bitmap = bitmapImage.Bitmap;

            for (y = 0; y < h; y++)
            {
                for (x = 0; x < w; x += 8)
                {
                    int pos = y * stride + x / 8;
                    int bits;
                    int n = Math.Min(w - x, 8);

                    for (i = 0; i < n; i++)
                    {
                        // Bits are taken most significant first, so pixel x + 0 is bit 7.
                        bits = strip[pos] >> 7 - i & 1;
                        // An alpha of 128 or more shifts into the sign bit. The int becomes
                        // negative but keeps the intended ARGB bit pattern.
                        bitmap[(y * w) + x + i] = bits * (maskColor[3] << 24) + (maskColor[0] << 16) + (maskColor[1] << 8) + maskColor[2];
                    }
                }
            }
            return bitmapImage;
        }

        /// <summary>
        /// Maps palette-indexed pixels to ARGB. The palette holds 4 bytes per entry in R, G, B, A
        /// order. Any bit depth other than 8, 4, 2 or 1 leaves the bitmap at its initial values.
        /// </summary>
        internal static PdfArgbIntRenderingSurface ConvertImage(MivaFen.Rendering.Core.GraphicImage image)
        {
            MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface pdfImage = (MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface)image.Image;
            MivaFen.Core.PdfImageStream imageStream = (MivaFen.Core.PdfImageStream)pdfImage.VisualImage.ImageStream;

            int w = pdfImage.Width;
            int h = pdfImage.Height;
            int x, y, i, v;
            
            byte[] palette = pdfImage.VisualImage.Palette;

            PdfArgbIntRenderingSurface bitmapImage = new PdfArgbIntRenderingSurface(w, h);
            int[] bitmap = bitmapImage.Bitmap;

            byte[] strip = imageStream.Strips[0];

            int index1, index2, index4;

            switch (pdfImage.VisualImage.BitsPerComponent)
            {
                case 8:
                    {
                        for (y = 0; y < h; y++)
                        {
                            for (x = 0; x < w; x++)
                            {
                                // At 8 bits the row stride is exactly w, with no padding.
                                int index = strip[y * w + x];
                                bitmap[(y * w) + x] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                            }
                        }
                        break;
                    }
                case 4:
                    {
                        // Two pixels per byte, with odd widths padded. Example: w = 5 gives 3
                        // bytes per row.
                        int stride = (w + 1) / 2;

                        index1 = 0;
                        for (y = 0; y < h; y++)
                        {
                            for (x = 0; x < w; x += 2)
                            {
                                int pos = y * stride + x / 2;
                                int n = Math.Min(w - x, 2);
                                for (i = 0; i < n; i++)
                                {
                                    // The high nibble is the left pixel: i = 0 shifts by 4, i = 1
                                    // shifts by 0.
                                    index1 = (strip[pos] >> 4 * (1 - i)) & 0xf;
                                    bitmap[(y * w) + x + i] = (palette[4 * index1 + 3] << 24) + (palette[4 * index1] << 16) + (palette[4 * index1 + 1] << 8) + palette[4 * index1 + 2];
                                }
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        int stride = (w + 3) / 4;

                        index2 = 0;
                        for (y = 0; y < h; y++)
                        {
                            for (x = 0; x < w; x += 4)
                            {
                                int pos = y * stride + x / 4;
                                int n = Math.Min(w - x, 4);
                                for (i = 0; i < n; i++)
                                {
                                    // Four pixels per byte, leftmost in the top two bits. Example:
                                    // i = 0 shifts by 6.
                                    index2 = (strip[pos] >> 2 * (3 - i)) & 3;
                                    bitmap[(y * w) + x + i] = (palette[4 * index2 + 3] << 24) + (palette[4 * index2] << 16) + (palette[4 * index2 + 1] << 8) + palette[4 * index2 + 2];
                                }
                            }
                        }
                        break;
                    }
                case 1:
                    {
                        int stride = (w + 7) / 8;

                        index1 = 0;
                        for (y = 0; y < h; y++)
                        {
                            for (x = 0; x < w; x += 8)
                            {
                                int pos = y * stride + x / 8;
                                int n = Math.Min(w - x, 8);
                                for (i = 0; i < n; i++)
                                {
                                    index1 = (strip[pos] >> 7 - i) & 1;
                                    bitmap[(y * w) + x + i] = (palette[4 * index1 + 3] << 24) + (palette[4 * index1] << 16) + (palette[4 * index1 + 1] << 8) + palette[4 * index1 + 2];
                                }
                            }
                        }
                        break;
                    }
            }

            return bitmapImage;
        }
    }
}
