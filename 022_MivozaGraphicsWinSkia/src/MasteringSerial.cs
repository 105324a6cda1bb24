/*
 * Converts the renderer's graphics objects into forms that SkiaSharp or plain ARGB bitmaps can
 * use. The path walker turns the linked list of path commands into an SKPath and keeps the current
 * point for curves that start there, and the matrix helper copies an affine PDF matrix into an
 * SKMatrix. A path test recognises a moveTo, three axis-parallel lines and a close. The two image
 * helpers unpack the first strip of a packed image stream, MSB first with rows padded to whole
 * bytes, into 32-bit pixels laid out as alpha, red, green, blue from high byte to low: one colours
 * a 1-bit mask with a single colour, and the other looks each index up in a four-byte-per-entry
 * palette.
 */
using System;
using System.Linq;

using SkiaSharp;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;



namespace Mivoza.Graphics.Win.Skia
{
    /// <summary>
    /// Holds only version strings as constants and has no behaviour.
    /// </summary>
    internal class FormLayout
    {
        const string fileVersion = "13.2.2";
        internal const string reasonPosition = "13.2.2.0";
        internal const string activeUri = "13.2.2";





        public FormLayout()
        {
        }
    }





    internal class EditorSite
    {

        public EditorSite()
        {
        }





        /// <summary>
        /// Follows the Next links from path.Start and appends one SKPath command per item, skipping
        /// any command number not listed below; x and y track the current point because command 4
        /// uses it as its first control point.
        /// </summary>
        internal static SKPath AllocateActivator(GraphicPath path)
        {
            SKPath result = new SKPath();
            float x = 0;
            float y = 0;

            GraphicPathItem item = path.Start;
            while (item != null)
            {
                switch (item.ItemCommand)
                {
                    case 1: // CurrentPoint = points[0]
                        x = (float)item.Points[0];
                        y = (float)item.Points[1];
                        result.MoveTo(x, y);
                        break;

                    case 2: // line CurrentPoint -> points[0]
                        x = (float)item.Points[0];
                        y = (float)item.Points[1];
                        result.LineTo(x, y);
                        break;

                    case 3: // curve CurrentPoint, points[0], points[1], points[2]
                        x = (float)item.Points[4];
                        y = (float)item.Points[5];
                        result.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
                        break;

                    // The first control point is the current point, so only the second control
                    // point and the end point come from the item.
                    case 4: // curve CurrentPoint, points[0], points[1] 
                        result.CubicTo(x, y, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);
                        x = (float)item.Points[2];
                        y = (float)item.Points[3];
                        break;

                    // The second control point equals the end point, so points[2] and points[3]
                    // are passed twice.
                    case 5: // curve points[0], points[1], points[1]
                        x = (float)item.Points[2];
                        y = (float)item.Points[3];
                        result.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], x, y);
                        break;

                    case 6: // close subpath
                        result.Close();
                        break;
                }

                item = item.Next;
            }

