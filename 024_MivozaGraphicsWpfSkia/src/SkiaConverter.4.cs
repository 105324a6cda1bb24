/*
 * Converts the library's drawing data into SkiaSharp objects and decodes packed image data into
 * 32-bit ARGB pixel arrays. Path conversion walks the linked list of path items from Start through
 * Next. It tracks the current point so that the shorter curve commands can be expanded into full
 * cubic Béziers. IsRectangle walks the same list to recognise a closed, axis-aligned
 * quadrilateral. The two decoders read only the first strip of the image stream and treat bytes
 * past its end as zero. They write each pixel with alpha in the top byte followed by three colour
 * bytes.
 */
using System;
using System.Linq;
using MivaFen.Rendering.Core;
using SKPath = SkiaSharp.SKPath;
using SKColor = SkiaSharp.SKColor;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using SKPaint = SkiaSharp.SKPaint;
using SKRect = SkiaSharp.SKRect;
using System.Windows.Controls;
using SKMatrix = SkiaSharp.SKMatrix;
using SKCanvas = SkiaSharp.SKCanvas;
using SKBitmap = SkiaSharp.SKBitmap;
using SKImageInfo = SkiaSharp.SKImageInfo;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Contains helper routines that convert rendering data into Skia types and pixel buffers.
    /// </summary>
    internal class SkiaConverter
    {
        #region Conversion

        //copy path from mivoza into SKPath
        internal static SKPath ToSKPath(GraphicPath path)
        {
            var skiaPath = new SKPath();
            // x0 and y0 hold the current point, the end of the last segment, which AddCurve2 needs
            // as its first control point.
            float x0 = 0, y0 = 0;


            var pathItem = path.Start;

            while (pathItem != null)
            {
                // Commands other than the six handled here are skipped and leave the current point
                // unchanged.
                switch (pathItem.ItemCommand)
                {
                    case GraphicPath.MoveTo:
                        x0 = (float)pathItem.Points[0];
                        y0 = (float)pathItem.Points[1];
                        skiaPath.MoveTo(x0, y0);
                        break;
                    case GraphicPath.AddLine:
                        x0 = (float)pathItem.Points[0];
                        y0 = (float)pathItem.Points[1];
                        skiaPath.LineTo(x0, y0);
                        break;
                    case GraphicPath.AddCurve1:
                        // AddCurve1 carries both control points and the end point in six values,
                        // and its end point becomes the new current point.
                        x0 = (float)pathItem.Points[4];
                        y0 = (float)pathItem.Points[5];
                        skiaPath.CubicTo((float)pathItem.Points[0], (float)pathItem.Points[1], (float)pathItem.Points[2], (float)pathItem.Points[3], (float)pathItem.Points[4], (float)pathItem.Points[5]);
                        break;
                    case GraphicPath.AddCurve2:
                        // AddCurve2 gives only the second control point and the end point, so the
                        // current point stands in as the first control point; it must be read here
                        // before it is updated below.
                        skiaPath.CubicTo(x0, y0, (float)pathItem.Points[0], (float)pathItem.Points[1], (float)pathItem.Points[2], (float)pathItem.Points[3]);
                        x0 = (float)pathItem.Points[2];
                        y0 = (float)pathItem.Points[3];
                        break;
                    case GraphicPath.AddCurve3:
                        // AddCurve3 gives the first control point and the end point, and the end
                        // point is reused as the second control point: points (1,2),(5,6) become
                        // CubicTo(1,2,5,6,5,6).
                        x0 = (float)pathItem.Points[2];
                        y0 = (float)pathItem.Points[3];
                        skiaPath.CubicTo((float)pathItem.Points[0], (float)pathItem.Points[1], (float)pathItem.Points[2], (float)pathItem.Points[3], x0, y0);
                        break;
                    case GraphicPath.CloseFigure:
                        skiaPath.Close();
                        break;
                }

                pathItem = pathItem.Next;
            }

            return skiaPath;
        }

        //copy matrix from mivoza to skia
        internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
        {
            // Persp2 must be 1 because a default SKMatrix is all zeros. With Persp0 and Persp1
            // left at zero, the result is a plain affine transform. The off-diagonal terms cross
            // over: M21 goes to SkewX and M12 goes to SkewY.
            var skiaMatrix = new SKMatrix()
            {
                Persp2 = 1,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY,
            };

            return skiaMatrix;
        }

        //checks whether the path is a closed axis aligned rectangle.
        internal static Boolean IsRectangle(GraphicPath path)
        {
            var pathItem = path.Start;

            // A rectangle must begin with MoveTo, and its point is kept as the start corner for
            // testing the closing edge.
            if (pathItem.ItemCommand != GraphicPath.MoveTo)
                return false;


            double x0 = pathItem.Points[0], y0 = pathItem.Points[1];

            double startX = x0, startY = y0;
            double pointX = 0, pointY = 0;

            var segmentCounter = 0;

            //checking 3 first segments
            pathItem = pathItem.Next;
            while (pathItem != null)
            {
                if (pathItem.ItemCommand != GraphicPath.AddLine)
                    return false;

                pointX = pathItem.Points[0];
                pointY = pathItem.Points[1];

                // Each edge must change exactly one coordinate, so a repeated point or a diagonal
                // move fails the test.
                if (x0 == pointX && y0 != pointY || x0 != pointX && y0 == pointY)
                {
                    x0 = pointX;
                    y0 = pointY;
                    segmentCounter++;
                }
                else
                    return false;

                pathItem = pathItem.Next;

                // The loop stops after three edges so that the fourth item can be checked
                // separately as CloseFigure.
                if (segmentCounter == 3)
                    break;
            }

            //not enough segments
            if (segmentCounter != 3)
                return false;

            //no more segments
            if (pathItem == null)
                return false;


            //4 segment
            if (pathItem.ItemCommand == GraphicPath.CloseFigure)
            {
                // The implicit closing edge, from the last corner back to the start, must also be
                // axis aligned. Example: start at (0,0), lines to (10,0), (10,5) and (0,5), then
                // close; (0,5) shares x with (0,0), so the path passes.
                if(x0 == startX && y0 != startY || x0 != startX && y0 == startY)
                {
                    // Any item after CloseFigure disqualifies the path.
                    return pathItem.Next == null;
                }
                else return false;
            }

            // A fourth AddLine is rejected, even one returning to the start; only an explicit
            // CloseFigure counts as the fourth edge.
            return false;
        }

        //to float array
        internal static Single[] ToSingleArray(Double[] values)
        {
			// Each value is narrowed to single precision, and an empty input yields an empty
			// array.
			Single[] patternmatrix = new Single[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				patternmatrix[i] = (Single)values[i];
			}

			return patternmatrix;
        }

        /// <summary>
        /// Decodes a 1 bit per pixel image mask into an ARGB surface painted with the given color
        /// </summary>
        /// <param name="image">The image holding the mask data.</param>
        /// <param name="color">The color bytes used for set pixels.</param>
        /// <returns>The decoded surface.</returns>
        internal static PdfArgbRenderingSurface<int> DecodeStencilMask(GraphicImage image, Byte[] color)
        {
            var renderingSurface = image.Image as ImageRenderingSurface;
            var imageStream = renderingSurface.VisualImage.ImageStream as PdfImageStream;

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;
            int x, y, imagePointer, imageOffset, rowOffset, shiftIndex, sample;
            Byte[] data = imageStream.Strips[0];
            // Each mask row is padded to whole bytes: a width of 10 gives a row size of 2, leaving
            // the low 6 bits of the second byte unused.
            Int32 rowSize = (width + 7) / 8;
            var output = new PdfArgbRenderingSurface<int>(width, height);
            int[] bitmap = output.Bitmap;
            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x = x + 8)
                {
                    imageOffset = y * rowSize + x / 8;
                    // The last byte of a row may hold fewer than 8 pixels, so only width - x bits
                    // are read from it.
                    rowOffset = Math.Min(width - x, 8);
                    sample = imageOffset < data.Length ? data[imageOffset] : 0;
                    for (shiftIndex = 0; shiftIndex < rowOffset; shiftIndex++)
                    {
                        // Bits are read most significant first, so shiftIndex 0 takes bit 7.
                        imagePointer = (sample >> (7 - shiftIndex)) & 0x01;
                        // Only alpha depends on the bit: a set bit gives alpha color[3] and a
                        // clear bit gives 0. color[0], color[1] and color[2] fill the three lower
                        // bytes in both cases, so color needs at least four entries.
                        bitmap[y * width + x + shiftIndex] = (color[3] * imagePointer << 24) + (color[0] << 16) + (color[1] << 8) + (color[2]);
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Decodes a palette based image into an ARGB surface
        /// </summary>
        /// <param name="image">The image holding the indexed data and its palette.</param>
        /// <returns>The decoded surface.</returns>
        internal static PdfArgbIntRenderingSurface DecodeIndexedImage(GraphicImage image)
        {
            var renderingSurface = image.Image as ImageRenderingSurface;
            var imageStream = renderingSurface.VisualImage.ImageStream as PdfImageStream;

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;
            int y, stride, x, imagePointer, imageOffset, rowOffset, shiftIndex, sample;


            // Palette entries are four bytes each, with entry n starting at 4n. Bytes 0 to 2 go to
            // bits 16, 8 and 0, and byte 3 becomes alpha. An index whose entry would run past the
            // palette gives pixel value 0.
            var colorTable = renderingSurface.VisualImage.Palette;
            var output = new PdfArgbIntRenderingSurface(width,height);
            var bitmap1 = output.Bitmap;
            Byte[] data = imageStream.Strips[0];

            // Bit depths not listed here leave the output as it was constructed.
            switch (renderingSurface.VisualImage.BitsPerComponent)
            {
                case BitsPerComponent.Bpc8:
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x++)
                        {
                            // Eight-bit rows are unpadded, with one index byte per pixel, so the
                            // offset is simply y * width + x.
                            imageOffset = y * width + x;
                            imagePointer = imageOffset < data.Length ? data[imageOffset] : 0;
                            bitmap1[y * width + x] = (4 * imagePointer) + 3 < colorTable.Length ? ((colorTable[(4 * imagePointer) + 3] << 24) + (colorTable[(4 * imagePointer)] << 16) + (colorTable[(4 * imagePointer) + 1] << 8) + (colorTable[(4 * imagePointer) + 2])) : 0;
                        }
                    }
                    break;

                case BitsPerComponent.Bpc4:
                    // Each byte holds two indices and rows are padded to whole bytes, so a width
                    // of 5 gives a stride of 3.
                    stride = (width + 1) / 2;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x = x + 2)
                        {
                            imageOffset = y * stride + x / 2;
                            rowOffset = Math.Min(width - x, 2);
                            sample = imageOffset < data.Length ? data[imageOffset] : 0;
                            for (shiftIndex = 0; shiftIndex < rowOffset; shiftIndex++)
                            {
                                // The high nibble comes first: for byte 0x3A the pixel at x gets
                                // index 3 and the pixel at x + 1 gets index 10.
                                imagePointer = (sample >> (4 * (1 - shiftIndex))) & 0x0F;
                                bitmap1[y * width + x + shiftIndex] = (4 * imagePointer) + 3 < colorTable.Length ? ((colorTable[(4 * imagePointer) + 3] << 24) + (colorTable[(4 * imagePointer)] << 16) + (colorTable[(4 * imagePointer) + 1] << 8) + (colorTable[(4 * imagePointer) + 2])) : 0;
                            }
                        }
                    }
                    break;

                case BitsPerComponent.Bpc2:
                    // Each byte holds four indices and rows are padded, so a width of 5 gives a
                    // stride of 2.
                    stride = (width + 3) / 4;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x = x + 4)
                        {
                            imageOffset = y * stride + x / 4;
                            rowOffset = Math.Min(width - x, 4);
                            sample = imageOffset < data.Length ? data[imageOffset] : 0;
                            for (shiftIndex = 0; shiftIndex < rowOffset; shiftIndex++)
                            {
                                // Shifts of 6, 4, 2 and 0 take the pixels from the top bit pair
                                // down.
                                imagePointer = (sample >> (2 * (3 - shiftIndex))) & 0x03;
                                bitmap1[y * width + x + shiftIndex] = (4 * imagePointer) + 3 < colorTable.Length ? ((colorTable[(4 * imagePointer) + 3] << 24) + (colorTable[(4 * imagePointer)] << 16) + (colorTable[(4 * imagePointer) + 1] << 8) + (colorTable[(4 * imagePointer) + 2])) : 0;
                            }
                        }
                    }
                    break;

                case BitsPerComponent.Bpc1:
                    stride = (width + 7) / 8;
                    rowOffset = 8;
                    Int32 bitmask = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x = x + 8)
                        {
                            imageOffset = y * stride + x / 8;
                            rowOffset = Math.Min(width - x, 8);
                            sample = imageOffset < data.Length ? data[imageOffset] : 0;

                            for (shiftIndex = 0; shiftIndex < rowOffset; shiftIndex++)
                            {
                                // Each bit selects palette entry 0 or 1, with the same row padding
                                // and bit order as DecodeStencilMask.
                                bitmask = ((sample >> (7 - shiftIndex)) & 0x01);
                                bitmap1[y * width + x + shiftIndex] = (4 * bitmask) + 3 < colorTable.Length ? ((colorTable[(4 * bitmask) + 3] << 24) + (colorTable[(4 * bitmask)] << 16) + (colorTable[(4 * bitmask) + 1] << 8) + (colorTable[(4 * bitmask) + 2])) : 0;
                            }
                        }
                    }
                    break;
            }

            return output;
        }

        #endregion
    }
}
