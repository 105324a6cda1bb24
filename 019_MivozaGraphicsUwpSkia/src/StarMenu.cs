/*
 * Converts the rendering core's path, matrix and image data into SkiaSharp objects and ARGB pixel
 * surfaces. OpenTeltanex walks a linked list of path items and replays each one as an SKPath call,
 * ViewQueue copies an affine matrix into an SKMatrix, and DeleteSelection tests whether a path is
 * a single closed four-sided figure whose sides all run along the axes. ChangeMenuItem and
 * NavigateAction unpack the first strip of a packed image stream into one int per pixel, row by
 * row with the most significant bits first. Both read bytes through ReadStripByte, which returns
 * zero when a read falls outside the data, and NavigateAction looks colors up through
 * PaletteToArgb.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class MenuTree
    {
        private const string shortVersion = "13.0.1";
        internal const string childFilter = "13.0.1.0";
        internal const string addressDisposed = "13.0.1";
    }

    internal class ActionService
    {
        /// <summary>
        /// These are the values compared with GraphicPathItem.ItemCommand. OpenTeltanex skips an
        /// item whose command matches none of them, and DeleteSelection rejects such an item.
        /// </summary>
        private const int MoveToCommand = 1;
        private const int LineToCommand = 2;
        private const int CurveToCommand = 3;
        private const int CurveToFirstCommand = 4;
        private const int CurveToLastCommand = 5;
        private const int CloseSubpathCommand = 6;

        /// <summary>
        /// Builds a new SKPath by visiting path items from Start along Next until it reaches null.
        /// An item's Points are read as (x, y) pairs: one pair for a move or line, three pairs for
        /// a full curve, and two pairs for the two shortened curve forms.
        /// </summary>
        internal static SkiaSharp.SKPath OpenTeltanex(MivaFen.Rendering.Core.GraphicPath path)
        {
            SkiaSharp.SKPath skPath = new SkiaSharp.SKPath();

            // The current point is tracked only because CurveToFirstCommand needs it as its first
            // control point. Before any move it is (0, 0).
            float currentX = 0f;
            float currentY = 0f;

            for (GraphicPathItem item = path.Start; item != null; item = item.Next)
            {
                switch (item.ItemCommand)
                {
                    case MoveToCommand:
                        currentX = (float)item.Points[0];
                        currentY = (float)item.Points[1];
                        skPath.MoveTo(currentX, currentY);
                        break;
                    case LineToCommand:
                        currentX = (float)item.Points[0];
                        currentY = (float)item.Points[1];
                        skPath.LineTo(currentX, currentY);
                        break;
                    case CurveToCommand:
                        // Points holds control 1, control 2 and then the end point, so indices 4
                        // and 5 become the new current point.
                        currentX = (float)item.Points[4];
                        currentY = (float)item.Points[5];
                        skPath.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
                        break;
                    case CurveToFirstCommand:
                        // This form carries only four values, so the current point stands in for
                        // the first control point. The current point is updated after the call so
                        // the old position is the one passed.
                        skPath.CubicTo(currentX, currentY, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);
                        currentX = (float)item.Points[2];
                        currentY = (float)item.Points[3];
                        break;
                    case CurveToLastCommand:
                        // Points holds the first control point and the end point, and the end
                        // point is passed again as the second control point.
                        currentX = (float)item.Points[2];
                        currentY = (float)item.Points[3];
                        skPath.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], currentX, currentY);
                        break;
                    case CloseSubpathCommand:
                        // Closing does not change currentX or currentY, so a curve that follows
                        // uses the last explicit point.
                        skPath.Close();
                        break;
                }
            }

            return skPath;
        }

        internal static SkiaSharp.SKMatrix ViewQueue(PdfMatrix matrix)
        {
            // Copies the 2x3 affine terms into Skia's 3x3 layout, with M21 as SkewX and M12 as
            // SkewY. Persp0 and Persp1 stay at 0 and Persp2 is set to 1 so the matrix stays
            // affine; leaving Persp2 at 0 would make the matrix degenerate.
            return new SkiaSharp.SKMatrix()
            {

                Persp2 = 1f,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY,

            };

        }

        /// <summary>
        /// Returns true only for a MoveTo, then exactly three LineTo items, then a final Close with
        /// nothing after it. Every segment, including the implicit closing one, must change exactly
        /// one coordinate. For example MoveTo(0,0), LineTo(10,0), LineTo(10,5), LineTo(0,5), Close
        /// passes, because the closing segment runs from (0,5) to (0,0).
        /// </summary>
        internal static bool DeleteSelection(GraphicPath path)
        {
            GraphicPathItem item = path.Start;

            if (item.ItemCommand != MoveToCommand)
            {
                return false;
            }

            double x = item.Points[0];
            double y = item.Points[1];
            double startX = x;

            double startY = y;
            double nextX = 0.0;
            double nextY = 0.0;
            int segmentCount = 0;

            // Validate the first 3 segments are of type line and are perpendicular.

            item = item.Next;

            while (item != null)
            {
                if (item.ItemCommand != LineToCommand)
                {
                    return false;
                }

                nextX = item.Points[0];
                nextY = item.Points[1];

                // A segment that changes both coordinates (diagonal) or neither (zero length)
                // fails here. For example (10,0) to (10,5) keeps x and changes y, so it counts.
                if ((x == nextX && y != nextY) || (x != nextX && y == nextY))
                {
                    x = nextX;
                    y = nextY;
                    segmentCount++;
                }
                else
                {
                    return false;
                }

                item = item.Next;

                // The loop stops right after the third line, leaving item on the element that must
                // be the Close.
                if (segmentCount == 3)
                {
                    break;
                }
            }

            // We need to at least have 3 segments perpendicular to each other.
            if (segmentCount != 3)
            {
                return false;
            }

            // Three lines that end the list without a Close are rejected.
            if (item == null)
            {
                return false;
            }

            // Final segment should be a close path segment to a point that is perpendicular to the last line.
            if (item.ItemCommand == CloseSubpathCommand)
            {
                // This checks the implicit segment from the last point back to the MoveTo point
                // the same way, then requires the Close to be the last item.
                if ((x == startX && y != startY) || (x != startX && y == startY))
                {
                    return (item.Next == null);
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Narrows each double to float, index for index. An empty input gives an empty array.
        /// </summary>
        internal static float[] SaveBuilder(double[] values)
        {
            float[] result = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }


            return result;
        }
        /// <summary>
        /// Expands a 1-bit mask into an ARGB surface of the same size in one flat color. Each set
        /// bit gets alpha color[3]. Each clear bit gets alpha 0 but keeps the same RGB.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> ChangeMenuItem(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;

            int width = surface.Width;
            int height = surface.Height;

            int x, y, offset, count;
            int bit, i;

            byte[] data = imageStream.Strips[0];

            // Rows are padded to whole bytes. A width of 10 gives 2 bytes per row, and the last 6
            // bits of each row's second byte are ignored.
            int bytesPerRow = (width + 7) / 8;

            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);

            int[] pixels = result.Bitmap;

            for (y = 0; y < height; y++)
            {
                // x couny is multiple of 8 bits
                for (x = 0; x < width; x += 8)
                {
                    offset = y * bytesPerRow + x / 8;

                    // count trims the final group of a row. With width 10, the group at x = 8
                    // holds only 2 pixels.
                    for (count = Math.Min(width - x, 8), i = 0; i < count; i++)
                    {
                        // The pixel at i comes from bit 7 - i, so the leftmost pixel of each group
                        // is the byte's most significant bit.
                        bit = (ReadStripByte(data, offset) >> 7 - i) & 1;
                        // color is read as R, G, B, A at indices 0 to 3. An alpha of 128 or more
                        // sets the int's sign bit, which still holds the right ARGB bit pattern.
                        pixels[y * width + x + i] = (((color[3] * bit) << 24) + (color[0] << 16) + (color[1] << 8) + color[2]);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps a palette-indexed image at 8, 4, 2 or 1 bits per component into an ARGB int
        /// surface. Each sample is used as an index into the palette.
        /// </summary>
        internal static PdfArgbIntRenderingSurface NavigateAction(GraphicImage image)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;

            int width = surface.Width;
            int height = surface.Height;

            int x, y, offset, bytesPerRow, count, i;
            int index;

            byte[] palette = surface.VisualImage.Palette;
            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
            int[] pixels = ((PdfIntRenderingSurface)result).Bitmap;

            byte[] data = imageStream.Strips[0];

            // For any other BitsPerComponent value no case matches, so no pixel is written and the
            // new surface is returned as created.
            switch (surface.VisualImage.BitsPerComponent)
            {
                case 8:
                    {
                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x++)
                            {
                                // At 8 bits each pixel takes one whole byte, so the offset is y *
                                // width + x and rows need no padding.
                                index = ReadStripByte(data, y * width + x);

                                pixels[y * width + x] = PaletteToArgb(palette, index);
                            }
                        }

                        break;
                    }

                case 4:
                    {
                        // Two pixels share a byte, and rows round up. A width of 5 gives 3 bytes
                        // per row, and the low nibble of the third byte is unused.
                        bytesPerRow = (width + 1) / 2;

                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 2)
                            {
                                offset = y * bytesPerRow + x / 2;
                                count = Math.Min(width - x, 2);

                                for (i = 0; i < count; i++)
                                {
                                    // The pixel at i = 0 takes the high nibble (shift 4) and the
                                    // pixel at i = 1 takes the low nibble (shift 0).
                                    index = (ReadStripByte(data, offset) >> 4 * (1 - i)) & 15;

                                    pixels[y * width + x + i] = PaletteToArgb(palette, index);
                                }
                            }
                        }

                        break;
                    }

                case 2:
                    {
                        bytesPerRow = (width + 3) / 4;

                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 4)
                            {
                                offset = y * bytesPerRow + x / 4;
                                count = Math.Min(width - x, 4);

                                for (i = 0; i < count; i++)
                                {
                                    // The four pixels in a byte use shifts of 6, 4, 2 and 0, so
                                    // the leftmost pixel comes from the top two bits.
                                    index = (ReadStripByte(data, offset) >> 2 * (3 - i)) & 3;

                                    pixels[y * width + x + i] = PaletteToArgb(palette, index);
                                }
                            }
                        }

                        break;
                    }

                case 1:
                    {
                        bytesPerRow = (width + 7) / 8;

                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x += 8)
                            {
                                offset = y * bytesPerRow + x / 8;
                                count = Math.Min(width - x, 8);

                                for (i = 0; i < count; i++)
                                {
                                    index = (ReadStripByte(data, offset) >> 7 - i) & 1;
                                    pixels[y * width + x + i] = PaletteToArgb(palette, index);

                                }
                            }
                        }

                        break;
                    }
            }


            return result;
        }

        /// <summary>
        /// Returns 0 instead of throwing when the data is null or the offset is out of range. Short
        /// strip data therefore decodes as palette index 0, or as clear mask bits.
        /// </summary>
        private static int ReadStripByte(byte[] data, int offset)
        {
            if (data == null || offset < 0 || offset >= data.Length)
            {
                return 0;
            }
            return data[offset];
        }

        /// <summary>
        /// Palette entries are 4 bytes each in R, G, B, A order and are packed here as ARGB. A null
        /// palette or one shorter than 4 bytes gives 0.
        /// </summary>
        private static int PaletteToArgb(byte[] palette, int index)
        {
            if (palette == null || palette.Length < 4)
            {
                return 0;
            }
            int entryCount = palette.Length / 4;
            // The index is clamped into the palette. With 8 bytes there are 2 entries, so an index
            // of 5 becomes 1 and p = 4. Bytes beyond a multiple of 4 are never read.
            int p = 4 * Math.Min(Math.Max(index, 0), entryCount - 1);
            return (palette[p + 3] << 24) + (palette[p] << 16) + (palette[p + 1] << 8) + palette[p + 2];
        }
    }
}
