using System;
using SkiaSharp;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class GroupConverter
    {
        /// <summary>
        /// Rebuilds a Skia path from a slice of the shared operator and point arrays. Each operator
        /// reads a fixed number of coordinates in order, so an unknown code or a short points array
        /// puts later operators out of step.
        /// </summary>
        internal static SKPath ListPath(GraphicPath path)
        {
            // Create the path that will be returned
            SKPath returnPath = new SKPath();

            // Index of the next point to read
            int pointCount = path.PointsStart;

            // Declare the current points
            float currentX = 0, currentY = 0;

            // Temporary variables for curves with 3 points
            float x2, y2, x3, y3;

            // Check each operator and do the corresponding graphics path addition
            for (int j = path.OperatorsStart; j < path.OperatorsStart + path.OperatorsCount; j++)
            {
                // Check which operator it is
                switch (path.Operators[j])
                {
                        // Point move as Operator 'm'
                    case 0:
                        // Get both X and Y coordinates
                        currentX = (float)path.Points[pointCount++];
                        // The current point must follow every segment, because the 'v' operator
                        // uses it as its first control point.
                        currentY = (float)path.Points[pointCount++];

                        // Move to that point
                        returnPath.MoveTo(currentX, currentY);

                        break;

                        // Point line to as Operator 'l'
                    case 1:
                        // Get both X and Y coordinates
                        currentX = (float)path.Points[pointCount++];
                        currentY = (float)path.Points[pointCount++];

                        // Draw the line to that point
                        returnPath.LineTo(currentX, currentY);

                        break;

                        // Point curve to as Operator 'c'
                    case 2:

                        // Get all six points, since current points are of last node
                        x2 = (float)path.Points[pointCount++];
                        y2 = (float)path.Points[pointCount++];

                        // These four values are the second control point and the end point. The
                        // current point is only updated after the curve is added.
                        x3 = (float)path.Points[pointCount++];
                        y3 = (float)path.Points[pointCount++];

                        currentX = (float)path.Points[pointCount++];
                        currentY = (float)path.Points[pointCount++];


                        // Draw the cubic bezier based on those points
                        returnPath.CubicTo(x2, y2, x3, y3, currentX, currentY);

                        break;

                        // Point curve to as Operator 'v'
                    case 3:

                        // Get the four points, the first control point is the current point
                        x3 = (float)path.Points[pointCount++];
                        y3 = (float)path.Points[pointCount++];

                        // The naming is swapped here: x3/y3 is the second control point and x2/y2
                        // is the end point.
                        x2 = (float)path.Points[pointCount++];
                        y2 = (float)path.Points[pointCount++];

                        // Draw the cubic bezier based on those points
                        returnPath.CubicTo(currentX, currentY, x3, y3, x2, y2);

                        // The end point becomes the new current point for the next 'v' segment.
                        currentX = x2;
                        currentY = y2;

                        break;

                        // Point curve to as Operator 'y'
                    case 4:

                        // Get first two points 
                        x2 = (float)path.Points[pointCount++];
                        y2 = (float)path.Points[pointCount++];

                        currentX = (float)path.Points[pointCount++];
                        currentY = (float)path.Points[pointCount++];

                        // Draw the cubic bezier based on those points
                        returnPath.CubicTo(x2, y2, currentX, currentY, currentX, currentY);

                        break;

                        // Point close for Operator 'h'
                    case 5:

                        // Point Close
                        returnPath.Close();

                        break;
                }
            }

            return returnPath;
        }

        /// <summary>
        /// Maps an affine matrix onto Skia's 3x3 form. M21 goes to SkewX and M12 to SkewY because
        /// Skia stores its matrix row-major. Persp2 = 1 keeps the bottom row at (0, 0, 1).
        /// </summary>
        internal static SKMatrix DetachAction(PdfMatrix matrix)
        {
            return new SKMatrix()
            {
                Persp2 = 1,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY
            };
        }

        /// <summary>
        /// Narrows each value to float at the same index. An empty input gives an empty array.
        /// </summary>
        internal static float[] ClearMenu(double[] values)
        {
            float[] returnColor = new float[values.Length];

            // Iterate to fill the required colors
            for (int i = 0; i < values.Length; i++)
            {
                returnColor[i] = (float)values[i];
            }

            return returnColor;
        }

        /// <summary>
        /// Expands a 1-bit stencil into ARGB pixels. The colour order is r, g, b, a. A set bit uses
        /// alpha color[3] and a clear bit gives alpha 0. RGB is written either way.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> PublishWindow(GraphicImage image, byte[] color)
        {
            // Cast the surface to image rendering surface
            var surface = image.Image as ImageRenderingSurface;
            // Cast the image stream to obtain the bytes with the image
            var imageStream = surface.VisualImage.ImageStream as PdfImageStream;


            // Obtain the dimentions of the stencil image
            var stencilImageWidth = surface.Width;
            var stencilImageHeight = surface.Height;

            int x, y, pos;

            // Get the stencil data
            var stencilData = imageStream.Strips[0];

            // Amount of bytes per row
            var stencilBytesPerRow = ((int)stencilImageWidth + 7) / 8; // pdfBytes per row must be byte aligned

            // Create the new stencil mask
            PdfArgbRenderingSurface<int> returnBitmap = new PdfArgbRenderingSurface<int>((int)stencilImageWidth, (int)stencilImageHeight);

            int[] returnBitmapPixels = returnBitmap.Bitmap;

            // Calculate the new stencil mask
            for (y = 0; y < stencilImageHeight; y++)
                for (x = 0; x < stencilImageWidth; x += 8)
                {
                    // Rows are padded to whole bytes. For width 10 a row is (10 + 7) / 8 = 2
                    // bytes, so row 1 starts at byte 2.
                    pos = y * stencilBytesPerRow + x / 8;

                    // Truncated data leaves the rest of that row unwritten. Later rows are still
                    // tried and stop at the same check.
                    if (pos >= stencilData.Length)
                        break;

                    // The last byte of a row may hold fewer than 8 pixels. For width 10 the second
                    // byte gives only 2.
                    for (int size = (int)Math.Min(stencilImageWidth - x, 8), s = 0; s < size; s++)
                    {
                        // The leftmost pixel is the most significant bit.
                        int value = stencilData[pos] >> (7 - s) & 1;
                        // Shifting alpha 255 left by 24 sets the sign bit. The int still holds the
                        // intended ARGB bits.
                        returnBitmapPixels[y * (int)stencilImageWidth + x + s] = ((color[3] * value) << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }

            return returnBitmap;
        }

        /// <summary>
        /// Turns a palette-indexed image of 1, 2, 4 or 8 bits per sample into ARGB pixels. The
        /// palette holds 4 bytes per entry in r, g, b, a order. Any other bit depth returns an
        /// unfilled bitmap.
        /// </summary>
        internal static PdfArgbIntRenderingSurface JoinAction(GraphicImage image)
        {
            // Cast the surface to image rendering surface
            var surface = image.Image as ImageRenderingSurface;
            // Cast the image stream to obtain the bytes with the image
            var imageStream = surface.VisualImage.ImageStream as PdfImageStream;

            // Obtain the dimentions of the stencil image
            var stencilImageWidth = surface.Width;
            var stencilImageHeight = surface.Height;

            int x, y, xt, pos;

            // Retrieve the palette
            var palette = surface.VisualImage.Palette;
            // Create the new stencil mask
            PdfArgbIntRenderingSurface returnBitmap = new PdfArgbIntRenderingSurface((int)stencilImageWidth, (int)stencilImageHeight);

            int[] returnBitmapPixels = returnBitmap.Bitmap;

            // Get the image data
            var imageData = imageStream.Strips[0];
            // Amount of bytes per row
            int imageBytesPerRow, sample1, sample2, sample3;
            var bitsPerComponent = surface.VisualImage.BitsPerComponent;

            // Only 1, 2, 4 and 8 bits per component are handled
            switch (bitsPerComponent)
            {
                case 1:
                    // At 1 bit, 8 pixels share a byte. Width 10 gives 2 bytes per row.
                    imageBytesPerRow = ((int)stencilImageWidth + 7) / 8; // pdfBytes per row must be byte aligned
                    var xtCount = 8;

                    sample2 = 0;

                    // Calculate the new stencil mask
                    for (y = 0; y < stencilImageHeight; y++)
                        for (x = 0; x < stencilImageWidth; x += 8)
                        {
                            pos = y * imageBytesPerRow + x / 8;

                            if (pos >= imageData.Length)
                                break;

                            // Keeps the last partial byte from writing past the end of the row.
                            xtCount = (int)Math.Min(stencilImageWidth - x, 8);

                            for (xt = 0; xt < xtCount; xt++)
                            {
                                sample2 = imageData[pos] >> (7 - xt) & 1;
                                // An index with no full palette entry leaves that pixel unwritten
                                // rather than throwing.
                                if (4 * sample2 + 3 >= palette.Length)
                                    continue;
                                returnBitmapPixels[y * (int)stencilImageWidth + x + xt] = (palette[4 * sample2 + 3] << 24) + (palette[4 * sample2] << 16) + (palette[4 * sample2 + 1] << 8) + palette[4 * sample2 + 2];
                            }
                        }
                    break;
                case 2:
                    // At 2 bits, 4 pixels share a byte. Width 10 gives (10 + 3) / 4 = 3 bytes per
                    // row.
                    imageBytesPerRow = ((int)stencilImageWidth + 3) / 4; // pdfBytes per row must be byte aligned

                    sample3 = 0;

                    // Calculate the new stencil mask
                    for (y = 0; y < stencilImageHeight; y++)
                        for (x = 0; x < stencilImageWidth; x += 4)
                        {
                            pos = y * imageBytesPerRow + x / 4;

                            if (pos >= imageData.Length)
                                break;

                            xtCount = (int)Math.Min(stencilImageWidth - x, 4);

                            for (xt = 0; xt < xtCount; xt++)
                            {
                                // Leftmost pixel is in the top two bits. For byte 0b11_10_01_00,
                                // xt = 0 gives 3 and xt = 3 gives 0.
                                sample3 = imageData[pos] >> (2 * (3 - xt)) & 3;
                                if (4 * sample3 + 3 >= palette.Length)
                                    continue;
                                returnBitmapPixels[y * (int)stencilImageWidth + x + xt] = (palette[4 * sample3 + 3] << 24) + (palette[4 * sample3] << 16) + (palette[4 * sample3 + 1] << 8) + palette[4 * sample3 + 2];
                            }
                        }
                    break;
                case 4:
                    // At 4 bits, 2 pixels share a byte. Width 5 gives 3 bytes per row.
                    imageBytesPerRow = ((int)stencilImageWidth + 1) / 2; // pdfBytes per row must be byte aligned

                    sample1 = 0;

                    // Calculate the new stencil mask
                    for (y = 0; y < stencilImageHeight; y++)
                        for (x = 0; x < stencilImageWidth; x += 2)
                        {
                            pos = y * imageBytesPerRow + x / 2;

                            if (pos >= imageData.Length)
                                break;

                            xtCount = (int)Math.Min(stencilImageWidth - x, 2);

                            for (xt = 0; xt < xtCount; xt++)
                            {
                                // The high nibble is the left pixel. Byte 0xA3 gives 10, then 3.
                                sample1 = imageData[pos] >> (4 * (1 - xt)) & 15;
                                if (4 * sample1 + 3 >= palette.Length)
                                    continue;
                                returnBitmapPixels[y * (int)stencilImageWidth + x + xt] = (palette[4 * sample1 + 3] << 24) + (palette[4 * sample1] << 16) + (palette[4 * sample1 + 1] << 8) + palette[4 * sample1 + 2];
                            }
                        }
                    break;
                case 8:
                    // One byte per pixel, so no row padding.
                    imageBytesPerRow = (int)stencilImageWidth; 
                    // Calculate the new stencil mask
                    for (y = 0; y < stencilImageHeight; y++)
                        for (x = 0; x < stencilImageWidth; x++)
                        {
                            pos = y * imageBytesPerRow + x;

                            // Stops this row at the end of the data. Later rows also stop here.
                            if (pos >= imageData.Length)
                                break;
                                
                            var sample = imageData[pos];
                            if (4 * sample + 3 >= palette.Length)
                                continue;
                            returnBitmapPixels[y * (int)stencilImageWidth + x] = (palette[4 * sample + 3] << 24) + (palette[4 * sample] << 16) + (palette[4 * sample + 1] << 8) + palette[4 * sample + 2];
                        }
                    break;
                default:
                    break;
            }

            return returnBitmap;
        }
    }
}
