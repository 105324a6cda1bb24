/*
 * Converts the renderer's path, matrix, number array and image data into SkiaSharp objects or ARGB
 * integer surfaces. ChangePage walks a path's operator list and reads two, four or six coordinates
 * per operator from a points cursor that only moves forward. CleanActivator expands a 1-bit mask
 * into one fill color, using each bit as the pixel's alpha. ChangeConfig looks up 8-, 4-, 2- or
 * 1-bit indices in a palette of four bytes per entry. Both read only the first strip of the image
 * stream through ByteAt, and both pack each pixel as alpha<<24 | red<<16 | green<<8 | blue.
 */
using System;
using SkiaSharp;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ImageConverter
    {
        /// <summary>
        /// Operators and Points are each read from their own Start offset. The operator cursor
        /// moves by one per step, while the points cursor moves by however many coordinates that
        /// operator uses. x and y track the current point because Leftcurve needs it as its first
        /// control point.
        /// </summary>
        internal static SKPath ChangePage(GraphicPath gPath)
        {
            SKPath result = new SKPath();

            float x = 0;
            float y = 0;

            int pointsPosition = gPath.PointsStart;
            int opsPosition = gPath.OperatorsStart;

            float x1, y1, x2, y2, x3, y3;

            // The loop stops after OperatorsCount operators. An operator value the switch does not
            // handle reads no points, so the points cursor stays in step for the operators that
            // follow.
            while (opsPosition < gPath.OperatorsStart + gPath.OperatorsCount)
            {
                switch (gPath.Operators[opsPosition])
                {
                    case PathPointData.Start:
                        x = (float)gPath.Points[pointsPosition++];
                        y = (float)gPath.Points[pointsPosition++];
                        result.MoveTo(x, y);
                        break;
                    case PathPointData.Line:
                        x = (float)gPath.Points[pointsPosition++];
                        y = (float)gPath.Points[pointsPosition++];
                        result.LineTo(x, y);
                        break;
                    case PathPointData.Curve:
                        x1 = (float)gPath.Points[pointsPosition++];
                        y1 = (float)gPath.Points[pointsPosition++];
                        x2 = (float)gPath.Points[pointsPosition++];
                        y2 = (float)gPath.Points[pointsPosition++];
                        x3 = (float)gPath.Points[pointsPosition++];
                        y3 = (float)gPath.Points[pointsPosition++];
                        result.CubicTo(x1, y1, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    // Leftcurve reads only four coordinates because its first control point is the
                    // current point. For example, with the current point at (0,0) and points
                    // 10,0,20,20, this calls CubicTo(0,0,10,0,20,20).
                    case PathPointData.Leftcurve:
                        x2 = (float)gPath.Points[pointsPosition++];
                        y2 = (float)gPath.Points[pointsPosition++];
                        x3 = (float)gPath.Points[pointsPosition++];
                        y3 = (float)gPath.Points[pointsPosition++];
                        result.CubicTo(x, y, x2, y2, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    // Rightcurve reads four coordinates and uses the end point again as the second
                    // control point. For example, points 5,5,20,20 give CubicTo(5,5,20,20,20,20).
                    case PathPointData.Rightcurve:
                        x1 = (float)gPath.Points[pointsPosition++];
                        y1 = (float)gPath.Points[pointsPosition++];
                        x3 = (float)gPath.Points[pointsPosition++];
                        y3 = (float)gPath.Points[pointsPosition++];
                        result.CubicTo(x1, y1, x3, y3, x3, y3);
                        x = x3;
                        y = y3;
                        break;
                    // Close leaves x and y unchanged, so a later Leftcurve still starts from the
                    // last point that was read.
                    case PathPointData.Close:
                        result.Close();
                        break;
                }

                opsPosition++;
            }

            return result;
        }

        /// <summary>
        /// Builds an affine Skia matrix: x' = M11·x + M21·y + TX and y' = M12·x + M22·y + TY.
        /// Setting Persp2 to 1, with the other perspective terms left at zero, keeps the matrix
        /// non-perspective.
        /// </summary>
        internal static SKMatrix ChangePartition(PdfMatrix pdfMatrix)
        {
            var result = new SKMatrix()
            {
                Persp2 = 1f,
                ScaleX = (float)pdfMatrix.M11,
                SkewX = (float)pdfMatrix.M21,
                SkewY = (float)pdfMatrix.M12,
                ScaleY = (float)pdfMatrix.M22,
                TransX = (float)pdfMatrix.TX,
                TransY = (float)pdfMatrix.TY
            };

            return result;
        }

        /// <summary>
        /// Narrows each double to a float in a new array of the same length, so an empty input
        /// gives an empty result.
        /// </summary>
        internal static float[] BuildStub(double[] array)
        {
            float[] result = new float[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                result[i] = (float)array[i];
            }

            return result;
        }

        /// <summary>
        /// Treats the image as a 1-bit stencil whose rows are padded to whole bytes. fillColor is
        /// read as red, green, blue and alpha at indices 0 to 3. A set bit gives the fill alpha,
        /// and a clear bit gives alpha 0 with the same RGB values.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CleanActivator(GraphicImage gImage, byte[] fillColor)
        {
            var surface = gImage.Image as ImageRenderingSurface;

            PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;

            int width = surface.Width;
            int height = surface.Height;
            int w, h;

            byte[] data = stream.Strips[0];

            // Rounds each row up to whole bytes. For example, a width of 10 gives 2 bytes per row,
            // so every row starts on a byte boundary.
            int rowBytes = (width + 7) / 8;

            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);
            int[] resultBitmap = result.Bitmap;

            for (h = 0; h < height; h++)
            {
                for (w = 0; w < width; w += 8)
                {
                    var mask = ByteAt(data, h * rowBytes + (w / 8));
                    // The last group in a row may be short. With a width of 10, the second group
                    // covers only 2 pixels, and the padding bits are never read.
                    int count = Math.Min(width - w, 8);

                    for (var i = 0; i < count; i++)
                    {
                        // The most significant bit belongs to the leftmost pixel of the group.
                        var value = (mask >> (7 - i)) & 0x01;
                        // Multiplication binds before the shift, so value (0 or 1) scales only the
                        // alpha byte. An alpha of 128 or more sets the int's sign bit, which is
                        // the intended ARGB packing.
                        resultBitmap[h * width + w + i] = (fillColor[3] * value << 24) + (fillColor[0] << 16) + (fillColor[1] << 8) + fillColor[2];
                    }
                }
            }

            return result;
        }

        internal static PdfArgbIntRenderingSurface ChangeConfig(GraphicImage gimage)
        {
            var surface = gimage.Image as ImageRenderingSurface;
            PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;

            int width = surface.Width;
            int height = surface.Height;

            byte[] palette = surface.VisualImage.Palette;

            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
            int[] bitmap = result.Bitmap;

            byte[] data = stream.Strips[0];

            int w, h, rowBytes, count;
            int value;

            int bitsPerComponent = surface.VisualImage.BitsPerComponent;

            switch (bitsPerComponent)
            {
                // At 8 bits each pixel is one byte, so a row is exactly width bytes long and the
                // index is simply h*width+w.
                case 8:
                    for (h = 0; h < height; h++)
                    {
                        for (w = 0; w < width; w++)
                        {
                            var index = ByteAt(data, h * width + w);
                            bitmap[h * width + w] = PaletteColor(palette, index);
                        }
                    }
                    break;

                case 4:
                    // Two pixels per byte, with the high nibble first. For example, a width of 5
                    // gives 3 bytes per row, and the last byte's low nibble is skipped.
                    rowBytes = (width + 1) / 2;

                    value = 0;

                    for (h = 0; h < height; h++)
                    {
                        for (w = 0; w < width; w += 2)
                        {
                            var mask = ByteAt(data, h * rowBytes + (w / 2));
                            count = Math.Min(width - w, 2);

                            for (var i = 0; i < count; i++)
                            {
                                // i=0 shifts by 4 to take the high nibble, and i=1 shifts by 0 to
                                // take the low nibble.
                                value = (mask >> (4 * (1 - i))) & 0x0f;
                                bitmap[h * width + w + i] = PaletteColor(palette, value);
                            }
                        }
                    }
                    break;

                case 2:
                    // Four pixels per byte. For example, a width of 5 gives 2 bytes per row.
                    rowBytes = (width + 3) / 4;

                    value = 0;

                    for (h = 0; h < height; h++)
                    {
                        for (w = 0; w < width; w += 4)
                        {
                            var index = ByteAt(data, h * rowBytes + (w / 4));
                            count = Math.Min(width - w, 4);

                            for (var i = 0; i < count; i++)
                            {
                                // The shifts are 6, 4, 2 and 0, so the leftmost pixel comes from
                                // the top two bits.
                                value = (index >> (2 * (3 - i))) & 0x03;
                                bitmap[h * width + w + i] = PaletteColor(palette, value);
                            }
                        }
                    }

                    break;

                case 1:
                    // The value set for count is replaced in every group, so a partial final group
                    // is handled the same way as in the other depths.
                    rowBytes = (width + 7) / 8;
                    count = 8;
                    value = 0;
                    for (h = 0; h < height; h++)
                    {
                        for (w = 0; w < width; w += 8)
                        {
                            var index = ByteAt(data, h * rowBytes + (w / 8));
                            count = Math.Min(width - w, 8);

                            for (var i = 0; i < count; i++)
                            {
                                value = (index >> (7 - i)) & 0x01;
                                bitmap[h * width + w + i] = PaletteColor(palette, value);
                            }
                        }
                    }
                    break;
                // For depth 3, or any depth other than 8, 4, 2 or 1, no pixels are written and the
                // surface is returned as it was constructed.
                case 3:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Casting to uint turns a negative index into a very large one, so a single comparison
        /// rejects both negative and too-large indices. Reads past the data return 0 instead of
        /// throwing.
        /// </summary>
        private static byte ByteAt(byte[] buffer, int index)
        {
            return (uint)index < (uint)buffer.Length ? buffer[index] : (byte)0;
        }

        /// <summary>
        /// Palette entries are four bytes in red, green, blue, alpha order. Index 2 uses offset 8
        /// and needs a palette of at least 12 bytes. A null palette or an entry that is out of
        /// range gives 0, which is transparent black.
        /// </summary>
        private static int PaletteColor(byte[] palette, int index)
        {
            int offset = 4 * index;
            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
            {
                return 0;
            }

            return (palette[offset + 3] << 24) + (palette[offset + 0] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }
}
