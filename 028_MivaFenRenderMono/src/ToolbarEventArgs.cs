/*
 * Holds a 32-bit image as one int per pixel in a flat, row-major array with dataLength ints per
 * row and messageInitialized rows. Pixels start packed as ARGB, with alpha in the top byte, as
 * Clear builds them. UnregisterSolution repacks every pixel in place so that blue sits in the top
 * byte and alpha, or a forced 0xFF, sits in the low byte. ExitBookmark and ReadProcessedImageLine
 * emit bytes from that repacked layout.
 */
namespace MivaFen.Render.Mono
{
    using System.ComponentModel;
    using System.IO;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
    /// Represents 32-bit (BGRA) integer image data.
    /// </summary>
    internal class ToolbarEventArgs : PdfIntRenderingSurface
    {
        internal ToolbarEventArgs(int width, int height)
            : this(null, 0, 0, width, height)
        {
        }

        internal ToolbarEventArgs()
        {
            LoadAspect(0, 0, 0, 0);
        }

        internal ToolbarEventArgs(int x, int y, int width, int height)
        {
            LoadAspect(x, y, width, height);
        }

        internal ToolbarEventArgs(int[] data, int x, int y, int width, int height)
        {
            UpdateBuilder(data, x, y, width, height);
        }

        internal override void LoadAspect(int x, int y, int width, int height)
        {
            UpdateBuilder(null, x, y, width, height);
        }

        /// <summary>
        /// Bounds runs from x to x + width and from y to y + height, so x = 10 with width = 100
        /// gives X1 = 10 and X2 = 110. A supplied array is used as given and has to hold at least
        /// width * height ints.
        /// </summary>
        internal void UpdateBuilder(int[] data, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            dataLength = width;
            messageInitialized = height;
            bitmap = data;
            if (data == null)
            {
                bitmap = new int[width * height];
            }

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;

            Bounds = new BoundingBox(x, y, x + dataLength, y + messageInitialized);
        }

        internal override void UnregisterSolution()
        {
            byte r, g, b, a;
            // With SelectPane set, each pixel is blended over white and made fully opaque;
            // otherwise only the channel order changes.
            if (SelectPane)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);
                    a = (byte)((bitmap[i] >> 24));
                    if (a != 0xFF)
                    {
                        if (a == 0)
                        {
                            r = g = b = 0xFF;
                        }
                        else
                        {
                            // Blends toward white: with a = 128 and r = 0, additional is 128 * 255
                            // = 32640 and r becomes 32640 >> 8 = 127. An alpha of 255 skips
                            // blending, and an alpha of 0 gives pure white.
                            var additional = (256 - a) * 0xFF;
                            r = (byte)((a * r + additional) >> 8);
                            g = (byte)((a * g + additional) >> 8);
                            b = (byte)((a * b + additional) >> 8);
                        }
                    }

                    // The parts never overlap, so adding them equals OR-ing them, even when blue
                    // sets the sign bit.
                    bitmap[i] = (b << 24) +
                        (g << 16) +
                        (r << 8) + 0xFF;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    a = (byte)((bitmap[i] >> 24) & 0xFF);
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);
                    bitmap[i] = (b << 24) +
                        (g << 16) +
                        (r << 8) + a;
                }
            }
        }

        /// <summary>
        /// Creates a compatible surface.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="copyData">if set to <c>true</c> [copy data].</param>
        /// <returns>
        /// New rendering surface.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var s = new ToolbarEventArgs(x, y, width, height);
            if (copyData)
            {
                for(int yi = 0; yi < height; yi++)
                {
                    // The source offset is the row (y - Bounds.Y1 + yi) times the row length, plus
                    // (x - Bounds.X1). With bounds at (10, 20), a row length of 100 and a request
                    // at (15, 25), the first row starts at 505. The requested rectangle must lie
                    // inside this surface, or Array.Copy throws.
                    System.Array.Copy(bitmap, (y - Bounds.Y1 + yi) * dataLength + (x - Bounds.X1), s.bitmap, yi * width, width);
                }               
            }

            return s;
        }

        /// <summary>
        /// Clears the surface.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="g">The g.</param>
        /// <param name="b">The b.</param>
        /// <param name="a">The a.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            var argb = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = argb;
            }
        }

        /// <summary>
        /// Saves the raster data.
        /// </summary>
        /// <param name="output">The output.</param>
        internal override void ExitBookmark(Stream output)
        {
            // Works in chunks of at most 8192 pixels through one 32 KB buffer: 20000 pixels go out
            // as 8192, 8192 and 3616. An empty bitmap writes nothing.
            int chunk = System.Math.Min(8192, bitmap.Length);
            int remaining = bitmap.Length;
            int index = 0;

            int count = 0;
            byte[] buffer = new byte[4 * 8192];
            while (remaining > 0)
            {
                count = 0;
                for (int i = 0; i < chunk; i++)
                {
                    // Each pixel is written as bits 8–15, 16–23, 24–31 and then 0–7, which is R,
                    // G, B, A once UnregisterSolution has run.
                    buffer[4 * count] = (byte)((bitmap[index] >> 8) & 0xFF);
                    buffer[4 * count + 1] = (byte)((bitmap[index] >> 16) & 0xFF);
                    buffer[4 * count + 2] = (byte)((bitmap[index] >> 24) & 0xFF);
                    buffer[4 * count + 3] = (byte)((bitmap[index]) & 0xFF);
                    index++;
                    count++;
                }

                output.Write(buffer, 0, count * 4);
                remaining -= chunk;
                chunk = System.Math.Min(8192, remaining);
            }
        }

        internal override bool CleanPartition(int width, int height)
        {
            // Compares only the pixel count, not the shape: 100 by 50 passes for any array of 5000
            // or more ints.
            return width * height <= bitmap.Length;
        }

        internal override void UncheckDrive(object data)
        {
            // Replaces the pixel array but leaves dataLength, messageInitialized and Bounds
            // unchanged, so the new array has to match the current size.
            bitmap = (int[])data;
        }

        /// <summary>
        /// Read row of pixels for already processed image.
        /// </summary>
        /// <param name="y">The line number.</param>
        /// <param name="buffer">The buffer.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="count">The count.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies one row of Bounds.Width * 4 bytes in memory byte order, then rotates each
            // 4-byte group left by one. On a little-endian machine this turns a repacked pixel's
            // A, R, G, B bytes into R, G, B, A.
            var full = Bounds.Width * 4;
            System.Buffer.BlockCopy(Bitmap, y * full, buffer, offset, full);

            byte temp;
            for (int i = offset; i < full + offset; i += 4)
            {
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }
    }
}
