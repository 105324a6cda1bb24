/*
 * Converts MivaFen rendering data into SkiaSharp values and raw pixel buffers: vector paths become
 * SKPath, PDF matrices become SKMatrix, double arrays become float arrays, and two kinds of packed
 * image data become 32-bit ARGB surfaces. The methods share no state. Both image methods read only
 * the first strip of the image's PdfImageStream. They unpack bits most significant first and write
 * one int per pixel into the returned surface's Bitmap, with width ints per row. Indexed pixels go
 * through PaletteColor, which maps any out-of-range index to 0.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    using System;

    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using global::SkiaSharp;

    internal static class CommandConverter
    {

        /// <summary>
        /// Walks OperatorsCount operators starting at OperatorsStart and reads coordinates from
        /// Points starting at PointsStart. Each operator must find exactly as many values as it
        /// consumes: two for MoveTo and LineTo, six for CurveTo, four for CurveToV and CurveToY,
        /// and none for Close. Operators not listed read nothing and add nothing. x and y track the
        /// current point because the V form needs it as its first control point.
        /// </summary>
        internal static SKPath ConnectPlugin(GraphicPath path)
        {
            var skPath = new SKPath();

            float x = 0;
            float y = 0;

            int pointIndex = path.PointsStart;

            int operatorIndex = path.OperatorsStart;
            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                    case PdfGraphicPathOperator.MoveTo:
                        x = (float)path.Points[pointIndex++];
                        y = (float)path.Points[pointIndex++];
                        skPath.MoveTo(x, y);
                        break;
                    case PdfGraphicPathOperator.LineTo:
                        x = (float)path.Points[pointIndex++];
                        y = (float)path.Points[pointIndex++];
                        skPath.LineTo(x, y);
                        break;
                    case PdfGraphicPathOperator.CurveTo:
                        {
                            float x1 = (float)path.Points[pointIndex++];
                            float y1 = (float)path.Points[pointIndex++];
                            float x2 = (float)path.Points[pointIndex++];
                            float y2 = (float)path.Points[pointIndex++];
                            float x3 = (float)path.Points[pointIndex++];
                            float y3 = (float)path.Points[pointIndex++];
                            skPath.CubicTo(x1, y1, x2, y2, x3, y3);
                            x = x3;
                            y = y3;
                        }
                        break;
                    // V form: the current point is the first control point. For example, starting
                    // at (0,0) with values 10,0,10,10, the call is CubicTo(0,0, 10,0, 10,10).
                    case PdfGraphicPathOperator.CurveToV:
                        {
                            float x2 = (float)path.Points[pointIndex++];
                            float y2 = (float)path.Points[pointIndex++];
                            float x3 = (float)path.Points[pointIndex++];
                            float y3 = (float)path.Points[pointIndex++];
                            skPath.CubicTo(x, y, x2, y2, x3, y3);
                            x = x3;
                            y = y3;
                        }
                        break;
                    // Y form: the end point also serves as the second control point, so only four
                    // values are read and x3,y3 is passed twice.
                    case PdfGraphicPathOperator.CurveToY:
                        {
                            float x1 = (float)path.Points[pointIndex++];
                            float y1 = (float)path.Points[pointIndex++];
                            float x3 = (float)path.Points[pointIndex++];
                            float y3 = (float)path.Points[pointIndex++];
                            skPath.CubicTo(x1, y1, x3, y3, x3, y3);
                            x = x3;
                            y = y3;
                        }
                        break;
                    // Close reads no points and leaves x and y at the last end point, so a
                    // following V curve starts its control from there.
                    case PdfGraphicPathOperator.Close:
                        skPath.Close();
                        break;
                }
                operatorIndex++;
            }

            return skPath;
        }

        /// <summary>
        /// SkiaSharp maps a point as x' = ScaleX*x + SkewX*y + TransX and y' = SkewY*x + ScaleY*y +
        /// TransY. That is why M21 goes to SkewX and M12 goes to SkewY. For example, M11=2, M22=3,
        /// TX=5 and the others 0 send (1,1) to (7,3).
        /// </summary>
        internal static SKMatrix Disable(PdfMatrix pdfMatrix)
        {
            // Persp0 and Persp1 keep their default of 0 and Persp2 is 1, so the matrix stays
            // affine with no perspective divide.
            var matrix = new SKMatrix
            {
                Persp2 = 1.0f,
                ScaleX = (float)pdfMatrix.M11,
                SkewX = (float)pdfMatrix.M21,
                SkewY = (float)pdfMatrix.M12,
                ScaleY = (float)pdfMatrix.M22,
                TransX = (float)pdfMatrix.TX,
                TransY = (float)pdfMatrix.TY
            };
            return matrix;
        }

        /// <summary>
        /// Narrows each element to float into a new array of the same length; an empty input gives
        /// an empty array. Magnitudes beyond float range become infinity, as C# double-to-float
        /// conversion does.
        /// </summary>
        internal static float[] ResolveSymbol(double[] values)
        {
            float[] r = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                r[i] = (float)values[i];
            }
            return r;
        }

        /// <summary>
        /// Expands a 1-bit-per-pixel stencil into ARGB using one fill color. Set bits get alpha
        /// color[3] and clear bits get alpha 0. The color's RGB bytes are written either way.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CheckLine(GraphicImage image, byte[] color)
        {
            var decoder = image.Image as ImageRenderingSurface;
            var imageStream = decoder.VisualImage.ImageStream as PdfImageStream;
            var width = decoder.Width;
            var height = decoder.Height;

            var strips = imageStream.Strips[0];

            // Each row is padded to whole bytes. For example, width 10 gives (10+7)/8 = 2 bytes
            // per row, and the last 6 bits of the second byte are ignored.
            var stripsLineStep = (width + 7) / 8;

            var r = new PdfArgbRenderingSurface<int>(width, height);
            int[] bitmap = r.Bitmap;
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i += 8)
                {
                    var stripsPosition = j * stripsLineStep + i / 8;
                    // When the strip runs out, the rest of this row is skipped; later rows hit the
                    // same check and are skipped too.
                    if (stripsPosition >= strips.Length)
                    {
                        break;
                    }
                    // The last byte of a row may hold fewer than 8 pixels; with width 10 the
                    // second byte yields only 2.
                    var span = Math.Min(width - i, 8);
                    for (int l = 0; l < span; l++)
                    {
                        // Pixel l of the byte sits at bit 7-l, so the leftmost pixel is the most
                        // significant bit.
                        int alpha = (strips[stripsPosition] >> (7 - l)) & 1;
                        // Multiplication binds tighter than shift, so this is
                        // (color[3]*alpha)<<24. color[0], color[1] and color[2] land in bits 16, 8
                        // and 0. The fields do not overlap, so + acts like bitwise or.
                        bitmap[j * width + i + l] = (color[3] * alpha << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Unpacks an indexed image into ARGB by looking each index up in the image's palette. It
        /// handles 8, 4, 2 and 1 bits per component. For any other depth the switch matches nothing
        /// and the surface is returned as created.
        /// </summary>
        internal static PdfArgbIntRenderingSurface GenerateServer(GraphicImage image)
        {
            var decoder = image.Image as ImageRenderingSurface;
            var imageStream = decoder.VisualImage.ImageStream as PdfImageStream;
            var width = decoder.Width;
            var height = decoder.Height;

            byte[] palette = decoder.VisualImage.Palette;

            var r = new PdfArgbIntRenderingSurface(width, height);
            int[] bitmap = r.Bitmap;

            var strips = imageStream.Strips[0];

            switch (decoder.VisualImage.BitsPerComponent)
            {
                case 8:
                    {
                        for (int j = 0; j < height; j++)
                        {
                            for (int i = 0; i < width; i++)
                            {
                                // At 8 bits, rows are unpadded and one byte is one index, so the
                                // strip offset equals the pixel offset.
                                int stripsPosition = j * width + i;
                                if (stripsPosition >= strips.Length)
                                {
                                    break;
                                }
                                int value = strips[stripsPosition];
                                bitmap[j * width + i] = PaletteColor(palette, value);
                            }
                        }
                    }
                    break;
                case 4:
                    {
                        int value = 0;
                        // Two pixels per byte, with rows padded to whole bytes. Width 5 gives 3
                        // bytes per row. The high nibble comes first: l=0 shifts by 4 and l=1
                        // shifts by 0.
                        int stripsLineStep = (width + 1) / 2;
                        for (int j = 0; j < height; j++)
                        {
                            for (int i = 0; i < width; i += 2)
                            {
                                int stripsPosition = j * stripsLineStep + i / 2;
                                if (stripsPosition >= strips.Length)
                                {
                                    break;
                                }
                                var span = Math.Min(width - i, 2);
                                for (int l = 0; l < span; l++)
                                {
                                    value = (strips[stripsPosition] >> (4 * (1 - l))) & 0xF;
                                    bitmap[j * width + i + l] = PaletteColor(palette, value);
                                }
                            }
                        }
                    }
                    break;
                case 2:
                    {
                        int value = 0;
                        // Four pixels per byte. Width 5 gives (5+3)/4 = 2 bytes per row. Shifts
                        // run 6, 4, 2, 0 from the leftmost pixel.
                        int stripsLineStep = (width + 3) / 4;
                        for (int j = 0; j < height; j++)
                        {
                            for (int i = 0; i < width; i += 4)
                            {
                                int stripsPosition = j * stripsLineStep + i / 4;
                                if (stripsPosition >= strips.Length)
                                {
                                    break;
                                }
                                var span = Math.Min(width - i, 4);
                                for (int l = 0; l < span; l++)
                                {
                                    value = (strips[stripsPosition] >> (2 * (3 - l))) & 0x03;
                                    bitmap[j * width + i + l] = PaletteColor(palette, value);
                                }
                            }
                        }
                    }
                    break;
                case 1:
                    {
                        int value = 0;
                        // Eight pixels per byte, stored most significant bit first, with the same
                        // row padding as CheckLine.
                        int stripsLineStep = (width + 7) / 8;
                        var span = 8;
                        for (int j = 0; j < height; j++)
                        {
                            for (int i = 0; i < width; i += 8)
                            {
                                int stripsPosition = j * stripsLineStep + i / 8;
                                if (stripsPosition >= strips.Length)
                                {
                                    break;
                                }
                                // The last byte of a row may carry fewer than 8 pixels, so span is
                                // recomputed for each byte.
                                span = Math.Min(width - i, 8);
                                for (int l = 0; l < span; l++)
                                {
                                    value = (strips[stripsPosition] >> (7 - l)) & 1;
                                    bitmap[j * width + i + l] = PaletteColor(palette, value);
                                }
                            }
                        }
                    }
                    break;
            }

            return r;
        }

        /// <summary>
        /// Palette entries are 4 bytes each. Entry bytes 0, 1 and 2 go to bits 16, 8 and 0, and
        /// byte 3 goes to the top (alpha) byte.
        /// </summary>
        private static int PaletteColor(byte[] palette, int value)
        {
            int offset = 4 * value;
            // A null palette or an index whose entry is not fully present gives 0. For example,
            // index 2 needs offset 8 through 11, so the palette must be at least 12 bytes long.
            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
            {
                return 0;
            }
            return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }
}
