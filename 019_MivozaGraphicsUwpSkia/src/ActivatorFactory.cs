/*
 * Turns drawing data into SkiaSharp objects and ARGB pixel buffers. LoadPath replays a linked list
 * of path items, followed from Start along Next, onto a new SKPath. OrderDevice walks the same
 * kind of list only to test whether it forms one closed figure with four axis-parallel edges.
 * CopyDrive and DisableProject narrow matrices and arrays from double to float. CopyTemplate and
 * BuildXmlFile unpack bit-packed rows from an image's first strip into an int bitmap, reading
 * bytes through ImageByte.
 */
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Uwp.Skia
{

    /// <summary>
    /// Holds no state, and every method is static, so no instance is needed to call them.
    /// </summary>
    internal class ActivatorFactory
    {
        public ActivatorFactory()
        {
        }

        #region Internal Methods

        /// <summary>
        /// Builds the path in list order. The returned SKPath belongs to the caller, who must
        /// dispose it. A command that matches no case adds nothing.
        /// </summary>
        internal static SKPath LoadPath(GraphicPath pathCollection)
        {
            SKPath path = new SKPath();

            // The current point follows each segment's end because CurveTo23 uses it as a control
            // point; before any MoveTo it is (0, 0).
            float currentX = 0;
            float currentY = 0;

            GraphicPathItem item = pathCollection.Start;

            while (item != null)
            {
                switch (item.ItemCommand)
                {
                    case GraphicPathItemCommand.MoveTo:
                        currentX = (float)item.Points[0];
                        currentY = (float)item.Points[1];
                        path.MoveTo(currentX, currentY);
                        break;
                    case GraphicPathItemCommand.LineTo:
                        currentX = (float)item.Points[0];
                        currentY = (float)item.Points[1];
                        path.LineTo(currentX, currentY);
                        break;
                    case GraphicPathItemCommand.CurveTo:
                        currentX = (float)item.Points[4];
                        currentY = (float)item.Points[5];
                        path.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
                        break;
                    // The previous end point is the first control point, Points[0..1] is the
                    // second and Points[2..3] is the end, so CubicTo must run before the current
                    // point is updated.
                    case GraphicPathItemCommand.CurveTo23:
                        path.CubicTo(currentX, currentY, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);
                        currentX = (float)item.Points[2];
                        currentY = (float)item.Points[3];
                        break;
                    // The end point is repeated as the second control point: Points (1, 2, 5, 6)
                    // give CubicTo(1, 2, 5, 6, 5, 6).
                    case GraphicPathItemCommand.CurveTo13Replicated:
                        currentX = (float)item.Points[2];
                        currentY = (float)item.Points[3];
                        path.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], currentX, currentY);
                        break;
                    case GraphicPathItemCommand.Close:
                        path.Close();
                        break;
                }

                item = item.Next;
            }

            return path;
        }

        /// <summary>
        /// M21 goes to SkewX, which Skia multiplies by y when computing x, and M12 goes to SkewY.
        /// Persp2 = 1, with Persp0 and Persp1 left at zero, keeps the matrix affine; a zero Persp2
        /// would divide every mapped point by zero.
        /// </summary>
        internal static SKMatrix CopyDrive(PdfMatrix matrix)
        {
            return new SKMatrix(){Persp2 = 1, ScaleX =  (float)matrix.M11, SkewX =  (float)matrix.M21, SkewY =  (float)matrix.M12, ScaleY =  (float)matrix.M22, TransX =  (float)matrix.TX, TransY =  (float)matrix.TY};
        }

        /// <summary>
        /// Returns true only for a MoveTo followed by exactly three LineTo items and a final Close,
        /// where each line and the implied closing edge changes exactly one coordinate. MoveTo(0,
        /// 0), LineTo(10, 0), LineTo(10, 5), LineTo(0, 5), Close passes; a curve, a diagonal or
        /// zero-length edge, a fourth line or any item after Close fails.
        /// </summary>
        internal static bool OrderDevice(GraphicPath pathCollection)
        {
            GraphicPathItem item = pathCollection.Start;

            if (item.ItemCommand != GraphicPathItemCommand.MoveTo)
            {
                return false;
            }

            double startX = item.Points[0];
            double startY = item.Points[1];
            double currentX = startX;
            double currentY = startY;

            double nextX = 0;
            double nextY = 0;

            int currentLine = 0;
            item = item.Next;

            while (item != null )
            {
                if (item.ItemCommand != GraphicPathItemCommand.LineTo)
                {
                    return false;
                }
                
                nextX = item.Points[0];
                nextY = item.Points[1];

                // Comparison is exact, so an edge that is off vertical by any tiny amount rejects
                // the path.
                if (((currentX == nextX) && (currentY != nextY)) ||
                    ((currentX != nextX) && (currentY == nextY)))
                {
                    currentX = nextX;
                    currentY = nextY;
                    currentLine++;
                }
                else
                {
                    return false;
                }

                item = item.Next;

                // Leaving after the third edge makes the next item, whatever it is, the one tested
                // for Close.
                if (currentLine == 3)
                {
                    break;
                }
            }

            if (currentLine != 3)
            {
                return false;
            }

            if (item == null)
            {
                return false;
            }

            if (item.ItemCommand == GraphicPathItemCommand.Close)
            {
                // The edge from the last point back to the start must be axis-parallel too.
                if (((currentX == startX) && (currentY != startY)) ||
                    ((currentX != startX) && (currentY == startY)))
                {
                    return item.Next == null;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Values beyond the float range become infinity.
        /// </summary>
        internal static float[] DisableProject(double[] values)
        {
            float[] result = new float[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }

            return result;
        }

        /// <summary>
        /// Expands a one-bit image into pixels of a single colour. color[0..2] fill bits 16-23,
        /// 8-15 and 0-7 of every pixel, and color[3] becomes the alpha where the bit is 1; a 0 bit
        /// gives alpha 0. Needs an ImageRenderingSurface over a PdfImageStream.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CopyTemplate(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            int width = surface.Width;
            int height = surface.Height;
            int x, y, i, bIndex;
            byte[] imageData = imageStream.Strips[0];

            // Rows are padded to whole bytes: width 10 gives 2 bytes per row, so pixel (8, 1)
            // reads byte 1 * 2 + 8 / 8 = 3, and that byte yields only two pixels.
            int scanlineWidth = (width + 7) / 8;

            int poly;

            PdfArgbRenderingSurface<int> renderingSurface = new PdfArgbRenderingSurface<int>(width, height);

            int[] bitmap = renderingSurface.Bitmap;

            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x += 8)
                {
                    bIndex = y * scanlineWidth + (x / 8);
                    int items = Math.Min(width - x, 8);
                    for (i = 0; i < items; i++)
                    {
                        poly = (ImageByte(imageData, bIndex) >> (7 - i)) & 1;
                        // Multiplication binds before the shift, so the alpha is color[3] or 0.
                        // Bit 7 - i takes pixels from the most significant bit down.
                        bitmap[(y * width) + x + i] = (color[3] * poly << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return renderingSurface;
        }

        /// <summary>
        /// Looks up each pixel's index in the palette at 1, 2, 4 or 8 bits per component. Any other
        /// depth runs no case and returns the surface as created. Like CopyTemplate, it needs an
        /// ImageRenderingSurface over a PdfImageStream.
        /// </summary>
        internal static PdfArgbIntRenderingSurface BuildXmlFile(GraphicImage image)
        {
            var surface = image.Image as ImageRenderingSurface;
            var imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            var width = surface.Width;
            var height = surface.Height;
            var x = 0;
            var y = 0;
            var i = 0;
            var bIndex = 0;
            var palette = surface.VisualImage.Palette;
            var renderingSurface = new PdfArgbIntRenderingSurface(width, height);
            var bitmap = renderingSurface.Bitmap;
            var imageData = imageStream.Strips[0];
            var picker = 0;
            var scanlineWidth = 0;
            var bitDepth = surface.VisualImage.BitsPerComponent;

            switch (bitDepth)
            {
                case 8:
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x++)
                        {
                            picker = ImageByte(imageData, y * width + x);
                            // Palette entries take four bytes: three colour bytes for bits 16-23,
                            // 8-15 and 0-7, then alpha. An index whose entry runs past the palette
                            // gives 0, transparent black. Eight-bit rows have no padding.
                            bitmap[y * width + x] = picker * 4 + 3 < palette.Length ? (palette[picker * 4 + 3] << 24) + (palette[picker * 4] << 16) + (palette[picker * 4 + 1] << 8) + palette[picker * 4 + 2] : 0;
                        }
                    }
                    break;
                case 4:
                    // Width 5 gives 3 bytes per row, and the last byte of each row holds one
                    // pixel.
                    scanlineWidth = (width + 1) / 2;

                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 2)
                        {
                            bIndex = y * scanlineWidth + (x / 2);
                            var items1 = Math.Min(width - x, 2);
                            for (i = 0; i < items1; i++)
                            {
                                picker = (ImageByte(imageData, bIndex) >> (4 * (1 - i))) & 15;
                                bitmap[(y * width) + x + i] = picker * 4 + 3 < palette.Length ? (palette[picker * 4 + 3] << 24) + (palette[picker * 4] << 16) + (palette[picker * 4 + 1] << 8) + palette[picker * 4 + 2] : 0;
                            }
                        }
                    }
                    break;
                case 2:
                    scanlineWidth = (width + 3) / 4;

                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 4)
                        {
                            bIndex = y * scanlineWidth + (x / 4);
                            var items2 = Math.Min(width - x, 4);
                            for (i = 0; i < items2; i++)
                            {
                                // Shifts of 6, 4, 2 and 0 read bit pairs from the top; byte 0xB4
                                // gives indices 2, 3, 1, 0.
                                picker = (ImageByte(imageData, bIndex) >> (2 * (3 - i))) & 3;
                                bitmap[(y * width) + x + i] = picker * 4 + 3 < palette.Length ? (palette[picker * 4 + 3] << 24) + (palette[picker * 4] << 16) + (palette[picker * 4 + 1] << 8) + palette[picker * 4 + 2] : 0;
                            }
                        }
                    }
                    break;
                case 1:
                    {
                        scanlineWidth = (width + 7) / 8;
                        var items = 8;
                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 8)
                            {
                                bIndex = y * scanlineWidth + (x / 8);
                                items = Math.Min(width - x, 8);
                                for (i = 0; i < items; i++)
                                {
                                    picker = (ImageByte(imageData, bIndex) >> (7 - i)) & 1;
                                    bitmap[(y * width) + x + i] = picker * 4 + 3 < palette.Length ? (palette[picker * 4 + 3] << 24) + (palette[picker * 4] << 16) + (palette[picker * 4 + 1] << 8) + palette[picker * 4 + 2] : 0;
                                }
                            }
                        }
                        break;
                    }
            }

            return renderingSurface;
        }

        /// <summary>
        /// Indices past the data read as 0, so short data becomes palette entry 0, or a transparent
        /// pixel in CopyTemplate.
        /// </summary>
        private static int ImageByte(byte[] data, int index)
        {
            return index >= 0 && index < data.Length ? data[index] : 0;
        }
        #endregion
    }
}
