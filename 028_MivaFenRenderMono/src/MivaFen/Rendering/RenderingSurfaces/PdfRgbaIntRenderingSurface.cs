using System;
using System.IO;
using System.ComponentModel;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a 32bit per pixel (RGBA) surface, with 4 channels (Red, Green, Blue, Alpha) of 8 bits per pixel.
    /// </summary>
    public class PdfRgbaIntRenderingSurface : PdfIntRenderingSurface
    {
        /// <summary>
        /// Constructs a new instance of PdfRgbaIntRenderingSurface class.
        /// </summary>
        public PdfRgbaIntRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Constructs a new instance of PdfRgbaIntRenderingSurface class.
        /// </summary>
        public PdfRgbaIntRenderingSurface()
        {
            // Starts with an empty zero-by-zero bitmap.
            ResolveActivity(0, 0, 0, 0);
        }

        /// <summary>
        /// Constructs a new instance of PdfRgbaIntRenderingSurface class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRgbaIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
        {
            // Uses the caller's array directly as its storage; a null array gets a new buffer
            // allocated.
            ReduceResource(bitmap, x, y, width, height);
        }

        /// <summary>
        /// Constructs a new instance of PdfRgbaIntRenderingSurface class.
        /// </summary>
        internal PdfRgbaIntRenderingSurface(int x, int y, int width, int height)
        {
            ResolveActivity(x, y, width, height);
        }

        internal override void ResolveActivity(int x, int y, int width, int height)
        {
            // Always passes a fresh array, so the null branch in ReduceResource is not reached
            // from here.
            ReduceResource(new int[width * height], x, y, width, height);
        }

        internal void ReduceResource(int[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            this.bitmap = bitmap;
            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }

            channelCount = 4;

            type = PdfRenderingSurfaceType.RgbaInt;

            Bounds = new Core.BoundingBox(x, y, x + width, y + height);
        }

        /// <summary>
        /// Repacks every pixel from alpha-red-green-blue into red-green-blue-alpha, ordered from
        /// the high byte down.
        /// </summary>
        internal override void ReplaceGroup()
        {
            // With the flag on, see-through pixels are blended onto white and alpha is set to 255.
            if (NavigateLine)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    byte r = (byte)((bitmap[i] >> 16) & 0xFF);
                    byte g = (byte)((bitmap[i] >> 8) & 0xFF);
                    byte b = (byte)((bitmap[i]) & 0xFF);
                    // The byte cast drops the sign bits, so the top byte comes through unchanged.
                    byte a = (byte)(bitmap[i] >> 24);

                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            r = g = b = 0xFF;
                            a = 255;
                        }
                        else
                        {
                            // The same white blend: a = 1 and r = 0 gives (255 * 255) >> 8 = 254.
                            int col = (256 - a) * 255;
                            r = (byte)((a * r + col) >> 8);
                            g = (byte)((a * g + col) >> 8);
                            b = (byte)((a * b + col) >> 8);
                            a = 255;
                        }
                    }

                    // Red goes in the top byte, so values with red at 128 or above are negative
                    // ints.
                    bitmap[i] = (r << 24) + (g << 16) + (b << 8) + a;
                }

                return;
            }

            for (int i = 0; i < bitmap.Length; i++)
            {
                byte a = (byte)((bitmap[i] >> 24) & 0xFF);
                byte r = (byte)((bitmap[i] >> 16) & 0xFF);
                byte g = (byte)((bitmap[i] >> 8) & 0xFF);
                byte b = (byte)((bitmap[i]) & 0xFF);

                bitmap[i] = (r << 24) + (g << 16) + (b << 8) + a;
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
            PdfRgbaIntRenderingSurface surface = new PdfRgbaIntRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets are counted in ints, one per pixel.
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
            // Packed as alpha-red-green-blue, which does not match the layout that ReplaceGroup
            // produces.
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
            const int limit = 8192;

            int copying = Math.Min(limit, bitmap.Length);
            int length = bitmap.Length;
            int offset = 0;
            int max = 0;
            // 8192 pixels per chunk, so the write buffer is 32 KB whatever the image size.
            byte[] array = new byte[limit * 4];

            while (length > 0)
            {
                max = 0;

                for (int i = 0; i < copying; i++)
                {
                    // The low byte is written first. After ReplaceGroup this is alpha, then blue,
                    // green, red.
                    array[4 * max] = (byte)((bitmap[offset]) & 0xFF);
                    array[4 * max + 1] = (byte)((bitmap[offset] >> 8) & 0xFF);
                    array[4 * max + 2] = (byte)((bitmap[offset] >> 16) & 0xFF);
                    array[4 * max + 3] = (byte)((bitmap[offset] >> 24) & 0xFF);

                    offset++;
                    max++;
                }

                // A final partial chunk writes only the bytes it filled.
                stream.Write(array, 0, max * 4);

                length -= copying;
                copying = Math.Min(limit, length);
            }
        }

        internal override bool FindPlugin(int width, int height)
        {
            // Counts whole-int pixels.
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
            // Copies the ints as raw bytes, which assumes little-endian storage.
            Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);
            for (int i = offset; i < lineSize + offset; i += 4)
            {
                // Reverses each 4-byte group by swapping 0 with 3 and 1 with 2. On little-endian
                // storage this returns the packed value from the high byte down.
                byte r = buffer[i + 3];
                buffer[i + 3] = buffer[i];
                buffer[i] = r;

                r = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = r;
            }
        }
    }
}