            return result;
        }





        /// <summary>
        /// A PDF matrix maps x to M11 * x + M21 * y + TX, which matches SKMatrix's ScaleX, SkewX
        /// and TransX; setting Persp2 to 1 with the other perspective entries at zero keeps the
        /// matrix affine.
        /// </summary>
        internal static SKMatrix SplitClient(PdfMatrix matrix)
        {
            SKMatrix result = new SKMatrix();
            result.Persp2 = 1.0f;
            result.ScaleX = (float)matrix.M11;
            result.SkewX = (float)matrix.M21;
            result.SkewY = (float)matrix.M12;
            result.ScaleY = (float)matrix.M22;
            result.TransX = (float)matrix.TX;
            result.TransY = (float)matrix.TY;
            return result;
        }





        /// <summary>
        /// True only for a moveTo, exactly three lineTo items and a close with nothing after it,
        /// where every edge, including the closing one back to the start, changes exactly one
        /// coordinate; for example (0,0), (10,0), (10,5), (0,5) then close passes, but adding a
        /// fourth lineTo back to (0,0) before the close fails.
        /// </summary>
        internal static bool ViewReference(GraphicPath path)
        {
            GraphicPathItem item = path.Start;
            if (item.ItemCommand != 1)
            {
                return false;
            }

            double x = item.Points[0];
            double y = item.Points[1];
            double startX = x;
            double startY = y;
            double nextX = 0;
            double nextY = 0;
            int segments = 0;
            item = item.Next;

            while (item != null)
            {
                if (item.ItemCommand != 2)
                {
                    return false;
                }

                nextX = item.Points[0];
                nextY = item.Points[1];

                // An edge passes only if exactly one of x and y changes, so a zero-length or
                // diagonal edge rejects the path.
                if ((x == nextX && y != nextY) || (x != nextX && y == nextY))
                {
                    x = nextX;
                    y = nextY;
                    segments++;
                }
                else
                {
                    return false;
                }

                item = item.Next;

                if (segments == 3)
                {
                    break;
                }
            }

            if (segments != 3)
            {
                return false;
            }

            if (item == null)
            {
                return false;
            }

            // The last corner must reach the start along one axis, and the close must be the final
            // item.
            if (item.ItemCommand == 6)
            {
                if ((x == startX && y != startY) || (x != startX && y == startY))
                {
                    return (item.Next == null);
                }

                return false;
            }

            return false;
        }





        /// <summary>
        /// Returns a new array of the same length, so an empty input gives an empty result.
        /// </summary>
        internal static float[] ToggleDialog(double[] values)
        {
            float[] result = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }
            return result;
        }





        /// <summary>
        /// Only the first strip is read. Each set bit becomes a pixel in the colour color[0],
        /// color[1], color[2] with alpha color[3], and each clear bit keeps the same RGB with alpha
        /// zero.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> AddSolution(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;
            int width = surface.Width;
            int height = surface.Height;

            byte[] data = stream.Strips[0];

            // each row is padded to byte
            int stride = (width + 7) / 8;

            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);
            int[] pixels = result.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col += 8)
                {
                    int offset = row * stride + col / 8;
                    // Bytes past the end of the strip are skipped, leaving those pixels at the
                    // surface's starting value.
                    if (offset >= data.Length)
                    {
                        continue;
                    }

                    for (int bit = 0, count = Math.Min(width - col, 8); bit < count; bit++)
                    {
                        int set = (data[offset] >> (7 - bit)) & 0x1;
                        // With color {255, 0, 0, 128} a set bit gives 0x80FF0000 and a clear bit
                        // gives 0x00FF0000.
                        pixels[(row * width) + col + bit] = (color[3] * set << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return result;
        }





        /// <summary>
        /// Handles 1, 2, 4 and 8 bits per index; for any other depth the bitmap is returned without
        /// being written.
        /// </summary>
        internal static PdfArgbIntRenderingSurface UncheckAddin(GraphicImage image)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;
            int width = surface.Width;
            int height = surface.Height;
            byte[] palette = surface.VisualImage.Palette;

            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
            int[] pixels = result.Bitmap;
            byte[] data = stream.Strips[0];

            switch (surface.VisualImage.BitsPerComponent)
            {
                case 1:
                    {
                        int stride = (width + 7) / 8;
                        int count = 8;
                        int entry = 0;

                        for (int row = 0; row < height; row++)
                        {
                            for (int col = 0; col < width; col += 8)
                            {
                                int offset = row * stride + col / 8;
                                if (offset >= data.Length)
                                {
                                    continue;
                                }

                                count = Math.Min(width - col, 8);
                                for (int bit = 0; bit < count; bit++)
                                {
                                    entry = (data[offset] >> (7 - bit)) & 0x01;
                                    pixels[(row * width) + col + bit] = PaletteColor(palette, entry);
                                }
                            }
                        }
                    }
                    break;

                case 2:
                    {
                        // Four indices share a byte, so a width of 5 needs a stride of 2 bytes per
                        // row.
                        int stride = (width + 3) / 4;
                        int entry = 0;

                        for (int row = 0; row < height; row++)
                        {
                            for (int col = 0; col < width; col += 4)
                            {
                                int offset = row * stride + col / 4;
                                if (offset >= data.Length)
                                {
                                    continue;
                                }

                                int count = Math.Min(width - col, 4);

                                for (int index = 0; index < count; index++)
                                {
                                    // The first pixel in a byte is taken from its top two bits:
                                    // index 0 shifts by 6 and index 3 by 0.
                                    entry = (data[offset] >> (2 * (3 - index))) & 0x03;
                                    pixels[(row * width) + col + index] = PaletteColor(palette, entry);
                                }
                            }
                        }
                    }
                    break;

                case 4:
                    {
                        int stride = (width + 1) / 2;
                        int entry = 0;

                        for (int row = 0; row < height; row++)
                        {
                            for (int col = 0; col < width; col += 2)
                            {
                                int offset = row * stride + col / 2;
                                if (offset >= data.Length)
                                {
                                    continue;
                                }

                                int count = Math.Min(width - col, 2);

                                for (int index = 0; index < count; index++)
                                {
                                    // The high nibble holds the left pixel of each pair.
                                    entry = (data[offset] >> (4 * (1 - index))) & 0x0F;
                                    pixels[(row * width) + col + index] = PaletteColor(palette, entry);
                                }
                            }
                        }
                    }
                    break;

                case 8:
                    {
                        // One byte per index means rows carry no padding, so the pixel position
                        // doubles as the data offset.
                        for (int row = 0; row < height; row++)
                        {
                            for (int col = 0; col < width; col++)
                            {
                                int position = row * width + col;
                                if (position >= data.Length)
                                {
                                    continue;
                                }

                                int entry = data[position];
                                pixels[position] = PaletteColor(palette, entry);
                            }
                        }
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Entry n uses palette bytes 4n to 4n + 3, read as red, green, blue and alpha; entry 2
        /// uses bytes 8 to 11. A missing palette or an entry beyond its end gives 0, which is fully
        /// transparent black.
        /// </summary>
        private static int PaletteColor(byte[] palette, int entry)
        {
            int index = 4 * entry;
            if (palette == null || index + 3 >= palette.Length)
            {
                return 0;
            }

            return (palette[index + 3] << 24) + (palette[index] << 16) + (palette[index + 1] << 8) + palette[index + 2];
        }
    }
}
