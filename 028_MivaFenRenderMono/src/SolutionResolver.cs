using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Keeps one int per pixel with alpha in the top byte and red, green, blue below it; the type
    /// is BgraInt.
    /// </summary>
    internal class SolutionResolver : PdfIntRenderingSurface
    {
        internal SolutionResolver(int width, int height) : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Constructs a new instance of SolutionResolver class.
        /// </summary>
        internal SolutionResolver()
        {
            // Starts with an empty zero-by-zero bitmap.
            ResolveActivity(0, 0, 0, 0);
        }

        /// <summary>
        /// Constructs a new instance of SolutionResolver class.
        /// </summary>
        internal SolutionResolver(int x, int y, int width, int height)
        {
            ResolveActivity(x, y, width, height);
        }

        /// <summary>
        /// Constructs a new instance of SolutionResolver class.
        /// </summary>
        internal SolutionResolver(int[] bitmap, int x, int y, int width, int height)
        {
            // Uses the caller's array directly as its storage when one is given, so both sides see
            // the same pixels.
            ReduceResource(bitmap, x, y, width, height);
        }

        internal override void ResolveActivity(int x, int y, int width, int height)
        {
            ReduceResource(null, x, y, width, height);
        }

        /// <summary>
        /// When bitmap is null a new width * height buffer is allocated; a passed array is not
        /// checked against that size.
        /// </summary>
        internal void ReduceResource(int[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            this.bitmap = bitmap;
            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }

            channelCount = 4;

            type = PdfRenderingSurfaceType.BgraInt;

            Bounds = new MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
        }

        /// <summary>
        /// Repacks every pixel from alpha-red-green-blue into blue-green-red-alpha, ordered from
        /// the high byte down.
        /// </summary>
        internal override void ReplaceGroup()
        {
            // With the flag on, see-through pixels are also blended onto white and every pixel
            // ends up fully opaque.
            if (NavigateLine)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    byte r = (byte)((bitmap[i] >> 16) & 0xFF);
                    byte g = (byte)((bitmap[i] >> 8) & 0xFF);
                    byte b = (byte)((bitmap[i]) & 0xFF);
                    // Shifting a negative int right sign-extends, but the byte cast keeps only the
                    // top 8 bits, so no mask is needed.
                    byte a = (byte)(bitmap[i] >> 24);

                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            b = g = r = 0xFF;
                            a = 255;
                        }
                        else
                        {
                            // The same white blend as the byte surfaces: with a = 64 and r = 0 the
                            // result is (191 * 255) >> 8 = 190.
                            int c = (256 - a) * 255;
                            r = (byte)((a * r + c) >> 8);
                            g = (byte)((a * g + c) >> 8);
                            b = (byte)((a * b + c) >> 8);
                        }
                    }

                    // The shift puts blue in the top byte and the low byte holds 255. Adding
                    // shifted values gives the same result as OR because the fields do not
                    // overlap.
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 0xFF;
                }

                return;
            }

            // Without the flag, the existing alpha is kept and only moved into the low byte.
            for (int i = 0; i < bitmap.Length; i++)
            {
                byte a = (byte)((bitmap[i] >> 24) & 0xFF);
                byte r = (byte)((bitmap[i] >> 16) & 0xFF);
                byte g = (byte)((bitmap[i] >> 8) & 0xFF);
                byte b = (byte)((bitmap[i]) & 0xFF);

                bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
            }
        }

        /// <summary>
        /// Creates a copy of this bitmap from provided source rectangle.
        /// </summary>
        /// <param name="x">The x coordinate of the rectangle.</param>
        /// <param name="y">The y coordinate of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="copyData">If you want to include copy of image data to newly created surface.</param>
        /// <returns>The PdfRenderingSurface which contains copied data.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            SolutionResolver surface = new SolutionResolver(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets are counted in whole ints because each element is one pixel, with no
                    // multiply by 4.
                    Array.Copy(bitmap, ((y - Bounds.Y1) + i) * Width + (x - Bounds.X1), surface.bitmap, i * width, width);
                }
            }

            return surface;
        }

        /// <summary>
        //Clears the drawing surface (using provided color).
        /// </summary>
        /// <param name="r">Red channel value.</param>
        /// <param name="g">Green channel value.</param>
        /// <param name="b">Blue channel value.</param>
        /// <param name="a">Additional channel value. 0 - transparent, 255 - opaque.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs the colour as alpha-red-green-blue; alpha at 128 or above makes the int
            // negative, which is expected.
            int color = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = color;
            }
        }

        /// <summary>
        /// Stores the content of raster buffer to stream (with current format).
        /// </summary>
        /// <param name="stream">The destination stream.</param>
        internal override void UncheckGroup(Stream stream)
        {
            // Converts in chunks of 8192 pixels, which is a 32 KB buffer, so memory use does not
            // grow with the image.
            const int limit = 8192;

            int copying = Math.Min(limit, bitmap.Length);
            int length = bitmap.Length;
            int offset = 0;
            int max = 0;
            byte[] array = new byte[limit * 4];

            // The last chunk can be partial; only max * 4 bytes are written, so stale data from
            // the previous chunk is never sent out. An empty bitmap writes nothing.
            while (length > 0)
            {
                max = 0;

                for (int i = 0; i < copying; i++)
                {
                    //               rgba
                    array[4 * max] = (byte)((bitmap[offset] >> 8) & 0xFF);
                    array[4 * max + 1] = (byte)((bitmap[offset] >> 16) & 0xFF);
                    array[4 * max + 2] = (byte)((bitmap[offset] >> 24) & 0xFF);
                    array[4 * max + 3] = (byte)((bitmap[offset]) & 0xFF);

                    offset++;
                    max++;
                }

                stream.Write(array, 0, max * 4);

                length -= copying;
                copying = Math.Min(limit, length);
            }
        }

        internal override bool FindPlugin(int width, int height)
        {
            // Counts ints, one per pixel, so there is no factor of 4 as in the byte surfaces.
            return width * height <= bitmap.Length;
        }

        internal override void DisableDevice(object result)
        {
            this.bitmap = (int[])result;
        }

        /// <summary>
        /// Reads the processed line of image data (moved to "original" position according to system coordinates, like adding zeroes at the start of line).
        /// </summary>
        /// <param name="y">The y coordinate of the line (in original system coordinates).</param>
        /// <param name="buffer">The destination buffer, should match original image width.</param>
        /// <param name="offset">The destination buffer offset.</param>
        /// <param name="count">Count of bytes in one line (same as Surface width).</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int lineSize = Bounds.Width * 4; // Should match count.
            // Copies raw int bytes, so their in-memory order depends on the machine's byte order.
            // The rotation below assumes little-endian.
            Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);
            for (int i = offset; i < lineSize + offset; i += 4)
            {
                //               rgba
                byte r = buffer[i];
                // Rotates each 4-byte group left by one byte, moving byte 0 to the end.
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = r;
            }
        }
    }
}
