/*
 * Converts renderer objects into SkiaSharp forms: operator-coded paths into SKPath, PDF matrices
 * into SKMatrix, double arrays into float arrays, and packed 1-bit masks or palette-indexed images
 * into ARGB integer surfaces. The two image methods read only the first strip of the image stream.
 * They pack each pixel as alpha<<24 | red<<16 | green<<8 | blue and skip pixels whose source byte
 * or palette entry is out of range.
 */
using System;
using SkiaSharp;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class SkiaConverter
    {
        /// <summary>
        /// Walks the operator codes starting at OperatorsStart while a second cursor consumes
        /// coordinates from Points, two per point. x and y keep the last end point because the 'v'
        /// form needs it as its first control point. Codes other than 0 to 5 add nothing and
        /// consume no points.
        /// </summary>
        internal static SKPath ToSkiaPath(GraphicPath graphicPath)
        {
            var path = new SKPath();

            var x = 0f;
            var y = 0f;

            var currentPoint = graphicPath.PointsStart;

            for (var currentOp = graphicPath.OperatorsStart; currentOp < graphicPath.OperatorsStart + graphicPath.OperatorsCount; currentOp++)
            {
                switch (graphicPath.Operators[currentOp])
                {
                    case 0: // moveTo
                    {
                        x = (float) graphicPath.Points[currentPoint++];
                        y = (float) graphicPath.Points[currentPoint++];
                        path.MoveTo(x, y);
                        break;
                    }


                    case 1: // lineTo
                    {
                        x = (float) graphicPath.Points[currentPoint++];
                        y = (float) graphicPath.Points[currentPoint++];
                        path.LineTo(x, y);
                        break;
                    }

                    case 2: // c
                    {
                        var x1 = (float) graphicPath.Points[currentPoint++];
                        var y1 = (float) graphicPath.Points[currentPoint++];
                        var x2 = (float) graphicPath.Points[currentPoint++];
                        var y2 = (float) graphicPath.Points[currentPoint++];
                        var x3 = (float) graphicPath.Points[currentPoint++];
                        var y3 = (float) graphicPath.Points[currentPoint++];
                        path.CubicTo(x1, y1, x2, y2, x3, y3);

                        x = x3;
                        y = y3;

                        break;
                    }

                    // The current point serves as the first control point, so only 4 numbers are
                    // read instead of 6.
                    case 3: // v
                    {
                        var x2 = (float) graphicPath.Points[currentPoint++];
                        var y2 = (float) graphicPath.Points[currentPoint++];
                        var x3 = (float) graphicPath.Points[currentPoint++];
                        var y3 = (float) graphicPath.Points[currentPoint++];
                        path.CubicTo(x, y, x2, y2, x3, y3);

                        x = x3;
                        y = y3;
                        break;
                    }


                    // The end point also serves as the second control point.
                    case 4: // y
                    {
                        var x1 = (float) graphicPath.Points[currentPoint++];
                        var y1 = (float) graphicPath.Points[currentPoint++];
                        var x3 = (float) graphicPath.Points[currentPoint++];
                        var y3 = (float) graphicPath.Points[currentPoint++];
                        path.CubicTo(x1, y1, x3, y3, x3, y3);

                        x = x3;
                        y = y3;

                        break;
                    }

                    case 5: // h
                    {
                        path.Close();
                        break;
                    }
                }
            }

            return path;
        }


        /// <summary>
        /// PdfMatrix fields are mapped transposed. Skia computes x' = ScaleX*x + SkewX*y + TransX,
        /// so M21, the y factor of x', goes into SkewX, and M12 goes into SkewY. Persp2 = 1, with
        /// Persp0 and Persp1 left at 0, keeps the bottom row as 0 0 1.
        /// </summary>
        internal static SKMatrix ToSkiaMatrix(MivaFen.Graphics.PdfMatrix matrix)
        {
            return new SKMatrix
                   {
                       Persp2 = 1,
                       ScaleX = (float) matrix.M11,
                       SkewX = (float) matrix.M21,
                       SkewY = (float) matrix.M12,
                       ScaleY = (float) matrix.M22,
                       TransX = (float) matrix.TX,
                       TransY = (float) matrix.TY
                   };
        }

        /// <summary>
        /// Narrows each element to float, so any precision beyond float is lost; an empty input
        /// gives an empty array.
        /// </summary>
        internal static float[] ToFloatArray(double[] values)
        {
            var a = new float[values.Length];
            for (var i = 0; i < values.Length; i++)
            {
                a[i] = (float) values[i];
            }

            return a;
        }


        /// <summary>
        /// Expands a 1-bit mask into ARGB pixels; rows are padded to whole bytes and bits are read
        /// most significant first. Every pixel gets the red, green and blue of color[0..2], with
        /// alpha color[3] where its bit is 1 and alpha 0 where it is 0.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> CreateMaskSurface(GraphicImage graphicImage, byte[] color)
        {
            var image = graphicImage.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
            var sout = image.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            var width = image.Width;
            var height = image.Height;

            var y = 0;
            var x = 0;
            var elem = 0;
            var j = 0;
            var k = 0;
            var i = 0;

            var data = sout.Strips[0];
            // For example, width 10 gives 2 bytes per row, so pixel x=9 of row y is bit 6 of byte
            // y*2+1.
            var byteWidth = (width + 7)/8;

            var surface = new MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int>(width, height);
            var b = surface.Bitmap;

            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x += 8)
                {
                    elem = y*byteWidth + x/8;
                    // Bytes past the end of the data are skipped, which leaves those pixels as the
                    // new surface holds them.
                    if (elem >= data.Length) continue;
                    for (j = 0, i = Math.Min(width - x, 8); j < i; j++)
                    {
                        k = (data[elem] >> (7 - j)) & 0x1;

                        b[(int) (y*width + x + j)] = (int) ((color[3]*k << 24) + (color[0] << 16) + (color[1] << 8) + color[2]);
                    }
                }
            }

            return surface;
        }

        /// <summary>
        /// Maps each pixel's palette index through 4-byte palette entries read as red, green, blue,
        /// alpha. Depths of 1, 2, 4 and 8 bits are handled; any other depth returns the surface
        /// unwritten.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage graphicImage)
        {
            var image = graphicImage.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
            var sout = image.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            var width = image.Width;
            var height = image.Height;

            var y = 0;
            var x = 0;
            var elem = 0;
            var d = 0;
            var j = 0;
            var i = 0;
            var p = 0;

            var palette = image.VisualImage.Palette;

            var surface = new MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface(width, height);
            var b = surface.Bitmap;

            var data = sout.Strips[0];

            var bpc = image.VisualImage.BitsPerComponent;
            switch (bpc)
            {
                case 1:
                {
                    // One index bit per pixel, most significant first, with rows padded to whole
                    // bytes, so only palette entries 0 and 1 can be reached.
                    var byteWidth = (width + 7)/8;
                    var counter = 8;
                    d = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 8)
                        {
                            elem = y*byteWidth + x/8;
                            if (elem >= data.Length) continue;
                            for (counter = 0, i = Math.Min(width - x, 8); counter < i; counter++)
                            {
                                d = (data[elem] >> (7 - counter)) & 0x1;
                                // An index whose 4-byte entry would run past the end of the
                                // palette leaves that pixel unwritten.
                                if (4*d + 3 >= palette.Length) continue;

                                b[(int) (y*width + x + counter)] = (int) ((palette[4*d + 3] << 24) + (palette[4*d] << 16) + (palette[4*d + 1] << 8) + palette[4*d + 2]);
                            }
                        }
                    }
                    break;
                }

                case 2:
                {
                    // Four 2-bit indices per byte, highest pair first; for example, byte 0xE4
                    // (binary 11 10 01 00) gives indices 3, 2, 1, 0.
                    var byteWidth = (width + 3)/4;
                    j = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 4)
                        {
                            elem = y*byteWidth + x/4;
                            if (elem >= data.Length) continue;
                            for (j = 0, i = Math.Min(width - x, 4); j < i; j++)
                            {
                                p = (data[elem] >> (2*(3 - j))) & 0x03;
                                if (4*p + 3 >= palette.Length) continue;

                                b[(int) (y*width + x + j)] = (int) ((palette[4*p + 3] << 24) + (palette[4*p] << 16) + (palette[4*p + 1] << 8) + palette[4*p + 2]);
                            }
                        }
                    }
                    break;
                }

                case 4:
                {
                    // Two 4-bit indices per byte, high nibble first; for example, byte 0x5A gives
                    // 5 then 10. An odd width leaves the low nibble of each row's last byte
                    // unused.
                    var byteWidth = (width + 1)/2;
                    d = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 2)
                        {
                            elem = y*byteWidth + x/2;
                            if (elem >= data.Length) continue;
                            for (j = 0, i = Math.Min(width - x, 2); j < i; j++)
                            {
                                d = (data[elem] >> (4*(1 - j))) & 0x0F;
                                if (4*d + 3 >= palette.Length) continue;

                                b[(int) (y*width + x + j)] = (int) ((palette[4*d + 3] << 24) + (palette[4*d] << 16) + (palette[4*d + 1] << 8) + palette[4*d + 2]);
                            }
                        }
                    }
                    break;
                }

                case 8:
                {
                    // One byte per pixel with no row padding, so the index is simply data[y*width
                    // + x].
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x++)
                        {
                            if (y*width + x >= data.Length) continue;
                            d = data[y*width + x];
                            if (4*d + 3 >= palette.Length) continue;

                            b[(int) (y*width + x)] = (int) ((palette[4*d + 3] << 24) + (palette[4*d] << 16) + (palette[4*d + 1] << 8) + palette[4*d + 2]);
                        }
                    }
                    break;
                }
            }

            return surface;
        }
    }
}
