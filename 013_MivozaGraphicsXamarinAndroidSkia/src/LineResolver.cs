/*
 * Static, stateless helpers that turn the renderer's data into SkiaSharp objects and 32-bit ARGB
 * pixels. Paths and matrices are copied over value by value. Images are read from the first strip
 * of their PdfImageStream, where each row starts on a whole byte. Each pixel is written as an int
 * with alpha in the top byte, then red, green and blue. A 1-bit stencil uses one fixed colour
 * whose alpha each bit switches on or off. Indexed images look their colours up through
 * PaletteColor.
 */
using System;
using System.Linq;

using MivaFen;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

using SkiaSharp;
using MivaFen.Core.Cos;
using MivaFen.Rendering.RenderingSurfaces.PixelFormatConverters;
using System.IO.Compression;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary> 
    /// Common helper class with static methods. 
    /// </summary> 
    internal class LineResolver
    {

        /// <summary>
        /// Walks the operator array from OperatorsStart and takes points from PointsStart in x,y
        /// pairs: two values for MoveTo and LineTo, six for a full cubic, four for each short cubic
        /// form, none for Close. Example: operators 0,1,5 with points 10,20,30,40 give
        /// MoveTo(10,20), LineTo(30,40), Close.
        /// </summary>
        internal static SKPath RemoveDevice(GraphicPath path)
        {
            SKPath skPath = new SKPath();

            // The current point is tracked because operator 3 uses it as its first control point.
            float currentX = 0;
            float currentY = 0;


            int pointIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;
            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                    case 0://MoveTo
                        currentX = (float)path.Points[pointIndex++];
                        currentY = (float)path.Points[pointIndex++];
                        skPath.MoveTo(currentX, currentY);
                        break;
                    case 1://LineTo
                        currentX = (float)path.Points[pointIndex++];
                        currentY = (float)path.Points[pointIndex++];
                        skPath.LineTo(currentX, currentY);
                        break;
                    case 2://CubicTo
                        float x1 = (float)path.Points[pointIndex++];
                        float y1 = (float)path.Points[pointIndex++];
                        float x2 = (float)path.Points[pointIndex++];
                        float y2 = (float)path.Points[pointIndex++];
                        float x3 = (float)path.Points[pointIndex++];
                        float y3 = (float)path.Points[pointIndex++];
                        skPath.CubicTo(x1, y1, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    case 3://CubicTo1
                        // These variables are declared in case 2 and reused here, since all switch
                        // sections share one scope. The first control point is the current point,
                        // which is where the curve starts.
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        skPath.CubicTo(currentX, currentY, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    case 4://CubicTo2
                        // The second control point sits on the end point, so only one control
                        // point is read from the stream.
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        skPath.CubicTo(x1, y1, x3, y3, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    case 5://Close
                        skPath.Close();
                        break;
                }

                operatorIndex++;
            }

            return skPath;
        }

        /// <summary>
        /// With Skia's affine layout, the result maps x' = M11*x + M21*y + TX and y' = M12*x +
        /// M22*y + TY. Persp2 is 1 and the other perspective terms stay zero, so the matrix is a
        /// plain affine transform.
        /// </summary>
        internal static SKMatrix SelectSymbol(PdfMatrix matrix)
        {
            SKMatrix skMatrix = new SKMatrix()
            {
                Persp2 = 1,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY
            };

            return skMatrix;
        }

        /// <summary>
        /// Narrows each value to float, one for one, so an empty input gives an empty array.
        /// </summary>
        internal static float[] ResolvePage(Double[] values)
        {
            float[] result = new float[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }

            return result;
        }

        /// <summary>
        /// Expands a 1-bit stencil into ARGB. color holds red, green, blue and alpha at indices 0
        /// to 3. A set bit gives that colour with alpha color[3]; a clear bit gives the same RGB
        /// with alpha 0, because the multiplication binds before the shift.
        /// </summary>
        internal static PdfArgbRenderingSurface<Int32> ViewConnection(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            int width = surface.Width;
            int height = surface.Height;
            int bit;
            int column;
            int row;
            int offset;
            int bitCount;
            int bitValue;

            byte[] data = imageStream.Strips[0];

            // Rows are padded to whole bytes: a width of 10 needs (10+7)/8 = 2 bytes per row.
            int bytesPerRow = (width + 7) / 8;
            PdfArgbRenderingSurface<Int32> result = new PdfArgbRenderingSurface<Int32>(width, height);
            int[] pixels = result.Bitmap;


            for (row = 0; row < height; row++)
            {
                for (column = 0; column < width; column += 8)
                {
                    offset = row * bytesPerRow + column / 8;
                    // Short data ends the current row early; the pixels it doesn't reach keep
                    // whatever the new surface holds.
                    if (offset >= data.Length)
                        break;
                    // The last byte of a row may hold fewer than eight pixels; for a width of 10,
                    // the second byte supplies only 2.
                    bitCount = Math.Min(width - column, 8);
                    for (bit = 0; bit < bitCount; bit++)
                    {
                        // Bits are read most significant first, so the leftmost pixel comes from
                        // bit 7.
                        bitValue = (data[offset] >> (7 - bit)) & 0x1;
                        pixels[row * width + column + bit] = (color[3] * bitValue << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Maps palette indices packed at 1, 2, 4 or 8 bits into ARGB through PaletteColor. Depths
        /// that no case fills leave the new surface as it was created.
        /// </summary>
        internal static PdfArgbIntRenderingSurface IncreaseControl(GraphicImage image)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            int width = surface.Width;
            int height = surface.Height;


            int pixelInByte;
            int column;
            int row;
            int offset;
            int pixelsInByte;
            int bytesPerRow;

            byte[] palette = surface.VisualImage.Palette;

            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
            int[] pixels = result.Bitmap;
            byte[] data = imageStream.Strips[0];

            int index4;
            int index2;
            int index1;
            int bitsPerComponent = surface.VisualImage.BitsPerComponent;
            switch (bitsPerComponent)
            {


                // This section fills only 8-bit data. Here rows are not padded: one index,
                // row*width+column, addresses both the data byte and the output pixel.
                default:
                    if (bitsPerComponent != 8)
                        break;

                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column++)
                        {
                            int dataIndex = row * width + column;
                            if (dataIndex >= data.Length)
                                break;
                            offset = data[dataIndex];
                            pixels[dataIndex] = PaletteColor(palette, offset);
                        }
                    }
                    break;
                case 4:
                    // Two pixels per byte, high nibble first. A width of 5 needs 3 bytes per row,
                    // and the last byte holds one pixel.
                    bytesPerRow = (width + 1) / 2;
                    index4 = 0;

                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column += 2)
                        {
                            offset = row * bytesPerRow + column / 2;
                            if (offset >= data.Length)
                                break;
                            pixelsInByte = Math.Min(width - column, 2);
                            for (pixelInByte = 0; pixelInByte < pixelsInByte; pixelInByte++)
                            {
                                // pixelInByte 0 shifts by 4 to reach the high nibble; pixelInByte
                                // 1 shifts by 0.
                                index4 = (data[offset] >> (4 * (1 - pixelInByte))) & 0xF;
                                pixels[row * width + column + pixelInByte] = PaletteColor(palette, index4);
                            }
                        }
                    }
                    break;

                case 2:
                    // Four pixels per byte, taken with shifts of 6, 4, 2 and 0. A width of 6 needs
                    // (6+3)/4 = 2 bytes per row.
                    bytesPerRow = (width + 3) / 4;
                    index2 = 0;

                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column += 4)
                        {
                            offset = row * bytesPerRow + column / 4;
                            if (offset >= data.Length)
                                break;
                            pixelsInByte = Math.Min(width - column, 4);
                            for (pixelInByte = 0; pixelInByte < pixelsInByte; pixelInByte++)
                            {
                                index2 = (data[offset] >> (2 * (3 - pixelInByte))) & 0x3;
                                pixels[row * width + column + pixelInByte] = PaletteColor(palette, index2);
                            }
                        }
                    }
                    break;

                case 1:
                    // Same layout as the stencil in ViewConnection, but each bit picks palette
                    // entry 0 or 1.
                    bytesPerRow = (width + 7) / 8;
                    pixelsInByte = 8;
                    index1 = 0;
                    for (row = 0; row < height; row++)
                    {
                        for (column = 0; column < width; column += 8)
                        {
                            offset = row * bytesPerRow + column / 8;
                            if (offset >= data.Length)
                                break;
                            pixelsInByte = Math.Min(width - column, 8);
                            for (pixelInByte = 0; pixelInByte < pixelsInByte; pixelInByte++)
                            {
                                index1 = (data[offset] >> (7 - pixelInByte)) & 0x1;

                                pixels[row * width + column + pixelInByte] = PaletteColor(palette, index1);
                            }
                        }
                    }
                    break;
                case 3:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Palette entries are four bytes in the order red, green, blue, alpha, and are repacked
        /// with alpha on top. A null palette, or an entry that would run past the end, gives 0,
        /// which is transparent black. Example: index 2 reads bytes 8 to 11.
        /// </summary>
        private static int PaletteColor(byte[] palette, int index)
        {
            int position = 4 * index;
            if (palette == null || position + 3 >= palette.Length)
                return 0;
            return (palette[position + 3] << 24) + (palette[position + 0] << 16) + (palette[position + 1] << 8) + palette[position + 2];
        }
    }
}
